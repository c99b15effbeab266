/*
 * Marker for one planned cell, placed from a pathfinding node rounded to the grid or from a cell,
 * and shown when set up.
 */
using UnityEngine;

namespace Rendania.Controller {

public class TilePlan : GameMB {

	public void SetUp(Pathfinding.GraphNode graphNode) {

		transform.position = ((Vector3)graphNode.position).RoundToGrid();
		SetActive(true);

	}

	
	public void SetUp(Vector2Int pos) {

		transform.position = pos.ToWorld();
		SetActive(true);

	}
	

	public void Hide() {

		SetActive(false);

	}

}

}
