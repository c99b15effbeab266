/*
 * Runs a cart bound to one production building that carries the building's produced goods to the
 * nearest storage. A job locks goods in the building's production storage, drives there, takes
 * them, drives to the nearest storage and stores them, with the current phase kept in
 * ProductionStorageCartState so Restore can resume it. Each step checks the phase to skip work a
 * resumed job has already done, and cancellation hands the lock or the carried goods back to the
 * building.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using Newtonsoft.Json;
using UnityEngine.Assertions;

namespace Rendania.Characters.Carts
{
    public class ProductionStorageCart : CartRole
    {
        /// <summary>
        /// Compared by order, so the values must follow the order of the steps.
        /// </summary>
        public enum StoringPhase
        {
            None,
            GoingToBuilding,
            ReturningToStorage
        }

        private ProductionStorageCartState state;
        private ProductionBuilding building;

        protected override ActorRoleState State => state;
        public StoringPhase Storing { get => state.storingPhase; private set => state.storingPhase = value; }

        public ProductionStorageCart(Cart cart, ProductionBuilding building) : base(cart)
        {
            Assert.IsNotNull(building);
            state = new(cart.Id);
            JoinBuilding(building);
            StateService.Register(state);
        }

        /// <summary>
        /// Constructor for a loaded cart; Restore resolves the building from state.workplaceId.
        /// </summary>
        public ProductionStorageCart(Cart cart, ProductionStorageCartState state) : base(cart)
        {
            this.state = state;
        }

        private void JoinBuilding(ProductionBuilding building)
        {
            Assert.IsNotNull(building);
            this.building = building;
            state.workplaceId = building.Id;
            building.AddCart(Id);
        }

        public override void LookForNewTask()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsNotNull(building);
                Assert.IsTrue(state.workplaceId > 0);
            }

            // The cart serves only its own building and does nothing when that building needs no
            // unloading.
            if (building.ShouldBeUnloaded() || building.CanBeUnloaded())
            {
                ExecuteStoring().Forget();
                return;
            }
        }
        
        public override void Restore()
        {
            base.Restore();
            // The workplace is resolved on load by its id, whatever kind of production building it
            // is.
            building = (ProductionBuilding)BuildingsService.GetBuilding(state.workplaceId);
            if (Storing > StoringPhase.None)
            {
                ExecuteStoring().Forget();
            }
        }

        private async UniTaskVoid ExecuteStoring()
        {
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} is going to deliver goods from {building} to storage");
            }
            // The steps run in this order; a cancellation in one is rethrown and ends the chain.
            LockGood();
            await CollectGoodsFromMine();
            await StoreCollectedGood();
        }

        private async UniTask CollectGoodsFromMine()
        {
            // A restored cart already returning to storage carries the goods, so the trip to the
            // building is skipped.
            if (Storing > StoringPhase.GoingToBuilding)
            {
                return;
            }
            try
            {
                Storing = StoringPhase.GoingToBuilding;
                await GoTo(building, Token);
                // Unlike HaulerCart, the goods are taken only after arriving at the building.
                SetCarriedGood(building.ProductionStorage.Take(Id));
            }
            catch (OperationCanceledException)
            {
                // Frees the lock so the goods stay available in the building.
                building.ProductionStorage.Release(Id);
                throw;
            }
        }

        private void LockGood()
        {
            // A resumed job already holds its lock, so goods are locked only for a new job.
            if (Storing > StoringPhase.None)
            {
                return;
            }
            // The lock, under this cart's Id, covers the first stored good for up to one full
            // load.
            building.ProductionStorage.Lock(Id, building.ProductionStorage.GetFirstStoredGood(GetMaxCapacity()));
        }

        private async UniTask StoreCollectedGood()
        {
            if (DebugModes.DeepLogs)
            {
                LogInfo($"{this} is going to storage with {CarriedGood}");
            }
            await GoToStorage();
            StoreGoods();
        }

        private async UniTask GoToStorage()
        {
            try
            {
                Storing = StoringPhase.ReturningToStorage;
                await GoToNearestStorage(Token);
            }
            catch (OperationCanceledException)
            {
                // Goods carried when the trip is cancelled go back to the building's production
                // storage.
                DisposeCarriedGoodTo(building.ProductionStorage);
                throw;
            }
        }

        private void StoreGoods()
        {
            StoreWithSound(CarriedGood, building.BuildingModel.Name, building.Id, StorageOperationType.Production);
            DisposeCarriedGood();
            // Resetting the phase last marks the cart idle for the next LookForNewTask.
            Storing = StoringPhase.None;
        }

        public override void Dispose()
        {
            CancelCurrentAsyncAction();
            LeaveBuilding();
            StateService.Unregister(state);
        }

        public override void OnActionCancelled()
        {
            Storing = StoringPhase.None;
        }

        private void LeaveBuilding()
        {
            building?.RemoveCart(Id);
            state.workplaceId = 0;
        }

        protected override bool IsIdle() => Storing == StoringPhase.None;

        public override string GetStateDescription()
        {

            // Each phase maps to a localized tooltip; None gives the idling text.
            switch (state.storingPhase)
            {
                case StoringPhase.GoingToBuilding:
                    return GetText("GameUI_ProductionSlot_Tooltip_MovingToStore_Desc");
                case StoringPhase.ReturningToStorage:
                    return GetText("GameUI_ProductionSlot_Tooltip_Storing_Desc");
                default:
                    return GetText("GameUI_ProductionSlot_Tooltip_Idling_Desc");
            }
        }
    }

    [Serializable]
    public class ProductionStorageCartState : ActorRoleState
    {
        public int workplaceId;
        public ProductionStorageCart.StoringPhase storingPhase;

        [JsonConstructor]
        private ProductionStorageCartState() { }
        public ProductionStorageCartState(int id) : base(id) { }
    }
}
