/*
 * Asset holding one global seasonal effect setting, chargingTime, which defaults to 5.
 */
using UnityEngine;

namespace Rendania.Model.Configs {
	
	[CreateAssetMenu( menuName = "Rendania/Configs/Seasonal Effects Global Config" )]
	public class SeasonalEffectsGlobalConfig : SO {

		public float chargingTime = 5f;
		
	}

}
