/*
 * Adjusts a per-race reputation threshold bonus, keyed by the race's Name, by amount on apply and
 * by its negation on remove. A negative amount is treated as positive, and GetTypeColor passes
 * true to match.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Race Reputation Treshold")]
    public class BonusRaceReputationTresholdEffectModel : BaseAmountEffectModel
    {
        [SerializeField] private RaceModel race;

        public override bool IsPositive => amount < 0;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StateService.Effects.bonusRacesReputationTreshold.Change(race.Name, amount);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // Passing -amount undoes the apply only if race and amount are unchanged. For example,
            // amount 2 adds 2 under the race key and this call adds -2 under the same key.
            SO.StateService.Effects.bonusRacesReputationTreshold.Change(race.Name, -amount);
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }

        protected override Color GetTypeColor()
        {
            return GetAmountColor(amount, true);
        }
    }
}
