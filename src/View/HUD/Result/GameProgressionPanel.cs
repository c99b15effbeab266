using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    /// <summary>
    /// What a finished game brought: the goals of the cycle it completed, then the meta rewards it earned,
    /// shown one after another while the game stands still
    /// </summary>
    public class GameProgressionPanel : GameMB
    {
        [SerializeField] float showInterval = 0.5f;
        [SerializeField] List<GoalProgressionSlot> goalSlots;
        [SerializeField] List<MetaRewardProgressionSlot> rewardSlots;

        public async UniTask SetUp()
        {
            var goals = WorldStateService.Cycle.activeCycleGoals.Where(g => g.completed).Select(g => Settings.GetGoal(g.model)).ToList();
            var rewards = MetaStateService.Rewards.rewardsToGrant.Select(Settings.GetMetaReward).ToList();
            this.HideRest(goalSlots, 0);
            this.HideRest(rewardSlots, 0);

            for (var i = 0; i < goals.Count; i++)
            {
                await Tasks.DelaySec(showInterval, GetDestroyToken(), false);
                this.GetOrCreate(goalSlots, i).Show(goals[i]);
            }

            for (var i = 0; i < rewards.Count; i++)
            {
                await Tasks.DelaySec(showInterval, GetDestroyToken(), false);
                this.GetOrCreate(rewardSlots, i).Show(rewards[i]);
            }
        }

        void EditorSetUp()
        {
            this.EnsureArray(goalSlots, out goalSlots, "Goals");
            this.EnsureArray(rewardSlots, out rewardSlots, "Rewards");
        }
    }
}
