/*
 * Names the reason behind a stock change, stored in each StorageOperation and compared by
 * HasSameSource. Values are implicit and numbered from zero in declaration order, Production being
 * 0 and Other 26, so inserting or reordering entries shifts every later value.
 */
namespace Rendania.Model
{
    /// <summary>
    /// Each value indexes StorageOperationsService's solvers, so the order is theirs
    /// </summary>
    public enum StorageOperationType
    {
        Production,
        BuildingRemoval,
        BuildingGeneric,
        IngredientsReturn,
        ManualIngredientsReturn,
        BuildingMove,
        BuildingMoveRefund,
        Rainpunk,
        RainpunkUnlock,
        BuildingUpgrade,
        HearthFire,
        HearthSacrifice,
        BuildingEffect,
        Trade,
        TraderAssault,
        TradeRoutes,
        TradeRoutesExtend,
        InitialCaravan,
        Newcomers,
        Effect,
        OrderRewards,
        CornerstonesDecline,
        Construction,
        Consumption,
        OrderLogic,
        BlueprintsReroll,
        Other
    }
}
