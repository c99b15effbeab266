using System;

namespace Rendania.Model
{
    /// <summary>
    /// One change of a good's stock: who made it and why
    /// </summary>
    [Serializable]
    public class StorageOperation
    {
        public string good;
        public int amount;
        public int ownerId;
        public string ownerModel;
        public StorageOperationType type;
        public int trendTick;

        /// <summary>
        /// Changes of one good by the same owner for the same reason, in the same direction.
        /// </summary>
        public bool HasSameSource( string good, int amount, string ownerModel, int ownerId, StorageOperationType type ) =>
            this.good == good && Math.Sign( this.amount ) == Math.Sign( amount ) && this.ownerModel == ownerModel && this.ownerId == ownerId && this.type == type;
    }
}
