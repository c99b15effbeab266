/*
 * Base for villager professions. It keeps the villager, exposes its view, and manages the pooled
 * object shown in the villager's hands while a good is carried. Subclasses supply IsIdle, which
 * also answers IsReadyForTask, and GetState for serialization.
 */
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers
{
    public abstract class Role : ActorRole
    {
        protected Villager villager;
        private GameObject carriedItem;

        protected VillagerView View => villager.view;

        public abstract string GetState();

        protected Role() { }

        public Role(Villager villager)
            : base(villager)
        {
            this.villager = villager;
        }


        public bool IsReadyForTask() => IsIdle();

        /// <summary>
        /// Capacity is never below 1, even if effects return 0 or a negative value. For example, an
        /// effect result of 0 gives 1.
        /// </summary>
        protected override int GetMaxCapacity()
            => Mathf.Max(1, EffectsService.GetVillagerCapacity(villager));

        public override string ToString()
        {
            return $"[{Id}] {GetType().Name} {villager.Race}";
        }

        /// <summary>
        /// Returns the object to the pool under CarriedGood.name. This relies on CarriedGood still
        /// naming the good that was shown.
        /// </summary>
        protected override void DisposeCarriedItem()
        {
            if (carriedItem == null) return;

            ItemsPoolService.ReleaseGood(CarriedGood.name, carriedItem);
            carriedItem = null;
        }

        /// <summary>
        /// Takes a pooled object for the good and parents it to the villager's cargo container.
        /// </summary>
        protected override void ShowCarring(Good good)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(good.IsNone(), $"{this} is trying to show {good} but its none!");
                Assert.IsNull(carriedItem, $"{this} is trying to show carring {good} but he is already showing {carriedItem} in hand!");
            }

            carriedItem = ItemsPoolService.GetGood(good.name, villager.cargoContainer.transform);
        }

        protected void Release()
        {
            VillagersService.ReleaseFromProfession(villager, true);
        }

        public virtual bool CanRest() => true;
    }
}
