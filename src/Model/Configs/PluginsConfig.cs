/*
 * Asset holding a single boolean flag, corsairActive.
 */
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Plugins" )]
	public class PluginsConfig : SO {
		
		public bool corsairActive;

	}

}
