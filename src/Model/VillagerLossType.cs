namespace Rendania.Model
{
    // How a villager was lost to the settlement
    public enum VillagerLossType
    {
        Death,
        Leave
    }
}
