using System.Linq;
using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the production of every good of the list together.
/// </summary>
public class GoodProducedByListMonitor : CountHookMonitor<GoodProducedByListHook> {
	protected override int GetValue(GoodProducedByListHook model) {
		return model.goods.Sum(g => GoodProducedMonitor.GetProduced(g.Name, model.cycles));
	}
}
}
