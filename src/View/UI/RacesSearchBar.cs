/*
 * Searches race models by the text of their display name and description fields.
 */
using Rendania.Model;

namespace Rendania.View.UI
{
    public class RacesSearchBar : BaseSearchBar<RaceModel>
    {
        protected override string GetDisplayName(RaceModel model) => model.displayName.Text;
        protected override string GetDescription(RaceModel model) => model.description.Text;
    }
}
