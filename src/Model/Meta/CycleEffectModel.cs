/*
 * Subclasses supply a cycle effect's name, icon, amount text, description and what applying it
 * does. Unless they override them, removing the effect does nothing, and drawing it is allowed
 * with no lock reason.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	/// <summary>
	/// An effect that holds over a whole cycle of the world map
	/// </summary>
	public abstract class CycleEffectModel : SO {
		public abstract string DisplayName { get; }
		public abstract Sprite Icon { get; }
		public abstract bool IsPerk { get; }
		public abstract bool ShowAsModifier { get; }
		public virtual bool IsPositive => true;

		public string Description => GetDescription();

		protected abstract string GetDescription();
		public abstract string GetAmountText();
		/// <summary>
		/// Unless overridden, returns the same text as GetAmountText.
		/// </summary>
		public virtual string GetRawAmountText() => GetAmountText();

		protected abstract void OnApply();

		protected virtual void OnRemove() {
		}

		public virtual bool CanBeDrawn() => true;

		public virtual string GetDrawLockReason() => null;
	}
}
