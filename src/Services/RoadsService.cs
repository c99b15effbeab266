using System.Collections.Generic;
using Rendania.Characters;
using UnityEngine;

namespace Rendania.Services
{
    public interface IRoadsService : IService
    {
        bool IsRoad( Vector2Int field );
        void Build( IEnumerable<Vector2Int> fields );
        float GetSpeedFor( Actor actor );
    }

    // The roads of the map: actors walk faster on them
    public class RoadsService : GameService, IRoadsService
    {
        List<Vector2Int> Roads => StateService.Map.roads;

        protected override IService[] GetDependencies() => new IService[] { StateService, MapService };

        public bool IsRoad( Vector2Int field ) => Roads.Contains( field );

        /// <summary>
        /// On the empty fields only.
        /// </summary>
        public void Build( IEnumerable<Vector2Int> fields )
        {
            foreach ( var field in fields )
                if ( MapService.IsFieldEmpty( field ) && !IsRoad( field ) )
                    Roads.Add( field );
        }

        public float GetSpeedFor( Actor actor ) => EffectsService.GetActorSpeed( actor, IsRoad( actor.Position.ToGrid() ), 1f );
    }
}
