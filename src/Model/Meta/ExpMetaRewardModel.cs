/*
 * Experience is granted by queueing, not by consumption. MarkForConsumption adds amount to
 * expToGrant instead of queueing the reward's name, and OnConsume only logs an error.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Exp")]
	public class ExpMetaRewardModel : MetaRewardModel {
		public int amount;
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => GetText( description.key, amount );
		public override Sprite Icon => icon;
		/// <summary>
		/// Because this is not a perk, the base Save step never records it in activeRewards.
		/// </summary>
		public override bool IsPerk => false;


		public override void MarkForConsumption() {
			SO.MetaStateService.Rewards.expToGrant += amount;
		}

		protected override void OnConsume() {
			LogError( "Granting exp in this way is not supported. It has to be properly displayed!" );
		}

		public override string GetAmountText() => amount.ToString();
	}
}
