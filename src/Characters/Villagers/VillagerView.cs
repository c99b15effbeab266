/*
 * Lets a villager's view switch its Building flag through the actor view.
 */
namespace Rendania.Characters.Villagers
{
    public class VillagerView : ActorView
    {
        const string BuildingFlag = "Building";

        public void ShowBuilding( bool on ) => Show( BuildingFlag, on );
    }
}
