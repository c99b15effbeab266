/*
 * Asset with leaving thresholds and timers, penalty and favoring effects, and a private table of
 * leaving tiers that only GetLeavingRatio reads.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Resolve" )]
	public class ResolveConfig : SO {

		[Header( "Leaving" )]
		public float minResolveToLeave;
		public float minResolveForWarningColor = 0.2f;
		public float leavingProgressCooldown = 60f;
		public float baseLeavingTime = 60f;
		[SerializeField] private LeavingTier[] leavingTiers;

		[Header("Effects")] public ResolveEffectModel favoringPenalty;
		public ResolveEffectModel noFirePenalty;
		
		[Header("Favoring")]
		public float favoringCooldown;
		public ResolveEffectModel favoringEffect;

		[Header("Categories")]
		public NeedCategoryModel foodCategory;

        [AllowedNull] public ResolveEffectModel burningFireEffect;
        
		[Header("Debug")]
		public bool debugResolveValues;

		/// <summary>
		/// Scans from the last tier down and returns the ratio of the first tier whose resolve is
		/// above the input, falling back to tier 0. With tiers [10 → 1.5, 20 → 1.0], resolve 5
		/// gives 1.0 and resolve 25 gives 1.5. An empty table throws.
		/// </summary>
		public float GetLeavingRatio(float resolve) {
			for (int i = leavingTiers.Length - 1; i >= 0; i--) {
				if ( resolve < leavingTiers[i].resolve ) {
					return leavingTiers[i].leavingTimeRatio;
				}
			}

			return leavingTiers[0].leavingTimeRatio;
		}

		[System.Serializable]
		class LeavingTier {
			public float resolve;
			public float leavingTimeRatio;
		}
	}

}
