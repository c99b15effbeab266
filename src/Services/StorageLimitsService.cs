/*
 * Stores per-building internal storage limits in meta state. On load it drops entries for
 * buildings that the settings no longer contain. It saves and returns limits only while the client
 * preference for saving them is on, and otherwise reports -1.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    public class StorageLimitsService : GameService, IStorageLimitsService
    {
        Dictionary<string, int> Limits => Serviceable.MetaStateService.Gameplay.internalStoragesLimits;

        protected override UniTask OnLoading()
        {
            RemoveOldBuildings();
            return base.OnLoading();
        }


        void RemoveOldBuildings()
        {
            // The keys are copied into a list first, because removing from a Dictionary while
            // enumerating its keys throws.
            var toRemove = Limits.Keys
                .Where(b => !Serviceable.Settings.ContainsBuilding(b))
                .ToList();

            foreach (var building in toRemove)
            {
                Limits.Remove(building);
            }
        }


        #region Doers

        /// <summary>
        /// While the preference is off, changes are not stored, and any values stored earlier stay
        /// untouched.
        /// </summary>
        public void LimitChanged(string building, int limit)
        {
            if (!Serviceable.ClientPrefsService.SaveStoragesLimits.Value)
                return;

            Limits[building] = limit;
        }

        /// <summary>
        /// Returns -1 both when the preference is off and when the building has no stored entry.
        /// </summary>
        public int GetDefaultLimit(string building)
        {
            if (!Serviceable.ClientPrefsService.SaveStoragesLimits.Value)
                return -1;

            if (!Limits.ContainsKey(building))
                return -1;

            return Limits[building];
        }

        #endregion
    }
}
