/*
 * Turns Unity pointer enter and exit events on this UI element into observable streams that any
 * number of listeners can subscribe to. The event-system interface methods are implemented
 * explicitly, and each one pushes its event data into a subject.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.UI
{
    public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private readonly Subject<PointerEventData> pointerEnterSubject = new Subject<PointerEventData>();
        private readonly Subject<PointerEventData> pointerExitSubject = new Subject<PointerEventData>();
        public IObservable<PointerEventData> OnPointerEnter => pointerEnterSubject;
        public IObservable<PointerEventData> OnPointerExit => pointerExitSubject;

        /// <summary>
        /// Each call adds another pair of subscriptions, so calling it twice runs both callbacks
        /// twice per event. The subscriptions end when this object is destroyed.
        /// </summary>
        public void AddCallbacks(Action onPointerEnter, Action onPointerExit)
        {
            OnPointerEnter
                .Subscribe(_ => onPointerEnter())
                .AddTo(this);

            OnPointerExit
                .Subscribe(_ => onPointerExit())
                .AddTo(this);
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            pointerEnterSubject.OnNext(eventData);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            pointerExitSubject.OnNext(eventData);
        }
    }
}
