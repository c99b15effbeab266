using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IConstructionService : IService
    {
        Lockable MovingBetweenLock { get; }

        IEnumerable<Good> GetConstructionCostFor( BuildingModel model );
        bool IsGridEmpty( int x, int y );
        void Request( IBuildingRequest request );
        void FinishRequest();
        bool CanBeMoved( Building building );
        bool HasMovingCost( Building building );
        bool CanAffordMove( Building building );
        bool CanMoveBetween( BuildingModel model );
        int GetAggregatedAmount( BuildingModel model );
        int GetShowIndex( Building building );
        void ShowNext( string model, int id );
        void ShowPrev( string model, int id );
    }

    // What a building costs to build, where building may go, and what the player is about to build: the
    // request goes on each frame until it is done, or cancelled by the player
    public class ConstructionService : GameService, IConstructionService
    {
        IBuildingRequest currentRequest;

        public Lockable MovingBetweenLock { get; } = new Lockable();

        protected override IService[] GetDependencies() => new IService[] { EffectsService, MapService };

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( UpdateRequest ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void UpdateRequest()
        {
            if ( currentRequest == null )
                return;

            if ( InputService.WasCanceled() )
                CancelRequest();
            else
                currentRequest.Update();
        }

        /// <summary>
        /// The request holds the pointer, so that its clicks pick nothing.
        /// </summary>
        public void Request( IBuildingRequest request )
        {
            CancelRequest();
            currentRequest = request;
            GameBlackboardService.OnPointerLocked.OnNext( this );
            request.SetUp();
        }

        void CancelRequest()
        {
            currentRequest?.Dispose();
            currentRequest = null;
            GameBlackboardService.OnPointerReleased.OnNext( this );
        }

        /// <summary>
        /// A request done is disposed too, so that it clears what it marked.
        /// </summary>
        public void FinishRequest() => CancelRequest();

        /// <summary>
        /// A movable building, unless the effects block moving; the effects may let any building move.
        /// </summary>
        public bool CanBeMoved( Building building ) =>
            EffectsService.IsMovingAllBuildingsEnabled() || building.BuildingModel.movable && !EffectsService.IsMovingBuildingsBlocked();

        public bool HasMovingCost( Building building ) => building.BuildingModel.HasMovingCost();

        public bool CanAffordMove( Building building ) => !HasMovingCost( building ) || StorageService.GetStorage().IsAvailable( building.BuildingModel.movingCost.ToGood() );

        public bool CanMoveBetween( BuildingModel model ) => GetAggregatedAmount( model ) > 1;

        public int GetAggregatedAmount( BuildingModel model ) => BuildingsService.GetBuildingAmount( model, true );

        /// <summary>
        /// From 1, in the order the buildings of the kind were made.
        /// </summary>
        public int GetShowIndex( Building building ) => GetAllOf( building.ModelName ).IndexOf( building ) + 1;

        public void ShowNext( string model, int id ) => Show( model, id, 1 );

        public void ShowPrev( string model, int id ) => Show( model, id, -1 );

        /// <summary>
        /// The next building of the kind, round, is picked and the camera goes to it.
        /// </summary>
        void Show( string model, int id, int step )
        {
            var all = GetAllOf( model );
            var next = all[( all.FindIndex( b => b.Id == id ) + step + all.Count ) % all.Count];
            GameInputService.Pick( next );
            GameInputService.Focus( next, true );
        }

        List<Building> GetAllOf( string model ) =>
            BuildingsService.Buildings.Values.Concat( BuildingsService.Constructions.Values ).Where( b => b.ModelName == model ).OrderBy( b => b.Id ).ToList();

        /// <summary>
        /// The goods of the model as the construction cost effects change them, at least one of each.
        /// </summary>
        public IEnumerable<Good> GetConstructionCostFor( BuildingModel model ) =>
            model.requiredGoods.Select( g => new Good( g.Name, Mathf.Max( 1, ( g.amount * EffectsService.GetConstructionCostRate() ).RoundToIntMath() ) ) );

        public bool IsGridEmpty( int x, int y ) => MapService.IsFieldEmpty( new Vector2Int( x, y ) );
    }
}
