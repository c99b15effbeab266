/*
 * Defines an editor-creatable faction asset holding names, a trade-route frame, a city influence
 * range and wanted goods.
 */
using UnityEngine;
using Rendania.Model;

namespace Rendania.WorldMap.Model {
[CreateAssetMenu(menuName = "Rendania/Faction")]
public class FactionModel : SO, IModel {
    public bool isActive = true;

    [Header("Presentation")]
    public LocaText displayName;
    public LocaText tradeTownName;
    public Sprite tradeRoutesFrame;

    [Header("Influence")]
    public Vector2Int cityInfluenceRange;

    [Header("Trade")]
    public GoodModel[] wantedGoods;

    /// <summary>
    /// Explicit implementation, so the isActive field is reachable through IModel only when
    /// accessed via that interface.
    /// </summary>
    bool IModel.IsActive => isActive;
}

}
