using System;
using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts whole points of reputation as they are gained.
/// </summary>
public class ReputationPointGainedMonitor : CountHookMonitor<ReputationPointGainedHook> {
	protected override int GetValue(ReputationPointGainedHook model) => Mathf.FloorToInt(ReputationService.Reputation.Value);

	protected override IDisposable OnChange(Action update) => ReputationService.OnReputationGained.Subscribe(_ => update());
}
}
