using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class ActorState
    {
        public int id;
        public int workId;
        public bool isAlive = true;
    }
}
