/*
 * Simulation clock: a speed multiplier that starts at 1, and the elapsed game time.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class EngineState
    {
        public float timeScale = 1f;
        public float gameTime;
    }
}
