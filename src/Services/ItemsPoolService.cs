/*
 * Keeps released carried-good objects in a free list per name so they can be used again. GetGood
 * pops the newest free one or creates a new GameObject, and ReleaseGood hides an object and parks
 * it under the game controller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    public interface IItemsPoolService : IService
    {
        GameObject GetGood( string name, Transform parent );
        void ReleaseGood( string name, GameObject item );
    }

    // The objects of the goods that villagers carry in hand, kept for use again
    public class ItemsPoolService : GameService, IItemsPoolService
    {
        readonly Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

        public GameObject GetGood( string name, Transform parent )
        {
            // A name with no entry, or with an empty list, gets a new empty GameObject named after
            // it.
            var item = pool.TryGetValue( name, out var free ) && free.Count > 0 ? Pop( free ) : new GameObject( name );
            item.transform.SetParent( parent, false );
            item.SetActive( true );
            return item;
        }

        static GameObject Pop( List<GameObject> free )
        {
            var item = free[free.Count - 1];
            free.RemoveAt( free.Count - 1 );
            return item;
        }

        public void ReleaseGood( string name, GameObject item )
        {
            item.SetActive( false );
            item.transform.SetParent( GameMB.GameController.transform, false );
            pool.AddSafe( name, item );
        }
    }
}
