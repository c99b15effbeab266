using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// The settlement's place of trade: with one standing, the traders' panel and the trade routes open
  /// </summary>
  public class TradingPost : Building
  {
    public TradingPostModel model;
    public BuildingState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (TradingPostModel)model;
      this.state = state;
    }

    protected override void OnFinished() => GameBlackboardService.TradingPostFinished.OnNext(this);

    /// <summary>
    /// Raised while it is still counted among the trading posts.
    /// </summary>
    protected override void OnRemoved() => GameBlackboardService.TradingPostRemoved.OnNext(this);
  }
}
