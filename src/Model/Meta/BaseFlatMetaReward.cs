using UnityEngine;

namespace Rendania.Model.Meta {
	/// <summary>
	/// A reward that adds an amount to a perk of the meta state
	/// </summary>
	public abstract class BaseFlatMetaReward : MetaRewardModel {
		public int amount;
		public Sprite icon;
		public LocaText displayName;
		public LocaText description;

		public override string DisplayName => displayName.Text;
		public override string Description => GetText( description.key, GetAmountText() );
		public override Sprite Icon => icon;
		public override bool IsPerk => true;

		public override string GetAmountText() => $"{amount:+0;-0}";
	}
}
