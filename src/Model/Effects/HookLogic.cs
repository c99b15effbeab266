/*
 * Abstract base for hook conditions. Subclasses supply the type, building impact, drawability and
 * amount. The shared description logic chooses between formatted and raw localized text.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects {
  public abstract class HookLogic : Serviceable {
    public bool startWithCurrentValue;
    public bool formatDescription = true;
    [SerializeField] protected LocaText description;

    public abstract HookLogicType Type { get; }
    public abstract bool HasImpactOn(BuildingModel building);
    public abstract bool CanBeDrawn();
    public abstract string GetAmountText();
    string DescriptionPreview => this.GetDescriptionPreview();
    public string Description => this.formatDescription ? this.FormatedDescription : this.description.Text;
    protected virtual string FormatedDescription => this.description.Text;
    protected virtual string GetDescriptionInfo => $"No dynamic arguments";

    /// <summary>
    /// Both accessors default to 0, so a hook that overrides only the float accessor reads as 0
    /// through integer text arguments, and vice versa.
    /// </summary>
    public virtual int GetIntAmount() {
      return 0;
    }

    public virtual float GetFloatAmount() {
      return 0f;
    }

    string GetDescriptionPreview() {
      // Formatting errors, such as an unassigned field used as an argument, produce a placeholder
      // instead of propagating an exception.
      try {
        return this.Description;
      } catch {
        return "- fill missing elements -";
      }
    }
  }
}
