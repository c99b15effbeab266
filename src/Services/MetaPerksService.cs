/*
 * Exposes the perks held in the meta state and changes them in place: it adds to bonus counters
 * and unlocks factions directly on that state. GrantRewards is the only member that saves; changes
 * made through the others are not written to disk by this class.
 */
using Rendania.WorldMap;
using Rendania.Model.State;
using Rendania.WorldMap.Model;

namespace Rendania.Services
{
    public interface IMetaPerksService : IService
    {
        bool IsRevealEffectUnlocked( string race );
        void GrantBonusPreparationPoints( int amount );
        void GrantBonusTownsVision( int amount );
        void UnlockFaction( FactionModel faction );
        int GetMetaTradeRoutesLimit();
        bool AreTradeRoutesEnabled();
        bool IsHomeDecorationUnlocked( CapitalHomeDecorationModel model );
        bool IsRainpunkEnabled();
        bool IsConsumptionControlEnabled();
        void GrantRewards();
    }

    // Reads and grants the lasting perks of the meta state
    public class MetaPerksService : MetaService, IMetaPerksService
    {
        MetaPerksState Perks => MetaStateService.Perks;

        public bool IsRevealEffectUnlocked( string race ) => Perks.racesWithRevealEffect.Contains( race );

        /// <summary>
        /// Bonuses add up, so granting 2 and then 3 leaves 5 more than before.
        /// </summary>
        public void GrantBonusPreparationPoints( int amount ) => Perks.bonusPreparationPoints += amount;

        public void GrantBonusTownsVision( int amount ) => Perks.bonusTownsVision += amount;

        public int GetMetaTradeRoutesLimit() => Perks.bonusTradeRoutesLimit;

        public bool AreTradeRoutesEnabled() => Perks.tradeRoutesEnabled;

        /// <summary>
        /// Home decorations are read from the meta content state, not from the perks.
        /// </summary>
        public bool IsHomeDecorationUnlocked( CapitalHomeDecorationModel model ) => MetaStateService.Content.homeDecorations.Contains( model.Name );

        public bool IsRainpunkEnabled() => Perks.rainpunkEnabled;

        public bool IsConsumptionControlEnabled() => Perks.consumptionControlEnabled;

        /// <summary>
        /// Each reward queued for consumption is consumed once, and the meta state saved with it.
        /// </summary>
        public void GrantRewards()
        {
            // Each queued reward is looked up by name in the settings before Consume runs.
            foreach ( var reward in MetaStateService.Rewards.rewardsToGrant )
                Settings.GetMetaReward( reward ).Consume();
            // Clearing after the loop, then saving, keeps a reward from being granted again on the
            // next call.
            MetaStateService.Rewards.rewardsToGrant.Clear();
            MetaStateService.SaveState();
        }

        public void UnlockFaction( FactionModel faction )
        {
            // The check comes first so a faction is listed once, however often it is unlocked.
            if ( !Perks.unlockedFactions.Contains( faction.Name ) )
                Perks.unlockedFactions.Add( faction.Name );
        }
    }
}
