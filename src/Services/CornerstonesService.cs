using System;
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface ICornerstonesService : IService
    {
        IObservable<EffectModel> OnRewardsPicked { get; }
    }

    // The cornerstones offered each season, and the ones picked
    public class CornerstonesService : GameService, ICornerstonesService
    {
        readonly Subject<EffectModel> onRewardsPicked = new Subject<EffectModel>();

        public IObservable<EffectModel> OnRewardsPicked => onRewardsPicked;
    }
}
