/*
 * Lets the player drag a rectangle of grid cells and previews which cells can take a field. SetUp
 * stores the anchor cell under the pointer and starts a per-update routine. Each update builds the
 * rectangle from the anchor to the current pointer cell and resizes the frame. Tile plans are
 * placed again only when the rectangle has changed. GetPositions reads the last rectangle, and
 * Cancel hides the content and stops the routine.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Controller {

public class FieldsPlanner : GameMB, IConstructionPlanner {

    [SerializeField] SpriteRenderer selectionFrame;
    [SerializeField] GameObject content;
    [SerializeField] TilePlan planPrefab;
    List<TilePlan> plans = new List<TilePlan>();

    Vector2Int initialPos;
    IDisposable routine;
    RectInt lastFrameRect;


    public void SetUp() {

        initialPos = GameInputService.PointerPosition.Value.ToGrid();
        selectionFrame.transform.localPosition = initialPos.ToWorld();
        SetUpRoutine();
        content.SetActive(true);

    }


    void SetUpRoutine() {

        routine?.Dispose(); 
        routine = MB.RXService.EveryUpdate().Subscribe(UpdateSelection);
        // Runs once at once, so the frame and lastFrameRect are set before the first update tick.
        UpdateSelection();

    }


    public void Cancel() {

        content.SetActive(false);
        routine?.Dispose();
        routine = null;

    }


    public List<Vector2Int> GetPositions() {

        List<Vector2Int> positions = new List<Vector2Int>();

        // This is the rectangle from the latest update, but availability is checked again at call
        // time.
        RectInt selectionRect = lastFrameRect;
        for (int x = selectionRect.x; x < selectionRect.x + selectionRect.width; x++) {
            for (int y = selectionRect.y; y < selectionRect.y + selectionRect.height; y++) {
                if (IsAvaiable(x,y)) { positions.Add(new Vector2Int(x,y)); }
            }
        }

        return positions;

    }


    void UpdateSelection() {

        Vector2Int pos2 = GameInputService.PointerPosition.Value.ToGrid();
        
        RectInt selectionRect = FromDragPoints(initialPos, pos2);
        
        selectionFrame.transform.localPosition = new Vector3(selectionRect.x, 0, selectionRect.y);
        selectionFrame.size = new Vector2(selectionRect.width, selectionRect.height);

        // Skips rebuilding the plans while the pointer stays on the same cells.
        if (!selectionRect.Equals(lastFrameRect)) {
            UpdateHighlight(selectionRect);
        }
        
        lastFrameRect = selectionRect;

    }


    /// <summary>
    /// Plans are pooled: the first j are reused in scan order and the rest are hidden, so a
    /// rectangle with 4 available cells shows plans 0 to 3 and hides any from 4 up.
    /// </summary>
    void UpdateHighlight(RectInt rect) {

        int j = 0;
        for (int x = rect.x; x < rect.x + rect.width; x++) {
            for (int y = rect.y; y < rect.y + rect.height; y++) {
                if (IsAvaiable(x, y)) {
                    GetPlan(j++).SetUp(new Vector2Int(x,y));
                }
            }
        }
        for (int i = j; i < plans.Count; i++) {
            plans[i].Hide();
        }

    }


    bool IsAvaiable(int x, int y) {
        // A cell is available only when it is grass and holds no construction.
        return GameMB.MapService.Fields.Get(x,y).Type == FieldType.Grass && GameMB.ConstructionService.IsGridEmpty(x,y);
    }

    
    TilePlan GetPlan(int index) {
        // j rises by one per call, so at most one new plan is created each time.
        if (index >= plans.Count) { plans.Add(Instantiate(planPrefab,content.transform)); }
        return plans[index];
    }

    
    /// <summary>
    /// Both corners are inclusive, hence the +1: dragging from (2,5) to (4,3) gives x=2, y=3, width
    /// 3, height 3. A single cell gives 1×1.
    /// </summary>
    RectInt FromDragPoints(Vector2Int P1, Vector2Int P2, int extraWidth = 1, int extraHeight = 1) {
        return new RectInt(
            Mathf.Min(P1.x, P2.x),
            Mathf.Min(P1.y, P2.y),
            Mathf.Abs(P1.x - P2.x)+extraWidth,
            Mathf.Abs(P1.y - P2.y)+extraHeight
        );
    }
    
    
    void EditorSetUp() {

        
    }


}

}
