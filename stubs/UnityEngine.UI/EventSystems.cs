// Stand-in for the engine's event system (UnityEngine.EventSystems): UIBehaviour, EventSystem, the pointer
// event data and the handler interfaces. The host delivers pointer events through EngineLoop.Click,
// PointerEnter and PointerExit; the object the pointer last entered is the one it is over.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentValue;

        internal GameObject hovered;

        /// <summary>The scene's event system; the stand-in makes one when there is none.</summary>
        public static EventSystem current => currentValue ? currentValue : currentValue = new GameObject( "EventSystem" ).AddComponent<EventSystem>();

        public bool IsPointerOverGameObject() => hovered && hovered.activeInHierarchy;
    }

    public class BaseEventData
    {
        // The stand-in hands an event to one object only, so there is nothing further to stop.
        public void Use() { }
    }

    public class PointerEventData : BaseEventData
    {
        public InputButton button;

        public enum InputButton
        {
            Left,
            Right,
            Middle
        }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter( PointerEventData eventData );
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit( PointerEventData eventData );
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick( PointerEventData eventData );
    }
}
