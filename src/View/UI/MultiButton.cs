using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.UI
{
    /// <summary>
    /// A button that answers a click of any mouse button
    /// </summary>
    public class MultiButton : MonoBehaviour, IPointerClickHandler
    {
        Action listeners;

        public void AddListener(Action listener) => listeners += listener;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) => listeners?.Invoke();
    }
}
