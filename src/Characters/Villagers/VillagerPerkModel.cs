/*
 * Two villager perk assets: one adds or removes a resolve effect on the villager; the other adds
 * or subtracts a fixed amount on the villager's perk speed factor.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
  [CreateAssetMenu( menuName = "Rendania/Villager Perk/Resolve" )]
  public class VillagerResolveEffectPerkModel : VillagerPerkModel, IPreviewableModel
  {
    public ResolveEffectModel effect;

    protected override string FormatedDescription => GetFormatedDescription();
    protected override string GetDescriptionInfo => "{0} - amount";

    /// <summary>
    /// The plain description is shown only when formatDescription is off.
    /// </summary>
    protected override bool DescriptionVisable => !formatDescription;

    public override Sprite Icon => effect?.icon;

    protected override void OnApply( Villager villager ) { villager.AddEffect( effect ); }

    protected override void OnRemove( Villager villager ) { villager.RemoveEffect( effect ); }

    public override void OnUpdate( Villager villager, VillagerDynamicPerkState state ) { }

    private string GetFormatedDescription() { return effect.description.Text + " " + GetDetailDescription(); }

    private string GetDetailDescription()
    {
      // The section format shows positives with a plus sign and negatives with the dash in the
      // format, and zero as empty: 3 gives "+3", 0 gives "".
      return GetText(
        "Reward_Generic_GlobalResolveEffect_Description",
        effect.GetScalledAmount().ToString( "+0;‑0;" ) );
    }

    public override string GetAmountText() { return effect.GetScalledAmount().ToString( "+0;‑0;" ); }
  }

  [CreateAssetMenu( menuName = "Rendania/Villager Perk/Speed" )]
  public class VillagerSpeedPerkModel : VillagerPerkModel
  {
    public Sprite icon;
    public float  amount = 0.1f;

    protected override string FormatedDescription => TryFormat( description.Text, GetAmountText() );

    protected override string GetDescriptionInfo => "{0} - amount";

    public override Sprite Icon => icon;

    /// <summary>
    /// Additive, so removal undoes exactly what was applied; two perks of 0.1 raise the factor by
    /// 0.2.
    /// </summary>
    protected override void OnApply( Villager villager ) { villager.state.perks.speedFactor += amount; }

    protected override void OnRemove( Villager villager ) { villager.state.perks.speedFactor -= amount; }

    public override void OnUpdate( Villager villager, VillagerDynamicPerkState state ) { }

    public override string GetAmountText() { return GetPercentage( amount, true, true ); }
  }
}
