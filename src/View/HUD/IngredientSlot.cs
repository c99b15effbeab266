/*
 * Gives each ingredient of a set one button, which flips that ingredient's allowed flag and passes
 * it to onChanged. Buttons beyond the set's length are hidden.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The goods of one set of a recipe; a click allows a good or not
    /// </summary>
    public class IngredientSlot : MB
    {
        [SerializeField] List<Button> goods;

        public void SetUpActive(IngredientState[] set, Action<IngredientState> onChanged)
        {
            for (var i = 0; i < set.Length; i++)
            {
                var ingredient = set[i];
                var button = GetOrCreate(goods, i);
                // Buttons are reused across set-ups, so old listeners are cleared first; otherwise
                // one click would run every earlier callback as well.
                button.onClick.RemoveAllListeners();
                button.AddCallback(() =>
                {
                    ingredient.allowed = !ingredient.allowed;
                    onChanged(ingredient);
                });
            }
            HideRest(goods, set.Length);
            SetActive(true);
        }

        void EditorSetUp() => EnsureArray(goods, out goods);
    }
}
