/*
 * Two independent flags drive one highlight object, and Refresh shows it while either flag is set.
 */
using UnityEngine;

namespace Rendania.View
{
    // Lights a view up: while hovered or picked (Highlight), or held lit whatever happens (ForceHighlight)
    public class UIHighlight : MonoBehaviour
    {
        [SerializeField] GameObject highlight;

        bool highlighted;
        bool forced;

        public void Highlight() => SwitchHighlight( true );

        public void Unhighlight() => SwitchHighlight( false );

        public void ForceHighlight() => SwitchForceHighlight( true );

        public void ForceUnhighlight() => SwitchForceHighlight( false );

        public void SwitchHighlight( bool value )
        {
            // Each setter refreshes at once, so the object follows the flags straight away.
            highlighted = value;
            Refresh();
        }

        public void SwitchForceHighlight( bool value )
        {
            forced = value;
            Refresh();
        }

        /// <summary>
        /// Unhighlight after a hover leaves it lit while forced: highlighted false and forced true
        /// keep it active.
        /// </summary>
        void Refresh() => highlight.SetActive( highlighted || forced );
    }
}
