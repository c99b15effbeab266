using UnityEngine;

namespace Rendania.Model
{
    // A group of buildings; the groups on the HUD list their buildings there
    [CreateAssetMenu( menuName = "Rendania/Building Category" )]
    public class BuildingCategoryModel : LabelModel
    {
        public bool isOnHUD;
    }
}
