namespace Rendania.Buildings.UI
{
    // The upgrades of a building in its panel
    public class BuildingUpgradesPanel : GameMB
    {
        UpgradableBuilding building;

        public void SetUp( UpgradableBuilding building, BuildingPanel panel )
        {
            this.building = building;
            SetActive( true );
        }

        public void Hide() => SetActive( false );
    }
}
