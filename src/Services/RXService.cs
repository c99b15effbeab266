/*
 * Passes UniRx's frame and time observables through an interface, with durations given in seconds
 * and turned into TimeSpans.
 */
using System;
using UniRx;

namespace Rendania.Services
{
    public interface IRXService : IService
    {
        IObservable<long> EveryUpdate();
        IObservable<long> Interval( float seconds, bool ignoreTimeScale = false );
        IObservable<long> Timer( float seconds, bool ignoreTimeScale = false );
    }

    // Frame and time based streams
    public class RXService : Service, IRXService
    {
        public IObservable<long> EveryUpdate() => Observable.EveryUpdate();

        /// <summary>
        /// Emits again at each period until unsubscribed, and ignoreTimeScale goes straight to
        /// UniRx.
        /// </summary>
        public IObservable<long> Interval( float seconds, bool ignoreTimeScale = false ) =>
            Observable.Interval( TimeSpan.FromSeconds( seconds ), ignoreTimeScale );

        /// <summary>
        /// Emits once after the delay instead of repeating.
        /// </summary>
        public IObservable<long> Timer( float seconds, bool ignoreTimeScale = false ) =>
            Observable.Timer( TimeSpan.FromSeconds( seconds ), ignoreTimeScale );
    }
}
