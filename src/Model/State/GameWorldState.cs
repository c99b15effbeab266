using System;
using UnityEngine;

namespace Rendania.Model.State
{
    // Where things of the game's map stand
    [Serializable]
    public class GameWorldState
    {
        public Vector2Int sealField;
    }
}
