namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// The state a perk keeps on the villager that holds it, for the perk to update
    /// </summary>
    public class VillagerDynamicPerkState
    {
    }
}
