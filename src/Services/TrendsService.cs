/*
 * Records periodic snapshots of stored good amounts into fixed-size ring buffers kept in the
 * persisted trends state. There is one buffer per good, one per goods category and one for the sum
 * of tracked goods. The service also keeps a short log of storage operations, each stamped with
 * the tick it belongs to. Loading creates any missing buffers, builds an in-memory
 * good-to-category index, then subscribes to good discovery, tracking toggles and the per-frame
 * update stream. Each frame checks whether the interval has passed; if so it samples, ages
 * operations and signals listeners, while averages and ordered series read backwards from the
 * write pointer.
 */
using Rendania.Model;
using Rendania.Model.State;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.Services {
  /// <summary>
  /// Takes a snapshot of all of the goods every <see cref="updateInterval"/> seconds.
  /// </summary>
  public class TrendsService : GameService, ITrendsService {
    /// <summary>
    /// Seconds of game time between two samples; together with history this fixes the longest span
    /// any average may cover.
    /// </summary>
    public const float updateInterval = 10f;
    /// <summary>
    /// Length of every trend ring buffer; indexPointer wraps modulo this value.
    /// </summary>
    public const int history = 180; // 0.5 hour of game time
    /// <summary>
    /// Number of ticks an operation is kept before UpdateOperations drops it.
    /// </summary>
    public const int operationsHistory = 30; // 5 minutes of game time

    private TrendsState State => Serviceable.StateService.Trends;

    /// <summary>
    /// Maps a category name to the tracked goods in it. It is not stored in State, so it is rebuilt
    /// from goodsTrends on every load and extended by TrackGood.
    /// </summary>
    private readonly Dictionary<string, List<string>> goodsByCategory = new Dictionary<string, List<string>>();

    protected override IService[] GetDependencies() => new IService[] { Serviceable.StorageService, };

    /// <summary>
    /// Order matters: buffers must exist before MapGoodsOnCategories walks the goodsTrends keys,
    /// and the subscriptions come last so no event arrives before the state is ready.
    /// </summary>
    protected override UniTask OnLoading() {
      PrepareInitialTrends();
      MapGoodsOnCategories();
      PrepareForGoods();
      PrepareForTrackingChanges();
      PrepareForUpdates();
      return base.OnLoading();
    }

    #region Preparation

    /// <summary>
    /// Only adds what is missing, so buffers restored with the saved state keep their history.
    /// </summary>
    private void PrepareInitialTrends() {
      foreach (KeyValuePair<string, int> pair in Serviceable.StorageService.GetStorage().Goods.goods) {
        if (IsGoodNotTracked(pair.Key)) {
          TrackGood(pair.Key);
        }
      }
      foreach (GoodCategoryModel category in Serviceable.Settings.GoodsCategories) {
        if (IsGoodsCategoryNotTracked(category.Name)) {
          TrackGoodsCategory(category.Name);
        }
      }
      if (State.trackedGoodsTrend == null) {
        State.trackedGoodsTrend = new int[history];
      }
    }

    private void MapGoodsOnCategories() {
      foreach (string good in State.goodsTrends.Keys) {
        MapGoodByCategory(good);
      }
    }

    /// <summary>
    /// Safe to call repeatedly for the same good, because the category list skips duplicates.
    /// </summary>
    private void MapGoodByCategory(string good) {
      GoodCategoryModel category = Serviceable.Settings.GetGood(good).category;
      if (!goodsByCategory.ContainsKey(category.Name)) {
        goodsByCategory[category.Name] = new List<string>();
      }
      if (!goodsByCategory[category.Name].Contains(good)) {
        goodsByCategory[category.Name].Add(good);
      }
    }


    /// <summary>
    /// Dictionary.Add in TrackGood throws on an existing key, hence the filter.
    /// </summary>
    private void PrepareForGoods() {
      Serviceable.GameBlackboardService.OnGoodDiscovered
        .Where(IsGoodNotTracked)
        .Subscribe(TrackGood)
        .AddTo(destroyDisposables);
    }

    /// <summary>
    /// Start and stop are split into two streams filtered on the same event by the good's current
    /// tracking flag.
    /// </summary>
    private void PrepareForTrackingChanges() {
      Serviceable.StoragePrefsService.OnTrackingChanged
        .Where(Serviceable.StoragePrefsService.IsTracked)
        .Subscribe(OnTrackingTrackingStarted)
        .AddTo(destroyDisposables);
      Serviceable.StoragePrefsService.OnTrackingChanged
        .WhereNot(Serviceable.StoragePrefsService.IsTracked)
        .Subscribe(OnTrackingTrackingStopped)
        .AddTo(destroyDisposables);
    }

    private void PrepareForUpdates() => Serviceable.RXService.EveryUpdate()
      .Subscribe(_ => CheckForUpdate())
      .AddTo(destroyDisposables);
    #endregion

    #region Updates
    private void CheckForUpdate() {
      // A sample is taken on the first frame where game time exceeds lastUpdate by more than the
      // interval. Because lastUpdate is then set to the current game time rather than advanced by
      // the interval, a long frame never triggers catch-up samples.
      if (Serviceable.GameTime <= State.lastUpdate + updateInterval) return;

      // UpdateTrends must run first: it advances totalTicks, and TrackOperation stamps operations
      // with totalTicks - 1, the tick just written.
      UpdateTrends();
      UpdateOperations();
      DispatchUpdateEvent();
    }

    private void DispatchUpdateEvent()
      => Serviceable.GameBlackboardService.OnTrendsUpdated.OnNext();

    private void UpdateTrends() {
      foreach (KeyValuePair<string, int[]> trendsPair in State.goodsTrends) {
        // Writes go to the current slot, overwriting the sample taken history ticks ago.
        trendsPair.Value[State.indexPointer] = GetGoodAmount(trendsPair.Key);
      }
      foreach (KeyValuePair<string, int[]> trendsPair in State.goodsCategoriesTrends) {
        trendsPair.Value[State.indexPointer] = GetCategoryAmount(trendsPair.Key);
      }
      State.trackedGoodsTrend[State.indexPointer] = GetTrackedAmount();

      // totalTicks keeps counting past history, which lets averages cap their window while fewer
      // samples exist.
      State.totalTicks++;
      State.indexPointer++;
      State.indexPointer %= history;
      State.lastUpdate = Serviceable.GameTime;
    }

    private void UpdateOperations() {
      // Removes backwards so RemoveAt does not shift items that are not yet checked.
      foreach (List<StorageOperation> operations in State.goodsOperations.Values) {
        for (int i = operations.Count - 1; i >= 0; --i) {
          if (ShouldForgetOperation(operations[i])) operations.RemoveAt(i);
        }
      }
      foreach (StorageOperation operation in State.queuedOperations) {
        TrackOperation(operation);
      }
      State.queuedOperations.Clear();
    }

    private void TrackOperation(StorageOperation operation) {
      if(DebugModes.DeepLogs)
        Log.Info($"[TRO] Track operation for [{operation.good}:{operation.amount}] on tick {State.totalTicks - 1}");
      
      if (IsGoodNotTracked(operation.good)) {
        TrackGood(operation.good);
      }

      operation.trendTick = State.totalTicks - 1; // Zero-index users sensitive tick
      State.goodsOperations[operation.good].Add(operation);
    }

    /// <summary>
    /// Example: at totalTicks 100, an operation stamped 69 is dropped and one stamped 70 is kept,
    /// so ticks 70 to 99 survive.
    /// </summary>
    private bool ShouldForgetOperation(StorageOperation operation) =>
      operation.trendTick < State.totalTicks - operationsHistory;
    #endregion

    #region Goods
    private bool IsGoodNotTracked(string goodName) => !State.goodsTrends.ContainsKey(goodName);

    private void TrackGood(string goodName) {
      State.goodsTrends.Add(goodName, new int[history]);
      State.goodsOperations.Add(goodName, new List<StorageOperation>());

      MapGoodByCategory(goodName);
    }

    /// <summary>
    /// Throws for an untracked good, unlike the average getters, which return 0.
    /// </summary>
    public int[] GetGoodTrend(string goodName) => State.goodsTrends[goodName];

    public int GetGoodAmount(string goodName) => Serviceable.StorageService.GetStorage().GetAmount(goodName);

    public int GetGoodAverageAmount(string name, float secPeriod) {
      if (IsGoodNotTracked(name)) return 0;
      return GetAverageFor(State.goodsTrends[name], secPeriod);
    }
    #endregion

    #region Goods Categories
    private bool IsGoodsCategoryNotTracked(string categoryName)
      => !State.goodsCategoriesTrends.ContainsKey(categoryName);

    private void TrackGoodsCategory(string categoryName)
      => State.goodsCategoriesTrends.Add(categoryName, new int[history]);

    public int[] GetGoodsCategoryTrend(string categoryName)
      => State.goodsCategoriesTrends[categoryName];

    public int GetCategoryAmount(string categoryName) {
      // Counts only goods listed in goodsByCategory, which are the tracked ones; a category with
      // none of them reads 0.
      if (!goodsByCategory.ContainsKey(categoryName)) return 0;
      return goodsByCategory[categoryName].Sum(Serviceable.StorageService.Main.GetAmount);
    }
    public int GetTrackedAmount()
      => Serviceable.MetaStateService.Gameplay.trackedGoods.Sum(Serviceable.StorageService.Main.GetAmount);

    public int GetCategoryAverageAmount(string categoryName, float secPeriod) {
      if (IsGoodsCategoryNotTracked(categoryName)) return 0;
      return GetAverageFor(State.goodsCategoriesTrends[categoryName], secPeriod);
    }

    #endregion
    public int GetTrackedAverageAmount(float periodAverageTime)
      => GetAverageFor(State.trackedGoodsTrend, periodAverageTime);

    /// <summary>
    /// Averages the newest samples, walking backwards from the slot before indexPointer. The window
    /// is secPeriod / updateInterval rounded and capped by totalTicks, so unwritten zero slots are
    /// not counted early on. Example: secPeriod 30, indexPointer 0 and totalTicks 200 give 3 cycles
    /// over slots 179, 178 and 177. A period of 5 seconds or less rounds to zero cycles and returns
    /// 0.
    /// </summary>
    private int GetAverageFor(int[] sample, float secPeriod) {
      if(DebugModes.Assertions)
        Assert.IsTrue(secPeriod < updateInterval * history, 
          $"Can't get trends for {secPeriod} seconds, only {updateInterval * history} seconds are stored!");
      int cycles = Mathf.Min(State.totalTicks, Mathf.RoundToInt(secPeriod / updateInterval));
      if (cycles <= 0) return 0;

      float average = 0f;
      for (int i = 0; i < cycles; ++i) {
        average += sample[Mod(State.indexPointer - 1 - i, sample.Length)];
      }
      return Mathf.RoundToInt(average / cycles);
    }

    // Modulo which works properly with negative numbers.
    // In C# m%n has the same sign as m.
    private int Mod(int x, int m) => (x % m + m) % m;

    /// <summary>
    /// Adds the good's whole history into the tracked-goods buffer so the tracked trend at once
    /// reads as if the good had always been tracked. Goods without a buffer are ignored, and
    /// stopping subtracts the history the same way.
    /// </summary>
    private void OnTrackingTrackingStarted(string goodName) {
      if (IsGoodNotTracked(goodName)) return;

      int[] trend = State.goodsTrends[goodName];
      for (int i = 0; i < history; ++i) {
        State.trackedGoodsTrend[i] += trend[i];
      }
    }

    private void OnTrackingTrackingStopped(string goodName) {
      if (IsGoodNotTracked(goodName)) return;

      int[] trend = State.goodsTrends[goodName];
      for (int i = 0; i < history; ++i) {
        State.trackedGoodsTrend[i] -= trend[i];
      }
    }

    /// <summary>
    /// Fills a pre-sized list with the newest toFill.Count samples, oldest first, with x set to the
    /// position in the list. Example: 3 entries with indexPointer 5 give start 177 and slots 2, 3
    /// and 4, where slot 4 holds the latest write.
    /// </summary>
    public void GetGoodTrendOrdered(string goodName, List<Vector2> toFill) {
      int[] trend = GetGoodTrend(goodName);
      int start = history - (toFill.Count);
      for (int i = 0; i < toFill.Count; ++i) {
        int real = (start + i + State.indexPointer) % history;
        toFill[i] = new Vector2(i, trend[real]);
      }
    }
  }
}
