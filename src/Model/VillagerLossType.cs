namespace Rendania.Model
{
    /// <summary>
    /// How a villager was lost to the settlement
    /// </summary>
    public enum VillagerLossType
    {
        Death,
        Leave
    }
}
