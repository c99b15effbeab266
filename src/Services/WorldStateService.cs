/*
 * Keeps the world map's state: when loading, it reads the save file in the default profile folder,
 * or makes a new world if there is none. The cycle and the event checks read that held state,
 * while the nearest seal comes from the settings. SaveState writes the whole state back as JSON.
 */
using System.IO;
using Cysharp.Threading.Tasks;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.Model.State;
using Rendania.Utils;
using UnityEngine;

namespace Rendania.Services
{
    public interface IWorldStateService : IService
    {
        CycleState Cycle { get; }

        /// <summary>
        /// Seals at equal distance keep the settings' order, so the first one listed wins. With no
        /// seals this returns null.
        /// </summary>
        WorldSealModel GetNearbySeal( Vector3Int field );
        bool HasEvent( Vector3Int field );

        void SaveState();
    }

    // Keeps the world map's state, read from and saved to the profile folder
    public class WorldStateService : MetaService, IWorldStateService
    {
        const string FileName = "World.save";

        WorldState state;

        public CycleState Cycle => state.cycle;

        static string FilePath => Path.Combine( ProfilesService.GetDefaultFolderPath(), FileName );

        protected override IService[] GetDependencies() => new IService[] { MetaStateService };

        protected override UniTask OnLoading()
        {
            // A new world stays in memory only until SaveState writes it.
            state = File.Exists( FilePath )
                ? JSON.FromJson<WorldState>( File.ReadAllText( FilePath ) )
                : CreateWorld();
            return UniTask.CompletedTask;
        }

        /// <summary>
        /// A new cycle sets out to reach each goal of the settings that is unlocked.
        /// </summary>
        WorldState CreateWorld()
        {
            var world = new WorldState();
            world.cycle.activeCycleGoals.AddRange( Settings.Goals.Where( g => g.IsUnlocked() ).Select( g => new GoalState { model = g.Name } ) );
            return world;
        }

        /// <summary>
        /// The seal nearest to the field.
        /// </summary>
        public WorldSealModel GetNearbySeal( Vector3Int field ) => Settings.worldSeals.OrderBy( s => s.field.CubicDistanceTo( field ) ).FirstOrDefault();

        public bool HasEvent( Vector3Int field ) => state.fieldsWithEvents.Contains( field );

        public void SaveState()
        {
            // Creates the profile folder if it is missing, so a first save can write the file.
            Directory.CreateDirectory( ProfilesService.GetDefaultFolderPath() );
            File.WriteAllText( FilePath, JSON.ToJson( state ) );
        }
    }
}
