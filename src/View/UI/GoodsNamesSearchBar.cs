/*
 * Searches goods passed as name keys. It looks up each key in the settings for its display name
 * and description on every match.
 */
using Rendania.Model;

namespace Rendania.View.UI
{
    public class GoodsNamesSearchBar : BaseSearchBar<string>
    {
        protected override string GetDisplayName(string good) => MB.Settings.GetGood(good).displayName.Text;
        protected override string GetDescription(string good) => MB.Settings.GetGood(good).Description;
    }
}
