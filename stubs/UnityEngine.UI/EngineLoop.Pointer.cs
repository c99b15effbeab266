// Host-facing part of the engine stand-in's EngineLoop: delivers pointer events to a UI object as the
// engine's event system does. Only active and enabled components get them.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        /// <summary>Clicks the object: the click goes to the nearest object up its parents that handles clicks.</summary>
        public static void Click( GameObject target, int button = 0 )
        {
            var data = new PointerEventData { button = (PointerEventData.InputButton)button };
            for ( var t = target.transform; t != null && target.activeInHierarchy; t = t.parent )
                if ( Send<IPointerClickHandler>( t.gameObject, h => h.OnPointerClick( data ) ) )
                    return;
        }

        /// <summary>The pointer moves onto the object, leaving the one it was over; the object and its parents get the enter.</summary>
        public static void PointerEnter( GameObject target )
        {
            var system = EventSystem.current;
            if ( system.hovered == target || !target.activeInHierarchy ) return;
            if ( system.hovered ) PointerExit( system.hovered );
            system.hovered = target;
            var data = new PointerEventData();
            for ( var t = target.transform; t != null; t = t.parent )
                Send<IPointerEnterHandler>( t.gameObject, h => h.OnPointerEnter( data ) );
        }

        public static void PointerExit( GameObject target )
        {
            var system = EventSystem.current;
            if ( system.hovered == target ) system.hovered = null;
            var data = new PointerEventData();
            for ( var t = target.transform; t != null; t = t.parent )
                Send<IPointerExitHandler>( t.gameObject, h => h.OnPointerExit( data ) );
        }

        static bool Send<T>( GameObject go, Action<T> run )
        {
            var found = false;
            foreach ( var handler in go.GetComponents<T>() )
            {
                if ( handler is Behaviour { isActiveAndEnabled: false } ) continue;
                found = true;
                try
                {
                    run( handler );
                }
                catch ( Exception ex )
                {
                    Report( ex );
                }
            }
            return found;
        }
    }
}
