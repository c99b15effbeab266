/*
 * Searches wiki topics by their label text and by their full body text.
 */
using Rendania.Model.Configs;

namespace Rendania.View.UI
{
    public class WikiTopicSearchBar : BaseSearchBar<WikiTopic>
    {
        protected override string GetDisplayName(WikiTopic model) => model.label.Text;
        protected override string GetDescription(WikiTopic model) => model.Text;
    }
}
