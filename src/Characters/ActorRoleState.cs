/*
 * Abstract base for actor role state, holding an id and when its last action started.
 */
using Sirenix.Serialization;

namespace Rendania.Characters {
    public abstract class ActorRoleState : IIdentifiable {
        public int id;

        public float lastActionStart;

        /// <summary>
        /// Explicit implementation, so Id is visible only through an IIdentifiable reference.
        /// </summary>
        int IIdentifiable.Id => id;

        protected ActorRoleState() { }
        protected ActorRoleState(int id) { this.id = id; }
    }
}
