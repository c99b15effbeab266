namespace Rendania.Model
{
    /// <summary>
    /// What a cart does for the building it serves
    /// </summary>
    public enum CartType
    {
        Storage,
        Hauler,
        BlightFighter
    }
}
