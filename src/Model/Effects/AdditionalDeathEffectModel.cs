/*
 * Wraps another effect. While applied, the wrapped effect's Name sits in the state's
 * additionalDeathEffects collection. Positivity, amount text, icon, color and building impact all
 * come from that wrapped effect. Only the description text belongs to this model, with {0} filled
 * by the wrapped effect's description.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
  [CreateAssetMenu(menuName = "Rendania/Effects/Additional Death Effect")]
  public class AdditionalDeathEffectModel : EffectModel {
    public EffectModel effect;

    public override bool IsPerk => true;
    public override bool IsPositive => effect.IsPositive;
    protected override string FormatedDescription => TryFormat(description.Text, effect.Description);
    protected override string GetDescriptionInfo => "{0} - effect description";

    /// <summary>
    /// Registers the wrapped effect's Name, not this model's, and OnRemove takes that same Name
    /// away.
    /// </summary>
    protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) {
      SO.StateService.Effects.additionalDeathEffects.Add(effect.Name);
    }

    protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) {
      SO.StateService.Effects.additionalDeathEffects.Remove(effect.Name);
    }

    public override string GetAmountText() => effect.GetAmountText();

    protected override Sprite GetDefaultIcon() => effect.GetIcon();

    protected override Color GetTypeColor() => effect.GetColor();

    public override bool HasImpactOn(BuildingModel building) {
      return effect.HasImpactOn(building);
    }
  }
}
