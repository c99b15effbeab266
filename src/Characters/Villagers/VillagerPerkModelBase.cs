/*
 * Defines the base of a villager perk as a shared asset. Apply and Remove pass the villager to the
 * subclass's OnApply and OnRemove, and OnUpdate gives it the perk's dynamic state. Description
 * picks between the formatted and the raw localized text.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// A perk that a villager holds
    /// </summary>
    public abstract class VillagerPerkModel : SO
    {
        public LocaText displayName;
        public LocaText description;
        public bool isPositive = true;
        public bool formatDescription = true;

        public abstract Sprite Icon { get; }

        /// <summary>
        /// With formatDescription off, the raw localized text is shown.
        /// </summary>
        public string Description => formatDescription ? FormatedDescription : description.Text;

        /// <summary>
        /// The base returns the text unchanged, so formatDescription only matters for a subclass
        /// that overrides this to fill in its values.
        /// </summary>
        protected virtual string FormatedDescription => description.Text;

        protected virtual string GetDescriptionInfo => "No dynamic arguments";

        protected virtual bool DescriptionVisable => true;

        public void Apply( Villager villager ) => OnApply( villager );

        public void Remove( Villager villager ) => OnRemove( villager );

        protected abstract void OnApply( Villager villager );

        protected abstract void OnRemove( Villager villager );

        public abstract void OnUpdate( Villager villager, VillagerDynamicPerkState state );

        public abstract string GetAmountText();
    }
}
