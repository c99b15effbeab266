/*
 * Serves as a shared event hub for the game scene: services and views that hold it raise events by
 * calling OnNext on its subjects and react by subscribing, so senders and listeners need not know
 * each other. Subjects pass on only what is raised after a subscription, while the reactive
 * properties keep the last value set and hand it to each new subscriber. Several events come in
 * families for one popup, such as a request, a close request and a closed signal.
 */
using System;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.View.Popups.Recipes;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    /// <summary>
    /// Unlike the read-only streams of other services, the members here are the subjects and
    /// properties themselves, so anyone holding this interface can both raise and hear them.
    /// </summary>
    public interface IGameBlackboardService : IService
    {
        Subject<string> OnGoodDiscovered { get; }
        Subject<Unit> OnTrendsUpdated { get; }
        /// <summary>
        /// The orders, trends and trade routes popups each have a request carrying a flag, a close
        /// request and a closed signal; only orders also has an opened signal. What the flag means
        /// rests with the code that raises and reads it.
        /// </summary>
        Subject<bool> OrdersPopupRequested { get; }
        /// <summary>
        /// Each blocked event carries a bool read by its listeners; nothing here holds the latest
        /// one, so a subscriber that joins late learns it only at the next raise.
        /// </summary>
        Subject<bool> OnTraderBlocked { get; }
        Subject<bool> OnRoutesBlocked { get; }
        Subject<bool> OnOrdersBlocked { get; }
        Subject<bool> OnLeavingBlocked { get; }
        Subject<bool> OnReputationFromResolveBlocked { get; }
        Subject<bool> OnFavoringBlocked { get; }
        Subject<bool> OnConsumptionControlBlocked { get; }
        Subject<ProfessionModel> WorkerAssigned { get; }
        Subject<ProfessionModel> WorkerUnassigned { get; }
        Subject<Relic> OnRelicResolved { get; }
        Subject<Workshop> OnWaterUsed { get; }
        Subject<Building> BuildingMoveFinished { get; }
        Subject<Building> BuildingFinished { get; }
        Subject<TradingPost> TradingPostFinished { get; }
        Subject<TradingPost> TradingPostRemoved { get; }
        Subject<Transform> OnFocusTransformRequested { get; }
        /// <summary>
        /// GameInputService passes the object of each OnPointerLocked into its pointer lock's Lock,
        /// and the object of each OnPointerReleased into Release; while that lock reports locked, a
        /// press in the world starts no pick, so a tool that raises a lock needs a matching
        /// release.
        /// </summary>
        Subject<object> OnPointerLocked { get; }
        Subject<RecipesPopupRequest> RecipesPopupRequested { get; }
        Subject<Building> OnBuildingPanelShown { get; }
        Subject<Building> OnBuildingPanelClosed { get; }
        Subject<object> OnPointerReleased { get; }
        Subject<Transform> OnFocusTransformReleased { get; }
        Subject<Hearth> OnHubLeveledUp { get; }
        Subject<Unit> OnBlightCystSpawned { get; }
        Subject<Unit> OnBlightCystRemoved { get; }
        Subject<Unit> OnBlightCystBurned { get; }
        Subject<Unit> OnHearthCorrupted { get; }
        Subject<OrderState> OnExternalOrderStarted { get; }
        Subject<Unit> TradeRoutesPopupClosed { get; }
        Subject<Unit> OnCropsWitherRequested { get; }
        /// <summary>
        /// GameInputService answers each OnFocusRequested by moving the camera controller's parent
        /// to the world center of the given grid field.
        /// </summary>
        Subject<Vector2Int> OnFocusRequested { get; }
        /// <summary>
        /// A reactive property starts at default, which is null for these reference types, and in
        /// UniRx notifies only when set to a value unequal to the current one; a subscriber joining
        /// later gets the current value at once.
        /// </summary>
        ReactiveProperty<IHookedEffectsPreviewProvider> HookedEffectsPreviewProvider { get; }
        Subject<Unit> BuildingsCategoryShown { get; }
        Subject<Type> PreviewPanelOpened { get; }
        Subject<Type> PreviewPanelClosed { get; }
        ReactiveProperty<RaceModel> PickedRace { get; }
        /// <summary>
        /// The fog and cloud materials stay null until some code sets them, so readers must handle
        /// the null before that.
        /// </summary>
        ReactiveProperty<Material> GladesFogMaterial { get; }
        ReactiveProperty<Material> DeepForestFogMaterial { get; }
        ReactiveProperty<Material> CloudsMaterial { get; }
        Subject<GoodCategoryModel> GoodsCategoryRequested { get; }
        Subject<Unit> OrdersPopupCloseRequested { get; }
        Subject<Unit> OrdersPopupOpened { get; }
        Subject<Unit> OrdersPopupClosed { get; }
        Subject<bool> TrendsPopupRequested { get; }
        Subject<Unit> TrendsPopupCloseRequested { get; }
        Subject<Unit> TrendsPopupClosed { get; }
        Subject<bool> TradeRoutesPopupRequested { get; }
        Subject<Unit> TradeRoutesPopupCloseRequested { get; }
        Subject<Unit> ResolvePopupRequested { get; }
        Subject<Unit> OnRewardsPopupRequested { get; }
        Subject<RaceModel> OnRacePanelShowRequested { get; }
        Subject<RaceModel> OnRacePanelHideRequested { get; }
    }

    // The game's events, for anyone in the game scene to raise and hear
    public class GameBlackboardService : GameService, IGameBlackboardService
    {
        /// <summary>
        /// Each member is a get-only auto-property filled once when the service is constructed, so
        /// every subscription, made at any time, attaches to the same instance.
        /// </summary>
        public Subject<string> OnGoodDiscovered { get; } = new Subject<string>();
        public Subject<Unit> OnTrendsUpdated { get; } = new Subject<Unit>();
        public Subject<bool> OrdersPopupRequested { get; } = new Subject<bool>();
        public Subject<bool> OnTraderBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnRoutesBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnOrdersBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnLeavingBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnReputationFromResolveBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnFavoringBlocked { get; } = new Subject<bool>();
        public Subject<bool> OnConsumptionControlBlocked { get; } = new Subject<bool>();
        public Subject<ProfessionModel> WorkerAssigned { get; } = new Subject<ProfessionModel>();
        public Subject<ProfessionModel> WorkerUnassigned { get; } = new Subject<ProfessionModel>();
        public Subject<Relic> OnRelicResolved { get; } = new Subject<Relic>();
        public Subject<Workshop> OnWaterUsed { get; } = new Subject<Workshop>();
        public Subject<Building> BuildingMoveFinished { get; } = new Subject<Building>();
        public Subject<Building> BuildingFinished { get; } = new Subject<Building>();
        public Subject<TradingPost> TradingPostFinished { get; } = new Subject<TradingPost>();
        public Subject<TradingPost> TradingPostRemoved { get; } = new Subject<TradingPost>();
        /// <summary>
        /// Focus on a transform is requested and released through two separate subjects, like the
        /// pointer lock and release.
        /// </summary>
        public Subject<Transform> OnFocusTransformRequested { get; } = new Subject<Transform>();
        public Subject<object> OnPointerLocked { get; } = new Subject<object>();
        public Subject<RecipesPopupRequest> RecipesPopupRequested { get; } = new Subject<RecipesPopupRequest>();
        public Subject<Building> OnBuildingPanelShown { get; } = new Subject<Building>();
        public Subject<Building> OnBuildingPanelClosed { get; } = new Subject<Building>();
        public Subject<object> OnPointerReleased { get; } = new Subject<object>();
        public Subject<Transform> OnFocusTransformReleased { get; } = new Subject<Transform>();
        public Subject<Hearth> OnHubLeveledUp { get; } = new Subject<Hearth>();
        public Subject<Unit> OnBlightCystSpawned { get; } = new Subject<Unit>();
        public Subject<Unit> OnBlightCystRemoved { get; } = new Subject<Unit>();
        public Subject<Unit> OnBlightCystBurned { get; } = new Subject<Unit>();
        public Subject<Unit> OnHearthCorrupted { get; } = new Subject<Unit>();
        public Subject<OrderState> OnExternalOrderStarted { get; } = new Subject<OrderState>();
        public Subject<Unit> TradeRoutesPopupClosed { get; } = new Subject<Unit>();
        public Subject<Unit> OnCropsWitherRequested { get; } = new Subject<Unit>();
        public Subject<Vector2Int> OnFocusRequested { get; } = new Subject<Vector2Int>();
        public ReactiveProperty<IHookedEffectsPreviewProvider> HookedEffectsPreviewProvider { get; } = new ReactiveProperty<IHookedEffectsPreviewProvider>();
        public Subject<Unit> BuildingsCategoryShown { get; } = new Subject<Unit>();
        /// <summary>
        /// Preview panels announce opening and closing by passing a Type, so listeners can tell
        /// which panel changed by comparing types.
        /// </summary>
        public Subject<Type> PreviewPanelOpened { get; } = new Subject<Type>();
        public Subject<Type> PreviewPanelClosed { get; } = new Subject<Type>();
        public ReactiveProperty<RaceModel> PickedRace { get; } = new ReactiveProperty<RaceModel>();
        public ReactiveProperty<Material> GladesFogMaterial { get; } = new ReactiveProperty<Material>();
        public ReactiveProperty<Material> DeepForestFogMaterial { get; } = new ReactiveProperty<Material>();
        public ReactiveProperty<Material> CloudsMaterial { get; } = new ReactiveProperty<Material>();
        public Subject<GoodCategoryModel> GoodsCategoryRequested { get; } = new Subject<GoodCategoryModel>();
        public Subject<Unit> OrdersPopupCloseRequested { get; } = new Subject<Unit>();
        public Subject<Unit> OrdersPopupOpened { get; } = new Subject<Unit>();
        public Subject<Unit> OrdersPopupClosed { get; } = new Subject<Unit>();
        public Subject<bool> TrendsPopupRequested { get; } = new Subject<bool>();
        public Subject<Unit> TrendsPopupCloseRequested { get; } = new Subject<Unit>();
        public Subject<Unit> TrendsPopupClosed { get; } = new Subject<Unit>();
        public Subject<bool> TradeRoutesPopupRequested { get; } = new Subject<bool>();
        public Subject<Unit> TradeRoutesPopupCloseRequested { get; } = new Subject<Unit>();
        public Subject<Unit> ResolvePopupRequested { get; } = new Subject<Unit>();
        public Subject<Unit> OnRewardsPopupRequested { get; } = new Subject<Unit>();
        /// <summary>
        /// Showing and hiding a race's panel go through two subjects, each carrying the race model
        /// concerned.
        /// </summary>
        public Subject<RaceModel> OnRacePanelShowRequested { get; } = new Subject<RaceModel>();
        public Subject<RaceModel> OnRacePanelHideRequested { get; } = new Subject<RaceModel>();
    }
}
