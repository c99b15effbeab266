namespace Rendania.Model.Effects
{
    public enum HookLogicType
    {
        GameTimePassed,
        GladeDiscovered,
        GoodProduced,
        GoodProducedByList,
        GoodProducedByCategory,
        ReputationGained,
        ReputationPenaltyGained,
        ReputationPointGained,
        SeasonChange,
        SeasonsAmount,
        VillagerDeath,
        YearChange,
        ActiveTradeRoutes,
        CystRemoved,
        CystsAmount,
        DepositChargeUsed,
        ExpectedRawCorruption
    }
}
