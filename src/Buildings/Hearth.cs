using System.Linq;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View;
using UnityEngine;

namespace Rendania.Buildings
{
    // The fire of the settlement, where newcomers arrive and villagers rest
    public class Hearth : ProductionBuilding
    {
        public HearthModel model;
        public HearthState state;

        public override BuildingModel BuildingModel => model;
        public override BuildingState BuildingState => state;
        public override ProductionBuildingState ProductionState => state;

        /// <summary>
        /// A new hearth comes with its fire burning full.
        /// </summary>
        public override void SetUp( BuildingModel model, BuildingState state )
        {
            this.model = (HearthModel)model;
            this.state = (HearthState)state;
            if ( !state.finished )
                this.state.burningTimeLeft = this.model.maxBurningTime;
            base.SetUp( model, state );
        }

        /// <summary>
        /// The fire burns down; once it is out, it takes one of the first fuel that the storage holds.
        /// </summary>
        protected override void OnUpdate()
        {
            state.burningTimeLeft = Mathf.Max( 0f, state.burningTimeLeft - Time.deltaTime );
            if ( state.burningTimeLeft <= 0f )
                Refuel();
            state.isUsingFire = state.burningTimeLeft > 0f;
        }

        void Refuel()
        {
            var fuel = GoodsService.Fuels.FirstOrDefault( f => StorageService.GetAmount( f.Name ) > 0 );
            if ( fuel == null )
                return;

            StorageService.Remove( new Good( fuel.Name, 1 ), ModelName, Id, StorageOperationType.HearthFire );
            state.burningTimeLeft = Mathf.Min( model.maxBurningTime, EffectsService.GetBurningTime( fuel ) );
        }

        /// <summary>
        /// The villagers rest on the fields around it.
        /// </summary>
        protected override void OnFinished()
        {
            foreach ( var side in new[] { new Vector2Int( -1, 0 ), new Vector2Int( Size.x, 0 ), new Vector2Int( 0, -1 ), new Vector2Int( 0, Size.y ) } )
            {
                var hook = new GameObject( "Resting" ).AddComponent<AnimationHook>();
                hook.type = AnimHookType.Resting;
                hook.transform.SetParent( transform );
                hook.transform.position = ( Field + side ).ToWorld() + Constants.V3FieldCenter;
            }
            ViewFactory.Add<VillagersPositioner>( gameObject );
        }
    }
}
