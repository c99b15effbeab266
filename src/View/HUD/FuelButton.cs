using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A fuel of the hearths in the fire panel: its icon and the amount stored
    /// </summary>
    public class FuelButton : GameMB
    {
        [SerializeField] Image icon;
        [SerializeField] CounterInt counter;

        GoodModel fuel;

        public void Show(GoodModel fuel)
        {
            this.fuel = fuel;
            icon.sprite = fuel.icon;
            SetActive(true);
        }

        public void Hide() => SetActive(false);

        void Update() => counter.Set(StorageService.GetAmount(fuel.Name));

        void EditorSetUp()
        {
            EnsureComponent(icon, out icon, "Icon");
            EnsureComponent(counter, out counter, "Counter");
        }
    }
}
