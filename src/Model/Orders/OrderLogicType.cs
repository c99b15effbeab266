/*
 * Kinds of order logic; members are numbered from zero, so inserting one shifts the numbers of
 * those after it.
 */
namespace Rendania.Model.Orders {
  public enum OrderLogicType {
    StarvingVillagersAmount,
    TradeRouteFinished,
    TradeRouteFinishedWithAmount,
    TradeRouteWithMinValueFinished,
    TradeTownStandingLeveledUp,
    TraderAssault,
    TraderMerchandiseBought,
    TraderTransactionValue,
    TraderValueSold,
    UpgradedBuildingOwned,
    WaterUsed
  }
}
