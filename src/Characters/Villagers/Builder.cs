/*
 * A villager role that picks a construction site and then either fetches one material from storage
 * and carries it to the site, or walks to the site and stays inside until the building is marked
 * finished. Each step sets its phase in BuilderState before it awaits, so Restore can resume a
 * saved task from that phase and skip work already done, such as the space reservation, the
 * storage lock and the builder count. On cancellation each step's catch block gives back what it
 * took (reserved space, a locked or carried good, counters) and rethrows. Subscriptions to the
 * site's removal, sleep and move events stop the current action and clear the task.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;
using UniRx;
using UnityEngine.Assertions;
using Debug = UnityEngine.Debug;

namespace Rendania.Characters.Villagers {

  public class Builder : Role {

    /// <summary>
    /// Phases are compared with &lt; and &gt;, so declaration order matters: a later member means
    /// more of the task is already done.
    /// </summary>
    public enum DeliveryPhase {
      None, GoingToStorage, GoingToConstruction
    }

    public enum ConstructionPhase {
      None, GoingToConstruction, Constructing
    }

    BuilderState state;
    protected override ActorRoleState State => state;
    DeliveryPhase Delivery {
      get => state.deliveryPhase;
      set => state.deliveryPhase = value;
    }
    ConstructionPhase Construction {
      get => state.constructionPhase;
      set => state.constructionPhase = value;
    }

    /// <summary>
    /// A new role creates fresh state for the villager and registers it with StateService.
    /// </summary>
    public Builder(Villager villager) : base(villager) {
      state = new BuilderState(villager.Id);
      StateService.Register(state);
    }

    /// <summary>
    /// Takes previously saved state and does not call StateService.Register on it.
    /// </summary>
    public Builder(Villager villager, BuilderState state) : base(villager) {
      this.state = state;
    }

    /// <summary>
    /// Delivery is checked first, so if both phases are set only the delivery is resumed.
    /// </summary>
    public override void Restore() {
      base.Restore();

      if (Delivery > DeliveryPhase.None) {
        StartDelivery(
          GetDeliveryRestoredGood(),
          GetRestoredBuilding()
        ).Forget();
        return;
      }

      if (Construction > ConstructionPhase.None) {
        StartConstruction(GetRestoredBuilding()).Forget();
        return;
      }
    }

    /// <summary>
    /// The saved id may belong to a site still under construction or to an ordinary building, so
    /// the constructions dictionary is checked first.
    /// </summary>
    Building GetRestoredBuilding() {
      return BuildingsService.Constructions.ContainsKey(state.building)
        ? BuildingsService.GetConstruction(state.building)
        : BuildingsService.GetBuilding(state.building);
    }

    /// <summary>
    /// With nothing carried the builder was still heading to storage, so the good is read back from
    /// the lock held under this role's Id.
    /// </summary>
    Good GetDeliveryRestoredGood() {
      return CarriedGood.IsNone() ? GetStorage().PeekLock(Id) : CarriedGood;
    }

    /// <summary>
    /// If the finder returns null the builder stays idle until this method is called again.
    /// </summary>
    public override void LookForNewTask() {
      if (DebugModes.Assertions) {
        Assert.IsTrue(IsIdle());
        Assert.AreEqual(
          0,
          state.building,
          "Builder has some building in his state but is already idle!");
      }
      var buildingForConstruction =  BuildingsFinderService.FindBuildingForConstruction();
      if (buildingForConstruction == null) {
        return;
      } else {
        StartConstructionTask(buildingForConstruction);
      }
    }

    /// <summary>
    /// Once every cost good has arrived the builder helps construct; until then it helps deliver.
    /// </summary>
    void StartConstructionTask(Building building) {
      if (building.AllGoodsDelivered()) {
        HelpWithConstruction(building);
      } else {
        HelpWithDelivery(building);
      }
    }

    void HelpWithDelivery(Building building) {
      SetAsDelivering(building);

      StartDelivery(GetGoodToDeliver(building), building).Forget();
    }

    /// <summary>
    /// Each step is gated on the saved phase so a restored task skips finished work. For example,
    /// restored at GoingToConstruction it skips the reservation and the storage trip and only walks
    /// to the site and delivers.
    /// </summary>
    public async UniTaskVoid StartDelivery(Good good, Building building) {
      if (DebugModes.DeepLogs) {
      LogInfo($"{this} starting delivery task to bring {good} to {building.ModelName}");
      }
      try {
        WatchForBuildingRemoval(building);
        if (Delivery == DeliveryPhase.None) {
          ReservePlaceFor(good, building);
        }
        if (Delivery <= DeliveryPhase.GoingToStorage) {
          await GoToStorage(good);
        }
        await GoToConstructionSite(building);
        DeliverItem(building);
        FinishTask();
      } catch (OperationCanceledException) {
        if (building != null) {
          UnreservePlaceFor(good, building);
        }
        throw;
      }
    }

    void ReservePlaceFor(Good good, Building building) {
      building.BuildingState.deliveredGoods.ReserveSpace(good);
    }

    void UnreservePlaceFor(Good good, Building building) {
      building.BuildingState.deliveredGoods.UnreserveSpace(good);
    }

    /// <summary>
    /// The storage lock is only taken when starting fresh; a restored trip reuses the lock it
    /// already holds.
    /// </summary>
    async UniTask GoToStorage(Good good) {
      var building = GetBuilding();
      try {
        if (Delivery == DeliveryPhase.None) {
          LockInMain(good, GetBuilding(), StorageOperationType.Construction);
        }
        Delivery = DeliveryPhase.GoingToStorage;
        await GoToNearestStorage(Token);
        TakeMaterials();
      } catch (OperationCanceledException) {
        ReleaseGood(building, StorageOperationType.IngredientsReturn);
        throw;
      }
    }

    private void TakeMaterials() {
      SetCarriedGood(TakeFromMain());
      if (DebugModes.DeepLogs) {
        LogInfo($"{this} obtained {CarriedGood} from storage");
      }
    }

    Building GetBuilding() {
      return BuildingsService.GetBuildingOrConstruction(state.building);
    }

    /// <summary>
    /// If cancelled on the way, the carried good goes back to storage instead of to the site.
    /// </summary>
    async UniTask GoToConstructionSite(Building building) {
      try {
        Delivery = DeliveryPhase.GoingToConstruction;
        await GoTo(
          building,
          AnimHookType.Construction,
          Token
        );
      } catch(OperationCanceledException) {
        DisposeCarriedGoodToStorage(building, StorageOperationType.IngredientsReturn);
        throw;
      }
    }

    /// <summary>
    /// A load that fits the site's remaining limit is delivered whole; otherwise it is split.
    /// </summary>
    void DeliverItem(Building building) {
      if (CanStoreCarriedGood(building)) {
        building.Deliver(CarriedGood);
        DisposeCarriedGood();
      } else {
        StorePartialy(building);
      }
    }

    /// <summary>
    /// Example: carrying 5 of a good with a limit of 3 left, 3 are delivered to the site and the
    /// other 2 are stored back as IngredientsReturn.
    /// </summary>
    void StorePartialy(Building building) {
      int limitLeft = building.BuildingState.deliveredGoods.GetLimitLeft(CarriedGood.name);
      building.Deliver(new Good(CarriedGood.name, limitLeft));
      StoreWithSound(
        new Good(CarriedGood.name, CarriedGood.amount - limitLeft),
        building.BuildingModel.Name,
        building.Id,
        StorageOperationType.IngredientsReturn
      );
      DisposeCarriedGood();
    }

    bool CanStoreCarriedGood(Building building) {
      return building.BuildingState.deliveredGoods.GetLimitLeft(CarriedGood.name) >= CarriedGood.amount;
    }

    /// <summary>
    /// Returns early while a delivery is in progress, so the target building stays the one already
    /// saved.
    /// </summary>
    void SetAsDelivering(Building building) {
      if (Delivery > DeliveryPhase.None) {
        return;
      }
      state.building = building.Id;
      Delivery = DeliveryPhase.None;
    }

    /// <summary>
    /// Picks the first cost entry that still has unreserved space at the site and at least one unit
    /// in main storage. The amount is capped by GetMaxAmountOf against that unreserved space. If no
    /// entry qualifies it throws.
    /// </summary>
    Good GetGoodToDeliver(Building building) {
      foreach (var item in ConstructionService.GetConstructionCostFor(building.BuildingModel)) {
        if (building.BuildingState.deliveredGoods.CanReserveAny(item.name)
            && StorageService.GetStorage().IsAvailable(item.name, 1)) {
          return new Good (
            item.name,
            GetMaxAmountOf(item, building.BuildingState.deliveredGoods.GetUnreservedSpaceLeft(item.name))
          );
        }
      }

      throw new Exception($"{this} was suppose to deliver goods to {building} but he is not able to do it!");
    }

    void HelpWithConstruction(Building building) {
      SetAsConstructing(building);
      StartConstruction(building).Forget();
    }

    /// <summary>
    /// The site's builder count goes up only on a fresh start, so a restored task does not count
    /// twice. It goes down again on completion or on cancellation.
    /// </summary>
    public async UniTaskVoid StartConstruction(Building building) {
      if (DebugModes.DeepLogs) {
        LogInfo($"Start construction task of {building}");
      }
      try {
        WatchForBuildingRemoval(building);
        if (Construction == ConstructionPhase.None) {
          building.BuildingState.builders++;
        }
        if (Construction <= ConstructionPhase.GoingToConstruction) {
          await GoToConstruction(building);
        }
        await Construct(building);
        building.BuildingState.builders--;
        FinishTask();
      } catch (OperationCanceledException) {
        if (building != null) {
          building.BuildingState.builders--;
        }
        throw;
      }
    }

    private async UniTask GoToConstruction(Building building) {
      Construction = ConstructionPhase.GoingToConstruction;
      await GoTo(building, AnimHookType.Construction, Token);
    }

    /// <summary>
    /// FinishBuilding runs on both success and cancellation, so villagersInside and the shown
    /// building view are always undone once they were set.
    /// </summary>
    private async UniTask Construct(Building building) {
      try {
        View.ShowBuilding(true);
        building.BuildingState.villagersInside++;
        Construction = ConstructionPhase.Constructing;
        // Polls the site's finished flag; another party has to set it before this await completes.
        await WaitUntil(() => IsConstructionCompleted(building), Token);
        FinishBuilding(building);
      } catch (OperationCanceledException) {
        FinishBuilding(building);
        throw;
      }
    }

    void FinishBuilding(Building building) {
      if (building != null) {
        building.BuildingState.villagersInside--;
      }
      View.ShowBuilding(false);
    }

    bool IsConstructionCompleted(Building building) {
      return building.BuildingState.finished;
    }

    void SetAsConstructing(Building building) {
      state.building = building.Id;
      Construction = ConstructionPhase.None;
    }

    /// <summary>
    /// Subscriptions build up during a task and are disposed together by
    /// StopWatchingForBuildingRemoval. AddTo also ties each one to the villager's lifetime.
    /// </summary>
    List<IDisposable> buildingChangedEvents = new();

    /// <summary>
    /// Any of three events ends the task: the site is removed, the site goes to sleep, or a move of
    /// this building finishes.
    /// </summary>
    void WatchForBuildingRemoval(Building building) {
      buildingChangedEvents.Add(
        building.IsRemoved.Where(v => v).Subscribe(ReactToDestroyedConstructionSite)
          .AddTo(villager));
      buildingChangedEvents.Add(
        building.IsSleeping.Where(v => v).Subscribe(ReactToDestroyedConstructionSite)
          .AddTo(villager));
      buildingChangedEvents.Add(
        GameBlackboardService.BuildingMoveFinished.Where(b => b == building).Subscribe(ReactToDestroyedConstructionSite).AddTo(villager)
      );
    }

    void StopWatchingForBuildingRemoval() {
      foreach (var ev in buildingChangedEvents) {
        ev.Dispose();
      }
      buildingChangedEvents.Clear();
    }

    /// <summary>
    /// Clears the target and both phases, which makes IsIdle true, and drops the site
    /// subscriptions.
    /// </summary>
    private void FinishTask() {
      state.building = 0;
      Delivery = DeliveryPhase.None;
      Construction = ConstructionPhase.None;
      StopWatchingForBuildingRemoval();
      if (DebugModes.DeepLogs) {
        LogInfo($"{this} finished his tasks. Is idle? {IsIdle()}");
      }
    }

    public override void Dispose() {
      CancelCurrentAsyncAction();
      StateService.Unregister(state);
    }

    /// <summary>
    /// Resets the target and phases but leaves the removal subscriptions in place.
    /// </summary>
    public override void OnActionCancelled() {
      state.building = 0;
      Delivery = DeliveryPhase.None;
      Construction = ConstructionPhase.None;
    }

    /// <summary>
    /// Stops the running action before clearing the task state.
    /// </summary>
    public void ReactToDestroyedConstructionSite() {
      StopCurrentAction();
      FinishTask();
    }

    protected override bool IsIdle() {
      return Delivery == DeliveryPhase.None
        && Construction == ConstructionPhase.None;
    }

    public override string GetState() {
      return JSON.ToJson(state);
    }

  }

}
