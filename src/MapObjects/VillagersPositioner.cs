/*
 * Groups hook transforms by AnimHookType and hands them out in turn, skipping hooks that stand on
 * unreachable map cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.MapObjects
{
    public class VillagersPositioner : GameMB
    {
        [SerializeField] private AnimationHook[] hooks;

        private readonly Dictionary<AnimHookType, List<Transform>> cache = new(comparer: new AnimHookTypeComparer());
        private readonly Dictionary<AnimHookType, int> indexes = new(comparer: new AnimHookTypeComparer());

        private void Start()
        {
            if (Controller == null)
            {
                return;
            }
            // With no Controller nothing is cached, so Contains is false and GetHookFor always
            // returns the fallback.
            PrepareCache();
        }

        private void PrepareCache()
        {
            foreach (AnimationHook hook in hooks)
            {
                if (!cache.ContainsKey(hook.type))
                {
                    cache.Add(hook.type, new());
                    indexes.Add(hook.type, 0);
                }
                cache[hook.type].Add(hook.transform);
            }

            foreach (AnimHookType type in cache.Keys)
            {
                // Each type starts at a random hook so separate positioners do not all begin with
                // the same one.
                indexes[type] = Random.Range(0, cache[type].Count);
            }
        }

        public Transform GetHookFor(AnimHookType animType, Transform fallback)
        {
            if (!Contains(animType))
            {
                return fallback;
            }

            // Tries each hook at most once per call; with 3 hooks and a counter of 4 it tries
            // hooks 1, 2, then 0.
            for (int i = 0; i < cache[animType].Count; i++)
            {
                Transform hook = GetHookFor(animType);
                if (IsReachable(hook))
                {
                    return hook;
                }
            }
            return fallback;
        }

        /// <summary>
        /// Reachable means inside the map bounds and on a traversable grid cell.
        /// </summary>
        private bool IsReachable(Transform hook) => MapService.InBounds(hook.position) && MapService.IsTraversable(hook.position.ToGrid());

        private Transform GetHookFor(AnimHookType animType)
            => cache[animType][indexes[animType]++ % cache[animType].Count]
            ;

        public bool Contains(AnimHookType animType) => cache.ContainsKey(animType);

        private void EditorSetUp() => this.EnsureArray(ref hooks);
    }
}
