namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// Knows whether the villager is about to leave the settlement
    /// </summary>
    public class VillagerLeavingBrain
    {
        readonly Villager villager;

        public VillagerLeavingBrain( Villager villager ) => this.villager = villager;

        public bool IsMarkedToLeave() => villager.state.isLeaving;
    }
}
