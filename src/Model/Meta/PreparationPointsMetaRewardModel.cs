/*
 * A perk reward that grants bonus preparation points. The count comes from amount, or from
 * ironmanAmount during an ironman game.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Preparation Points")]
	public class PreparationPointsMetaRewardModel : MetaRewardModel, IPreviewableModel {
		public int amount;
		public int ironmanAmount;
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => GetText( description.key, GetScalledAmount() );
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		public override string GetAmountText() => GetScalledAmount().ToString();
		protected override void OnConsume() {
			SO.MetaPerksService.GrantBonusPreparationPoints( GetScalledAmount() );
		}

		/// <summary>
		/// With no controller, or outside ironman mode, amount is used. With amount 3 and
		/// ironmanAmount 1, an ironman game yields 1.
		/// </summary>
		private int GetScalledAmount() {
			if( SO.Controller == null ) {
				return amount;
			}
			
			if( !SO.IronmanService.IsIronmanMode ) {
				return amount;
			}

			return ironmanAmount;
		}
	}
}
