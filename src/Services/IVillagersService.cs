namespace Rendania.Services
{
    public interface IVillagersService : IService
    {
        int VillagerCount { get; }
    }
}
