/*
 * Searches good models by their display name text and their description.
 */
using Rendania.Model;

namespace Rendania.View.UI
{
    public class GoodsSearchBar : BaseSearchBar<GoodModel>
    {
        protected override string GetDisplayName(GoodModel model) => model.displayName.Text;
        protected override string GetDescription(GoodModel model) => model.Description;
    }
}
