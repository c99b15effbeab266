/*
 * Holds reputation and penalty in the game objectives state and mirrors each value into a reactive
 * property for subscribers. OnLoading copies the stored values into those properties, and after
 * that every change writes the state first and then the property. A gain is scaled by the effects,
 * reported to subscribers and goals, may win the game and may add penalty in proportion. A penalty
 * change may lose the game, and FinishGame lets only the first result through.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    public interface IReputationService : IService
    {
        IReadOnlyReactiveProperty<float> Reputation { get; }
        IReadOnlyReactiveProperty<float> ReputationPenalty { get; }
        IObservable<Unit> OnReputationPenaltyChanged { get; }
        IObservable<bool> OnGameResult { get; }
        IObservable<ReputationChange> OnReputationGained { get; }

        void AddReputation( ReputationChangeSource source, float amount );
        void AddReputationPenalty( float amount );
        float GetReputationPenaltyToLoose();
    }

    // The settlement's standing with the crown: the reputation it gains, as the effects raise it, and the
    // penalty that grows against it. The game is won at the biome's reputation and lost at its penalty.
    public class ReputationService : GameService, IReputationService
    {
        readonly ReactiveProperty<float> reputation = new ReactiveProperty<float>();
        readonly ReactiveProperty<float> reputationPenalty = new ReactiveProperty<float>();
        readonly Subject<Unit> onReputationPenaltyChanged = new Subject<Unit>();
        readonly Subject<bool> onGameResult = new Subject<bool>();
        readonly Subject<ReputationChange> onReputationGained = new Subject<ReputationChange>();

        GameObjectivesState State => StateService.GameObjectives;

        public IReadOnlyReactiveProperty<float> Reputation => reputation;
        public IReadOnlyReactiveProperty<float> ReputationPenalty => reputationPenalty;
        public IObservable<Unit> OnReputationPenaltyChanged => onReputationPenaltyChanged;
        public IObservable<bool> OnGameResult => onGameResult;
        public IObservable<ReputationChange> OnReputationGained => onReputationGained;

        protected override IService[] GetDependencies() => new IService[] { StateService, EffectsService };

        protected override UniTask OnLoading()
        {
            // Without these lines the properties read 0 after a load until the next change.
            reputation.Value = State.reputation;
            reputationPenalty.Value = State.reputationPenalty;
            return base.OnLoading();
        }

        public float GetReputationPenaltyToLoose() => Biome.reputation.reputationPenaltyToLoose;

        public void AddReputation( ReputationChangeSource source, float amount )
        {
            // The effects may scale the amount, and subscribers, goals and the extra penalty all
            // get the scaled value, not the raw one.
            var change = new ReputationChange { source = source, amount = EffectsService.GetReputationFromSource( source, amount ) };
            State.reputation += change.amount;
            reputation.Value = State.reputation;
            onReputationGained.OnNext( change );
            GoalsService.ReputationGained( change );
            // The win is checked before the extra penalty, so a gain that reaches the win ends the
            // game won even when its penalty would also reach the loss.
            if ( State.reputation >= Biome.reputation.reputationToWin )
                FinishGame( true );
            if ( StateService.Effects.bonusReputationPenaltyPerReputation != 0f )
                AddReputationPenalty( change.amount * StateService.Effects.bonusReputationPenaltyPerReputation );
        }

        /// <summary>
        /// The penalty never falls below zero.
        /// </summary>
        public void AddReputationPenalty( float amount )
        {
            // For example, a penalty of 1 with an amount of -3 becomes 0, not -2.
            State.reputationPenalty = Math.Max( 0f, State.reputationPenalty + amount );
            reputationPenalty.Value = State.reputationPenalty;
            onReputationPenaltyChanged.OnNext();
            // Subscribers hear of the change before the loss is checked.
            if ( State.reputationPenalty >= GetReputationPenaltyToLoose() )
                FinishGame( false );
        }

        /// <summary>
        /// A game ends once; its stats and the cycle's goals take the result before it is announced.
        /// </summary>
        void FinishGame( bool hasWon )
        {
            // Both flags live in state, so a game loaded after its end stays finished.
            if ( State.hasWon || State.hasLost ) return;

            State.hasWon = hasWon;
            State.hasLost = !hasWon;
            StatsService.GameFinished( hasWon );
            GoalsService.GameFinished( hasWon );
            onGameResult.OnNext( hasWon );
        }
    }
}
