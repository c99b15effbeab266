/*
 * Grants a good at embark. Only this reward's name is recorded, in embarkGoodsMetaRewards, and
 * embark bonuses are rebuilt afterwards. A repeat consumption returns early without changing
 * anything.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Embark Good")]
	public class EmbarkGoodMetaRewardModel : MetaRewardModel {
		public GoodRef good;
		public Vector2Int costRange = new Vector2Int( 1, 3 );
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => GetText( displayName.key, good.DisplayName, good.good.SimpleDescription );
		public override string Description => GetText( description.key, good.DisplayName, good.good.SimpleDescription );
		/// <summary>
		/// Unlike DisplayName, Icon tolerates a good reference with no good assigned and returns
		/// null.
		/// </summary>
		public override Sprite Icon => good.good?.icon;
		public override bool IsPerk => true;

		protected override void OnConsume() {
			if( SO.MetaStateService.Content.embarkGoodsMetaRewards.Contains( Name ) ) {
				return;
			}

			SO.MetaStateService.Content.embarkGoodsMetaRewards.Add( Name );
			SO.MetaStateService.RebuildEmbarkBonuses();
		}

		public override string GetAmountText() => null;
	}
}
