/*
 * Editor-created category asset grouping goods, with sort order, icon, colour, HUD visibility and
 * a description; its preview icon is the icon field.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Good Category" )]
    public class GoodCategoryModel : LabelModel, IPreviewableModel
    {
        public int order;
        public Sprite icon;
        public Color color;
        public bool showOnHUD = true;

        public LocaText description;
        
        Sprite IPreviewableModel.Icon => icon;
    }
}
