/*
 * A lock that is taken and released for each owner object.
 */
namespace Rendania
{
    public interface ILockable
    {
        void Lock( object owner );
        void Release( object owner );
        void SwitchLock( object owner, bool shouldLock );
        bool IsLocked();
    }
}
