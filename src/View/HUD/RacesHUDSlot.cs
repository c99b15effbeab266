/*
 * HUD slot for one race. After SetUp it shows the race's icon, resolve bar and its free-worker,
 * homeless and population counters, and opens or closes the race panel. It reports clicks and the
 * race's assign-key shortcut to its owner through the onClick callback. Blackboard and service
 * streams, filtered to this race, show and hide the panel and make the slot visible when the race
 * is revealed, while the favored-race stream moves the favoring highlight between slots. Pick and
 * UnPick fade the highlight image in or out, and hovering the icon shows the shared race tooltip.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.UI;
using Rendania.WorldMap;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;
using Rendania.Buildings;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using TMPro;
using UnityEngine.EventSystems;
using Rendania.Buildings.UI;
using JetBrains.Annotations;
using Rendania.Controller.Generator;
using Rendania.Controller;
using Rendania.Model.Configs;
using UniRx;
using System.Runtime.CompilerServices;
using Rendania.Model.Meta;
using Rendania.View;

namespace Rendania.View.HUD
{
    public class RacesHUDSlot : GameMB, ISlot
    {
        [Header("Refs")]
        [SerializeField] private Button button;
        [SerializeField] private Button panelButton;
        [SerializeField] private UIHighlight favoingHighlight;
        [SerializeField] private Image icon;
        [SerializeField] private Image highlight;
        [SerializeField] private CounterInt freeWorkersCounter;
        [SerializeField] private CounterInt homelessCounter;
        [SerializeField] private CounterInt populationCounter;
        [SerializeField] private RacePanel racePanel;
        [SerializeField] private RaceResolveBar resolveBar;
        [SerializeField] private TooltipTrigger tooltipTrigger;

        [Header("Anims")]
        [SerializeField] private float highlightSpeed = 1f;
        [SerializeField] private Ease highlightEase = Ease.Linear;

        private RaceModel race;
        private Action onEnabled;
        /// <summary>
        /// Owner callback that receives this slot. It is invoked both by a button click and by the
        /// race's assign input in ReadInput.
        /// </summary>
        private Action<RacesHUDSlot> onClick;

        /// <summary>
        /// Both colours reuse the highlight image's RGB and differ only in alpha: 1 for picked and
        /// 0 for unpicked. The fade therefore changes visibility without changing hue.
        /// </summary>
        private Color pickedColor;
        private Color unpickedColor;

        private void StartButtons()
        {
            button.AddCallback(OnClick);
            panelButton.AddCallback(ShowRacePanelClicked);
        }

        private void SetUpTrigger()
        {
            tooltipTrigger.OnPointerEnter.Subscribe(OnPointerEnter);
            tooltipTrigger.OnPointerExit.Subscribe(OnPointerExit);
        }

        private void PrepareForEvents()
        {
            // Show and hide requests are broadcast for every race; the Where filters let only the
            // slot whose race matches react.
            GameBlackboardService.OnRacePanelShowRequested
                .Where(r => r == race)
                .Subscribe(ShowRacePanel)
                .AddTo(this);

            GameBlackboardService.OnRacePanelHideRequested
                .Where(r => r == race)
                .Subscribe(HideRacePanel)
                .AddTo(this);

            // Slots for unrevealed races start inactive in SetUp, and this subscription is how
            // they become visible later.
            RacesService.OnRaceRevealed
                .Where(r => r == race)
                .Subscribe(Enable)
                .AddTo(this);

            // Not filtered: every slot receives each favored race name, and OnRaceFavored turns
            // its own highlight on or off by comparing names.
            ResolveService.OnRaceFavored
                .Subscribe(OnRaceFavored)
                .AddTo(this);
        }

        private void Enable()
        {
            // Counters are refreshed before the slot is activated so it never appears with stale
            // values. onEnabled then tells the owner that this slot became visible.
            SelfUpdate();
            SetActive(true);
            onEnabled();
        }

        private void SetUpColors()
        {
            pickedColor = new
                (
                    highlight.color.r,
                    highlight.color.g,
                    highlight.color.b,
                    1f
                );

            unpickedColor = new
                (
                    highlight.color.r,
                    highlight.color.g,
                    highlight.color.b,
                    0f
                );
        }

        public void SetUp(
                RaceModel race,
                Transform topEdgeAnchor,
                Action<RacesHUDSlot> onClick,
                Action onEnabled
            )
        {
            this.race = race;
            this.onClick = onClick;
            this.onEnabled = onEnabled;

            StartButtons();
            SetUpColors();
            SetUpTrigger();
            PrepareForEvents();
            SetUpUpdate(SelfUpdate);
            SetUpSlowUpdate(SlowUpdate);
            SetUpIcons();
            SetUpBar();
            SetUpPanel(topEdgeAnchor);
            SetUpTooltip();
            SetUpButtons();
            SetUpFavoring();

            // One immediate update fills the counters before the first scheduled update runs. The
            // slot is then shown only if the race is already revealed.
            SelfUpdate();
            SetActive(IsRevealed());
        }

        private void SetUpIcons()
        {
            icon.sprite = race.roundIcon;
        }

        private void SetUpBar()
        {
            resolveBar.SetUp(race);
        }

        private void SetUpPanel(Transform topEdgeAnchor)
        {
            racePanel.SetUp(this.race, topEdgeAnchor);
        }

        private void SetUpTooltip()
        {
        }

        private void SetUpButtons()
        {
            // During the biome's first tutorial the icon button is disabled, so clicking cannot
            // pick the race.
            button.enabled = !TutorialService.IsFirstTutorial(Biome);
        }

        private void ShowRacePanelClicked()
        {
            // While any tutorial is active the panel button ignores clicks. The blackboard-driven
            // ShowRacePanel path is not blocked.
            if (TutorialService.IsActive()) return;

            ShowRacePanel();
        }

        private void ShowRacePanel()
        {
            HideTooltip();
            racePanel.Show();
        }

        public void HideRacePanelClicked()
        {
            if (TutorialService.IsActive()) return;

            HideRacePanel();
        }

        private void HideRacePanel()
        {
            racePanel.Hide();
        }

        /// <summary>
        /// Runs on the regular update and covers the free-worker counter, panel-button visibility
        /// and the assign shortcut. Homeless and population counts go through the slower
        /// SlowUpdate.
        /// </summary>
        private void SelfUpdate()
        {
            UpdateCounter();
            UpdatePanelButton();
            ReadInput();
        }

        private void SlowUpdate()
        {
            homelessCounter.Set(VillagersService.GetHomelessAmount(race.Name));
            populationCounter.Set(VillagersService.GetRaceAmount(race.Name));
        }

        private void UpdateCounter()
        {
            freeWorkersCounter.Set(VillagersService.GetDefaultProfessionAmount(race.Name));
        }

        private void UpdatePanelButton()
        {
            // The panel button is shown only while the panel is closed, so it acts purely as an
            // opener.
            panelButton.SetActive(!racePanel.ActiveInHierarchy);
        }

        private void OnClick()
        {
            onClick(this);
        }

        public void Pick()
        {
            // Tween duration is the reciprocal of highlightSpeed; for example, a speed of 2 fades
            // over 0.5 seconds.
            highlight.DOColor(pickedColor, 1 / highlightSpeed)
                .SetEase(highlightEase);
        }

        public void UnPick()
        {
            highlight.DOColor(unpickedColor, 1 / highlightSpeed)
                .SetEase(highlightEase);
        }

        private void ReadInput()
        {
            // The race's assign action goes through the button's onClick event, so it reaches
            // OnClick and the owner's callback the same way a mouse click does.
            if (InputService.WasTriggered(race.assignAction))
                button.onClick.Invoke();
        }

        public RaceModel GetRaceModel()
            => race;

        private void OnPointerEnter(PointerEventData eventData)
        {
            TooltipsService.Get<RaceSlotTooltip>()
                .Show(RectTransform, race);
        }

        private void OnPointerExit(PointerEventData eventData)
            => HideTooltip();

        private static void HideTooltip()
            => TooltipsService.Get<RaceSlotTooltip>().Hide();

        private bool IsRevealed()
            => RacesService.IsRevealed(race);

        private void SetUpFavoring()
        {
            // Only sets the initial state; later changes arrive through OnRaceFavored.
            if (ResolveService.IsFavored(race.Name))
                favoingHighlight.ForceHighlight();
        }

        private void OnRaceFavored(string favored)
        {
            favoingHighlight.SwitchHighlight(favored == race.Name);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button, "RaceIcon");
            this.EnsureComponent(panelButton, out panelButton, "PanelButton");
            this.EnsureComponent(icon, out icon, "RaceIcon/Mask/Icon");
            this.EnsureComponent(highlight, out highlight, "RaceIcon/Highlight");
            this.EnsureComponent(resolveBar, out resolveBar, "ResolveBar");
            this.EnsureComponent(racePanel, out racePanel, "Panel");
            this.EnsureComponent(freeWorkersCounter, out freeWorkersCounter, "BuildersIcon/Counter");
            this.EnsureComponent(homelessCounter, out homelessCounter, "HomelessIcon/Counter");
            this.EnsureComponent(populationCounter, out populationCounter, "PopulationCounter");
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger, "RaceIcon");
            this.EnsureComponent(favoingHighlight, out favoingHighlight, "BG/Highlight");

            highlight.SetAlpha(0);
        }
    }
}
