/*
 * Shows a good's icon, looked up by the good's name in the settings, and its amount as a plain
 * number.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A good with its icon and amount
    /// </summary>
    public class GoodSlot : MB
    {
        [SerializeField] Image icon;
        [SerializeField] TMP_Text counter;

        public void SetUp(Good good)
        {
            icon.sprite = Settings.GetGood(good.name).icon;
            counter.text = good.amount.ToString();
            // Setting up also shows the slot, so callers need no separate show call.
            SetActive(true);
        }

        void EditorSetUp()
        {
            EnsureComponent(icon, out icon, "Icon");
            EnsureComponent(counter, out counter, "Counter");
        }
    }
}
