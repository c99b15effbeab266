/*
 * Preview of one workshop recipe: the produced good, its grade, its time, and one goods set slot
 * per required set, with "or" signs between them. Each set starts on its first alternative. The
 * player can switch alternatives, which updates both the per-set picks and a shared set of picked
 * names, then draws the requirements again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.View.HUD;
using Rendania.View.Popups.Recipes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class WorkshopRecipePreview : BaseRecipePreview
    {
        /// <summary>
        /// The names of the goods picked across all sets, shared with every set slot and kept in
        /// step with pickedRecipes.
        /// </summary>
        readonly HashSet<string> pickedGoods = new HashSet<string>();

        [Header("Preview Refs")]
        [SerializeField]
        GoodSlot finalGood;

        [SerializeField]
        GameObject finalProductSign;

        [SerializeField]
        TMP_Text timeText;

        [SerializeField]
        List<GoodsSetSlot> setsSlots;

        [Header("Manual Refs")]
        [SerializeField]
        List<Transform> combineSigns;


        WorkshopModel workshop;
        WorkshopRecipeModel model;
        /// <summary>
        /// One picked good per required set, indexed like model.requiredGoods.
        /// </summary>
        Good[] pickedRecipes;
        /// <summary>
        /// Optional, and it stays null when the two-argument SetUp is used.
        /// </summary>
        Action interactionCallback;


        public void SetUp(WorkshopModel workshop, WorkshopRecipeModel model)
        {
            this.workshop = workshop;
            this.model = model;
            // Must run before SetUpCache and SetUpRequirements, which index into pickedRecipes.
            SetUpPickedRecipes();
            SetUpBaseClass();
            SetUpCache();
            SetUpRequirements();
            SetUpGood();
            SetUpTime();
            SetActive(true);
        }

        public void SetUp(WorkshopModel workshop, WorkshopRecipeModel model, Action interactionCallback)
        {
            this.interactionCallback = interactionCallback;
            // The callback is stored first, so SetUpRequirements passes it to the set slots.
            SetUp(workshop, model);
        }

        void SetUpPickedRecipes() => pickedRecipes = model.requiredGoods.Select(r => r.goods[0].ToGood()).ToArray();

        /// <summary>
        /// Resolves to the base SetUp(RecipeModel), because the model's type matches no overload of
        /// this class.
        /// </summary>
        void SetUpBaseClass() => SetUp(model);

        protected override void SetUpName() => nameText.text = model.producedGood.DisplayName;

        void SetUpCache()
        {
            // Cleared so that names picked for a previous recipe do not remain.
            pickedGoods.Clear();

            int goodsUsed = 0;
            foreach (var goodsSet in model.requiredGoods)
                pickedGoods.Add(GetGoodPickedAt(goodsUsed++).name);
        }

        void SetUpRequirements()
        {
            // Setting up requirements separated by an 'or'
            int setsUsed = 0;
            // C# evaluates arguments left to right, so GetGoodPickedAt and the index both see the
            // current value before the increment. For example, the first set gets pick 0 and index
            // 0, and setsUsed becomes 1.
            foreach (var goodsSet in model.requiredGoods)
                setsSlots
                    .GetOrCreate(setsUsed)
                    .SetUpActive(
                        goodsSet,
                        GetGoodPickedAt(setsUsed),
                        setsUsed++,
                        pickedGoods,
                        OnGoodChanged,
                        interactionCallback);

            setsSlots.HideRest(setsUsed);

            // Showing the right amount of separators
            int i = 0;
            // There is one sign fewer than there are sets: 3 sets show signs 0 and 1, while 0 or 1
            // set leaves i at 0, so every sign is hidden.
            for (i = 0; i < setsUsed - 1; i++)
                combineSigns.GetOrCreate(i).SetActive(true);

            combineSigns.HideRest(i);
        }

        Good GetGoodPickedAt(int index) => pickedRecipes[index];

        void OnGoodChanged(int index, int pickedGood)
        {
            // The old name is removed before the new pick is stored, so the shared set tracks the
            // change.
            pickedGoods.Remove(GetGoodPickedAt(index).name);
            pickedRecipes[index] = model.requiredGoods[index].goods[pickedGood].ToGood();
            pickedGoods.Add(GetGoodPickedAt(index).name);
            SetUpRequirements();
        }

        void SetUpGood()
        {
            // The equal sign is shown only when the recipe has inputs.
            finalProductSign.SetActive(model.requiredGoods.Length > 0);
            finalGood.SetUp(model.producedGood.ToGood());
        }

        void SetUpTime()
        {
            timeText.text = MB.RichTextService.GetMinSecTimer(GetProductionTime());
            timeText.SetActive(true);
        }

        float GetProductionTime() => model.productionTime;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureComponent(finalProductSign, out finalProductSign, "Slots/Equal");
            this.EnsureComponent(finalGood, out finalGood, "Slots/GoodSlot");
            this.EnsureComponent(timeText, out timeText, "Time");
            this.EnsureArray(setsSlots, out setsSlots);
        }
    }
}
