/*
 * Holds the world map's events as UniRx subjects that any code holding the service can both raise
 * with OnNext and subscribe to, since the interface hands out each subject itself. Each subject is
 * made once with the service and lasts as long as it does. A subscriber only hears what is raised
 * after it subscribes, because a Subject keeps no past value.
 */
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Services
{
    public interface IWorldBlackboardService : IService
    {
        Subject<Unit> OnCapitalFieldClicked { get; }
        Subject<Unit> OnCapitalClosed { get; }
        Subject<Unit> CapitalUpgradeUnlocked { get; }
        Subject<Unit> HomePopupRequested { get; }
        Subject<Unit> HomePopupCloseRequested { get; }
        Subject<Unit> GenderPickPopupRequested { get; }
        /// <summary>
        /// Only this event carries data, the cycle end phase reached; the others carry Unit, a bare
        /// signal.
        /// </summary>
        Subject<CycleEndPhase> OnCycleEndPhase { get; }
    }

    // The world map's events, for anyone in the world map scene to raise and hear
    public class WorldBlackboardService : Service, IWorldBlackboardService
    {
        public Subject<Unit> OnCapitalFieldClicked { get; } = new Subject<Unit>();
        public Subject<Unit> OnCapitalClosed { get; } = new Subject<Unit>();
        public Subject<Unit> CapitalUpgradeUnlocked { get; } = new Subject<Unit>();
        public Subject<Unit> HomePopupRequested { get; } = new Subject<Unit>();
        public Subject<Unit> HomePopupCloseRequested { get; } = new Subject<Unit>();
        public Subject<Unit> GenderPickPopupRequested { get; } = new Subject<Unit>();
        public Subject<CycleEndPhase> OnCycleEndPhase { get; } = new Subject<CycleEndPhase>();
    }
}
