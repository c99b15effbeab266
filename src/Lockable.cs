/*
 * Keeps a set of owner objects that callers add and remove to hold or free one shared lock.
 */
using System.Collections.Generic;

namespace Rendania
{
    // Locked while any owner holds it; an owner counts once
    public class Lockable : ILockable
    {
        readonly HashSet<object> owners = new HashSet<object>();

        /// <summary>
        /// Locking twice with one owner leaves a single entry, so one Release frees it. Releasing
        /// an owner that never locked does nothing.
        /// </summary>
        public void Lock( object owner ) => owners.Add( owner );

        public void Release( object owner ) => owners.Remove( owner );

        public void SwitchLock( object owner, bool shouldLock )
        {
            if ( shouldLock )
                Lock( owner );
            else
                Release( owner );
        }

        public bool HasLock( object owner ) => owners.Contains( owner );

        public bool IsLocked() => owners.Count > 0;
    }
}
