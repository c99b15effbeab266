using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.UI
{
    // A button that answers a click of any mouse button
    public class MultiButton : MonoBehaviour, IPointerClickHandler
    {
        Action listeners;

        public void AddListener( Action listener ) => listeners += listener;

        void IPointerClickHandler.OnPointerClick( PointerEventData eventData ) => listeners?.Invoke();
    }
}
