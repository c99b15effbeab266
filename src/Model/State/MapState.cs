using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The map of the game: its size, its glades and what grows in its forest
    [Serializable]
    public class MapState
    {
        public int width;
        public int height;
        public List<GladeState> glades = new List<GladeState>();
        public List<NaturalResourceState> resources = new List<NaturalResourceState>();
    }
}
