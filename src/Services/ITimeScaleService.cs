using System;
using UniRx;

namespace Rendania.Services
{
    public interface ITimeScaleService : IService
    {
        ReactiveProperty<float> Scale { get; }

        bool IsPaused();
        void Lock( object owner, Action playerInputCallback, bool disableLockSound = false );
        void Release( object owner, bool restorePrevious = true );
        void SaveGameSpeed();
    }
}
