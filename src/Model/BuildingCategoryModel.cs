using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A group of buildings; the groups on the HUD list their buildings there
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Building Category" )]
    public class BuildingCategoryModel : LabelModel
    {
        public bool isOnHUD;
    }
}
