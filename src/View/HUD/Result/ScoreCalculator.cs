/*
 * Builds the end-of-game score rows from game state and the challenge config. GetScore starts a
 * new list on each call and runs the adders in a fixed order, which is also the row order shown.
 * Flat bonuses add a row with no amount. Per-unit sources multiply base points by a count and are
 * skipped when the count is zero or less. Tiered sources give the first tier whose threshold check
 * passes and then stop. Every row's points are scaled by the difficulty multiplier and rounded.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Configs;
using Rendania.Services;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class ScoreCalculator : Serviceable
    {
        private ChallengeConfig Config => Settings.challengeConfig;

        /// <summary>
        /// Filled only while GetScore runs; each call replaces it with a new list.
        /// </summary>
        private List<ScoreData> scores;

        public List<ScoreData> GetScore()
        {
            scores = new List<ScoreData>();

            AddWinScore();
            AddReputationScore();
            AddImpatienceLeftScore();
            AddOrdersScore();
            AddGladesScore();
            AddNoVillagerDiedScore();
            AddNoVillagerLeftScore();
            AddMaxImpatienceScore();
            AddYearsScore();
            AddPopulationScore();
            AddCurrencyScore();

            return scores;
        }

        private void AddWinScore()
        {
            if (!HasWon()) return;
            Add(Config.winScore);
        }

        private void AddReputationScore()
        {
            // The cast truncates, so a reputation of 7.8 counts as 7.
            Add(Config.perReputationScore, (int) ReputationService.Reputation.Value);
        }

        private void AddImpatienceLeftScore()
        {
            // Penalty left is the losing threshold minus the current penalty; for example 10 minus
            // 3.5 is 6.5, truncated to 6. Zero or negative adds no row.
            Add(Config.perImpatienceLeftScore, (int) GetReputationPenaltyLeft());
        }

        private void AddOrdersScore()
        {
            Add(Config.perOrderCompletedScore, OrdersService.CountCompletedOrders());
        }

        private void AddGladesScore()
        {
            // Regular counts relics that are not dangerous. The next two lines count by exact
            // danger level, Dangerous and Forbidden.
            Add(Config.perRegularEventSolvedScore, StateService.Stats.relicsResolved.Count(r => !Settings.GetRelic(r.model).IsDangerous));
            Add(Config.perDangerousEventSolvedScore, StateService.Stats.relicsResolved.Count(r => Settings.GetRelic(r.model).dangerLevel == DangerLevel.Dangerous));
            Add(Config.perForbiddenEventSolvedScore, StateService.Stats.relicsResolved.Count(r => Settings.GetRelic(r.model).dangerLevel == DangerLevel.Forbidden));
        }

        private void AddNoVillagerLeftScore()
        {
            if (StateService.Stats.leftVillagers != 0) return;
            Add(Config.noVillagerLeftScore);
        }

        private void AddNoVillagerDiedScore()
        {
            if (StateService.Stats.deadVillagers != 0) return;
            Add(Config.noVillagerDiedScore);
        }

        private void AddMaxImpatienceScore()
        {
            // Checks from T1 down with a strict less-than and awards the first tier that fits; for
            // example T1 3, T2 6 and a peak penalty of 4 give the T2 row, with "6" in its tooltip.
            // Matching no tier adds no row.
            if (StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT1)
            {
                Add(Config.maxImpatienceT1Score, Config.maxImpatienceForT1.ToString());
                return;
            }

            if (StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT2)
            {
                Add(Config.maxImpatienceT2Score, Config.maxImpatienceForT2.ToString());
                return;
            }

            if (StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT3)
            {
                Add(Config.maxImpatienceT3Score, Config.maxImpatienceForT3.ToString());
            }
        }

        private void AddYearsScore()
        {
            // Same first-match pattern over four tiers, on the current calendar year.
            if (CalendarService.Year < Config.yearsForT1)
            {
                Add(Config.yearsT1Score, Config.yearsForT1.ToString());
                return;
            }

            if (CalendarService.Year < Config.yearsForT2)
            {
                Add(Config.yearsT2Score, Config.yearsForT2.ToString());
                return;
            }

            if (CalendarService.Year < Config.yearsForT3)
            {
                Add(Config.yearsT3Score, Config.yearsForT3.ToString());
                return;
            }

            if (CalendarService.Year < Config.yearsForT4)
            {
                Add(Config.yearsT4Score, Config.yearsForT4.ToString());
            }
        }

        private void AddPopulationScore()
        {
            // Uses greater-or-equal starting at T1, so T2 and T3 can be reached only if T1 is the
            // largest threshold; for example 100, 50, 20 and 60 villagers give the T2 row.
            if (VillagersService.VillagerCount >= Config.populationForT1)
            {
                Add(Config.populationT1Score, Config.populationForT1.ToString());
                return;
            }

            if (VillagersService.VillagerCount >= Config.populationForT2)
            {
                Add(Config.populationT2Score, Config.populationForT2.ToString());
                return;
            }

            if (VillagersService.VillagerCount >= Config.populationForT3)
            {
                Add(Config.populationT3Score, Config.populationForT3.ToString());
            }
        }

        private void AddCurrencyScore()
        {
            // Same first-match greater-or-equal pattern on the stored amount of the trade
            // currency, which is read again for each check.
            if (GetCurrencyAmount() >= Config.currencyForT1)
            {
                Add(Config.currencyT1Score, Config.currencyForT1.ToString());
                return;
            }

            if (GetCurrencyAmount() >= Config.currencyForT2)
            {
                Add(Config.currencyT2Score, Config.currencyForT2.ToString());
                return;
            }

            if (GetCurrencyAmount() >= Config.currencyForT3)
            {
                Add(Config.currencyT3Score, Config.currencyForT3.ToString());
            }
        }

        private bool HasWon() => StateService.GameObjectives.hasWon;
        private float GetReputationPenaltyLeft() => ReputationService.GetReputationPenaltyToLoose() - ReputationService.ReputationPenalty.Value;
        private int GetCurrencyAmount() => StorageService.GetAmount(Settings.tradeCurrency.Name);

        /// <summary>
        /// Flat bonus: the row is always added, with amount left at zero.
        /// </summary>
        private void Add(ChallengeScoreSource source, string tooltipArg = null)
        {
            ScoreData data = new ScoreData
            {
                label = source.label.Text,
                tooltip = GetTooltipText(source, tooltipArg),
                points = GetFullPoints(source.basePoints)
            };

            scores.Add(data);
        }

        private void Add(ChallengeScoreSource source, int amount, string tooltipArg = null)
        {
            // A count of zero or less adds nothing; otherwise the label shows the count, such as
            // "Orders (3)".
            if (amount <= 0) return;

            ScoreData data = new ScoreData
            {
                label = $"{source.label.Text} ({amount})",
                tooltip = GetTooltipText(source, tooltipArg),
                points = GetFullPoints(source.basePoints * amount),
                amount = amount
            };

            scores.Add(data);
        }

        private static string GetTooltipText(ChallengeScoreSource source, string tooltipArg)
        {
            // Without an argument, the tooltip text is used as is; with one, string.Format puts
            // the tier threshold into its placeholder.
            if (tooltipArg == null) return source.tooltip.Text;
            return string.Format(source.tooltip.Text, tooltipArg);
        }

        private int GetFullPoints(int amount)
        {
            return Mathf.RoundToInt(amount * BiomeService.Difficulty.scoreMultiplier);
        }
    }
}
