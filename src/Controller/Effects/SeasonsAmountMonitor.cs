using System;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the seasons that passed, three to a year.
/// </summary>
public class SeasonsAmountMonitor : CountHookMonitor<SeasonsAmountHook> {
	protected override int GetValue(SeasonsAmountHook model) => (CalendarService.Year - 1) * 3 + (int)CalendarService.Season;

	protected override IDisposable OnChange(Action update) => CalendarService.OnSeasonChanged.Subscribe(_ => update());
}
}
