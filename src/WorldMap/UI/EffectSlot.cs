/*
 * SetUp must run before the pointer handlers, because they read the stored effect for the tooltip.
 * The frame color comes from the caller's isPositive flag, not from the effect itself.
 */
using Rendania.Model;
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
    // An effect in a list: its icon and name on a frame tinted by whether it helps, and its tooltip on hover
    public class EffectSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] Image icon;
        [SerializeField] Image frame;
        [SerializeField] TMP_Text nameText;
        /// <summary>
        /// These are the inspector defaults, a green for helpful effects and a red for harmful
        /// ones; values saved on a prefab override them.
        /// </summary>
        [SerializeField] Color positiveColor = new Color( 0.33f, 0.8f, 0.06f, 1f );
        [SerializeField] Color negativeColor = new Color( 0.8f, 0.2f, 0.2f, 1f );

        EffectModel effect;

        public void SetUp( EffectModel effect, bool isPositive )
        {
            this.effect = effect;
            icon.sprite = effect.GetIcon();
            nameText.text = effect.DisplayName;
            frame.color = isPositive ? positiveColor : negativeColor;
        }

        /// <summary>
        /// The tooltip reads the effect's name, description and icon each time the pointer enters,
        /// so they follow any change to the effect after SetUp.
        /// </summary>
        void IPointerEnterHandler.OnPointerEnter( PointerEventData eventData ) =>
            TooltipsService.Get<ModelTooltip>().Show( RectTransform, effect.DisplayName, effect.Description, effect.GetIcon() );

        /// <summary>
        /// Hide is given the same RectTransform that Show used as its target.
        /// </summary>
        void IPointerExitHandler.OnPointerExit( PointerEventData eventData ) => TooltipsService.Get<ModelTooltip>().Hide( RectTransform );

        void EditorSetUp()
        {
            EnsureComponent( frame, out frame );
            EnsureComponent( icon, out icon, "Icon" );
            EnsureComponent( nameText, out nameText, "Name" );
        }
    }
}
