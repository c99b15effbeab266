/*
 * Shows a good's history on a trends graph. The graph is initialized once on first use, and later
 * SetUp calls only switch which good it shows.
 */
using Rendania.Model;
using UnityEngine;

#nullable enable
namespace Rendania.View.Trends {
  public class HistoryTrendsGraph : GameMB {

    [SerializeField] TrendsGraph graph = default!;

    bool graphInitilized;

    public void SetUp(string good) {
      CheckForGraphInit();
      SetUpGraph(good);
    }

    void SetUpGraph(string good) {
      graph.ShowGood(good);
    }

    void CheckForGraphInit() {
      if (graphInitilized) {
        return;
      }
      graph.Initilize(180);
      graphInitilized = true;
    }
    
    void EditorSetUp() {
      this.EnsureComponent(graph, out graph);
    }
  }
}
