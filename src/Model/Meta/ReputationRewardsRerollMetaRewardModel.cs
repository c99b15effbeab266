/*
 * A perk reward with its own icon, localized name and description that enables reputation reward
 * rerolls when consumed. Consuming it again leaves the flag set, and it shows no amount.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Reputation Rewards Reroll")]

	public class ReputationRewardsRerollMetaRewardModel : MetaRewardModel, IPreviewableModel {
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => description.Text;
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		protected override void OnConsume() {
			SO.MetaStateService.Perks.reputationRewardsRerollEnabled = true;
		}

		public override string GetAmountText() => null;
	}
}
