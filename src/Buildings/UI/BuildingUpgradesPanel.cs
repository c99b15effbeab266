namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The upgrades of a building in its panel
    /// </summary>
    public class BuildingUpgradesPanel : GameMB
    {
        UpgradableBuilding building;

        public void SetUp(UpgradableBuilding building, BuildingPanel panel)
        {
            this.building = building;
            SetActive(true);
        }

        public void Hide() => SetActive(false);
    }
}
