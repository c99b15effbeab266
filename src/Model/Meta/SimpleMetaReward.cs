/*
 * Base for perk rewards that have a fixed icon, localized name and description, and no amount.
 * Subclasses supply OnConsume and may override Description or CanBeDrawn.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	public abstract class SimpleMetaReward : MetaRewardModel, IPreviewableModel {
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => description.Text;
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		public override string GetAmountText() => null;
	}
}
