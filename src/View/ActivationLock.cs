/*
 * Keeps its object active only while no owner holds a lock. Owners form a set, so locking twice
 * needs one release, and releasing an owner that holds no lock only reapplies the current state.
 */
using System.Collections.Generic;

namespace Rendania.View
{
    // Keeps its object hidden while anyone holds a lock on it
    public class ActivationLock : MB
    {
        readonly HashSet<object> owners = new HashSet<object>();

        public void Lock( object owner ) => SwitchLock( owner, true );

        public void Release( object owner ) => SwitchLock( owner, false );

        public void SwitchLock( object owner, bool locked )
        {
            if ( locked )
                owners.Add( owner );
            else
                owners.Remove( owner );
            SetActive( owners.Count == 0 );
        }
    }
}
