// Stand-in for UniRx's AddTo: ties a subscription to a CompositeDisposable, a cancellation token, or the
// lifetime of a component's GameObject (disposed when the object is destroyed).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>( this T disposable, CompositeDisposable container ) where T : IDisposable
        {
            container.Add( disposable );
            return disposable;
        }

        public static T AddTo<T>( this T disposable, CancellationToken token ) where T : IDisposable
        {
            token.Register( disposable.Dispose );
            return disposable;
        }

        public static T AddTo<T>( this T disposable, Component component ) where T : IDisposable
        {
            if ( component == null )
                disposable.Dispose();
            else
                DestroyTrigger.Of( component.gameObject ).Add( disposable );
            return disposable;
        }
    }

    // Added to a GameObject by AddTo: disposes what was tied to the object when it is destroyed. A clone made
    // by Instantiate gets its own, empty set.
    sealed class DestroyTrigger : MonoBehaviour
    {
        static readonly ConditionalWeakTable<DestroyTrigger, CompositeDisposable> tied = new ConditionalWeakTable<DestroyTrigger, CompositeDisposable>();

        internal static CompositeDisposable Of( GameObject go )
        {
            var trigger = go.GetComponent<DestroyTrigger>() ?? go.AddComponent<DestroyTrigger>();
            return tied.GetValue( trigger, _ => new CompositeDisposable() );
        }

        void OnDestroy()
        {
            if ( tied.TryGetValue( this, out var disposables ) )
                disposables.Dispose();
        }
    }
}
