using UnityEngine;

namespace Rendania.View
{
    // Sizes a list's frame to the number of rows it shows
    public class SimpleVerticalResizer : MonoBehaviour
    {
        [SerializeField] float baseHeight;
        [SerializeField] float rowHeight = 40f;

        public void Resize( int rows )
        {
            var rect = (RectTransform)transform;
            rect.sizeDelta = new Vector2( rect.sizeDelta.x, baseHeight + rows * rowHeight );
        }
    }
}
