/*
 * Asset holding per-store identifiers, wishlist targets and outbound links, with one method that
 * picks the validation link for the running build.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Platforms" )]
	public class PlatformsConfig : SO {

		[Header("Epic")]
		public string EpicProductId;
		public string EpicSandboxId;
		public string EpicDeploymentId;
		public string EpicClientId;
		public string EpicClientSecret;

		[Header("GOG")]
		public string GOGClientId;
		public string GOGClientSecret;
		public string GOGDemoClientId;
		public string GOGDemoClientSecret;
		
		[Header("Wishlists")]
		public string EpicWishlistURL;
		public string GOGWishlistURL;
		/// <summary>
		/// Stored as a numeric app id, unlike the two wishlist URL strings above it.
		/// </summary>
		public int SteamWishlistAppId;

		[Header("MS")]
		public string MicrosoftSCID = "00000000-0000-0000-0000-000000000000";
		public uint Microsoft100PercentAchievementProgress = 100;

		[Header("External Links")]
		public string discordLink = "";
		public string feedbackLink = "";
		public string roadmapLink = "";
		public string helpdeskLink = "";
		public string experimentalLink = "";
		
		[Header("External Validation Links")]
		public string steamValidationLink = "";
		public string epicValidationLink = "";
		public string gogValidationLink = "";
		public string msValidationLink = "";
		
		/// <summary>
		/// Switches on Controller.Build.platform: GOG, Epic and Microsoft builds get their own
		/// field, and every other value falls to steamValidationLink. A link left blank comes back
		/// as an empty string.
		/// </summary>
		public string GetValidationLink() {
			switch ( Controller.Build.platform ) {
				case BuildPlatform.GOG:
					return gogValidationLink;
				case BuildPlatform.Epic:
					return epicValidationLink;
				case BuildPlatform.Microsoft:
					return msValidationLink;
				default:
					return steamValidationLink;
			}
		}
	}

}
