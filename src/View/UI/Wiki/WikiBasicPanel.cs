/*
 * Lists the active wiki topics from settings as slots, filters them with a search bar and shows
 * the picked topic in a preview. Blackboard requests open the panel either on the first slot or on
 * a requested topic. Each search result rebuilds the slot list and picks a default slot. Pick
 * keeps the single highlighted slot in current.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Configs;
using UniRx;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiBasicPanel : WikiCategoryPanel
    {
        [SerializeField]
        GameObject activeMarker;

        [SerializeField]
        WikiBasicPreview preview;

        [SerializeField]
        WikiTopicSearchBar searchBar;

        [SerializeField]
        List<WikiBasicSlot> slots;

        WikiBasicSlot current;

        protected override void OnStart()
        {
            PrepareForEvents();
            SetUpSearchBar();
        }

        void PrepareForEvents()
        {
            BlackboardService.WikiPopupRequested
                .WhenActive(activeMarker)
                .Subscribe(_ => ShowFirst())
                .AddTo(this);

            BlackboardService.WikiTopicRequested
                .WhenActive(activeMarker)
                .Subscribe(ShowTopic)
                .AddTo(this);
        }

        void SetUpSearchBar()
        {
            searchBar.SetUp(GetTopics(), Rebuild);
        }

        void Rebuild(List<WikiTopic> models)
        {
            SetUpSlots(models);

            Pick(GetDefaultSlot());
        }

        void SetUpSlots(List<WikiTopic> models)
        {
            var i = 0;
            foreach (var h in models) {
                // Slot i is taken from the slots list by GetOrCreate and set up for the i-th
                // result. HideRest then receives the number of slots used, so slot order follows
                // result order.
                this.GetOrCreate(slots, i++)
                    .SetUp(h, Pick);
            }

            this.HideRest(slots, i);
        }

        /// <summary>
        /// Picks the first active slot after a search. If no slot is active, it falls back to the
        /// first slot in the list.
        /// </summary>
        WikiBasicSlot GetDefaultSlot() => slots.FirstOrDefault(s => s.ActiveSelf) ?? slots.First();

        protected override void OnShow()
        {
            // Showing the panel re-runs the current search, which rebuilds the slots and picks the
            // default slot.
            searchBar.Refresh();
        }

        void ShowTopic(WikiTopic topic)
        {
            // The search is cleared first so the requested topic is among the listed results.
            searchBar.ResetSearch();
            // RequestPopup may show this panel, whose OnShow re-runs the search and picks the
            // default slot. The requested slot is therefore picked after it, so it ends up
            // highlighted.
            RequestPopup();
            // First throws if no listed slot holds the topic. Topics failing IsActive are never
            // listed.
            GetSlotForTopic(topic).Pick();
        }

        void ShowFirst()
        {
            RequestPopup();
            slots.First().Pick();
        }

        IEnumerable<WikiTopic> GetTopics() => Settings.wikiTopics.Where(t => t.IsActive);

        WikiBasicSlot GetSlotForTopic(WikiTopic topic) => slots.First(ts => ts.Topic == topic);

        void Pick(WikiBasicSlot slot)
        {
            // The previous slot is unhighlighted before the new one is highlighted; current is
            // null only before the first pick.
            current?.Unhilight();
            current = slot;
            current.Highlight();

            preview.Show(current.Topic);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(preview, out preview, "Content/Preview");
            this.EnsureComponent(searchBar, out searchBar, "Content/Topics/SearchBar");
            this.EnsureArray(slots, out slots);
        }
    }
}
