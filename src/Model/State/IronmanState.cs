/*
 * Whether ironman mode is active and whether its cutscene was played.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class IronmanState
    {
        public bool isActive;
        public bool cutscenePlayed;
    }
}
