namespace Rendania.Characters.Villagers
{
    // How a villager sees to its needs
    public class VillagerNeedsBrain
    {
        public enum NeedPhase
        {
            None,
            GoingToProvider,
            Consuming
        }
    }
}
