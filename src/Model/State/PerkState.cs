using System;

namespace Rendania.Model.State
{
    // An effect held as a perk, once for each time it was applied
    [Serializable]
    public class PerkState
    {
        public string name;
        public int stacks;
        public bool hidden;
    }
}
