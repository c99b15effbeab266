/*
 * Unlocks a trader by adding its name to meta content traders. A trader missing from settings is
 * logged and skipped, and a repeat consumption adds no duplicate.
 */
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader Unlock")]
	public class TraderMetaRewardModel : MetaRewardModel {
		public TraderModel trader;

		public override string DisplayName => trader.displayName.Text;
		public override string Description => trader.description.Text;
		/// <summary>
		/// Icon returns null for an unassigned trader, but the name and description read it
		/// directly.
		/// </summary>
		public override Sprite Icon => trader?.icon;
		public override bool IsPerk => true;

		protected override void OnConsume() {
			if( !SO.Settings.ContainsTrader( trader.Name ) ) {
				Log.Error( $"{trader.Name} is inactive but set as a reward!" );
				return;
			}

			if( !SO.MetaStateService.Content.traders.Contains( trader.Name ) ) {
				SO.MetaStateService.Content.traders.Add( trader.Name );
			}
		}

		/// <summary>
		/// Unlock rewards show no amount.
		/// </summary>
		public override string GetAmountText() => null;
	}
}
