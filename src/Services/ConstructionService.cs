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
        IBuildingRequest CurrentRequest { get; }

        IEnumerable<Good> GetConstructionCostFor( BuildingModel model );
        bool IsGridEmpty( int x, int y );
        void Request( IBuildingRequest request );
        void FinishRequest();
    }

    // What a building costs to build, where building may go, and what the player is about to build: the
    // request goes on each frame until it is done, or cancelled by the player
    public class ConstructionService : GameService, IConstructionService
    {
        public IBuildingRequest CurrentRequest { get; private set; }

        protected override IService[] GetDependencies() => new IService[] { EffectsService, MapService };

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( UpdateRequest ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void UpdateRequest()
        {
            if ( CurrentRequest == null )
                return;

            if ( InputService.WasCanceled() )
                CancelRequest();
            else
                CurrentRequest.Update();
        }

        public void Request( IBuildingRequest request )
        {
            CancelRequest();
            CurrentRequest = request;
            request.SetUp();
        }

        void CancelRequest()
        {
            CurrentRequest?.Dispose();
            CurrentRequest = null;
        }

        public void FinishRequest() => CurrentRequest = null;

        /// <summary>
        /// The goods of the model as the construction cost effects change them, at least one of each.
        /// </summary>
        public IEnumerable<Good> GetConstructionCostFor( BuildingModel model ) =>
            model.requiredGoods.Select( g => new Good( g.Name, Mathf.Max( 1, ( g.amount * EffectsService.GetConstructionCostRate() ).RoundToIntMath() ) ) );

        public bool IsGridEmpty( int x, int y ) => MapService.IsFieldEmpty( new Vector2Int( x, y ) );
    }
}
