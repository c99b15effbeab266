using System.Linq;
using Rendania.Model.Effects;

namespace Rendania.Controller.Effects {
/// <summary>
/// Counts the production of every good of the category together.
/// </summary>
public class GoodProducedByCategoryMonitor : CountHookMonitor<GoodProducedByCategoryHook> {
	protected override int GetValue(GoodProducedByCategoryHook model) {
		return model.GetGoods().Sum(g => GoodProducedMonitor.GetProduced(g.Name, model.cycles));
	}
}
}
