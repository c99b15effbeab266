/*
 * Contract for per-good storage preferences keyed by good name: tracking, with its change stream,
 * and limits.
 */
using UniRx;

namespace Rendania.Services
{
    public interface IStoragePrefsService : IService
    {
        Subject<string> OnTrackingChanged { get; }

        bool IsTracked( string goodName );
        bool IsLimitActive( string goodName );
        int GetActiveLimit( string goodName );
    }
}
