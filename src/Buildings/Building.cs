using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings
{
    // A building standing in the game scene, made from its model and kept in its state
    public abstract class Building : GameMB
    {
        public abstract BuildingModel BuildingModel { get; }
        public abstract BuildingState BuildingState { get; }

        public int Id => BuildingState.id;
        public string ModelName => BuildingModel.Name;
        public Vector2 EntranceCenter => new Vector2( transform.position.x, transform.position.z );

        public virtual bool HasUpgrades => false;
        public virtual UpgradableBuildingState UpgradableState => null;

        public ReactiveProperty<bool> IsRemoved { get; } = new ReactiveProperty<bool>();

        /// <summary>
        /// The building leaves the game, and its state the save; the animation is the engine's.
        /// </summary>
        public void Remove( bool animated )
        {
            IsRemoved.Value = true;
            BuildingsService.Unregister( this );
            Destroy( gameObject );
        }
    }
}
