using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.Goals {
/// <summary>
/// A goal that progresses over finished games; it counts only games played at its minimal
/// difficulty or above.
/// </summary>
public abstract class GoalModel : SO {
    public LocaText displayName;
    [SerializeField] protected LocaText description;
    public Sprite icon;
    public LabelModel label;
    public DifficultyModel minDifficulty;

    public string Description => GetDescription();

    protected virtual string GetDescriptionInfo => null;

    protected abstract string GetDescription();
    public abstract float GetMetaProgress(GoalState state);
    public abstract string GetMetaProgressText(GoalState state);
    public abstract bool IsCompleted(GoalState state);
    public abstract void GameFinished(GoalState state, bool hasWon);

    public virtual string GetGameProgressText(GoalState state) => GetMetaProgressText(state);

    public virtual string GetDynamicText(int index) => null;

    public virtual bool IsUnlocked() => true;

    public virtual Dictionary<string, string> GetObjectivesBreakdown() =>
        GetBasicObjectivesBreakdown(StateService.GameObjectives.hasWon, null, null);

    /// <summary>
    /// The rows of a game's result for this goal: won, in time (when there is a year limit) and
    /// progress (when given).
    /// </summary>
    protected Dictionary<string, string> GetBasicObjectivesBreakdown(bool hasWon, bool? yearOk, string progress) {
        var rows = new Dictionary<string, string> { [GetText("Goals_Objective_Won")] = GetYesNo(hasWon) };
        if (yearOk.HasValue)
            rows[GetText("Goals_Objective_InTime")] = GetYesNo(yearOk.Value);
        if (progress != null)
            rows[GetText("Goals_Objective_Progress")] = progress;

        return rows;
    }

    protected string GetDifficultyName() => minDifficulty.displayName.Text;

    protected bool IsSufficientDifficulty() => BiomeService.Difficulty.index >= minDifficulty.index;

    protected string GetNAText() => GetText("Goals_NA");

    string GetYesNo(bool value) => GetText(value ? "GameUI_Yes" : "GameUI_No");
}
}
