using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// Makes the effects panel of a building as tall as the effects it shows
    /// </summary>
    public class EffectsPanelHeightManager : MB
    {
        [SerializeField] float slotHeight = 30f;

        public void Resize(Building building, int shown) => RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, shown * slotHeight);
    }
}
