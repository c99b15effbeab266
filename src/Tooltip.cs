using System;
using Rendania.View;
using UniRx;
using UnityEngine;

namespace Rendania
{
    // Base of the HUD tooltips: one shared object of each kind, registered in TooltipsService by the scene
    // that makes it. It opens beside its target after the show delay and closes at once.
    public abstract class Tooltip : GameMB
    {
        RectTransform target;
        IDisposable delayedShow;

        protected void AnimateShow( RectTransform target, TooltipSettings settings = null )
        {
            this.target = target;
            delayedShow?.Dispose();
            var delay = GetShowDelay();
            if ( delay > 0f )
                delayedShow = RXService.Timer( delay, true ).Subscribe( _ => Show( settings ) );
            else
                Show( settings );
        }

        void Show( TooltipSettings settings )
        {
            transform.position = target.position + (Vector3)( settings?.offset ?? Vector2.zero );
            SetActive( true );
        }

        public void ForceHide()
        {
            delayedShow?.Dispose();
            target = null;
            SetActive( false );
        }

        /// <summary>
        /// Hides only when the tooltip was opened for this target.
        /// </summary>
        public void Hide( RectTransform target )
        {
            if ( this.target == target )
                ForceHide();
        }

        protected virtual float GetShowDelay() => 0f;

        protected virtual void EditorSetUp()
        {
        }
    }
}
