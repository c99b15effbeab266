/*
 * Lets the player favor one race through a HUD button. Clicking toggles favoring through
 * ResolveService. Hovering shows a tooltip and a preview of resolve changes on every revealed
 * race. Start wires three things: a blackboard stream that stops favoring when favoring gets
 * blocked, the click callback, and the tooltip pointer events. SetUp must supply the race before
 * the first Update, because every per-frame check reads race.Name. The preview is applied as
 * additive deltas through ChangeRaceEffectPreview and removed by applying the negated deltas, with
 * two flags recording whether a preview is on and which kind it is.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Orders;
using Rendania.View.UI;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class FavoringButton : GameMB
    {
        [SerializeField] private Button button;
        [SerializeField] private Image cooldownBlend;
        [SerializeField] private TooltipTrigger trigger;

        /// <summary>
        /// Assigned only by SetUp. Every member that reads race.Name depends on it.
        /// </summary>
        private RaceModel race;
        /// <summary>
        /// True between a shown preview and its matching hide. It stops repeated pointer-enter
        /// events from stacking the same deltas twice.
        /// </summary>
        private bool isPreviewActive;
        /// <summary>
        /// Records whether the start or the cancel preview was applied, so HideResolvePreview runs
        /// the matching reversal.
        /// </summary>
        private bool isStartPreview;

        private ResolveConfig Config => Settings.resolveConfig;

        private void Start()
        {
            PrepareForEvents();
            StartButton();
            StartTooltip();
        }

        private void PrepareForEvents()
        {
            // The stop request is filtered through IsFavored, so a block event only ends favoring
            // when this button's race is the favored one.
            GameBlackboardService.OnFavoringBlocked.Where(IsFavored)
                .Subscribe(_ => StopFavoring())
                .AddTo(this);
        }

        private void StartButton()
        {
            button.AddCallback(OnClick);
        }

        private void StartTooltip()
        {
            trigger.OnPointerEnter.Subscribe(_ => ShowTooltip()).AddTo(this);
            trigger.OnPointerExit.Subscribe(_ => HideTooltip()).AddTo(this);
        }

        public void SetUp(RaceModel race)
        {
            this.race = race;
        }

        /// <summary>
        /// The preview is hidden first because the favoring state is about to change, and the shown
        /// deltas would no longer match it. A click on an already favored race only turns favoring
        /// off.
        /// </summary>
        private void OnClick()
        {
            Log.Info(
                $"[DBG] Favoring button clicked for {race.Name}. Is Favored: {IsFavored()} Is On Cooldown: {IsOnCooldown()}");
            HideResolvePreview();
            if (IsFavored())
            {
                StopFavoring();
                return;
            }

            // Any other race's favor is cleared before this one starts. On cooldown, that favor is
            // still cleared but nothing new is started.
            ResolveService.StopFavoringRace();
            if (!IsOnCooldown())
            {
                StartFavoring();
            }
        }

        private void StartFavoring()
        {
            // With no start sound configured, GetNext is skipped and null is passed on.
            SoundsManager.PlaySoundEffect(race.favoringStartSound?.GetNext());
            ResolveService.FavorRace(race.Name);
        }

        private void StopFavoring()
        {
            Log.Info("[DBG] Favoring stopped for " + race.Name);
            ResolveService.StopFavoringRace();
        }

        private bool IsFavored()
        {
            return ResolveService.IsFavored(race.Name);
        }

        private void Update()
        {
            UpdateButton();
            UpdateCooldown();
        }

        private void UpdateButton()
        {
            button.interactable = ShouldBeInteractable();
            // A null material keeps the image's default look. The sepia material marks the button
            // while its race is not favored.
            button.image.material =
                ResolveService.IsFavored(race.Name) ? null : Prefabs.UISepiaMaterial;
        }

        private void UpdateCooldown()
        {
            // The fill is the remaining cooldown over the full cooldown. For example, 30 left of
            // 60 gives 0.5, and no remaining cooldown gives an empty fill.
            cooldownBlend.fillAmount =
                ResolveService.GetFavorCooldownLeft() / Config.favoringCooldown;
        }

        private bool ShouldBeInteractable()
        {
            // All four conditions must hold: not on cooldown, another populated race exists,
            // favoring isn't blocked by an effect, and this race has villagers.
            return !IsOnCooldown() && EnoughRacesToEnable() && !IsBlocked()
                                   && HasAnyMembers();
        }

        private bool IsOnCooldown()
        {
            return ResolveService.IsFavoringOnCooldown();
        }

        /// <summary>
        /// Needs at least one other revealed race with villagers. With races A and B revealed, for
        /// A's button and B at 0 villagers, this returns false.
        /// </summary>
        private bool EnoughRacesToEnable()
        {
            foreach (var raceName in RacesService.GetRevealedRaces())
            {
                if (raceName != race.Name && VillagersService.GetRaceAmount(raceName) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool HasAnyMembers()
        {
            return VillagersService.GetRaceAmount(race.Name) > 0;
        }

        private bool IsBlocked()
        {
            return EffectsService.IsFavoringBlocked();
        }

        private void ShowTooltip()
        {
            TooltipsService.Get<SimpleTooltip>()
                           ?.Show(RectTransform, GetTooltipHeader(), GetTooltipDesc(),
                                    GetComponent<TooltipSettingsOverride>()?.settings);
            ShowResolvePreview();
        }

        private void HideTooltip()
        {
            TooltipsService.Get<SimpleTooltip>()?.Hide(RectTransform);
            HideResolvePreview();
        }

        private string GetTooltipHeader()
        {
            return GetText("GameUI_UnfairTreatment_Header");
        }

        /// <summary>
        /// Checked in order: too few races, then blocked. Otherwise the normal text gets the
        /// favoring resolve, the penalty resolve and the cooldown rounded to an int. Cooldown and
        /// no members have no text of their own.
        /// </summary>
        private string GetTooltipDesc()
        {
            if (!EnoughRacesToEnable())
            {
                return GetText("GameUI_UnfairTreatment_NotEnoughRaces_Description");
            }

            if (IsBlocked())
            {
                return GetText("GameUI_UnfairTreatment_Blocked_Description");
            }

            return GetText("GameUI_UnfairTreatment_Description", GetFavoringResolve(),
                    GetPenaltyResolve(), Config.favoringCooldown.RoundToInt());
        }

        /// <summary>
        /// While any race is favored, hovering previews what cancelling would undo. Otherwise it
        /// previews starting favor for this race.
        /// </summary>
        private void ShowResolvePreview()
        {
            Log.Info("[DBG] Preview requested for " + race.Name);
            if (isPreviewActive)
            {
                return;
            }

            if (ResolveService.IsAnyFavored())
            {
                ShowCancelPrevew();
            }
            else
            {
                ShowStartPreview();
            }

            isPreviewActive = true;
        }

        /// <summary>
        /// Does nothing unless a preview is active, so a click while not hovering doesn't apply the
        /// negation onto values that were never raised.
        /// </summary>
        private void HideResolvePreview()
        {
            Log.Info("[DBG] Preview hide requested for " + race.Name);
            if (!isPreviewActive)
            {
                return;
            }

            if (!isStartPreview)
            {
                HideCancelPrevew();
            }
            else
            {
                HideStartPreview();
            }

            isPreviewActive = false;
        }

        /// <summary>
        /// If the favoring resolve is 5 and the penalty resolve is 3, this race's preview gets +5
        /// and each other revealed race gets +3. HideStartPreview later applies -5 and -3.
        /// </summary>
        private void ShowStartPreview()
        {
            Log.Info("[DBG] Show Start Preview for " + race.Name);
            isStartPreview = true;
            // The loop variable shadows the field, so the comparison uses this.race to mean the
            // button's own race.
            foreach (var race in RacesService.ReaveledRaces)
            {
                ResolveService.ChangeRaceEffectPreview(race.Name,
                        race == this.race
                            ? GetFavoringResolve()
                            : GetPenaltyResolve());
            }
        }

        /// <summary>
        /// Cancel preview subtracts: the currently favored race loses the favoring value, and every
        /// other race loses the penalty value.
        /// </summary>
        private void ShowCancelPrevew()
        {
            Log.Info("[DBG] Show Cancel Preview for " + race.Name);
            isStartPreview = false;
            foreach (var race in RacesService.ReaveledRaces)
            {
                ResolveService.ChangeRaceEffectPreview(race.Name,
                        ResolveService.IsFavored(race.Name)
                            ? -GetFavoringResolve()
                            : -GetPenaltyResolve());
            }
        }

        private int GetFavoringResolve()
        {
            return EffectsService.GetResolveFor(Config.favoringEffect);
        }

        private int GetPenaltyResolve()
        {
            return EffectsService.GetResolveFor(Config.favoringPenalty);
        }

        /// <summary>
        /// This is the exact negation of ShowStartPreview, so the previews return to their prior
        /// values when effect amounts are unchanged between show and hide.
        /// </summary>
        private void HideStartPreview()
        {
            Log.Info("[DBG] Hide Start Preview for " + race.Name);
            foreach (var race in RacesService.ReaveledRaces)
            {
                ResolveService.ChangeRaceEffectPreview(race.Name,
                        race == this.race
                            ? -GetFavoringResolve()
                            : -GetPenaltyResolve());
            }
        }

        /// <summary>
        /// Re-reads IsFavored per race at hide time to pick which value to add back, mirroring
        /// ShowCancelPrevew.
        /// </summary>
        private void HideCancelPrevew()
        {
            Log.Info("[DBG] Hide Cancel Preview for " + race.Name);
            foreach (var race in RacesService.ReaveledRaces)
            {
                ResolveService.ChangeRaceEffectPreview(race.Name,
                        ResolveService.IsFavored(race.Name)
                            ? GetFavoringResolve()
                            : GetPenaltyResolve());
            }
        }

        /// <summary>
        /// Fills the serialized references from this object, with the cooldown image taken from the
        /// child named "Blend".
        /// </summary>
        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(cooldownBlend, out cooldownBlend, "Blend");
        }

    }
}
