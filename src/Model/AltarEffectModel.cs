/*
 * Editor-created settings asset pairing an optional regular effect with an upgraded one, plus
 * villager and meta-value prices; it decides drawability and exposes its active flag through
 * IModel.
 */
using Rendania.Model.Meta;
using UnityEngine;

namespace Rendania.Model {
	[CreateAssetMenu(menuName = "Rendania/Settings/Altar Effect")]
	public class AltarEffectModel : SO, IModel {
		public int villagersPrice;
		public int villagersPriceUpgrade;
		public int metaValuePrice;
		public int metaValuePriceUpgrade;

		[AllowedNull]
		public EffectModel regularEffect;
		public EffectModel upgradedEffect;

		/// <summary>
		/// Forces the upgraded effect's draw limit to one, marking it dirty only when the value
		/// changes.
		/// </summary>
		private void SetDrawLimit() {
			if (upgradedEffect.drawLimit != 1) {
				upgradedEffect.drawLimit = 1;
				upgradedEffect.SetAsDirty();
			}
		}

		/// <summary>
		/// Drawable only if the upgraded effect can be drawn and the regular effect is absent or
		/// unlocked.
		/// </summary>
		public bool CanBeDrawn() =>
			upgradedEffect.CanBeDrawn() &&
			(regularEffect == null || regularEffect.IsUnlocked());

		public bool isActive = true;

		bool IModel.IsActive => isActive;
	}
}
