/*
 * Asset holding an ordered array of roadmap features, each with an image, a LocaText name and a
 * completed flag.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Standalone Configs/Roadmap" )]
	public class RoadmapConfig : SO {

		public RoadmapFeature[] features;
		
	}

	[System.Serializable]
	public class RoadmapFeature {

		public Sprite image;
		public LocaText displayName;
		public bool completed;

	}

}
