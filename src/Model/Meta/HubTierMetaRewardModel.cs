/*
 * Unlocks hub tiers one at a time by incrementing unlockedHubs. Each asset is tied to a tier and
 * shows no amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Hub Tier")]

	public class HubTierMetaRewardModel : MetaRewardModel {
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;
		public HubTier tier;

		public override string DisplayName => displayName.Text;
		public override string Description => description.Text;
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		public override string GetAmountText() => null;

		protected override void OnConsume() {
			SO.MetaStateService.Perks.unlockedHubs++;
		}

		/// <summary>
		/// A reward is drawable only when the current count equals its tier index. For example, a
		/// tier with index 2 is drawable at unlockedHubs 2; consuming it raises the count to 3,
		/// which hides it.
		/// </summary>
		public override bool CanBeDrawn() => SO.MetaStateService.Perks.unlockedHubs == tier.index;
	}
}
