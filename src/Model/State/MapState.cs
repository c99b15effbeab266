using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    // The map of the game: its size, its glades, what grows in its forest and its roads
    [Serializable]
    public class MapState
    {
        public int width;
        public int height;
        public List<GladeState> glades = new List<GladeState>();
        public List<NaturalResourceState> resources = new List<NaturalResourceState>();
        public List<Vector2Int> roads = new List<Vector2Int>();
    }
}
