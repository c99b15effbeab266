using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    // A perk that a villager holds
    public abstract class VillagerPerkModel : SO
    {
        public LocaText displayName;
        [SerializeField] protected LocaText description;
        public bool isPositive;

        public string Description => description.Text;

        public abstract Sprite Icon { get; }

        public abstract string GetAmountText();
    }
}
