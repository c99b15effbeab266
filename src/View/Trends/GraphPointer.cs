/*
 * While the pointer hovers a graph, this shows a marker, crosshair lines and a value label. SetUp
 * supplies the points and grid size, and entering activates the content. Each frame the pointer's
 * local x becomes the nearest point index, and that point's grid coordinates are scaled to the
 * rect's size. The current index and line position are exposed to other code.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

#nullable enable
namespace Rendania.View.Trends {
  public class GraphPointer : MB, IPointerEnterHandler, IPointerExitHandler {
    
    [SerializeField] GameObject content = default!;
    [SerializeField] RectTransform pointer = default!;
    [SerializeField] RectTransform lineVertical = default!;
    [SerializeField] RectTransform lineHorizontal = default!;
    [SerializeField] TMP_Text counter = default!;

    List<Vector2> points= default!;
    Vector2Int gridSize;
    int currentIndex;

    public void SetUp(List<Vector2> points, Vector2Int gridSize) {
      this.points = points;
      this.gridSize = gridSize;
      // -1 means no point has been hovered yet; GetMouseoverSegment returns it until then.
      currentIndex = -1;
    }

    public void OnPointerEnter(PointerEventData eventData) {
      content.SetActive(true);
      // Called directly so the marker is placed on the frame the pointer enters rather than the
      // next one.
      Update();
    }

    public void OnPointerExit(PointerEventData eventData) {
      content.SetActive(false);
    }

    void Update() {
      if (content.activeSelf && points != null) {
        UpdateContent();
      }
    }

    void UpdateContent() {
      Vector2 posLocal = GetPointerLocalPos();

      // Clamping keeps a pointer past either end on the first or last point; points must be
      // non-empty.
      currentIndex = Mathf.Clamp(GetIndexFromPosition(posLocal), 0, points.Count - 1);

      // Converts grid units to local units: with width 300 and gridSize.x 30, a point at x 12
      // lands at 120.
      float x = points[currentIndex].x * (RectTransform.rect.width / gridSize.x);
      float y = points[currentIndex].y * (RectTransform.rect.height / gridSize.y);

      pointer.anchoredPosition = new Vector2(x, y);
      lineVertical.anchoredPosition = new Vector2(x, lineVertical.anchoredPosition.y);
      // The horizontal line follows the pointer's y, not the point's value.
      lineHorizontal.anchoredPosition = new Vector2(lineHorizontal.anchoredPosition.x, posLocal.y);
      counter.text = $"{points[currentIndex].y}";
    }

    Vector2 GetPointerLocalPos() {
      RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, MB.InputService.MousePosition, Camera.main, out Vector2 posLocal);
      return posLocal;
    }

    int GetIndexFromPosition(Vector2 rawPos)
      => Mathf.RoundToInt(gridSize.x * rawPos.x / RectTransform.rect.width + (gridSize.x / 2f));

    public int GetMouseoverSegment()
      => currentIndex;

    public float GetMouseoverSegmentPosition()
      => lineVertical.anchoredPosition.x;

    void EditorSetUp() {
      EnsureComponent(content, out content, "Content");
      this.EnsureComponent(pointer, out pointer, "Content/Pointer");
      this.EnsureComponent(lineVertical, out lineVertical, "Content/LineVertical");
      this.EnsureComponent(lineHorizontal, out lineHorizontal, "Content/LineHorizontal");
      this.EnsureComponent(counter, out counter, "Content/Counter/Text");
    }
  }
}
