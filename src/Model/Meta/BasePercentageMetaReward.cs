using UnityEngine;

namespace Rendania.Model.Meta {
	/// <summary>
	/// A reward that adds a rate to a perk of the meta state
	/// </summary>
	public abstract class BasePercentageMetaReward : MetaRewardModel {
		public float amount;
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => GetText( description.key, GetAmountText() );
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		public override string GetAmountText() => GetPercentage( amount, true, true );
	}
}
