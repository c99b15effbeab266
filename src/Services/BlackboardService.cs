/*
 * Holds shared values and event streams. One part of the game sets or raises them, and other parts
 * subscribe, so neither needs a reference to the other. A ReactiveProperty keeps its last value
 * and hands it to each new subscriber. A Subject reaches only those already subscribed when it
 * fires, so a late subscriber misses earlier events.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Configs;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IBlackboardService : IService
    {
        ReactiveProperty<float> GlobalTimeScale { get; }
        ReactiveProperty<Camera> OverlayCamera { get; }
        ReactiveProperty<GameObject> MainCanvas { get; }
        ReactiveProperty<Func<UniTask>> PostCreditsSceneSource { get; }
        Subject<BuildingModel> OnBuildingPreviewRequested { get; }
        Subject<Unit> OnCutsceneSkipRequested { get; }
        Subject<Unit> WikiPopupRequested { get; }
        Subject<WikiTopic> WikiTopicRequested { get; }
        Subject<Unit> WikiPopupShown { get; }
        Subject<Unit> WikiPopupClosed { get; }
        Subject<UniTaskCompletionSource<bool>> OnSaveIOErrorPopupRequested { get; }
    }

    // App-wide values and events shared between scenes
    public class BlackboardService : Service, IBlackboardService
    {
        /// <summary>
        /// Starts at 1, so time runs unscaled until something sets another value.
        /// </summary>
        public ReactiveProperty<float> GlobalTimeScale { get; } = new ReactiveProperty<float>( 1f );
        public ReactiveProperty<Camera> OverlayCamera { get; } = new ReactiveProperty<Camera>();
        public ReactiveProperty<GameObject> MainCanvas { get; } = new ReactiveProperty<GameObject>();
        /// <summary>
        /// Holds a function rather than a task, so no work starts until a reader invokes it.
        /// </summary>
        public ReactiveProperty<Func<UniTask>> PostCreditsSceneSource { get; } = new ReactiveProperty<Func<UniTask>>();
        public Subject<BuildingModel> OnBuildingPreviewRequested { get; } = new Subject<BuildingModel>();
        public Subject<Unit> OnCutsceneSkipRequested { get; } = new Subject<Unit>();
        public Subject<Unit> WikiPopupRequested { get; } = new Subject<Unit>();
        public Subject<WikiTopic> WikiTopicRequested { get; } = new Subject<WikiTopic>();
        public Subject<Unit> WikiPopupShown { get; } = new Subject<Unit>();
        public Subject<Unit> WikiPopupClosed { get; } = new Subject<Unit>();
        /// <summary>
        /// Whoever raises this can await the task of the completion source it sends. That wait ends
        /// only when a listener sets the bool result.
        /// </summary>
        public Subject<UniTaskCompletionSource<bool>> OnSaveIOErrorPopupRequested { get; } = new Subject<UniTaskCompletionSource<bool>>();
    }
}
