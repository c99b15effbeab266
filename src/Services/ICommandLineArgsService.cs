namespace Rendania.Services
{
    public interface ICommandLineArgsService : IService
    {
        string GetArg( string key );
        bool HasKey( string key );
    }
}
