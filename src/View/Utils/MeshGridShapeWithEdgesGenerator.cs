using System.Collections.Generic;
using UnityEngine;

namespace Rendania.View.Utils
{
    // Draws a shape of fields with its edge; the drawing is the engine's, the shape is kept here
    public class MeshGridShapeWithEdgesGenerator : MB
    {
        List<Vector2Int> shape = new List<Vector2Int>();

        public void Create( List<Vector2Int> fields ) => shape = fields;
    }
}
