/*
 * UIService shows or hides UI parts through five Lockable states, one per part. SwitchHUD,
 * SwitchWorldUI, SwitchTooltips and SwitchWorldTooltips each update their own lock and then set or
 * clear that layer's bit in the overlay camera's culling mask. SwitchUI updates the overall lock,
 * passes the same owner and flag to all four layer switches, and then activates the main canvas
 * only while the overall lock is not locked.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IUIService : IService
    {
        void SwitchUI( object owner, bool shouldLock );
        void SwitchHUD( object owner, bool shouldLock );
        void SwitchWorldUI( object owner, bool shouldLock );
        void SwitchTooltips( object owner, bool shouldLock );
        void SwitchWorldTooltips( object owner, bool shouldLock );
    }

    // Manages UI
    public class UIService : Service, IUIService
    {
        public const string hudLayer = "UI";
        public const string worldUILayer = "WorldUI";
        public const string hudTooltipsLayer = "Tooltips";
        public const string worldTooltipsLayer = "WorldTooltips";

        /// <summary>
        /// Read from the blackboard on every layer switch, so the camera there must be set before
        /// any Switch call.
        /// </summary>
        static Camera OverlayCamera => BlackboardService.OverlayCamera.Value;

        readonly Lockable uiLock = new Lockable();
        readonly Lockable hudLock = new Lockable();
        readonly Lockable worldLock = new Lockable();
        readonly Lockable tooltipsLock = new Lockable();
        readonly Lockable worldTooltipsLock = new Lockable();

        public void SwitchUI( object owner, bool isLocked )
        {
            uiLock.SwitchLock( owner, isLocked );
            SwitchHUD( owner, isLocked );
            SwitchWorldUI( owner, isLocked );
            SwitchTooltips( owner, isLocked );
            SwitchWorldTooltips( owner, isLocked );

            // A missing main canvas skips only the activation step; the layer masks and locks have
            // already been updated.
            var canvas = BlackboardService.MainCanvas.Value;
            if ( canvas == null ) return;

            canvas.SetActive( !uiLock.IsLocked() );
        }

        public void SwitchHUD( object owner, bool isLocked )
        {
            hudLock.SwitchLock( owner, isLocked );
            SwitchLayer( hudLayer, hudLock.IsLocked() );
        }

        public void SwitchWorldUI( object owner, bool isLocked )
        {
            worldLock.SwitchLock( owner, isLocked );
            SwitchLayer( worldUILayer, worldLock.IsLocked() );
        }

        public void SwitchTooltips( object owner, bool isLocked )
        {
            tooltipsLock.SwitchLock( owner, isLocked );
            SwitchLayer( hudTooltipsLayer, tooltipsLock.IsLocked() );
        }

        public void SwitchWorldTooltips( object owner, bool isLocked )
        {
            worldTooltipsLock.SwitchLock( owner, isLocked );
            SwitchLayer( worldTooltipsLayer, worldTooltipsLock.IsLocked() );
        }

        /// <summary>
        /// The isShown parameter receives the lock state: an unlocked layer has its bit added to
        /// the culling mask, so it renders, and a locked layer has its bit removed.
        /// </summary>
        static void SwitchLayer( string name, bool isShown )
        {
            if ( !isShown )
            {
                // NameToLayer returns a layer index; for index 5 the bit is 1 << 5 = 32. An
                // undefined name returns -1, and C# masks the shift count, so 1 << -1 sets bit 31.
                OverlayCamera.cullingMask |= 1 << LayerMask.NameToLayer( name );
            }
            else
            {
                OverlayCamera.cullingMask &= ~( 1 << LayerMask.NameToLayer( name ) );
            }
        }
    }
}
