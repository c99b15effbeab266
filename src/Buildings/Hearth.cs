using Rendania.MapObjects;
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

        public override void SetUp( BuildingModel model, BuildingState state )
        {
            this.model = (HearthModel)model;
            this.state = (HearthState)state;
            base.SetUp( model, state );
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
