/*
 * Adds goods to storage or takes them out when applied. A configured amount above zero stores the
 * scaled good. Zero or below removes goods, capped at what storage holds. Scaling changes the
 * amount only for meta currencies while a game is active, where the meta economy service computes
 * the gain for the biome's difficulty; otherwise the configured amount is used unchanged.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Goods")]
    public class GoodsEffectModel : EffectModel
    {
        [SerializeField]
        private GoodRef good;

        public override bool IsPerk => false;

        public override bool IsPositive => true;

        protected override string FormatedDescription =>
            TryFormat(description.Text, good.GetNameWithIcon(), GetScaledAmount());

        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

        public override bool HasStoredAmount => true;

        /// <summary>
        /// Reports what storage currently holds of the configured good, not this effect's amount.
        /// </summary>
        public override int GetStoredAmount => SO.StorageService.GetAmount(good.Name);

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            ChangeGoods(contextType, contextModel, contextId);
        }

        /// <summary>
        /// Removal takes the size of the configured amount; only meta goods scale, and that
        /// happens only while a game is active.
        /// </summary>
        void ChangeGoods(EffectContextType contextType, string contextModel, int contextId)
        {
            // The sign of the configured amount, not the scaled one, chooses the branch. An amount
            // of 0 goes to RemoveGoods, which then removes 0.
            if (good.amount > 0)
            {
                StoreGoods(contextType, contextModel, contextId);
            }
            else
            {
                RemoveGoods(contextType, contextModel, contextId);
            }
        }

        void RemoveGoods(EffectContextType contextType, string contextModel, int contextId)
        {
            // GetOperationModel and ContextToOperationType turn the effect context into the model
            // and type of the storage operation; the context id is passed alongside.
            SO.StorageService.Remove(
                new Good(good.Name, GetMaxAmountToRemove(good)),
                GetOperationModel(contextType, contextModel),
                contextId,
                ContextToOperationType(contextType)
            );
        }

        void StoreGoods(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.StorageService.Store(
                GetScaledGood(),
                GetOperationModel(contextType, contextModel),
                contextId,
                ContextToOperationType(contextType)
            );
        }

        /// <summary>
        /// Example: a configured amount of -5 outside a game stays -5, so with 3 in storage
        /// Mathf.Min(5, 3) removes 3. Removal therefore never asks for more than storage holds.
        /// </summary>
        int GetMaxAmountToRemove(GoodRef good) =>
            Mathf.Min(Mathf.Abs(GetScaledAmount()), SO.StorageService.GetStorage().GetAmount(good.Name));

        public override string GetAmountText() => GetScaledAmount().ToString();

        public override int GetIntAmount() => GetScaledAmount();

        protected override Sprite GetDefaultIcon() => good?.good?.icon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorRawGood;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Returns good.amount unchanged outside a game or for a good that is not a meta currency.
        /// Only the remaining case goes through the meta economy service.
        /// </summary>
        private int GetScaledAmount()
        {
            if (!IsGameActive || !SO.MetaEconomyService.IsMetaCurrency(good.good))
                return good.amount;

            return SO.MetaEconomyService.GetGainFor(good, SO.BiomeService.Difficulty);
        }

        /// <summary>
        /// Builds a new Good from the name and the scaled amount; StoreGoods passes this value to
        /// storage.
        /// </summary>
        public Good GetScaledGood() => new(good.Name, GetScaledAmount());
    }
}
