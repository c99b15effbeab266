/*
 * Fills the biome conditions panel each time it is enabled: active condition effects, tree goods,
 * deposit goods and the soil grade text. Each list reuses its slots by index through GetOrCreate
 * and then hides the unused ones with HideRest, so re-enabling can grow or shrink the visible
 * rows. Until services have loaded, or while any tutorial runs in the biome, it deactivates itself
 * instead of querying the services.
 */
using System.Collections.Generic;
using Rendania.WorldMap.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD.Conditions
{
    public class ConditionsHUD : GameMB
    {
        [SerializeField] private TMP_Text soilText;
        [SerializeField] private SimpleVerticalResizer resizer;
        [SerializeField] private List<EffectSlot> effectsSlots;
        [SerializeField] private List<WorldFieldResourceSlot> resourceSlots;
        [SerializeField] private List<WorldFieldResourceSlot> foodSlots;

        private void OnEnable()
        {
            // Returning here means none of the SetUp methods run, so no service is queried before
            // services have loaded.
            if (!MB.Services.Loaded || MB.TutorialService.IsAnyTutorial(GameMB.Biome)) 
            {
                Hide();
                return;
            }

            SetUpEffects();
            SetUpTrees();
            SetUpResources();
            SetUpGrass();
            Show();
        }

        private void SetUpEffects()
        {
            int slotCtr = 0;
            foreach (var effect in GameMB.EffectsService.GetAllConditions()) 
                GetOrCreate(effectsSlots, slotCtr++).SetUp(effect, effect.IsPositive);
            // HideRest hides the slots from index slotCtr on, left over from an earlier enable
            // with more effects.
            HideRest(effectsSlots, slotCtr);
            // Only the effect count drives the resizer; for example three conditions give
            // Resize(3), whatever the number of goods shown.
            resizer.Resize(slotCtr);
        }

        private void SetUpResources()
        {
            int slotCtr = 0;
            foreach (var good in GameMB.Biome.GetDepositsGoods()) GetOrCreate(resourceSlots, slotCtr++).SetUp(good);
            HideRest(resourceSlots, slotCtr);
        }

        private void SetUpTrees()
        {
            int slotCtr = 0;
            // Tree goods go into the foodSlots list, which EditorSetUp finds under the "Food"
            // child.
            foreach (var good in GameMB.Biome.GetTreesGoods()) GetOrCreate(foodSlots, slotCtr++).SetUp(good);
            HideRest(foodSlots, slotCtr);
        }

        private void SetUpGrass()
        {
            soilText.SetText(GetGrassText());
        }

        private string GetGrassText()
        {
            // When the map has no grass, the localized None text replaces the biome's soil grade.
            if (GameMB.FitnessService.NoGrassOnMap()) return GetText(Texts.None);
            return GameMB.Biome.soilGrade.Text;
        }

        private void Show()
        {
            SetActive(true);
        }

        private void Hide()
        {
            SetActive(false);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(soilText, out soilText, "Soil/Text", 0);
            this.EnsureArray(effectsSlots, out effectsSlots, null, 0);
            this.EnsureArray(foodSlots, out foodSlots, "Food", 0);
            this.EnsureArray(resourceSlots, out resourceSlots, "Resources", 0);
        }
    }
}
