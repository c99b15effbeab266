/*
 * Searches building models by the text of their display name and by their description.
 */
using Rendania.Buildings;

namespace Rendania.View.UI
{
    public class BuildingsSearchBar : BaseSearchBar<BuildingModel>
    {
        protected override string GetDisplayName(BuildingModel model) => model.displayName.Text;
        protected override string GetDescription(BuildingModel model) => model.Description;
    }
}
