// Stand-in for the engine's selectable UI controls (UnityEngine.UI Selectable, Button, Slider). A Button
// invokes onClick when it gets a left click (EngineLoop.Click) while interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>The target graphic: the Image on the same object, as the engine links it by default.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        void IPointerClickHandler.OnPointerClick( PointerEventData eventData )
        {
            if ( eventData.button == PointerEventData.InputButton.Left && interactable )
                onClick.Invoke();
        }

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Slider : Selectable
    {
        [SerializeField] float current;

        /// <summary>Kept within the slider's range, 0 to 1.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp01( value );
        }
    }
}
