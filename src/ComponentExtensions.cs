/*
 * Collects Unity helpers for components, rect transforms and buttons, plus a simple pool of UI
 * elements. GetOrCreate grows the pool by cloning its first element under the same parent and
 * shows the one asked for. HideRest hides everything from a given index on, so the two together
 * show exactly the elements in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Rendania
{
    public static class ComponentExtensions
    {
        public static void SetActive( this Component component, bool value ) => component.gameObject.SetActive( value );

        public static void SetParentActive( this Component component, bool value ) => component.transform.parent.gameObject.SetActive( value );

        /// <summary>
        /// The lambda is a new delegate, so it cannot later be passed to RemoveListener to take
        /// this callback off.
        /// </summary>
        public static void AddCallback( this Button button, Action callback ) => button.onClick.AddListener( () => callback() );

        public static void SetWidth( this RectTransform rect, float width ) => rect.sizeDelta = new Vector2( width, rect.sizeDelta.y );

        public static void SetAlpha( this Graphic graphic, float alpha ) =>
            graphic.color = new Color( graphic.color.r, graphic.color.g, graphic.color.b, alpha );

        public static void SetAnchoredY( this RectTransform rect, float y ) => rect.anchoredPosition = new Vector2( rect.anchoredPosition.x, y );

        /// <summary>
        /// A button that can't be used shows the given material (grey).
        /// </summary>
        public static void SetInteractable( this Button button, bool interactable, Material disabledMaterial )
        {
            button.interactable = interactable;
            // A null material puts the image back on its default material when the button becomes
            // usable again.
            button.image.material = interactable ? null : disabledMaterial;
        }

        public static void SetLeft( this RectTransform rect, float left ) => rect.offsetMin = new Vector2( left, rect.offsetMin.y );

        public static RectTransform GetRectTransform( this GameObject go ) => (RectTransform)go.transform;

        /// <summary>
        /// The layouts are laid out again from the last to the first, the inner ones before those that hold them.
        /// </summary>
        public static void ForceRebuild( this LayoutGroup[] groups )
        {
            for ( var i = groups.Length - 1; i >= 0; i-- )
                LayoutRebuilder.ForceRebuildLayoutImmediate( groups[i].GetRectTransform() );
        }

        public static RectTransform GetRectTransform( this Component component ) => (RectTransform)component.transform;

        /// <summary>
        /// The pooled element at the index, shown; missing ones are clones of the first, beside it.
        /// </summary>
        public static T GetOrCreate<T>( this List<T> pool, int index ) where T : Object
        {
            // Index 0 must exist as the template. For index 3 with a pool of one, three clones are
            // added so that indexes 1 to 3 exist.
            while ( pool.Count <= index )
                pool.Add( Object.Instantiate( pool[ 0 ], GameObjectOf( pool[ 0 ] ).transform.parent ) );

            GameObjectOf( pool[ index ] ).SetActive( true );
            return pool[ index ];
        }

        /// <summary>
        /// Elements below from are left as they are. After GetOrCreate for 0 to n-1, calling
        /// HideRest(n) leaves exactly n elements shown.
        /// </summary>
        public static void HideRest<T>( this List<T> pool, int from ) where T : Object
        {
            for ( var i = from; i < pool.Count; i++ )
                GameObjectOf( pool[ i ] ).SetActive( false );
        }

        /// <summary>
        /// Handles pools of GameObjects and of components; any other Object type fails the cast.
        /// </summary>
        static GameObject GameObjectOf( Object o ) => o as GameObject ?? ( (Component)o ).gameObject;
    }
}
