/*
 * Shows a good's stock history in a graph, chosen from the discovered goods through a search bar.
 * Show rebuilds the search bar's list at each opening and draws the remembered good. A search
 * switches to its first match, and trend updates redraw the graph while the popup is open.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.View.Popups;
using Rendania.View.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

#nullable enable
namespace Rendania.View.Trends {
  /// <summary>
  /// The stock history of a discovered good, the first found by the search bar, in the graph; it follows each new sample
  /// </summary>
  public class TrendsPopup : Popup {
    [SerializeField] HistoryTrendsGraph graph = default!;
    [SerializeField] GoodsNamesSearchBar searchBar = default!;
    [SerializeField] Button closeButton = default!;

    string good = default!;

    protected override void Start() {
      base.Start();
      closeButton.AddCallback(Hide);
      GameBlackboardService.TrendsPopupRequested.Subscribe(_ => Show()).AddTo(this);
      GameBlackboardService.TrendsPopupCloseRequested.Where(IsShown).Subscribe(Hide).AddTo(this);
      GameBlackboardService.OnTrendsUpdated.Where(IsShown).Subscribe(() => graph.SetUp(good)).AddTo(this);
    }

    void Show() {
      var goods = Settings.Goods.Select(g => g.Name).Where(StorageService.WasDiscovered).ToList();
      // Only the first opening picks a default; later openings keep the last good drawn, including
      // one chosen by a search.
      good ??= goods.First();
      searchBar.SetUp(goods, OnSearched);
      graph.SetUp(good);
      AnimateShow();
    }

    void OnSearched(List<string> found) {
      // A search with no matches leaves the current good and graph as they are.
      if (found.Count == 0)
        return;

      good = found[0];
      graph.SetUp(good);
    }

    public override void Hide() {
      base.Hide();
      // Announces the close after the base hide, whichever path closed the popup.
      GameBlackboardService.TrendsPopupClosed.OnNext();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent(graph, out graph, "Content/Graph");
      this.EnsureComponent(searchBar, out searchBar, "Content/SearchBar");
      this.EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
    }
  }
}
