/*
 * Defines the base for meta rewards and a colored label asset. MarkForConsumption queues a reward
 * by name. Consume records a perk in activeRewards and then applies it, while Restore only
 * reapplies it.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Label")]
	public class MetaRewardLabel : LabelModel {
		public Color color;
	}


	public abstract class MetaRewardModel : SO {
		public MetaRewardLabel label;
		public bool displayInResult;

		public abstract string DisplayName { get; }
		public abstract string Description { get; }
		public abstract Sprite Icon { get; }
		public abstract bool IsPerk { get; }
		public virtual bool CanInteract => false;

		protected abstract void OnConsume();
		public abstract string GetAmountText();

		public virtual void Interact() { }
		
		public virtual bool CanBeDrawn() => true;

		/// <summary>
		/// Save runs before OnConsume. Restore skips Save, so reapplying a reward does not append
		/// it to activeRewards again.
		/// </summary>
		public void Consume() {
			Save();
			OnConsume();
		}

		public void Restore() {
			OnConsume();
		}

		public virtual void MarkForConsumption() {
			SO.MetaStateService.Rewards.rewardsToGrant.Add( Name );
		}

		private void Save() {
			if( !IsPerk ) {
				return;
			}

			SO.MetaStateService.Rewards.activeRewards.Add( Name );
		}
	}
}
