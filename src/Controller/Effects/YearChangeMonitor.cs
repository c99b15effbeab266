using System;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the years that passed, at each change of season.
/// </summary>
public class YearChangeMonitor : CountHookMonitor<YearChangeHook> {
	protected override int GetValue(YearChangeHook model) => CalendarService.Year - 1;

	protected override IDisposable OnChange(Action update) => CalendarService.OnSeasonChanged.Subscribe(_ => update());
}
}
