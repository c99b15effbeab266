namespace Rendania.Characters.Villagers
{
    // The state a perk keeps on the villager that holds it, for the perk to update
    public class VillagerDynamicPerkState
    {
    }
}
