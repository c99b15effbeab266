/*
 * One recipe row of an institution: the served need, its grade, and, when the recipe consumes a
 * good, a goods set slot whose picked good the player can change. The picked good is chosen before
 * the base setup runs. The change callback stores the new pick and draws the set slot again.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.View.HUD;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class InstitutionRecipePreview : BaseRecipePreview
    {
        /// <summary>
        /// Passed to the set slot as the shared set of picked good names.
        /// </summary>
        readonly HashSet<string> pickedGoods = new HashSet<string>();

        [SerializeField]
        GoodsSetSlot setSlot;

        [SerializeField]
        NeedSlot needSlot;

        [SerializeField]
        GameObject equalSign;


        /// <summary>
        /// Good.None when the recipe consumes nothing, otherwise one of the goods in requiredGoods.
        /// </summary>
        Good pickedGood;
        InstitutionRecipeModel model;


        public void SetUp(InstitutionRecipeModel model)
        {
            this.model = model;
            SetUpPickedGood();
            SetUpBaseClass();
            SetUpSetSlot();
            SetUpGood();
            SetActive(true);
        }

        void SetUpPickedGood() => 
            pickedGood = model.isGoodConsumed ? model.requiredGoods.goods[0].ToGood() : Good.None;

        void SetUpBaseClass() => base.SetUp(model);

        protected override void SetUpName() => nameText.text = model.servedNeed.DisplayName;

        void SetUpSetSlot()
        {
            // A recipe that consumes no good hides both the set slot and the equal sign.
            if (!model.isGoodConsumed)
            {
                setSlot.SetActive(false);
                equalSign.SetActive(false);
                return;
            }

            setSlot.SetUpActive(
                model.requiredGoods,
                GetPickedGood(),
                0,
                pickedGoods,
                OnGoodChanged);

            equalSign.SetActive(true);
        }

        Good GetPickedGood() => pickedGood;

        void OnGoodChanged(int index, int goodIndex)
        {
            // goodIndex selects from the same single set that was passed to the slot, and the slot
            // is then redrawn with the new pick.
            pickedGood = model.requiredGoods.goods[goodIndex].ToGood();
            SetUpSetSlot();
        }

        void SetUpGood() => needSlot.SetUp(model.servedNeed);

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(setSlot, out setSlot, "Slots/GoodsSetSlot");
            this.EnsureComponent(needSlot, out needSlot, "Slots/NeedSlot");
            EnsureComponent(equalSign, out equalSign, "Slots/Equal");
        }
    }
}
