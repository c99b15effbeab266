/*
 * Serializable save data for a blight fighter: the post and target building ids, the working time
 * window and the phase of each job, which BlightFighter reads to resume.
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers
{
	[Serializable]
	public class BlightFighterState : ActorRoleState
	{
		public string profession = "Missing";
		
		public int post;
		public int targetBuilding;
		
		public float workStartTime;
		public float workEndTime;

		public BlightFighter.DeliveryPhase deliveryPhase;
		public BlightFighter.ProducingPhase producingPhase;
		public BlightFighter.FightingPhase fightingPhase;
		
		[JsonConstructor]
		private BlightFighterState()
		{
		}

		public BlightFighterState(int villagerId, string profession) : base(villagerId)
		{
			this.profession = profession;
		}
	}
}
