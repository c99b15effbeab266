// Stand-in for the engine's UI graphics (UnityEngine.UI Graphic, MaskableGraphic, Image): they keep their
// colour, material, sprite and fill; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
        // Clipping and masking only decide what is drawn.
        public void RecalculateClipping() { }

        public void RecalculateMasking() { }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01( value );
        }
    }
}
