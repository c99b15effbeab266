namespace Rendania.Model
{
    // What a cart does for the building it serves
    public enum CartType
    {
        Storage,
        Hauler,
        BlightFighter
    }
}
