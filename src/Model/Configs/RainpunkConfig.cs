/*
 * Asset grouping rainpunk settings: a wiki topic, an extractor model, buildings to unlock and two
 * water amounts.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs {
	
	[CreateAssetMenu( menuName = "Rendania/Configs/Rainpunk Config" )]
	public class RainpunkConfig : SO {

		public WikiTopic rainpunkWikiTopic;
		public ExtractorModel extractor;
		public BuildingModel[] buildingsToUnlock;
		public int waterPerCyst = 24;
		public int tanksCapacity;
		
	}

}
