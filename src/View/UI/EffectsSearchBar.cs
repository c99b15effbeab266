/*
 * Searches effect models by their display name and description strings.
 */
using Rendania.Model;

namespace Rendania.View.UI
{
    public class EffectsSearchBar : BaseSearchBar<EffectModel>
    {
        protected override string GetDisplayName(EffectModel model) => model.DisplayName;
        protected override string GetDescription(EffectModel model) => model.Description;
    }
}
