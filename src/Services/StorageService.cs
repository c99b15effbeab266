/*
 * Routes colony-wide storage changes through one main storage, records each change as a queued
 * operation in the trends state, and picks nearby storages for pickups. Loading waits until the
 * buildings service holds at least one storage, stores the embark and biome goods, then starts a
 * 0.1-second interval that applies timed goods effects. Store, Remove, Lock and Release on the
 * main storage go through RegisterOperation, which merges a change into a matching queued entry or
 * adds a new one. ReturnTo and TakeFrom register a pair of opposite entries when the target is not
 * the main storage.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
public class StorageService : GameService, IStorageService
{
    /// <summary>
    /// Caches the first value of the buildings service storage dictionary on first read;
    /// Enumerable.First throws on an empty dictionary, so any read before a storage exists fails.
    /// </summary>
    public Storage Main
    {
        get
        {
            if (main == null)
            {
                var mainPair = Serviceable.BuildingsService.Storages.First();
                main = mainPair.Value;
            }

            return main;
        }
    }

    protected override IService[] GetDependencies() => new IService[] {
        Serviceable.MapGenerationService,
        Serviceable.StateService,
        Serviceable.GameTimeService,
        Serviceable.BiomeService,
    };

    protected override async Cysharp.Threading.Tasks.UniTask OnLoading()
    {
        // Order matters: StoreInitialGoods reads Main, which needs a storage to exist, and the
        // update loop stores and removes through Main.
        await WaitForStorage();
        StoreInitialGoods();
        SetUpUpdate();
    }

    private async Cysharp.Threading.Tasks.UniTask WaitForStorage() =>
        await Cysharp
            .Threading
            .Tasks
            .UniTask
            .WaitUntil(()
                    => Serviceable.BuildingsService.Storages.Count > 0,
                cancellationToken: DestroyToken
            );

    private void StoreInitialGoods()
    {
        // Skips when WasNotLoaded is false, so embark and biome goods are stored only in the other
        // case.
        if (!Serviceable.WasNotLoaded)
            return;

        Store(Serviceable.StateService.Conditions.embarkGoods, StorageOperationType.InitialCaravan);
        Store(Serviceable.Biome.initialGoods, StorageOperationType.InitialCaravan);
    }

    public Storage GetStorage()
    {
        // The assertion runs only with DebugModes.Assertions on; without it, an empty storage set
        // still fails inside Main.
        if (DebugModes.Assertions)
            Assert.IsTrue(Serviceable.BuildingsService.Storages.Count > 0, "Storage is not ready yet!");
        return Main;
    }

    public int GetAmount(string goodName) => GetStorage().GetAmount(goodName);

    /// <summary>
    /// Store reads this before adding a good to decide whether to raise the discovery event.
    /// </summary>
    public bool WasDiscovered(string name) => GetStorage().state.goods.WasCollected(name);

    private Storage main;
    /// <summary>
    /// Keyed by owner building id; Register uses Dictionary.Add, so a second storage for the same
    /// owner id throws, while Unregister of an unknown id does nothing.
    /// </summary>
    public Dictionary<int, BuildingStorage> LocalStorages { get; } = new();
    public Dictionary<int, BuildingIngredientsStorage> IngredientsStorages { get; } = new();

    #region Local Storages

    public void Register(BuildingStorage storage) => LocalStorages.Add(storage.Owner.Id, storage);

    public void Unregister(BuildingStorage storage) => LocalStorages.Remove(storage.Owner.Id);

    /// <summary>
    /// Every storage in the buildings service is a candidate, judged only by Main's limit-adjusted
    /// amount, not its own. Local storages then replace it when within maxLocalStorageDistance, no
    /// farther than the best so far, and holding the good. Example: a main storage at 12 and a
    /// local one at 5 holding 3 units with a limit of 10 gives the local one; a local one at 15 is
    /// skipped. Returns null if nothing qualifies.
    /// </summary>
    public IStorage GetLocalStorageWith(string goodName, Vector2 pos, bool respectLimit)
    {
        IStorage closestStorage = null;
        // Starting at int.MaxValue lets the first main storage always win the comparison.
        float    minDistance    = int.MaxValue;

        if (GetAmountWithLimit(goodName) > 0)
            foreach (var storage in Serviceable.BuildingsService.Storages.Values)
            {
                var distance = Vector2.Distance(storage.EntranceCenter, pos);
                // Using <= means the later of equally distant storages wins; locals also win ties
                // because they skip only when strictly farther.
                if (distance <= minDistance)
                {
                    closestStorage = storage;
                    minDistance    = distance;
                }
            }

        // With an active limit and a negative limit-adjusted amount, the first loop was skipped
        // too, so this returns null.
        if (!CanTakeFromLocalStorage(goodName))
            return closestStorage;

        foreach (var storage in LocalStorages.Values)
        {
            var distance = Vector2.Distance(storage.Owner.EntranceCenter, pos);

            if (distance > Serviceable.Settings.logisticConfig.maxLocalStorageDistance)
                continue;

            if (distance > minDistance)
                continue;

            if (storage.Goods.GetAmount(goodName) <= 0)
                continue;

            closestStorage = storage;
            minDistance    = distance;
        }

        return closestStorage;
    }

    public bool CanTakeFromLocalStorage(string goodName)
    {
        // Without an active limit this is always true; with one, it holds while Main's
        // limit-adjusted amount is zero or more.
        if (Serviceable.StoragePrefsService.IsLimitActive(goodName))
            return GetAmountWithLimit(goodName) >= 0;

        return true;
    }

    public int GetAmountWithLimit(string goodName) => Main.GetAmountWithLimit(goodName);

    public bool InDistance(IStorage storage, Building building) =>
        Vector2.Distance(storage.Owner.EntranceCenter, building.EntranceCenter) <= Serviceable.Settings.logisticConfig.maxLocalStorageDistance;

    public bool HasStorage(int id) => Serviceable.BuildingsService.Storages.ContainsKey(id) || LocalStorages.ContainsKey(id);

    /// <summary>
    /// Checks the buildings service first, so an id present in both places resolves to the building
    /// storage; an unknown id returns null.
    /// </summary>
    public IStorage GetStorage(int id)
    {
        if (Serviceable.BuildingsService.Storages.ContainsKey(id))
            return Serviceable.BuildingsService.GetStorage(id);

        if (LocalStorages.ContainsKey(id))
            return LocalStorages[id];

        return null;
    }

    #endregion

    #region Colony Storages

    public void Register(BuildingIngredientsStorage storage) => IngredientsStorages.Add(storage.owner.Id, storage);

    public void Unregister(BuildingIngredientsStorage storage) => IngredientsStorages.Remove(storage.owner.Id);

    /// <summary>
    /// The indexer throws for an id that was never registered.
    /// </summary>
    public BuildingIngredientsStorage GetIngredientsStorage(int id) => IngredientsStorages[id];

    #endregion

    public void Store(IEnumerable<Good> goods, StorageOperationType type)
    {
        foreach (var good in goods)
            Store(good, type);
    }

    public void Store(IEnumerable<GoodRef> goods, StorageOperationType type)
    {
        foreach (var good in goods)
            Store(good.ToGood(), type);
    }

    public void Store(Good good, StorageOperationType type) =>
        Store(good, null, 0, type);

    public void Store(Good good, string ownerModel, int ownerId, StorageOperationType type)
    {
        // Read before Main.Store so the discovery event fires only when the name had not yet been
        // collected.
        var isNew = !WasDiscovered(good.name);
        RegisterOperation(good.name, good.amount, ownerModel, ownerId, type);
        Main.Store(good);
        if (isNew)
            Serviceable.GameBlackboardService.OnGoodDiscovered.OnNext(good.name);
    }

    public void Remove(Good good, StorageOperationType type) =>
        Remove(good, null, 0, type);

    public void Remove(Good good, string ownerModel, int ownerId, StorageOperationType type)
    {
        RegisterOperation(good.name, -good.amount, ownerModel, ownerId, type);
        Main.Remove(good);
    }

    public void Lock(Good good, int lockOwnerId, StorageOperationType type) =>
        Lock(good, lockOwnerId, null, 0, type);

    public void Lock(Good good, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type)
    {
        Main.Lock(lockOwnerId, good);
        // Registers the negative of what PeekLock reports for the lock owner after locking, rather
        // than good.amount.
        RegisterOperation(good.name, -Main.PeekLock(lockOwnerId).amount, ownerModel, ownerId, type);
    }

    public void Release(int lockOwnerId, StorageOperationType type) =>
        Release(lockOwnerId, null, 0, type);

    public void Release(int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type)
    {
        // Peeked before SafeRelease so the locked name and amount are still readable; the positive
        // amount offsets the entry Lock made.
        var lockedGood = Main.PeekLock(lockOwnerId);
        RegisterOperation(lockedGood.name, lockedGood.amount, ownerModel, ownerId, type);
        Main.SafeRelease(lockOwnerId);
    }

    /// <summary>
    /// Takes from the main storage without registering an operation.
    /// </summary>
    public Good Take(int owner) => Main.Take(owner);

    public void LockIn(IStorage storage, Good good, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type)
    {
        if (Main.IsSame(storage))
            Lock(good, lockOwnerId, ownerModel, ownerId, type);
        else
            storage.Lock(lockOwnerId, good);
    }

    public void ReturnTo(IStorage storage, Good good, string ownerModel, int ownerId)
    {
        if (Main.IsSame(storage))
            Store(good, ownerModel, ownerId, StorageOperationType.IngredientsReturn);
        else
        {
            // Records the amount leaving the storage's building and arriving at the given owner,
            // both as IngredientsReturn, then stores into that storage.
            RegisterOperation(good.name, -good.amount, storage.Owner.BuildingModel.Name, storage.Owner.Id, StorageOperationType.IngredientsReturn);
            RegisterOperation(good.name, good.amount, ownerModel, ownerId, StorageOperationType.IngredientsReturn);
            storage.Store(good);
        }
    }

    public void ReleaseTo(IStorage storage, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type)
    {
        if (Main.IsSame(storage))
            Release(lockOwnerId, ownerModel, ownerId, type);
        else
            storage.SafeRelease(lockOwnerId);
    }

    public Good TakeFrom(IStorage storage, int lockOwnerId, string ownerModel, int ownerId, StorageOperationType type)
    {
        if (Main.IsSame(storage))
            return Take(lockOwnerId);

        var taken = storage.Take(lockOwnerId);
        // Mirrors ReturnTo: the storage's building is credited as Production and the taker debited
        // under the given type.
        RegisterOperation(taken.name, taken.amount, storage.Owner.BuildingModel.Name, storage.Owner.Id, StorageOperationType.Production);
        RegisterOperation(taken.name, -taken.amount, ownerModel, ownerId, type);
        return taken;
    }

    public void RegisterOperation(string goodName, int goodAmount, string ownerModel, int ownerId, StorageOperationType type)
    {
        if (DebugModes.DeepLogs)
            Log.Info($"[TRQ] Queue [{goodName}:{goodAmount}] Owner: {ownerModel} Id: {ownerId} Type: {type}");

        // When HasSameSource accepts an existing entry, the amount is added to it: an entry
        // holding 5 that matches a new 3 becomes 8 and no entry is added.
        var existingOperation = FindExistingOperation(goodName, goodAmount, ownerModel, ownerId, type);
        if (existingOperation != null)
        {
            existingOperation.amount += goodAmount;
            return;
        }

        Serviceable.StateService.Trends.queuedOperations.Add(new StorageOperation()
        {
            good       = goodName,
            amount     = goodAmount,
            ownerId    = ownerId,
            ownerModel = ownerModel,
            type       = type
        });
    }

    private StorageOperation FindExistingOperation(string good, int amount, string ownerModel, int ownerId, StorageOperationType type) =>
        Serviceable.StateService.Trends.queuedOperations.Find(o => o.HasSameSource(good, amount, ownerModel, ownerId, type));

    /// <summary>
    /// The subscription is disposed with destroyDisposables when the service is destroyed.
    /// </summary>
    private void SetUpUpdate() =>
        Serviceable.RXService
            .Interval(0.1f)
            .Subscribe(OnSlowUpdate)
            .AddTo(destroyDisposables);

    private void OnSlowUpdate()
    {
        UpdateGoodsEffects();
    }

    private void UpdateGoodsEffects()
    {
        // Each effect fires at most once per 0.1-second pass, so an effect whose nextTick lags
        // several intervals behind catches up one interval per pass.
        foreach (var timedGoodsEffectState in Serviceable.StateService.Effects.goodsPerMin)
        {
            if (Serviceable.GameTime >= timedGoodsEffectState.nextTick)
                UpdateGoodsToAdd(timedGoodsEffectState);
        }

        foreach (var timedGoodsEffectState in Serviceable.StateService.Effects.waterPerMinute)
        {
            if (Serviceable.GameTime >= timedGoodsEffectState.nextTick)
                UpdateWaterToAdd(timedGoodsEffectState);
        }

        foreach (var timedGoodsEffectState in Serviceable.StateService.Effects.goodsToRemove)
        {
            if (Serviceable.GameTime >= timedGoodsEffectState.nextTick)
                UpdateGoodsToRemove(timedGoodsEffectState);
        }
    }

    private void UpdateGoodsToAdd(Model.State.TimedGoodsEffectState state)
    {
        var model = Serviceable.Settings.GetEffect(state.model) as Model.Effects.GoodsPerMinEffectModel;
        GrantGoodPerMin(state, model);
        // Goods-per-minute effects step a fixed 60 seconds: nextTick 120 with game time 121 grants
        // once and moves to 180.
        state.nextTick += 60f;
    }

    private void UpdateWaterToAdd(Model.State.TimedGoodsEffectState state)
    {
        var model = Serviceable.Settings.GetEffect(state.model) as Model.Effects.WaterPerMinEffectModel;
        // With full tanks the grant is skipped but nextTick still advances, so skipped water is
        // not granted later.
        if (!Serviceable.RainpunkService.AreTanksFull(model.water))
            GrantWaterPerMin(state, model);
        state.nextTick += model.interval;
    }

    private void GrantGoodPerMin(Model.State.TimedGoodsEffectState state, Model.Effects.GoodsPerMinEffectModel model) =>
        Store(model.good.ToGood(), model.GetOperationModel(state.contextType, state.contextModel), state.contextId, model.ContextToOperationType(state.contextType));

    private void GrantWaterPerMin(Model.State.TimedGoodsEffectState state, Model.Effects.WaterPerMinEffectModel model) =>
        Store(new Good(model.water.good.Name, model.amount), model.GetOperationModel(state.contextType, state.contextModel), state.contextId,
            model.ContextToOperationType(state.contextType));

    private void UpdateGoodsToRemove(Model.State.TimedGoodsEffectState state)
    {
        var model = Serviceable.Settings.GetEffect(state.model) as Model.Effects.RemoveGoodsInTimeEffectModel;
        RemoveByEffect(state, model);
        state.nextTick += model.interval;
    }

    /// <summary>
    /// Removes up to model.amount across possibleGoods, starting at a random index and wrapping.
    /// Example: amount 10, goods A, B, C, start at B: B holds 4, take 4, 6 left; C holds 0,
    /// skipped; A holds 9, take 6, done. If the goods run short, only what exists is removed.
    /// </summary>
    private void RemoveByEffect(Model.State.TimedGoodsEffectState state, Model.Effects.RemoveGoodsInTimeEffectModel model)
    {
        var storage = GetStorage();
        var left    = model.amount;

        var startingGoodIndex = RNG.Int(0, model.possibleGoods.Length);
        for (var i = 0; i < model.possibleGoods.Length; i++)
        {
            var goodModel = model.possibleGoods[(i + startingGoodIndex) % model.possibleGoods.Length];
            var take      = Mathf.Min(storage.GetAmount(goodModel.Name), left);
            if (take == 0)
                continue;

            Remove(new(goodModel.Name, take), model.GetOperationModel(state.contextType, state.contextModel), state.contextId,
                model.ContextToOperationType(state.contextType));
            left -= take;
            if (left == 0)
                break;
        }
    }
}
}
