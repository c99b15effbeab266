using Rendania.Model.Trade;

namespace Rendania.View.UI
{
    /// <summary>
    /// Searches traders by their localized name and description text.
    /// </summary>
    public class TradersSearchBar : BaseSearchBar<TraderModel>
    {
        protected override string GetDisplayName(TraderModel model) => model.displayName.Text;
        protected override string GetDescription(TraderModel model) => model.description.Text;
    }
}
