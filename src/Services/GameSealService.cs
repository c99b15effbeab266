/*
 * Drives the seal in the sealed biome. Each kit of the seal offers several orders, and completing
 * one finishes the kit, cancels its other orders, grants the kit's reward and announces the orders
 * of the next uncompleted kit. Completion is stored as the kit's completedIndex, and the seal
 * counts as completed once the first seal's last kit has an index of 0 or more.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    /// <summary>
    /// Handles seals mechanics in biome
    /// </summary>
    public class GameSealService : GameService, IService, IGameSealService
    {
        public Subject<SealKitState> OnKitCompleted { get; } = new Subject<SealKitState>();

        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService, Serviceable.OrdersService };

        protected override UniTask OnLoading()
        {
            AddServicesLoadingCallback(StartOrders);
            return base.OnLoading();
        }

        /// <summary>
        /// A new game starts the first kit's orders; a loaded one takes back the orders under way, as the
        /// orders service saved them.
        /// </summary>
        void StartOrders()
        {
            // Only a fresh game in the sealed biome announces the first kit's orders here.
            if (Serviceable.WasNotLoaded && IsSealedBiome())
                MonitorNextOrders();

            // Matching by id makes kit.orders hold the same objects the orders service tracks;
            // entries with no match stay as they are.
            foreach (var kit in Serviceable.StateService.Buildings.seals.SelectMany(s => s.kits))
                for (int i = 0; i < kit.orders.Length; i++)
                    if (Serviceable.OrdersService.Orders.TryGetValue(kit.orders[i].id, out var order))
                        kit.orders[i] = order;
        }


        /// <summary>
        /// Order matters: the chosen order is completed and its siblings are cancelled before
        /// completedIndex is set. MonitorNextOrders runs last, so it finds the next uncompleted kit
        /// or stops if this was the last one.
        /// </summary>
        public void CompletePart(SealKitState state, SealKitModel model, int index)
        {
            CompleteOrder(state, index);
            MarkAsCompleted(state, index);
            GrantReward(model);
            DispatchCompletedEvent(state);
            MonitorNextOrders();
        }

        void MonitorNextOrders()
        {
            if (IsSealCompleted())
                return;

            foreach (var order in GetSeal().GetFirstUncompletedKit().orders)
            {
                Serviceable.GameBlackboardService.OnExternalOrderStarted.OnNext(order);
            }
        }

        /// <summary>
        /// Takes the first registered seal building; First throws if there is none.
        /// </summary>
        Seal GetSeal() => Serviceable.BuildingsService
                                     .Seals
                                     .Values
                                     .First();

        void CompleteOrder(SealKitState state, int index)
        {
            Serviceable.OrdersService
                       .CompleteExternalOrder(state.orders[index],
                                              Serviceable.Settings.GetOrder(state.orders[index].model),
                                              GetSeal().ModelName,
                                              StorageOperationType.BuildingGeneric);

            // Null slots and the completed index are skipped, and every other order of the kit is
            // cancelled.
            for (int i = 0; i < state.orders.Length; i++)
            {
                if (state.orders[i] == null)
                    continue;

                if (i == index)
                    continue;

                Serviceable.OrdersService
                           .CancelExternalOrder(state.orders[i]);
            }
        }

        void MarkAsCompleted(SealKitState state, int index)
        {
            state.completedIndex = index;
        }

        void GrantReward(SealKitModel model)
        {
            model.reward.Apply(EffectContextType.None, null, 0);
        }

        void DispatchCompletedEvent(SealKitState state)
        {
            OnKitCompleted.OnNext(state);
        }

        /// <summary>
        /// Returns false when there is no seal state. Otherwise only the first seal's last kit is
        /// checked, where a completedIndex below 0 means not done.
        /// </summary>
        public bool IsSealCompleted()
        {
            if (Serviceable.StateService.Buildings.seals.Count == 0)
                return false;

            var lastKit = Serviceable.StateService
                                     .Buildings
                                     .seals
                                     .First()
                                     .kits
                                     .Last();

            return lastKit.completedIndex >= 0;
        }

        public bool IsSealedBiome() => Serviceable.Settings.worldConfig.sealedBiome == Serviceable.Biome;

        /// <summary>
        /// A debug seal set in the build overrides the seal near the player's world field.
        /// </summary>
        public WorldSealModel GetCurrentWorldSeal()
        {
            if (Serviceable.Build.debugSeal != null)
                return Serviceable.Build.debugSeal;

            return Serviceable.WorldStateService.GetNearbySeal(Serviceable.MetaStateService.GameConditions.worldField);
        }

        public Vector2Int GetSealField() => Serviceable.StateService.World.sealField;
    }
}
