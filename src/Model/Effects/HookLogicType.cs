/*
 * What a hook waits for, named by each hook class's Type property. These are implicit ints, so
 * inserting a value shifts the number of every value after it.
 */
namespace Rendania.Model.Effects
{
    /// <summary>
    /// What a hook of a hooked effect waits for
    /// </summary>
    public enum HookLogicType
    {
        GameTimePassed,
        GladeDiscovered,
        GoodProduced,
        GoodProducedByCategory,
        GoodProducedByList,
        ReputationGained,
        ReputationPenaltyGained,
        ReputationPointGained,
        SeasonChange,
        SeasonsAmount,
        VillagerDeath,
        YearChange,
        /// <summary>
        /// From here down, each value matches a shown hook class, e.g. ActiveTradeRoutesHook
        /// returns ActiveTradeRoutes.
        /// </summary>
        ActiveTradeRoutes,
        BuildingsWithBlightLevel,
        CystRemoved,
        CystsAmount,
        DepositChargeUsed,
        ExpectedRawCorruption,
        DepositDepleted,
        EnginesAmount,
        ExpectedCorruption
    }
}
