/*
 * A debt effect. Applying it hands the effect and its context type, model and id to
 * PaymentsService.AddPayment. Its amount text and default icon come from costPerPayment. Its color
 * is the default one. It is never a perk and impacts no building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects.Payment
{
    // A debt: its cost is due some seasons after the effect was applied, else the penalty follows
    [CreateAssetMenu( menuName = "Rendania/Effects/Payment" )]
    public class PaymentEffectModel : EffectModel
    {
        public GoodRef costPerPayment;
        public PaymentAmount payment;
        public int seasonsToPay;
        public EffectModel penalty;
        public bool showEffectAsPerk;

        public override bool IsPerk => false;

        protected override void OnApply( EffectContextType contextType, string contextModel, int contextId ) =>
            SO.PaymentsService.AddPayment( this, contextType, contextModel, contextId );

        public override string GetAmountText() => costPerPayment.ToGood().ToString();
        protected override Sprite GetDefaultIcon() => costPerPayment.Icon;
        protected override Color GetTypeColor() => GetDefaultColor();
        public override bool HasImpactOn( BuildingModel building ) => false;
    }
}
