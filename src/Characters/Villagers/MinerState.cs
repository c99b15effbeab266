/*
 * Serializable save data for a miner: the mine id (0 when none), both job phases, and the
 * profession name, which defaults to "Missing".
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers
{
    [Serializable]
    public class MinerState : ActorRoleState
    {
        [JsonConstructor]
        private MinerState()
        {
        }

        public MinerState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }


        public int mine;
        public Miner.MiningPhase miningPhase;
        public Miner.StoringPhase storingPhase;
        public string profession = "Missing";
    }
}
