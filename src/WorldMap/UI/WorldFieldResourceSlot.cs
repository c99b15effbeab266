using Rendania.Model;
using Rendania.View;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
    // A good that a field of the world holds: its icon, and its name and description on hover
    public class WorldFieldResourceSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] Image icon;

        GoodModel good;

        public void SetUp( GoodModel good )
        {
            this.good = good;
            icon.sprite = good.icon;
        }

        void IPointerEnterHandler.OnPointerEnter( PointerEventData eventData ) =>
            TooltipsService.Get<ModelTooltip>().Show( RectTransform, good.displayName.Text, good.Description, good.icon );

        void IPointerExitHandler.OnPointerExit( PointerEventData eventData ) => TooltipsService.Get<ModelTooltip>().Hide( RectTransform );

        void EditorSetUp() => EnsureComponent( icon, out icon, "Icon" );
    }
}
