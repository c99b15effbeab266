/*
 * Shows one good picked from a set and lets a click move the pick to the next good. The start
 * index is the given good's position in the set, or 0 when it is absent. A click walks forward,
 * wrapping around, and skips goods whose names are in pickedGoods. It then reports the slot index
 * and the new pick through onChanged.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// One of the goods of a set, the picked one; a click picks the next good of the set not picked elsewhere
    /// </summary>
    public class GoodsSetSlot : MB
    {
        [SerializeField] GoodSlot goodSlot;
        [SerializeField] Button button;

        GoodsSet set;
        int index;
        int picked;
        /// <summary>
        /// Only read here; the slot never adds its own pick to it.
        /// </summary>
        HashSet<string> pickedGoods;
        Action<int, int> onChanged;
        Action interactionCallback;

        void Start() => button.AddCallback(PickNext);

        public void SetUpActive(GoodsSet set, Good picked, int index, HashSet<string> pickedGoods, Action<int, int> onChanged, Action interactionCallback = null)
        {
            this.set = set;
            this.index = index;
            this.pickedGoods = pickedGoods;
            this.onChanged = onChanged;
            this.interactionCallback = interactionCallback;
            // FindIndex gives -1 when the name is not in the set; Max turns that into 0, the first
            // good.
            this.picked = Math.Max(0, Array.FindIndex(set.goods, g => g.Name == picked.name));
            goodSlot.SetUp(picked.IsNone() ? set.goods[this.picked].ToGood() : picked);
            SetActive(true);
        }

        void PickNext()
        {
            // Tries each other good once, starting after the current one: with 4 goods and pick 2
            // it checks 3, 0, then 1. If all are taken, the click does nothing, and with a
            // one-good set the loop never runs.
            for (var i = 1; i < set.goods.Length; i++)
            {
                var next = (picked + i) % set.goods.Length;
                if (pickedGoods.Contains(set.goods[next].Name))
                    continue;

                picked = next;
                goodSlot.SetUp(set.goods[picked].ToGood());
                onChanged(index, picked);
                interactionCallback?.Invoke();
                return;
            }
        }

        void EditorSetUp()
        {
            EnsureComponent(goodSlot, out goodSlot, "GoodSlot");
            EnsureComponent(button, out button);
        }
    }
}
