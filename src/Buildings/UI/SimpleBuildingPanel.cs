using UniRx;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The panel of a picked building that has no panel of its own kind, the hearth and the houses among them: the
    /// building's panel alone
    /// </summary>
    public class SimpleBuildingPanel : BuildingPanel
    {
        protected override void Start()
        {
            base.Start();
            GameInputService.PickedObject.Where(o => o is Building && !(o is Workshop)).Subscribe(o => SetUpBuilding((Building)o)).AddTo(this);
        }

        protected override void OnUpdate()
        {
        }
    }
}
