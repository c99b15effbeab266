namespace Rendania.Services
{
    public interface IStorageLimitsService : IService
    {
        void LimitChanged( string building, int limit );
        int GetDefaultLimit( string building );
    }
}
