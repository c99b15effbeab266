/*
 * Tooltip describing one race. Show stores the race, fills the icon and all text fields from the
 * race model and live villager counts, then starts the show animation. Hide forces the tooltip off
 * at once. The delay before showing comes from the tooltips config.
 */
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Cysharp.Threading.Tasks;

namespace Rendania.View.HUD
{
    public class RaceSlotTooltip : Tooltip
    {
        [Header("Refs")]
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text populationCounter;
        [SerializeField] private TMP_Text defaultProfessionCounter;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text speciaization1Text;
        [SerializeField] private TMP_Text speciaization2Text;
        [SerializeField] private TMP_Text revealEffectText;
        [SerializeField] private TMP_Text passiveEffectText;
        RaceModel race;

        public void Show(RectTransform target, RaceModel race)
        {
            // Stored first because SetUpIcon and SetUpTexts read the race field rather than taking
            // it as an argument.
            this.race = race;
            SetUpIcon();
            SetUpTexts();
            AnimateShow(target);
        }

        public void Hide() => ForceHide();

        private void SetUpTexts()
        {
            // Counts are read once per Show, so they do not update while the tooltip stays open.
            populationCounter.text = VillagersService.GetRaceAmount(race.Name).ToString();
            defaultProfessionCounter.text = VillagersService.GetDefaultProfessionAmount(race.Name).ToString();

            nameText.text = race.pluralName.Text;
            descText.text = race.shortDescription.Text;
            // Requires the race to have at least two characteristics; only the first two are
            // shown.
            speciaization1Text.text = race.characteristics[0].tag.displayName.Text;
            speciaization2Text.text = race.characteristics[1].tag.displayName.Text;
            // The reveal effect text depends on meta unlocks, unlike the other fields, which come
            // straight from the race model.
            revealEffectText.text = GetRevealEffect();
            passiveEffectText.text = race.passiveEffectDesc.Text;
        }

        private string GetRevealEffect()
        {
            // Until the meta perk for this race is unlocked, the locked text replaces the reveal
            // effect name.
            if (!MetaPerksService.IsRevealEffectUnlocked(race.Name))
                return GetText(Texts.Locked);

            return race.revealEffect.DisplayName;
        }

        private void SetUpIcon()
        {
            icon.sprite = race.icon;
        }

        protected override float GetShowDelay()
            => Settings.tooltipsConfig.raceSlotDelay;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(icon, out icon, "IconParent/Icon");
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(descText, out descText, "Desc");
            this.EnsureComponent(populationCounter, out populationCounter, "PopulationIcon/Counter");
            this.EnsureComponent(defaultProfessionCounter, out defaultProfessionCounter, "BuildersIcon/Counter");
            this.EnsureComponent(speciaization1Text, out speciaization1Text, "Speciaization1/Counter");
            this.EnsureComponent(speciaization2Text, out speciaization2Text, "Speciaization2/Counter");
            this.EnsureComponent(revealEffectText, out revealEffectText, "RevealEffect/Counter");
            this.EnsureComponent(passiveEffectText, out passiveEffectText, "PassiveAbility/Counter");
        }
    }
}
