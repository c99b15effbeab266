using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#nullable enable
namespace Rendania.View.Trends {
  /// <summary>
  /// The stock history of a good as a graph: one point a sample, the newest last, that the pointer reads
  /// </summary>
  public class TrendsGraph : GameMB {
    [SerializeField] GraphPointer pointer = default!;

    List<Vector2> points = default!;

    public void Initilize(int pointsAmount) => points = Enumerable.Repeat(Vector2.zero, pointsAmount).ToList();

    /// <summary>
    /// The graph is as high as the good's largest stock, one at least.
    /// </summary>
    public void ShowGood(string good) {
      TrendsService.GetGoodTrendOrdered(good, points);
      pointer.SetUp(points, new Vector2Int(points.Count, Mathf.Max(1, Mathf.CeilToInt(points.Max(p => p.y)))));
    }
  }
}
