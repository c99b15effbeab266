/*
 * Counts the reward picks in gameplay state, where granting adds one and removing a charge takes
 * one away.
 */
namespace Rendania.Services
{
    public interface IReputationRewardsService : IService
    {
        void GrantWildPick();
        void RemovePickCharge();
    }

    // The picks of rewards that the settlement's reputation earns
    public class ReputationRewardsService : GameService, IReputationRewardsService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void GrantWildPick() => StateService.Gameplay.reputationRewardsPicks++;

        /// <summary>
        /// No bound is checked here, so a removal at 0 leaves -1.
        /// </summary>
        public void RemovePickCharge() => StateService.Gameplay.reputationRewardsPicks--;
    }
}
