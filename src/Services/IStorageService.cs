namespace Rendania.Services
{
    public interface IStorageService : IService
    {
        Storage GetStorage();
    }
}
