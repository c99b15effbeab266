using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // Everything of the game in progress, saved by StateService
    [Serializable]
    public class GameState
    {
        public int lastId;
        public EngineState engine = new EngineState();
        public GameStats stats = new GameStats();
        public GameObjectivesState gameObjectives = new GameObjectivesState();
        public ConditionsState conditions = new ConditionsState();
        public Dictionary<int, IIdentifiable> registered = new Dictionary<int, IIdentifiable>();
    }
}
