/*
 * Base for order objectives. Each subclass reports its type, icon and texts, seeds an
 * ObjectiveState in InitState, judges it in IsCompleted and says through CanBePicked whether the
 * current game allows it. Progress lives in the ObjectiveState passed in, while the logic holds
 * only its settings.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public abstract class OrderLogic : Serviceable {
    public abstract OrderLogicType Type { get; }
    public abstract bool Timed { get; }
    public abstract Sprite Icon { get; }
    public abstract Sprite TypeIcon { get; }
    public abstract string DisplayName { get; }
    public abstract string Description { get; }

    public OrdersConfig Config => Settings.ordersConfig;
    public abstract string GetAmountText();
    public abstract string GetAmountText(ObjectiveState state);
    public abstract void InitState(ObjectiveState state);
    public abstract bool IsCompleted(ObjectiveState state);
    public abstract bool CanBePicked();
    public virtual bool IsInTimeLogic => false;
    public virtual bool HasStoredAmount => false;
    public virtual int GetStoredAmount => 0;
    protected string DoneText => GetText("GameUI_Orders_Done");

    public virtual void Complete(OrderState orderState, StorageOperationType type, string  ownerModel) { }

    /// <summary>
    /// The default line is the progress text followed by the name, for example a 2 of 5 range then
    /// DisplayName; several subclasses replace it with a localized pattern.
    /// </summary>
    public virtual string GetObjectiveText(ObjectiveState state) {
      return GetAmountText(state) + " " + DisplayName;
    }

    /// <summary>
    /// A completed state wins first. Otherwise a running comply timer shows requiredTime minus
    /// complyTime, so 60 and 15 give a 45 timer. With no timer it shows amount against
    /// requiredAmount, and reversed selects the reversed range style.
    /// </summary>
    protected string GetAmountTimeText(ObjectiveState state, float requiredTime, int requiredAmount, bool reversed = false) {
      if (state.completed) return DoneText;
      return state.complyTime > 0f
        ? RichTextService.GetMinSecTimer(requiredTime - state.complyTime)
        : reversed
          ? RichTextService.GetRichReversedRangeText(state.amount, requiredAmount)
          : RichTextService.GetRichRangeText(state.amount, requiredAmount);
    }

    /// <summary>
    /// Same order of checks, but the caller supplies the remaining time directly instead of it
    /// being derived from complyTime.
    /// </summary>
    protected string GetAmountInTimeText(ObjectiveState state, int requiredAmount, float timeLeft) {
      if (state.completed) return DoneText;
      return state.complyTime > 0f
        ? RichTextService.GetMinSecTimer(timeLeft)
        : RichTextService.GetRichRangeText(state.amount, requiredAmount);
    }

    /// <summary>
    /// Empty by default, and a new list is returned on each call, so callers may add to it.
    /// </summary>
    public virtual List<string> GetProblems() {
      return new List<string>();
    }
  }
}
