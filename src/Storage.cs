namespace Rendania
{
    // The goods kept in one place
    public abstract class Storage
    {
        public abstract int GetAmount( string goodName );
    }
}
