using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface IStoragePrefsService : IService
    {
        Subject<string> OnTrackingChanged { get; }

        bool IsTracked( string goodName );
        bool IsLimitActive( string goodName );
        void Track( Good good );
        void Untrack( Good good );
        int GetActiveLimit( string goodName );
        void SetLimit( string goodName, int amount );
    }
}
