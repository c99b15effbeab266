/*
 * Contract for game speed: a reactive scale, a change stream, pausing and changing speed. It also
 * has owner-keyed locks, which Release ends, optionally restoring the previous speed.
 */
using System;
using UniRx;

namespace Rendania.Services
{
    public interface ITimeScaleService : IService
    {
        ReactiveProperty<float> Scale { get; }
        Subject<bool> OnTimeChanged { get; }

        bool IsPaused();
        void Pause( bool userBased = false );
        void Change( float scale, bool userBased, bool force = false );
        void Lock( object owner, Action playerInputCallback = null, bool disableLockSound = false );
        void Release( object owner, bool restorePrevious = true );
        void SaveGameSpeed();
    }
}
