namespace Rendania.Characters.Villagers
{
    // A perk that a villager holds
    public abstract class VillagerPerkModel : SO
    {
    }
}
