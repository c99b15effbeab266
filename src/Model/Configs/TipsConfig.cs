/*
 * Asset holding an array of tip texts and an interval that defaults to 5.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Tips" )]
	public class TipsConfig : SO {

		public LocaText[] tips;
		public float interval = 5f;
	}

}
