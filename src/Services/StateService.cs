/*
 * Owns the one GameState object for the game in progress and hands its parts out through the
 * properties. On loading it reads the save file when one exists and the meta state marks a game
 * active; otherwise it builds a fresh state. It marks a game active either way. Register and
 * Unregister file identifiable states into the actors' lists or a dictionary by id. SaveState
 * writes the whole object back as indented JSON with type names, raising the saving flag around
 * the write.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IStateService : IService
    {
        bool WasLoaded { get; }
        ActorsState Actors { get; }
        AltarChargesState Altar { get; }
        BuildingsState Buildings { get; }
        CalendarState Calendar { get; }
        ConditionsState Conditions { get; }
        EffectsState Effects { get; }
        EngineState Engine { get; }
        GameObjectivesState GameObjectives { get; }
        GameplayState Gameplay { get; }
        MapState Map { get; }
        GameHookedEffectsState HookedEffects { get; }
        GameStats Stats { get; }
        TrendsState Trends { get; }
        TradeState Trade { get; }
        PrefsState Prefs { get; }
        GameWorldState World { get; }
        Dictionary<int, OrderState> Orders { get; }

        int GetUniqueId();
        void Register( IIdentifiable state );
        void Unregister( IIdentifiable state );
        UniTask SaveState();
    }

    // Holds the state of the game in progress: read back from its save, or made new for a new game
    public class StateService : GameService, IStateService
    {
        const string FileName = "Game.save";

        /// <summary>
        /// Auto type names let values stored behind an interface or base type, such as the
        /// IIdentifiable states put in registered, come back as their concrete types. Replace makes
        /// Json.NET swap out collections a constructor already filled instead of adding the saved
        /// items to them.
        /// </summary>
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// Null until OnLoading runs, so every property below needs loading done first.
        /// </summary>
        GameState state;

        public bool WasLoaded { get; private set; }

        public ActorsState Actors => state.actors;
        public AltarChargesState Altar => state.altar;
        public BuildingsState Buildings => state.buildings;
        public CalendarState Calendar => state.calendar;
        public ConditionsState Conditions => state.conditions;
        public EffectsState Effects => state.effects;
        public EngineState Engine => state.engine;
        public GameObjectivesState GameObjectives => state.gameObjectives;
        public GameplayState Gameplay => state.gameplay;
        public MapState Map => state.map;
        public GameHookedEffectsState HookedEffects => state.hookedEffects;
        public GameStats Stats => state.stats;
        public TrendsState Trends => state.trends;
        public TradeState Trade => state.trade;
        public PrefsState Prefs => state.prefs;
        public GameWorldState World => state.world;
        public Dictionary<int, OrderState> Orders => state.orders;

        public static string FilePath => Path.Combine( ProfilesService.GetDefaultFolderPath(), FileName );

        protected override UniTask OnLoading()
        {
            // A finished game's save is not loaded: the meta state no longer reports it active
            WasLoaded = File.Exists( FilePath ) && MetaStateService.Gameplay.hasActiveGame;
            state = WasLoaded
                ? JsonConvert.DeserializeObject<GameState>( File.ReadAllText( FilePath ), JsonSettings )
                : CreateNewState();
            // Set after the check above, so this load itself is not affected by it.
            MetaStateService.Gameplay.hasActiveGame = true;
            Log.Info( WasLoaded ? "[State] Game state loaded" : "[State] New game state" );
            return base.OnLoading();
        }

        /// <summary>
        /// A new game starts in the first biome at the first difficulty of the settings, on the field
        /// and with the embark goods picked on the world map, near the biome's trade towns; no race is revealed
        /// before its first villager arrives.
        /// </summary>
        GameState CreateNewState() => new GameState
        {
            conditions = new ConditionsState
            {
                biome = Settings.Biomes.First().Name,
                difficulty = Settings.Difficulties.First().Name,
                worldMapField = MetaStateService.GameConditions.worldField,
                embarkGoods = MetaStateService.EmbarkGoods.ToList(),
                tradeTowns = Settings.Biomes.First().trade.tradeTowns.ToList()
            }
        };

        /// <summary>
        /// Pre-increment: with lastId at 41 the call stores and returns 42; the counter is kept
        /// inside the game state itself.
        /// </summary>
        public int GetUniqueId() => ++state.lastId;

        /// <summary>
        /// The states of the actors and their roles go to the list of their kind.
        /// </summary>
        public void Register( IIdentifiable registered )
        {
            // When GetListFor gives null, the state goes into registered by id, where a second
            // state with the same id replaces the first; the Contains check keeps one entry per
            // state in a list.
            var list = state.actors.GetListFor( registered );
            if ( list == null )
                state.registered[ registered.Id ] = registered;
            else if ( !list.Contains( registered ) )
                list.Add( registered );
        }

        public void Unregister( IIdentifiable registered )
        {
            // Mirrors Register: the same lookup decides whether the state leaves its list or the
            // id dictionary, and removing something absent does nothing.
            var list = state.actors.GetListFor( registered );
            if ( list == null )
                state.registered.Remove( registered.Id );
            else
                list.Remove( registered );
        }

        public UniTask SaveState()
        {
            // The flag is raised around a write that runs synchronously, so the returned task is
            // already complete when the caller gets it.
            GameSaveService.IsSaving.Value = true;
            TimeScaleService.SaveGameSpeed();
            // Creates the profile folder when it is missing and leaves an existing one as it is.
            Directory.CreateDirectory( ProfilesService.GetDefaultFolderPath() );
            File.WriteAllText( FilePath, JsonConvert.SerializeObject( state, JsonSettings ) );
            Log.Info( "[State] Game state saved" );
            GameSaveService.IsSaving.Value = false;
            return UniTask.CompletedTask;
        }
    }
}
