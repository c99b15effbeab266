// Stand-in for UniRx's OnClickAsObservable: a stream of the button's clicks (its onClick listeners).
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class ButtonExtensions
    {
        public static IObservable<Unit> OnClickAsObservable( this Button button ) =>
            new AnonymousObservable<Unit>( observer =>
            {
                UnityAction click = () => observer.OnNext( Unit.Default );
                button.onClick.AddListener( click );
                return new ActionDisposable( () => button.onClick.RemoveListener( click ) );
            } );
    }
}
