using System.IO;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IStateService : IService
    {
        bool WasLoaded { get; }
        EngineState Engine { get; }
        GameStats Stats { get; }
        GameObjectivesState GameObjectives { get; }
        ConditionsState Conditions { get; }

        int GetUniqueId();
        void Register( IIdentifiable state );
        void Unregister( IIdentifiable state );
        UniTask SaveState();
    }

    // Holds the state of the game in progress: read back from its save, or made new for a new game
    public class StateService : GameService, IStateService
    {
        const string FileName = "Game.save";

        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented
        };

        GameState state;

        public bool WasLoaded { get; private set; }

        public EngineState Engine => state.engine;
        public GameStats Stats => state.stats;
        public GameObjectivesState GameObjectives => state.gameObjectives;
        public ConditionsState Conditions => state.conditions;

        static string FilePath => Path.Combine( ProfilesService.GetDefaultFolderPath(), FileName );

        protected override UniTask OnLoading()
        {
            WasLoaded = File.Exists( FilePath );
            state = WasLoaded
                ? JsonConvert.DeserializeObject<GameState>( File.ReadAllText( FilePath ), JsonSettings )
                : CreateNewState();
            Log.Info( WasLoaded ? "[State] Game state loaded" : "[State] New game state" );
            return base.OnLoading();
        }

        GameState CreateNewState() => new GameState();

        public int GetUniqueId() => ++state.lastId;

        public void Register( IIdentifiable registered ) => state.registered[ registered.Id ] = registered;

        public void Unregister( IIdentifiable registered ) => state.registered.Remove( registered.Id );

        public UniTask SaveState()
        {
            Directory.CreateDirectory( ProfilesService.GetDefaultFolderPath() );
            File.WriteAllText( FilePath, JsonConvert.SerializeObject( state, JsonSettings ) );
            Log.Info( "[State] Game state saved" );
            return UniTask.CompletedTask;
        }
    }
}
