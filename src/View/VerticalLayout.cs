using System.Collections.Generic;
using UnityEngine;

namespace Rendania.View
{
    // Stacks the shown slots from the top down, each as high as it needs, and sizes itself to them
    public class VerticalLayout : MB
    {
        [SerializeField] float spacing;

        public void Rebuild<T>( List<T> slots ) where T : MB, ISlot
        {
            var y = 0f;
            foreach ( var slot in slots )
            {
                if ( !slot.ActiveSelf )
                    continue;

                slot.RectTransform.anchoredPosition = new Vector2( slot.RectTransform.anchoredPosition.x, -y );
                y += slot.GetRectSize().y + spacing;
            }
            RectTransform.sizeDelta = new Vector2( RectTransform.sizeDelta.x, y );
        }
    }
}
