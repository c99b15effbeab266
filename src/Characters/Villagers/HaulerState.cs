/*
 * Serializable save data for a hauler: its base storage, the source storage and served building of
 * the current job (0 when none), both job phases, and the profession name.
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers
{
    [Serializable]
    public class HaulerState : ActorRoleState
    {
        [JsonConstructor]
        private HaulerState() { }
        
        public HaulerState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
        
        
        public int targetStorage;
        public int storage;
        public int servedBuilding;
        public Hauler.DeliveryPhase deliveryPhase;
        public Hauler.StoringPhase storingPhase;
        public string profession = "Missing";
    }
}
