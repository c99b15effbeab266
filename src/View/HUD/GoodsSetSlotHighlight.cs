using UnityEngine;

namespace Rendania.View.HUD
{
    /// <summary>
    /// Marks a set of goods of a recipe that lacks its goods to start
    /// </summary>
    public class GoodsSetSlotHighlight : MB
    {
        [SerializeField] GameObject missing;

        public void SetUp(int setLength, bool hasGoods)
        {
            SetActive(setLength > 0);
            missing.SetActive(!hasGoods);
        }

        void EditorSetUp() => EnsureComponent(missing, out missing, "Missing");
    }
}
