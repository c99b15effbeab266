using System;

namespace Rendania.Model.State
{
    // A town's offer: it wants a good and pays for it, once the caravan with fuel gets there
    [Serializable]
    public class TownOfferState
    {
        public int townId;
        public string townName;
        public bool hasStaticName;
        public Good good;
        public int price;
        public int fuel;
        public float travelTime;
        public bool accpeted;
        public int amount = 1;
    }
}
