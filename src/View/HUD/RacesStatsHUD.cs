/*
 * Shows colony-wide totals of free workers, population and homeless villagers. The totals are
 * refreshed on the slow update rather than every frame. The housing tooltip is shown while the
 * pointer is over the homeless counter.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.UI;
using UnityEngine;
using UniRx;

namespace Rendania.View.HUD
{
    public class RacesStatsHUD : GameMB
    {
        [SerializeField] private CounterInt freeWorkersCounter;
        [SerializeField] private CounterInt populationCounter;
        [SerializeField] private CounterInt homelessCounter;
        [SerializeField] private TooltipTrigger homlessCounterTrigger;

        private void Start()
        {
            // Pointer subscriptions are tied to this component with AddTo, so they end when it is
            // destroyed.
            StartTriggers();
            SetUpSlowUpdate(SlowUpdate);
        }

        private void StartTriggers()
        {
            homlessCounterTrigger.OnPointerEnter
                .Subscribe(_ => ShowTooltip())
                .AddTo(this);

            homlessCounterTrigger.OnPointerExit
                .Subscribe(_ => HideTooltip())
                .AddTo(this);
        }

        private void SlowUpdate()
        {
            // The calls without a race name give totals across all races, unlike the per-race
            // overloads used by the race slots.
            homelessCounter.Set(VillagersService.GetHomelessAmount());
            populationCounter.Set(VillagersService.VillagerCount);
            freeWorkersCounter.Set(VillagersService.GetDefaultProfessionAmount());
        }

        private void ShowTooltip()
            => TooltipsService.Get<HousingHUDTooltip>().Show(RectTransform);

        private void HideTooltip()
            => TooltipsService.Get<HousingHUDTooltip>().Hide(RectTransform);

        private void EditorSetUp()
        {
            this.EnsureComponent(freeWorkersCounter, out freeWorkersCounter, "BuildersIcon/Counter");
            this.EnsureComponent(populationCounter, out populationCounter, "PopulationIcon/Counter");
            this.EnsureComponent(homelessCounter, out homelessCounter, "HomelessIcon/Counter");
            // The trigger sits on the same child as the homeless counter, so hovering that number
            // drives the tooltip.
            this.EnsureComponent(homlessCounterTrigger, out homlessCounterTrigger, "HomelessIcon/Counter");
        }
    }
}
