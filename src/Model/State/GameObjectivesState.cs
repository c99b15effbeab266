using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class GameObjectivesState
    {
        public bool hasWon;
    }
}
