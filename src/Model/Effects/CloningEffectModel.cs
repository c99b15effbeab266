/*
 * Spawns copies of a building, or of a configured model, on the ring of fields around a context
 * building, waiting a random delay before checking each candidate field. Clone first fills the
 * shuffled ring's free fields. If canDestroyBuildings is set and spawns remain, it walks the
 * leftover fields again and replaces destroyable non-relic buildings whose space the new model
 * fits into. Position lists are pooled in listsCache: GetList takes one, FillDirections clears and
 * refills it, and Clone puts it back when done. Removal does nothing, so spawned buildings stay.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Services;
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Model.Effects
{
    /// <summary>
    /// Spawns Buildings around target Building context.
    /// <b>Context:</b><br/>
    /// - Building:<br/>
    /// - Any<br/>
    /// <br/><br/>
    /// <b>Variables:</b><br/>
    /// - Description - {0} - min amount, {1} - max amount<br/>
    /// - Amount - Min and Max amount of buildings to spawn at once<br/>
    /// - <b>Delay</b> - range for random delay sec between each spawn of new buildings<br/>
    /// - <b>Can Destroy Buildings</b> - marks effect as destructive, allowing spawning on fields occupied by buildings with flag Destroyable by effects<br/>
    /// - Publish News - if the news about destroyed buildings should be logged<br/>
    /// - News - description for news about a destroyed building. {0} passed as building DisplayName<br/>
    /// - Publish News On Spawn - if the news about spawning each building should be logged<br/>
    /// - News On Spawn - description for each spawned building, DisplayName is passed as {0}<br/>
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Cloning")]
    public class CloningEffectModel : EffectModel
    {
        private readonly BuildingCreator buildingCreator = new();
        /// <summary>
        /// Each running clone dequeues its own list, so overlapping clones never share a list while
        /// it is in use.
        /// </summary>
        private readonly Queue<List<Vector2Int>> listsCache = new();
        /// <summary>
        /// This constant only sizes new pooled lists: (int)(4 * 4 * 1.25) = 20, which exactly holds
        /// the ring around a 4x4 building, 2 * (4 + 2) + 2 * 4 = 20 fields.
        /// </summary>
        private const int MaxExpectedBuildingSize = 4;
        public Vector2Int amount = new(2, 2);
        /// <summary>
        /// A range in seconds; a delay is drawn for every candidate field checked, including fields
        /// that end up skipped.
        /// </summary>
        public Vector2 delay = new Vector2Int(0, 1);
        public BuildingModel toSpawn; // Overrides Default Target Building Model if set
        public bool canDestroyBuildings;
        public AlertSeverity newsSeverity = AlertSeverity.Warning;
        public bool publishNews;
        public LocaText news;
        public AlertSeverity onSpawnNewsSeverity = AlertSeverity.Warning;
        public bool publishNewsOnSpawn;
        public LocaText newsOnSpawn;

        public override bool IsPerk => false;
        protected override string FormatedDescription => TryFormat(description.Text, amount.x, amount.y);
        protected override string GetDescriptionInfo => "{0} - min amount, {1} - max amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            if (!IsSupportedContext(contextType, EffectContextType.Building))
            {
                return;
            }

            if (SO.BuildingsService.HasBuilding(contextId))
            {
                // Clone runs as a fire-and-forget UniTask, so OnApply returns before any building
                // spawns.
                Clone(SO.BuildingsService.GetBuilding(contextId)).Forget();
                return;
            }

            Log.Warning($"{this} building context no longer exist!");
        }

        private async UniTaskVoid Clone(Building building)
        {
            List<Vector2Int> positionsCache = GetList();
            FillDirections(building.Field, building.Size, positionsCache);

            // toSpawn caps spawns across both passes; each loop stops once it reaches zero or runs
            // out of fields.
            int toSpawn = amount.Random();

            // try to fill free fields
            for (int i = positionsCache.Count - 1; toSpawn > 0 && i >= 0; i--)
            {
                // The wait is bound to the source building's destroy token. Placement is checked
                // only after the wait because the map may change during it.
                await Tasks.DelaySec(delay.Random(), building.GetDestroyToken(), true);

                if (!CanPlace(building, positionsCache[i]))
                {
                    continue;
                }

                Spawn(GetBuildingToSpawn(building), positionsCache[i]);
                // Walking from the end lets RemoveAt drop a used field without shifting the fields
                // still to visit. What remains are the fields that could not take a building.
                positionsCache.RemoveAt(i);
                toSpawn--;
            }

            // Without destruction rights, the list goes straight back to the pool, and any spawns
            // still owed are dropped.
            if (!canDestroyBuildings)
            {
                listsCache.Enqueue(positionsCache);
                return;
            }

            // Now replace destroyable buildings if possible
            for (int i = positionsCache.Count - 1; toSpawn > 0 && i >= 0; i--)
            {
                await Tasks.DelaySec(delay.Random(), building.GetDestroyToken(), true);

                if (!CanReplace(building, positionsCache[i]))
                {
                    continue;
                }

                // The old building is removed before spawning so that its fields are free when the
                // new one is created.
                Remove(positionsCache[i]);
                Spawn(GetBuildingToSpawn(building), positionsCache[i]);
                positionsCache.RemoveAt(i);
                toSpawn--;
            }

            listsCache.Enqueue(positionsCache);
        }

        /// <summary>
        /// The check uses the model that will actually spawn, which can differ in size from the
        /// target when toSpawn is set.
        /// </summary>
        private bool CanPlace(Building targetBuilding, Vector2Int field) =>
            SO.MapService.CanPlaceOnGrid(GetBuildingToSpawn(targetBuilding), field);

        private bool CanReplace(Building targetBuilding, Vector2Int field)
        {
            // A field qualifies only if it holds a Building that is not a Relic, whose model is
            // destroyableByEffects and whose space fits the new footprint; empty fields and
            // non-building objects return false.
            if (!SO.MapService.IsFieldEmpty(field))
            {
                Building existing = SO.MapService.GetObjectOn(field) as Building;
                if (existing is not null && existing is not Relic)
                {
                    return existing.BuildingModel.destroyableByEffects && FitsInPlaceOf(existing, targetBuilding, field);
                }
            }

            return false;
        }

        // The other fields of the spawned model have to be empty or held by the replaced building.
        private bool FitsInPlaceOf(Building existing, Building targetBuilding, Vector2Int field)
        {
            Vector2Int size = GetBuildingToSpawn(targetBuilding).size;
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    Vector2Int other = field + new Vector2Int(x, y);
                    if (!SO.MapService.IsFieldEmpty(other) && SO.MapService.GetObjectOn(other) != existing)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void Remove(Vector2Int field)
        {
            Building existing = SO.MapService.GetObjectOn(field) as Building;
            // Loss news needs both the effect's publishNews flag and the player's
            // AlertsBuildingLoss preference. The broadcaster targets the removed building's Field,
            // which is read before removal.
            if (publishNews && SO.ClientPrefsService.AlertsBuildingLoss.Value)
            {
                SO.NewsService.PublishNews(GetNews(existing), newsSeverity, null, CreateBroadcaster(existing.Field));
            }

            existing.Remove(false);
        }

        private IBroadcaster CreateBroadcaster(Vector2Int field)
        {
            return new RemoteBroadcaster(
                onBroadcast: () => SO.GameBlackboardService.OnFocusRequested.OnNext(field)
            );
        }

        public string GetNews(Building building) => GetText(news.key, building.DisplayName);

        /// <summary>
        /// Builds the ring one field outside the footprint. The bottom and top rows span x from -1
        /// to size.x, so they include the four corners, and the side columns cover only the
        /// footprint's height. A 2x3 building at (0,0) yields 4 + 4 + 3 + 3 = 14 fields.
        /// </summary>
        private void FillDirections(Vector2Int field, Vector2Int size, List<Vector2Int> positions)
        {
            positions.Clear();

            // Search in 4 directions around the building
            for (int x = -1; x <= size.x; x++)
            {
                positions.Add(new Vector2Int(field.x + x, field.y - 1));
            }

            for (int x = -1; x <= size.x; x++)
            {
                positions.Add(new Vector2Int(field.x + x, field.y + size.y));
            }

            for (int y = 0; y < size.y; y++)
            {
                positions.Add(new Vector2Int(field.x - 1, field.y + y));
            }

            for (int y = 0; y < size.y; y++)
            {
                positions.Add(new Vector2Int(field.x + size.x, field.y + y));
            }

            // Shuffling randomizes which ring fields are tried first, since both passes walk the
            // list from its end.
            positions.Shuffle();
        }

        /// <summary>
        /// Reuses a pooled list when one is available; otherwise it allocates a new list with
        /// capacity 20.
        /// </summary>
        private List<Vector2Int> GetList() => listsCache.Count > 0
            ? listsCache.Dequeue()
            : new List<Vector2Int>((int)(MaxExpectedBuildingSize * 4 * 1.25f));

        private void Spawn(BuildingModel model, Vector2Int field)
        {
            Building building = buildingCreator.CreateCompletedBuilding(model, field);
            if (publishNewsOnSpawn)
            {
                // Spawn news passes the new building itself as the broadcaster, whereas loss news
                // focuses a field.
                SO.NewsService.PublishNews(GetText(newsOnSpawn.key, model.displayName), onSpawnNewsSeverity, null, building);
            }
        }

        /// <summary>
        /// Unity's object truth test makes an unassigned toSpawn fall back to the target's own
        /// model, so by default the building clones itself.
        /// </summary>
        protected virtual BuildingModel GetBuildingToSpawn(Building target) => toSpawn
            ? toSpawn
            : target.BuildingModel;

        /// <summary>
        /// Spawned buildings are not tracked, so removing the effect leaves them on the map.
        /// </summary>
        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) { }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorCloning;

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
