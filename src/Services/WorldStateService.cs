using System.IO;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IWorldStateService : IService
    {
        CycleState Cycle { get; }

        void SaveState();
    }

    // Keeps the world map's state, read from and saved to the profile folder
    public class WorldStateService : MetaService, IWorldStateService
    {
        const string FileName = "World.save";

        WorldState state;

        public CycleState Cycle => state.cycle;

        static string FilePath => Path.Combine( ProfilesService.GetDefaultFolderPath(), FileName );

        protected override UniTask OnLoading()
        {
            state = File.Exists( FilePath )
                ? JSON.FromJson<WorldState>( File.ReadAllText( FilePath ) )
                : new WorldState();
            return UniTask.CompletedTask;
        }

        public void SaveState()
        {
            Directory.CreateDirectory( ProfilesService.GetDefaultFolderPath() );
            File.WriteAllText( FilePath, JSON.ToJson( state ) );
        }
    }
}
