using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A good with how much of it there is against how much is needed
    /// </summary>
    public class RangeGoodSlot : MB
    {
        [SerializeField] Image icon;
        [SerializeField] TMP_Text counter;

        public void SetUp(Good good, int required)
        {
            icon.sprite = Settings.GetGood(good.name).icon;
            counter.text = RichTextService.GetRichRangeText(good.amount, required);
            SetActive(true);
        }

        void EditorSetUp()
        {
            EnsureComponent(icon, out icon, "Icon");
            EnsureComponent(counter, out counter, "Counter");
        }
    }
}
