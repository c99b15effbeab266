/*
 * Defines goal assets, each a ScriptableObject created from the Unity asset menu, that track
 * progress across many games in a GoalState supplied by the caller. Most subclasses update that
 * state in GameFinished. They return early if the goal is already completed, the game was lost,
 * the goal's own condition fails or IsSufficientDifficulty is false; otherwise they add one to
 * amount and recompute completed through IsCompleted. Those conditions read live game data from
 * the SO services, so GameFinished must run while the services still describe the finished game.
 * The resolve reputation goal instead accumulates during play through ReputationGained, and the
 * trade goods goal adds each game's trade value whether the game was won or lost. GetMetaProgress
 * and GetMetaProgressText report banked progress, while GetGameProgressText and
 * GetObjectivesBreakdown describe the current game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Utils;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Goals {
/// <summary>
/// Progress grows during play from individual reputation changes rather than at game end;
/// floatAmount holds the running total so fractional gains add up across games.
/// </summary>
[CreateAssetMenu(menuName = "Rendania/Goals/Reputation Via Resolve")]
public class ResolveReputationGoalModel : GoalModel {

    /// <summary>
    /// Total Resolve reputation needed across all games, compared against floatAmount rather than
    /// the integer amount field.
    /// </summary>
    public int amount;

    #region Summary

    /// <summary>
    /// Documents the placeholders GetDescription fills: amount goes into {0} and the difficulty
    /// name into {1}, in the order the arguments are passed to GetText.
    /// </summary>
    protected override string GetDescriptionInfo => "{0} - required, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        // floatAmount is already a float, so fractions survive the division: 7.5 of 10 gives 0.75,
        // and a final change that overshoots can push the ratio above 1.
        return state.floatAmount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        // The cast truncates toward zero, so 9.9 of 10 shows as "9/10" while IsCompleted is still
        // false.
        return $"{(int)state.floatAmount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.floatAmount >= amount;
    }

    /// <summary>
    /// Called once per reputation change; only changes whose source is Resolve count, and nothing
    /// is added after completion or when the difficulty is too low, so gains made at lower
    /// difficulties are not banked.
    /// </summary>
    public void ReputationGained(GoalState state , ReputationChange change) {
        if (state.completed || change.source != ReputationChangeSource.Resolve)
            return;

        if (!IsSufficientDifficulty())
            return;

        // Example: floatAmount 8.5 plus a change of 2 with amount 10 gives 10.5, and completed
        // becomes true.
        state.floatAmount += change.amount;
        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Left empty: all progress for this goal comes through ReputationGained, so ending a game, won
    /// or lost, changes nothing.
    /// </summary>
    public override void GameFinished(GoalState state, bool hasWon) {
    }

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Trade Goods")]
public class TradeGoodsGoalModel : GoalModel {

    /// <summary>
    /// Target total in ambers, summed over every game played at sufficient difficulty; losses
    /// contribute as well as wins.
    /// </summary>
    public int valueInAmbers;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , valueInAmbers , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        // Casting before dividing avoids integer division: 250 of 1000 gives 0.25 rather than 0.
        return (float)state.amount / valueInAmbers;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{valueInAmbers}";
    }

    /// <summary>
    /// Adds the current game's trade value to the banked total, so the HUD shows where the goal
    /// would stand if the game ended now; 300 banked plus 120 this game against 500 shows
    /// "420/500".
    /// </summary>
    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{state.amount + GetGameplayAmount()}/{valueInAmbers}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= valueInAmbers;
    }

    /// <summary>
    /// Runs for wins and losses alike and has no completed guard, so the banked amount keeps
    /// growing after the target is reached; completed is recomputed from the new total.
    /// </summary>
    public override void GameFinished(GoalState state, bool hasWon) {
        if (!IsSufficientDifficulty())
            return;

        state.amount += GetGameplayAmount();
        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Mathf.RoundToInt rounds halves to the nearest even integer, so 120.5 becomes 120 and 121.5
    /// becomes 122; the stat is read live at call time.
    /// </summary>
    int GetGameplayAmount() => Mathf.RoundToInt(SO.StateService.Stats.tradeValueInAmbers);

}
}

namespace Rendania.Model.Goals {
/// <summary>
/// Counts won games at sufficient difficulty, one per game, until amount is reached.
/// </summary>
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games")]
public class WinGamesGoalModel : GoalModel {

    public int amount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        // Once completed is set at the target this guard returns first, so the counter stops at
        // amount.
        if (state.completed || !hasWon)
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

}
}

namespace Rendania.Model.Goals {
/// <summary>
/// Counts wins whose in-game calendar year is still within maxYears when the game ends.
/// </summary>
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games In Years")]
public class WinGamesInYearsGoalModel : GoalModel {

    public int gamesAmount;
    public int maxYears;

    #region Summary

    /// <summary>
    /// Three placeholders here: gamesAmount, maxYears and the difficulty name fill {0}, {1} and {2}
    /// in GetDescription's argument order.
    /// </summary>
    protected override string GetDescriptionInfo => "{0} - games, {1} - max years, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , gamesAmount , maxYears , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / gamesAmount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{gamesAmount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= gamesAmount;
    }

    /// <summary>
    /// A win counts only after all three guards pass; the year is read from the calendar at the
    /// moment this runs, so it must still reflect the finished game.
    /// </summary>
    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon)
            return;

        if (!IsSufficientDifficulty())
            return;

        if (IsTooLate())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Strictly greater: with maxYears 5 a win in year 5 still counts and one in year 6 does not.
    /// </summary>
    bool IsTooLate() => SO.CalendarService.Year > maxYears;

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games On Biome")]
public class WinGamesOnBiomeGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Compared with the != operator against the current biome, so the game must be on this same
    /// asset; GetDescription also reads its displayName.
    /// </summary>
    public BiomeModel biome;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - biome, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , biome.displayName , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        // Wins on any other biome leave the state untouched.
        if (state.completed || !hasWon || SO.BiomeService.CurrentBiome != biome)
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games On Faction Field")]
public class WinGamesOnFactionFieldsGoalModel : GoalModel {

    public int amount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    /// <summary>
    /// Guards run in the same order as the other win counters: completed, won and the town
    /// condition, then difficulty, then one increment per game.
    /// </summary>
    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !WasTownStartedOnFactionField())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool WasTownStartedOnFactionField() => false;

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Buildings")]
public class WinGamesWithBuildingsGoalModel : GoalModel {

    public int amount;
    public BuildingModel building;
    /// <summary>
    /// Optional second building whose instances count toward the same total; when it is null
    /// GetGameplayAmount adds zero for it.
    /// </summary>
    [AllowedNull] public BuildingModel substitute;
    /// <summary>
    /// Buildings needed within a single game, distinct from amount, which is the number of such
    /// games needed.
    /// </summary>
    public int buildingsAmount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - building name, {2} - buildings amount, {3} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , building.displayName , buildingsAmount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        // Shows this game's building count against buildingsAmount, not the number of games won.
        // GameFinished adds one per qualifying game.
        return $"{GetGameplayAmount()}/{buildingsAmount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !HasEnoughBuildings())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasEnoughBuildings() => GetGameplayAmount() >= buildingsAmount;

    /// <summary>
    /// Sums instances of building and, if set, substitute: 2 of building plus 1 substitute against
    /// buildingsAmount 3 qualifies the win.
    /// </summary>
    int GetGameplayAmount() => SO.BuildingsService.GetBuildingAmount(building, false) + (substitute == null ? 0 : SO.BuildingsService.GetBuildingAmount(substitute, false));

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Dangerous Relics Standing")]
public class WinGamesWithDangerousRelicsStandingGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Minimum number of qualifying relics still standing at the end of a won game.
    /// </summary>
    public int relicsAmount;
    /// <summary>
    /// When true, dangerous relics that are not glade events also count; when false only
    /// glade-event relics do.
    /// </summary>
    public bool allowNonEvents;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - relics amount, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , relicsAmount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{relicsAmount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !HasEnoughRelics())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasEnoughRelics() => GetGameplayAmount() >= relicsAmount;
    int GetGameplayAmount() => SO.BuildingsService.Relics.Values.Count(ShouldCount);
    /// <summary>
    /// A relic counts only while its investigation is unfinished, so resolved relics drop out;
    /// three dangerous glade-event relics with one investigated give 2.
    /// </summary>
    bool ShouldCount(Relic r) => (r.model.isGladeEvent || allowNonEvents) && r.model.IsDangerous && !r.state.investigationFinished;
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Death Villagers")]
public class WinGamesWithDeathVillagersGoalModel : GoalModel {

    public int minDeaths;
    /// <summary>
    /// Year limit; zero or negative disables it, both in WasFastEnough and in the breakdown, which
    /// then passes null for the time objective.
    /// </summary>
    public int maxYear;

    #region Summary

    /// <summary>
    /// Placeholder order differs from most goals here: difficulty is {1} and maxYear is {2},
    /// matching the arguments passed in GetDescription.
    /// </summary>
    protected override string GetDescriptionInfo => "{0} - min deaths, {1} - difficulty, {2} - max year";

    protected override string GetDescription() {
        return GetText(description.key , minDeaths , GetDifficultyName() , maxYear);
    }

    #endregion

    /// <summary>
    /// A single qualifying game completes this goal; because GameFinished returns once completed,
    /// amount goes from 0 to 1 and the ratio reads against 1.
    /// </summary>
    public override float GetMetaProgress(GoalState state) {
        return state.amount / 1f;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/1";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{SO.StateService.Stats.deadVillagers}/{minDeaths}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= 1;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon)
            return;

        if (!IsSufficientDifficulty())
            return;

        // Needs at least minDeaths dead villagers and a finishing year no later than maxYear.
        if (NotEnoughDead() || !WasFastEnough())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool NotEnoughDead() => SO.StateService.Stats.deadVillagers < minDeaths;
    /// <summary>
    /// With maxYear 0 any year passes; with maxYear 8, year 8 passes and year 9 fails.
    /// </summary>
    bool WasFastEnough() => maxYear <= 0 || !(SO.CalendarService.Year > maxYear);

    /// <summary>
    /// Index 0 supplies the death threshold and 1 the year limit; any other index returns null.
    /// </summary>
    public override string GetDynamicText(int index) {
        return index switch
        {
            0 => minDeaths.ToString() ,
            1 => maxYear.ToString() ,
            _ => null
        };
    }

    /// <summary>
    /// Passes the win flag, the time result or null when there is no year limit, and a deaths
    /// progress string built from the live stat.
    /// </summary>
    public override Dictionary<string , string> GetObjectivesBreakdown() {
        return GetBasicObjectivesBreakdown(
            SO.StateService.GameObjectives.hasWon ,
            maxYear > 0 ? WasFastEnough() : null ,
            $"{SO.StateService.Stats.deadVillagers}/{minDeaths}"
        );
    }
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Distance From Capital")]
public class WinGamesWithDistanceFromCapitalGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Minimum cubic distance of the town's world map field from Vector3Int.zero for a win to
    /// count.
    /// </summary>
    public int distance;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - distance, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , distance , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !IsCurrentFieldCloseEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;
        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Uses &gt;=, so with distance 3 a field at distance 3 or 5 qualifies and one at distance 2
    /// does not.
    /// </summary>
    bool IsCurrentFieldCloseEnough() => SO.StateService.Conditions.worldMapField.CubicDistanceTo(Vector3Int.zero) >= distance;

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Goods")]
public class WinGamesWithGoodsGoalModel : GoalModel {

    public int maxYear;
    public int amount;
    /// <summary>
    /// good.amount is how much must be in storage at the end of a won game, while amount is the
    /// number of such games needed.
    /// </summary>
    public GoodRef good;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - good name, {2} - good amount, {3} - difficulty, {4} - max year";

    protected override string GetDescription() {
        // Five placeholders: amount, good name, good quantity, difficulty name and maxYear fill
        // {0} through {4} in this order.
        return GetText(description.key , amount , good.DisplayName , good.amount , GetDifficultyName() , maxYear);
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{good.amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !HasEnoughGoods() || !WasFastEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasEnoughGoods() => GetGameplayAmount() >= good.amount;
    /// <summary>
    /// Reads current storage by good name, so only what is stored when this runs counts, not what
    /// was produced earlier.
    /// </summary>
    int GetGameplayAmount() => SO.StorageService.GetStorage().GetAmount(good.Name);
    bool WasFastEnough() => maxYear <= 0 || !(SO.CalendarService.Year > maxYear);

    /// <summary>
    /// Index 0 joins the required quantity and the good's name with icon into one string; 1 is the
    /// year limit; others return null.
    /// </summary>
    public override string GetDynamicText(int index) {
        return index switch
        {
            0 => $"{good.amount} {good.GetNameWithIcon()}" ,
            1 => maxYear.ToString() ,
            _ => null
        };
    }

    public override Dictionary<string , string> GetObjectivesBreakdown() {
        return GetBasicObjectivesBreakdown(
            SO.StateService.GameObjectives.hasWon ,
            maxYear > 0 ? WasFastEnough() : null ,
            $"{GetGameplayAmount()}/{good.amount}"
        );
    }
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Hubs")]
public class WinGamesWithHubsGoalModel : GoalModel {

    public int maxYear;
    public int amount;
    /// <summary>
    /// Minimum hub tier a hearth must reach; its position in SO.Settings.hubsTiers is what
    /// GetGameplayAmount compares hubIndex against.
    /// </summary>
    public HubTier tier;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - tier display name, {2} - difficulty, {3} - max year";

    protected override string GetDescription() {
        return GetText(description.key , amount , tier.displayName , GetDifficultyName() , maxYear);
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        // One qualifying game completes the goal; amount serves as the per-game hearth requirement
        // in HasEnoughHubs.
        return state.amount >= 1;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !HasEnoughHubs() || !WasFastEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasEnoughHubs() => GetGameplayAmount() >= amount;
    /// <summary>
    /// Counts hearths whose hubIndex is at or above the tier's position: with the tier at position
    /// 1, hearths at 1 and 2 count and 0 does not. If the tier is absent, Array.IndexOf returns -1
    /// and any hearth with hubIndex of -1 or more counts.
    /// </summary>
    int GetGameplayAmount() => SO.BuildingsService.Hearths.Values
        .Count(h => h.state.hubIndex >= Array.IndexOf(SO.Settings.hubsTiers , tier));

    bool WasFastEnough() => maxYear <= 0 || !(SO.CalendarService.Year > maxYear);

    public override string GetDynamicText(int index) {
        return index switch
        {
            0 => amount.ToString() ,
            1 => tier.displayName.Text ,
            2 => maxYear.ToString() ,
            _ => null
        };
    }

    public override bool IsUnlocked() {
        // Unlocked only when more hubs are unlocked than the tier's index: tier index 2 needs
        // unlockedHubs of 3 or more.
        return SO.MetaStateService.Perks.unlockedHubs > tier.index;
    }

    public override Dictionary<string , string> GetObjectivesBreakdown() {
        return GetBasicObjectivesBreakdown(
            SO.StateService.GameObjectives.hasWon ,
            maxYear > 0 ? WasFastEnough() : null ,
            $"{GetGameplayAmount()}/{amount}"
        );
    }
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Modifier")]
public class WinGamesWithModifierGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Its effect name is looked up in the game's early and late effect lists; GetDescription also
    /// reads the effect's DisplayName.
    /// </summary>
    public ModifierModel modifier;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - modifier, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , modifier.effect.DisplayName , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !FinishedGameWithModifier())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Presence in either list is enough, and both lists are read from the state of the game just
    /// finished.
    /// </summary>
    bool FinishedGameWithModifier() => SO.StateService.Conditions.earlyEffects.Contains(modifier.effect.Name)
        || SO.StateService.Conditions.lateEffects.Contains(modifier.effect.Name);

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games Without Embark Bonuses")]
public class WinGamesWithoutEmbarkBonusesGoalModel : GoalModel {

    public int gamesAmount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - games amount, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , gamesAmount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / gamesAmount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{gamesAmount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= gamesAmount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon)
            return;

        if (!IsSufficientDifficulty())
            return;

        if (HasSpentAnyEmbarkPoints())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    /// <summary>
    /// Spending even one embark point disqualifies the win.
    /// </summary>
    bool HasSpentAnyEmbarkPoints() => SO.StateService.Conditions.embarkPointsUsed > 0;

}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games Without Orders")]
public class WinGamesWithoutOrdersGoalModel : GoalModel {

    public int amount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        // Shows completed orders against zero, the number allowed for a win to count.
        return $"{GetGameplayAmount()}/{0}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    /// <summary>
    /// Difficulty is checked before the completed and win guards here; each guard only returns, so
    /// the order does not change the outcome.
    /// </summary>
    public override void GameFinished(GoalState state, bool hasWon) {
        if (!IsSufficientDifficulty())
            return;

        if (state.completed || !hasWon || HasAnyOrderFinished())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasAnyOrderFinished() => GetGameplayAmount() > 0;
    /// <summary>
    /// Only successfully completed orders count, and a single one disqualifies the game.
    /// </summary>
    int GetGameplayAmount() => SO.OrdersService.CountSuccessfullyCompletedOrders();
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games Without Reputation Penalty")]
public class WinGamesWithoutReputationPenaltyGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Highest reputation penalty a won game may reach and still count; the comparison is inclusive
    /// and uses the float stat.
    /// </summary>
    public int maxAmount;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - max penalty, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , maxAmount , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        // Truncates for display, so a penalty of 3.7 shows as 3 while WasPenaltyLowEnough still
        // compares 3.7 against maxAmount.
        return $"{(int)GetGameplayAmount()}/{maxAmount}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !WasPenaltyLowEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool WasPenaltyLowEnough() => GetGameplayAmount() <= maxAmount;
    float GetGameplayAmount() => SO.StateService.Stats.maxReputationPenalty;
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games Without Villager Dying")]
public class WinGamesWithoutVillagerDyingGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Inclusive limit: 0 means no villager may die, 2 allows up to two deaths.
    /// </summary>
    public int maxDead;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - max dead, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , maxDead , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{maxDead}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !DiedFewEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool DiedFewEnough() => GetGameplayAmount() <= maxDead;
    int GetGameplayAmount() => SO.StateService.Stats.deadVillagers;
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games Without Villager Leaving")]
public class WinGamesWithoutVillagerLeavingGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Inclusive limit on villagers who left during the game: 0 means none may leave.
    /// </summary>
    public int maxLeft;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - max left, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , maxLeft , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{maxLeft}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !LeftFewEnough())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool LeftFewEnough() => GetGameplayAmount() <= maxLeft;
    int GetGameplayAmount() => SO.StateService.Stats.leftVillagers;

    public override Dictionary<string , string> GetObjectivesBreakdown() {
        // Passes null for the time objective because this goal has no year limit.
        return GetBasicObjectivesBreakdown(SO.StateService.GameObjectives.hasWon , null , $"{GetGameplayAmount()}/{maxLeft}");
    }
}
}

namespace Rendania.Model.Goals {
[CreateAssetMenuAttribute(menuName = "Rendania/Goals/Win Games With Population")]
public class WinGamesWithPopulationGoalModel : GoalModel {

    public int amount;
    /// <summary>
    /// Villager count a won game must reach for it to count toward amount.
    /// </summary>
    public int minPopulation;

    #region Summary

    protected override string GetDescriptionInfo => "{0} - required, {1} - min population, {2} - difficulty";

    protected override string GetDescription() {
        return GetText(description.key , amount , minPopulation , GetDifficultyName());
    }

    #endregion

    public override float GetMetaProgress(GoalState state) {
        return (float)state.amount / amount;
    }

    public override string GetMetaProgressText(GoalState state) {
        return $"{state.amount}/{amount}";
    }

    public override string GetGameProgressText(GoalState state) {
        if (!IsSufficientDifficulty())
            return GetNAText();

        return $"{GetGameplayAmount()}/{minPopulation}";
    }

    public override bool IsCompleted(GoalState state) {
        return state.amount >= amount;
    }

    public override void GameFinished(GoalState state, bool hasWon) {
        if (state.completed || !hasWon || !HasEnoughPopulation())
            return;

        if (!IsSufficientDifficulty())
            return;

        state.amount++;

        state.completed = IsCompleted(state);
    }

    bool HasEnoughPopulation() => GetGameplayAmount() >= minPopulation;
    /// <summary>
    /// Reads the live villager count, so the population at the moment GameFinished runs decides,
    /// not a peak reached earlier in the game.
    /// </summary>
    int GetGameplayAmount() => SO.VillagersService.VillagerCount;
}
}
