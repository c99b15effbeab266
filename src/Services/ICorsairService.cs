namespace Rendania.Services
{
    public interface ICorsairService : IService
    {
        void SetState( string[] keys );
        void SetState( string key );
        void SetEvent( string key );
        void ClearState( string[] keys );
        void ClearState( string key );
    }
}
