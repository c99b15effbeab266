/*
 * When applied, adds a timed goods entry to the shared effects state. The entry carries this
 * effect's name, the context and a first tick at GameTime + 60. Removal deletes an entry with the
 * same model name. The configured GoodRef supplies name, icon and amount for texts, and validation
 * reports a problem unless the amount is positive.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Goods Per Minute")]
    public class GoodsPerMinEffectModel : EffectModel, IValidable
    {
        public GoodRef good;

        public override bool IsPerk => true;

        public override bool IsPositive => good.amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, good.GetNameWithIcon(), good.amount);

        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            // nextTick is GameTime + 60, so an effect applied at game time 100 has its first tick
            // due at 160. The entry stores the model name, not the good or its amount.
            SO.StateService.Effects.goodsPerMin.Add(
                new TimedGoodsEffectState
                {
                    model = Name,
                    contextType = contextType,
                    contextModel = contextModel,
                    contextId = contextId,
                    nextTick = GameTime + 60,
                }
            );
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            // Entries are matched by model name only, and the first match is the one removed.
            TimedGoodsEffectState found = SO.StateService.Effects.goodsPerMin.Find(
                (g) => g.model == Name
            );
            SO.StateService.Effects.goodsPerMin.Remove(found);
        }

        public override string GetAmountText() => GetText(Texts.Effects.PerMinute, good.amount);

        public override int GetIntAmount() => good.amount;

        protected override Sprite GetDefaultIcon() => good?.good?.icon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorGoodPerMin;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Returns null when the asset is valid rather than an empty list. An amount of 0 or less
        /// gives the single problem message.
        /// </summary>
        List<string> IValidable.GetProblems()
        {
            if (good.amount <= 0)
            {
                return new List<string> { "Amount must be positive" };
            }

            return null;
        }
    }
}
