/*
 * Scoring rules for a finished game, kept as one asset. Each ChallengeScoreSource row pairs a
 * label and a tooltip with base points. Flat rows come first. The tiered groups below then pair
 * each tier's row with a threshold field of the same tier number.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// The points a finished game scores, and the thresholds of the scored tiers
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Configs/Challenge" )]
    public class ChallengeConfig : SO
    {
        /// <summary>
        /// The per-prefixed rows are named for counted things: reputation, impatience left,
        /// completed orders, and regular, dangerous and forbidden solved events.
        /// </summary>
        public ChallengeScoreSource winScore;
        public ChallengeScoreSource perReputationScore;
        public ChallengeScoreSource perImpatienceLeftScore;
        public ChallengeScoreSource perOrderCompletedScore;
        public ChallengeScoreSource perRegularEventSolvedScore;
        public ChallengeScoreSource perDangerousEventSolvedScore;
        public ChallengeScoreSource perForbiddenEventSolvedScore;
        public ChallengeScoreSource noVillagerLeftScore;
        public ChallengeScoreSource noVillagerDiedScore;

        /// <summary>
        /// Tier rows pair with the threshold of the same number, so T2 score goes with
        /// maxImpatienceForT2; impatience thresholds are floats, the other groups use ints.
        /// </summary>
        [Header("Max impatience")]
        public ChallengeScoreSource maxImpatienceT1Score;
        public ChallengeScoreSource maxImpatienceT2Score;
        public ChallengeScoreSource maxImpatienceT3Score;
        public float maxImpatienceForT1;
        public float maxImpatienceForT2;
        public float maxImpatienceForT3;

        /// <summary>
        /// Years is the only group with a fourth tier, so it holds four rows and four thresholds
        /// where the others hold three.
        /// </summary>
        [Header("Years")]
        public ChallengeScoreSource yearsT1Score;
        public ChallengeScoreSource yearsT2Score;
        public ChallengeScoreSource yearsT3Score;
        public ChallengeScoreSource yearsT4Score;
        public int yearsForT1;
        public int yearsForT2;
        public int yearsForT3;
        public int yearsForT4;

        [Header("Population")]
        public ChallengeScoreSource populationT1Score;
        public ChallengeScoreSource populationT2Score;
        public ChallengeScoreSource populationT3Score;
        public int populationForT1;
        public int populationForT2;
        public int populationForT3;

        [Header("Trade currency")]
        public ChallengeScoreSource currencyT1Score;
        public ChallengeScoreSource currencyT2Score;
        public ChallengeScoreSource currencyT3Score;
        public int currencyForT1;
        public int currencyForT2;
        public int currencyForT3;
    }
}
