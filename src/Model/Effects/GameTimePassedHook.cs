/*
 * Hook condition measured in seconds of game time. The seconds value feeds the description, the
 * amount text and the float amount, while the integer amount stays at the base default of 0. It
 * never reports impact on a building and can always be drawn.
 */
using Rendania.Buildings;
using System;
using UnityEngine;

namespace Rendania.Model.Effects {
    public class GameTimePassedHook : HookLogic {
    /// <summary>
    /// Unity applies this bound only to the inspector slider, so values set from code outside
    /// 0.1–6000 are not clamped here.
    /// </summary>
    [Range(0.1f, 6000f)]
    public float seconds;

    public override HookLogicType Type => HookLogicType.GameTimePassed;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.seconds);
    protected override string GetDescriptionInfo => $"{{0}} - seconds";

    public override bool HasImpactOn(BuildingModel building) {
      return false;
    }

    public override bool CanBeDrawn() {
      return true;
    }

    public override string GetAmountText() {
      return this.seconds.ToString();
    }

    public override float GetFloatAmount() {
      return this.seconds;
    }
  }
}
