/*
 * Serializable save data for a geologist: the extractor id, which is 0 when there is none, the
 * current producing phase, and the profession name, which defaults to "Missing".
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers
{
    [Serializable]
    public class GeologistState : ActorRoleState
    {
        [JsonConstructor]
        private GeologistState() { }
        
        public GeologistState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
        
        
        public int extractor;
        public Geologist.ProducingPhase maintainingPhase;
        public string profession = "Missing";
    }
}
