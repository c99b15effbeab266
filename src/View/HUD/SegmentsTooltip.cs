/*
 * Fills reusable key/value segments from the given pairs and hides the unused ones. It then sets
 * its own height to fit and animates in at the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
  /// <summary>
  /// Tooltip made of several segments, each with a key and value.
  /// </summary>
  public class SegmentsTooltip : Tooltip
  {
    [SerializeField]
    VerticalLayoutGroup layout;

    [SerializeField]
    List<TooltipSegment> segments;

    public void Show(RectTransform target, List<KeyValuePair<string, string>> texts, TooltipSettings settings = null)
    {
      SetUpSlots(texts);
      SetUpHeight(texts);
      AnimateShow(target, settings);
    }

    void SetUpSlots(List<KeyValuePair<string, string>> texts)
    {
      int index = 0;
      foreach (var t in texts)
      {
        // After the loop, index equals texts.Count, and HideRest receives it as the first unused
        // position.
        this.GetOrCreate(segments, index++).SetUp(t.Key, t.Value);
      }
      this.HideRest(segments, index);
    }

    void SetUpHeight(List<KeyValuePair<string, string>> texts)
    {
      // Assumes every segment is as tall as the first and adds spacing once in total. For example,
      // 3 segments of 20 with spacing 4 give 20 * 3 + 4 = 64. First() throws if segments is empty.
      float segmentHeight = segments.First().GetRectTransform().sizeDelta.y;
      RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, segmentHeight * texts.Count + layout.spacing);
    }

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      EnsureComponent(ref layout, childPath: "List");
      EnsureArray(ref segments);
      SetActive(false);
    }
  }
}
