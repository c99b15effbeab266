using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class HearthState
    {
        public int hubIndex;
    }
}
