/*
 * Tracks the open popups in a set, so AnyPopupActive is true while any popup reported opened has
 * not been reported closed.
 */
using System.Collections.Generic;
using Rendania.View.Popups;

namespace Rendania.Services
{
    public interface IPopupsService : IService
    {
        bool AnyPopupActive();
        void PopupOpened( Popup popup );
        void PopupClosed( Popup popup );
    }

    // Knows which popups are open
    public class PopupsService : Service, IPopupsService
    {
        readonly HashSet<Popup> opened = new HashSet<Popup>();

        public bool AnyPopupActive() => opened.Count > 0;

        /// <summary>
        /// A popup opened twice is held once, so one close removes it.
        /// </summary>
        public void PopupOpened( Popup popup ) => opened.Add( popup );

        public void PopupClosed( Popup popup ) => opened.Remove( popup );
    }
}
