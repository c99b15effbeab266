using UnityEngine;

namespace Rendania.View
{
    // Base of the tooltips shown in the world, beside an object of the map
    public abstract class WorldTooltip : GameMB
    {
        protected void AnimateShow( Transform target, TooltipSettings settings )
        {
            transform.position = target.position + (Vector3)( settings?.offset ?? Vector2.zero );
            SetActive( true );
        }

        protected virtual void EditorSetUp()
        {
        }
    }
}
