/*
 * A simple perk reward that unlocks ironman through ProfilesService. Its description stays hidden
 * until ironman is enabled.
 */
using UnityEngine;

namespace Rendania.Model.Meta {
	[CreateAssetMenu(menuName = "Rendania/Meta Rewards/Ironman Activation")]
	public class IronmanActivationMetaRewardModel : SimpleMetaReward, IPreviewableModel {
		public LocaText lockedDescription;

		public override string Description {
			get { 
				// Until the profile has ironman enabled, the generic unknown text is shown in
				// place of the real description.
				if( !SO.ProfilesService.IsIronmanEnabled() ) {
					return GetText( Texts.Unkwnon );
				}
				
				return description.Text; 
			}
		}

		protected override void OnConsume() {
			SO.Services.ProfilesService.UnlockIronman();
		}
	}
}
