/*
 * Asset with numeric bounds, mostly as min and max pairs per stat, such as speeds, rates, slot
 * counts, hearth range and reputation threshold. It has no methods; the fields are read directly
 * from the asset.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Perks" )]
	public class PerksConfig : SO {

		public int minMerchSlots;
		public float minCorruptionPerCystPerSecond;
		public int minHousesSlots;
		/// <summary>
		/// minReputationSpeed has no max counterpart in this class.
		/// </summary>
		public float minReputationSpeed = 0.5f;
		public float minHarvestingSpeed = 0.1f;
		public float maxPlantingSpeed = 2f;
		public float minPlantingSpeed = 0.1f;
		public float maxHarvestingSpeed = 2f;
		public float minProductionSpeed = 0.1f;
		public float maxProductionSpeed = 10f;
		public float minFuelConsumptionRate = 0.1f;
		public float maxFuelConsumptionRate = 2f;
		public float minSeasonLengthRate = 0.1f;
		public float maxSeasonLengthRate = 10f;
		public float minVillagerAbsoluteSpeed = 0.05f;
		public float maxVillagerAbsoluteSpeed = 20f; 
		public float minVillagerBreakTimeRate = 0.1f;
		public float maxVillagerBreakTimeRate = 10f; 
		public float minTraderIntervalRate = 0.1f; 
		public float maxTraderIntervalRate = 10f;
		public float minNewcomersIntervalRate = 0.1f;  
		public float maxNewcomersIntervalRate = 10f;
		public float minTradingSellValueRate = 0.1f;  
		public float maxTradingSellValueRate = 10f;
		public float minResolveToReputationRate = 0.1f;  
		public float maxResolveToReputationRate = 10f;
		public float minLeavingRate = 0.1f;  
		public float maxLeavingRate = 10f;
		public float minConstructionSpeedRate = 0.1f;  
		public float maxConstructionSpeedRate = 10f;
		public float minRelicsWorkingTimeRate = 0.1f;  
		public float maxRelicsWorkingTimeRate = 10f;
		public int maxMerchSlots = 6;
		public float minTradeRoutesSpeed = 0.1f;  
		public float maxTradeRoutesSpeed = 10f;
		public float minBlightRate = 0.1f;  
		public float maxBlightRate = 10f;
		public float maxCorruptionPerCystPerSecond = 20f;
		/// <summary>
		/// Hearth range defaults to 3.5 through 15.5 and reputation threshold to 5 through 45.
		/// Merch slots, houses slots and cyst corruption have no min initializer, so their mins
		/// default to 0 against maxes of 6, 20 and 20.
		/// </summary>
		public float minHearthRange = 3.5f; 
		public float maxHearthRange = 15.5f; 
		public int minReputationTreshold = 5; 
		public int maxReputationTreshold = 45; 
		public int maxHousesSlots = 20;

	}

}
