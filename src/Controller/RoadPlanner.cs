/*
 * Previews a road from the point where the drag began to the current pointer, using the Seeker to
 * find the path. Each update starts a search only when none is pending. OnPathReady places a tile
 * plan on each node, hides the extra plans and stores the path for GetPositions.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

namespace Rendania.Controller {

public class RoadPlanner : GameMB, IConstructionPlanner {

    [SerializeField] TilePlan planPrefab;
    [SerializeField] Transform roadsParent;
    [SerializeField] Seeker seeker;
    List<TilePlan> plans = new List<TilePlan>();
    Vector3 initialPos;
    Vector3 endPos;
    bool calculating;
    IDisposable routine;
    Path lastPath;
    
    
    public void SetUp() {

        SetUpInitialPos();
        SetUpRoutine();
        UpdatePlan();

    }


    void SetUpRoutine() {

        // The guard stops repeated SetUp calls from stacking subscriptions, while the start point
        // is still reset.
        if (routine == null) {
            routine = MB.RXService.EveryUpdate().Subscribe(UpdatePlan);
        }

    }


    public void Cancel() {

        HideAll();
        routine?.Dispose();
        routine = null;
        calculating = false;

    }


    void SetUpInitialPos() {
        initialPos = GameMB.GameInputService.PointerPosition.Value;
    }


    void UpdatePlan() {

        // Only one search runs at a time, and pointer moves made during a search are picked up on
        // the next update.
        if (calculating) { return; }

        calculating = true;
        endPos = GameMB.GameInputService.PointerPosition.Value;
        seeker.StartPath(initialPos, GameMB.GameInputService.PointerPosition.Value, OnPathReady);
        
    }


    void OnPathReady(Path p) {

        // Results that arrive after Cancel are dropped, since Cancel clears routine.
        if (routine == null) { return; }

        if (WasClickedOnUnavailableLocation(p)) { p.path.Clear(); }

        for (int i = 0; i < p.path.Count; i++) { UpdatePlan(i, p.path[i]); }
        for (int i = p.path.Count; i < plans.Count; i++) { plans[i].Hide(); }

        lastPath = p;
        calculating = false;
        
    }

    void UpdatePlan(int index, GraphNode graphNode) {
        GetPlan(index).SetUp(graphNode);
    }


    TilePlan GetPlan(int index) {
        if (index >= plans.Count) { plans.Add(Instantiate(planPrefab, roadsParent)); }
        return plans[index];
    }


    void HideAll() {
        foreach (TilePlan tilePlan in plans) {
            tilePlan.Hide();
        }
    }


    public List<Vector2Int> GetPositions() {

        // When the start and end share a cell, that cell is returned whatever the path holds.
        if (initialPos.ToGrid() == endPos.ToGrid()) { return GetOneClickPos(); }

        return lastPath?.path?.ConvertAll(ToField) ?? new List<Vector2Int>();

    }


    List<Vector2Int> GetOneClickPos() {
        return new List<Vector2Int> { initialPos.ToGrid() };
    }


    Vector2Int ToField(GraphNode node) {
        return ((Vector3)node.position).ToGrid();
    }

    bool WasClickedOnUnavailableLocation(Path p) {

        // A one-node path from an occupied start, where the start and end cells hold the same
        // object, counts as a click on that object and clears the preview.
        if (p.path.Count != 1) { return false; }

        if (MapService.IsFieldEmpty(initialPos.ToGrid())) { return false; }

        return MapService.GetObjectOn(initialPos.ToGrid()) == MapService.GetObjectOn(endPos.ToGrid());

    }


}

}
