/*
 * Holds the player's storage preferences in meta state: the tracked goods, the goods whose
 * main-storage limit is active, and a stored limit amount per good. On load it first clears limits
 * and their activation for a game that was not loaded, unless the save-limits preference is on. It
 * then prunes every entry for goods missing from the settings. Track, untrack, enable and disable
 * change state only when it actually changes, and emit an event only then.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public class StoragePrefsService : GameService, IStoragePrefsService
    {
        public Subject<string> OnTrackingChanged { get; } = new Subject<string>();
        public Subject<string> OnLimitChanged { get; } = new Subject<string>();

        List<string> Tracked => Serviceable.MetaStateService.Gameplay.trackedGoods;
        List<string> LimitsActivation => Serviceable.MetaStateService.Gameplay.mainStoragesLimitsActivation;
        Dictionary<string, int> Limits => Serviceable.MetaStateService.Gameplay.mainStoragesLimits;

        protected override UniTask OnLoading()
        {
            CheckForReset();
            RemoveOldBuildings();
            return base.OnLoading();
        }

        /// <summary>
        /// The reset happens only when the game was not loaded and the preference is off. Tracked
        /// goods and the grid view flag are kept either way.
        /// </summary>
        void CheckForReset()
        {
            if (Serviceable.WasLoaded)
                return;

            if (Serviceable.ClientPrefsService.SaveMainStorageLimits.Value)
                return;

            Limits.Clear();
            LimitsActivation.Clear();
        }

        void RemoveOldBuildings()
        {
            // Each collection is copied to a list before removal, so it is not modified while
            // being enumerated.
            var goodsToRemove = Tracked.Where(b => !Serviceable.Settings.ContainsGood(b)).ToList();
            foreach (var good in goodsToRemove)
            {
                Tracked.Remove(good);
            }

            var activationToRemove = LimitsActivation.Where(b => !Serviceable.Settings.ContainsGood(b)).ToList();
            foreach (var good in activationToRemove)
            {
                LimitsActivation.Remove(good);
            }

            var limitToRemove = Limits.Keys.Where(b => !Serviceable.Settings.ContainsGood(b)).ToList();
            foreach (var good in limitToRemove)
            {
                Limits.Remove(good);
            }
        }

        #region Doers

        public bool IsTracked(string goodName) => Tracked.Contains(goodName);

        public bool IsTracked(Good good) => IsTracked(good.name);

        public void Track(Good good)
        {
            if (IsTracked(good))
                return;

            Tracked.Add(good.name);
            OnTrackingChanged.OnNext(good.name);
        }

        public void Untrack(Good good)
        {
            if (!IsTracked(good))
                return;

            Tracked.Remove(good.name);
            OnTrackingChanged.OnNext(good.name);
        }

        public bool IsLimitActive(string goodName) => LimitsActivation.Contains(goodName);

        public void EnableLimit(string goodName)
        {
            if (IsLimitActive(goodName))
                return;

            LimitsActivation.Add(goodName);
            OnLimitChanged.OnNext(goodName);
        }

        public void DisableLimit(string goodName)
        {
            if (!IsLimitActive(goodName))
                return;

            LimitsActivation.Remove(goodName);
            OnLimitChanged.OnNext(goodName);
        }

        public int GetLimit(string goodName) => Limits.GetSafe(goodName);

        /// <summary>
        /// An inactive limit reads as 0 even when a nonzero amount is still stored for that good.
        /// </summary>
        public int GetActiveLimit(string goodName)
        {
            if (!IsLimitActive(goodName))
                return 0;
            return GetLimit(goodName);
        }

        /// <summary>
        /// The stored amount always changes. Activation follows it: 0 deactivates, a positive
        /// amount activates, and a negative amount leaves activation as it was. For example,
        /// SetLimit with 0 on an active good removes it from the active list but keeps a stored 0.
        /// Unlike the other setters, this one emits OnLimitChanged even when nothing changed.
        /// </summary>
        public void SetLimit(string goodName, int amount)
        {
            Limits[goodName] = amount;

            if (amount == 0 && IsLimitActive(goodName))
                LimitsActivation.Remove(goodName);

            if (amount > 0 && !IsLimitActive(goodName))
                LimitsActivation.Add(goodName);

            OnLimitChanged.OnNext(goodName);
        }

        public bool IsUsingGrid() => Serviceable.MetaStateService.Gameplay.isUsingGridStorageView;

        public void SetUsingGrid(bool isGrid) => Serviceable.MetaStateService.Gameplay.isUsingGridStorageView = isGrid;

        #endregion
    }
}
