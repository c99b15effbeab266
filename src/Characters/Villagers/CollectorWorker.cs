/*
 * A villager role tied to a collector building that either runs a production there or unloads its
 * finished goods to main storage. Each call of LookForNewTask starts at most one task: an unload
 * if the collector should be unloaded, otherwise a production if one can start, otherwise an
 * unload if one is possible. Producing and storing each have their own phase in
 * CollectorWorkerState, and Restore resumes whichever is set. A cancelled production is reported
 * to the collector. A cancelled unload releases the lock on the collector's storage or puts the
 * carried good back there.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers {

  public class CollectorWorker : Role {

    public enum ProducingPhase {
      None, GoingToCollector, Producing
    }

    public enum StoringPhase {
      None, GoingToCollector, ReturningToStorage
    }

    CollectorWorkerState state;
    Collector collector;

    protected override ActorRoleState State => state;
    public ProducingPhase Producing { get => state.producingPhase; private set => state.producingPhase = value; }
    public StoringPhase Storing { get => state.storingPhase; private set => state.storingPhase = value; }

    /// <summary>
    /// Creates fresh state, binds the collector and joins its workplace slot, then registers the
    /// state.
    /// </summary>
    public CollectorWorker(Villager villager, string profession, int collectorId, int workplaceIndex) : base(villager) {
      state = new CollectorWorkerState(villager.Id, profession);
      JoinCollector(BuildingsService.GetCollector(collectorId), workplaceIndex);
      StateService.Register(state);
    }

    public CollectorWorker(Villager villager, CollectorWorkerState state) : base(villager) {
      this.state = state;
    }

    void JoinCollector(Collector collector, int workplaceIndex) {
      this.collector = collector;
      state.collector = collector.Id;
      collector.Join(workplaceIndex, villager);
    }

    /// <summary>
    /// The three checks are tried in order and only the first match starts a task; if none match
    /// the worker stays idle.
    /// </summary>
    public override void LookForNewTask() {
      if (DebugModes.Assertions) {
        Assert.IsTrue(IsIdle());
        Assert.IsTrue(CarriedGood.IsNone());
      }
      if (collector.ShouldBeUnloaded()) {
        ExecuteStoringGoods().Forget();
        return;
      }

      if (collector.CanStartProduction()) {
        ExecuteProducingGoods(collector.CreatePotentialProduction(villager)).Forget();
        return;
      }

      if (collector.CanBeUnloaded()) {
        ExecuteStoringGoods().Forget();
        return;
      }
    }

    /// <summary>
    /// The collector is resolved from its saved id before any task resumes, because every step uses
    /// it.
    /// </summary>
    public override void Restore() {
      base.Restore();
      collector = BuildingsService.GetCollector(state.collector);

      if (DebugModes.Assertions) {
        Assert.IsFalse(Storing == StoringPhase.ReturningToStorage && CarriedGood.IsNone());
      }

      if (Producing > ProducingPhase.None) {
        ExecuteProducingGoods(collector.GetProductionFor(Id)).Forget();
      }

      if (Storing > StoringPhase.None) {
        ExecuteStoringGoods().Forget();
      }
    }

    /// <summary>
    /// The production comes either new from CreatePotentialProduction or restored through
    /// GetProductionFor(Id). A cancellation at any step calls ProductionBreaked on it.
    /// </summary>
    async UniTaskVoid ExecuteProducingGoods(CollectorProductionState production) {
      if (DebugModes.Assertions) {
        Assert.IsNotNull(production, $"{this} has invalid production state");
      }

      if (DebugModes.DeepLogs) {
        LogInfo($"{this} is going to {collector} in order to produce {production}");
      }

      try {
        await GoToCollector(production);
        await Produce(production);
      } catch (OperationCanceledException) {
        collector.ProductionBreaked(production);
        throw;
      }
    }

    /// <summary>
    /// The walk is skipped once production has started, and the start check is only asserted on a
    /// fresh task.
    /// </summary>
    async UniTask GoToCollector(CollectorProductionState production) {
      if (Producing > ProducingPhase.GoingToCollector) {
        return;
      }

      try {
        if (Producing == ProducingPhase.None) {
          Assert.IsTrue(collector.CanStartProduction(), "Can't start any production!");
        }
        Producing = ProducingPhase.GoingToCollector;
        await GoTo(collector, Token);
      } catch (OperationCanceledException) {
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} breaked going to the {collector}");
        }
        throw;
      }
    }

    /// <summary>
    /// Waits inside the collector until the production reports it is finished, then hands it back
    /// and clears the producing phase.
    /// </summary>
    async UniTask Produce(CollectorProductionState production) {
      LogInfo($"{this} starting to produce in {collector}");
      try {
        PrepareForProduce(production);
        await GoInside(collector, production.IsProductionFinished, Token);
        collector.FinishProduction(production);
        Producing = ProducingPhase.None;
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} finished {production} at {collector}");
        }
      } catch (OperationCanceledException) {
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} breaked {production} at {collector}");
        }
        throw;
      }
    }

    /// <summary>
    /// This guard keeps a production restored in the Producing phase from being started a second
    /// time.
    /// </summary>
    void PrepareForProduce(CollectorProductionState production) {
      if (Producing >= ProducingPhase.Producing) {
        return;
      }
      collector.StartProduction(production);
      Producing = ProducingPhase.Producing;
    }

    /// <summary>
    /// The storing phase is reset only after both steps succeed; a cancellation leaves it to
    /// OnActionCancelled.
    /// </summary>
    async UniTaskVoid ExecuteStoringGoods() {
      if (DebugModes.DeepLogs) {
        LogInfo($"{this} is going to deliver goods from {collector} to storage");
      }
      await GoToCollectorForGoods();
      await StoreCollectedGood();
      Storing = StoringPhase.None;
    }

    /// <summary>
    /// The good is locked on a fresh start only, and on cancellation the lock held under this Id is
    /// released.
    /// </summary>
    async UniTask GoToCollectorForGoods() {
      if (Storing > StoringPhase.GoingToCollector) {
        return;
      }

      try {
        if (Storing < StoringPhase.GoingToCollector) {
          LockGood();
        }
        Storing = StoringPhase.GoingToCollector;
        await GoTo(collector, Token);
      } catch (OperationCanceledException) {
        collector.ProductionStorage.Release(Id);
        throw;
      }
    }

    /// <summary>
    /// Locks the first stored good, limited to what this villager can carry.
    /// </summary>
    void LockGood() {
      collector.ProductionStorage.Lock(
        Id,
        collector.ProductionStorage.GetFirstStoredGood(GetMaxCapacity())
      );
    }

    async UniTask StoreCollectedGood() {
      if (DebugModes.DeepLogs) {
        LogInfo($"{this} is going to storage with {CarriedGood}");
      }

      await GoToStorage();
      StoreGoods();
    }

    /// <summary>
    /// The good is taken from the collector only once. If cancelled on the way it goes back into
    /// the collector's storage, not into main storage.
    /// </summary>
    async UniTask GoToStorage() {
      try {
        if (Storing < StoringPhase.ReturningToStorage) {
          SetCarriedGood(collector.ProductionStorage.Take(Id));
        }
        Storing = StoringPhase.ReturningToStorage;
        await GoToNearestStorage(Token);
      } catch (OperationCanceledException) {
        DisposeCarriedGoodTo(collector.ProductionStorage);
        throw;
      }
    }

    /// <summary>
    /// The good is recorded as Production in main storage before the villager's hands are emptied.
    /// </summary>
    void StoreGoods() {
      StoreWithSound(
        CarriedGood,
        collector.BuildingModel.Name,
        collector.Id,
        StorageOperationType.Production
      );
      DisposeCarriedGood();
    }

    protected override bool IsIdle() {
      return Producing == ProducingPhase.None
        && Storing == StoringPhase.None;
    }

    /// <summary>
    /// Stops the current action, calls Release, and clears the saved collector id.
    /// </summary>
    public void ReactToRemovedCollector() {
      StopCurrentAction();
      Release();
      state.collector = 0;
    }

    public override void OnActionCancelled() {
      Producing = ProducingPhase.None;
      Storing = StoringPhase.None;
    }

    public override void Dispose() {
      CancelCurrentAsyncAction();
      LeaveFarm();
      StateService.Unregister(state);
    }

    /// <summary>
    /// The null-conditional covers a worker disposed before JoinCollector or Restore set the
    /// collector.
    /// </summary>
    void LeaveFarm() {
      collector?.Leave(villager);
      state.collector = 0;
    }

    public override string GetState() {
      return JSON.ToJson(state);
    }

  }

}
