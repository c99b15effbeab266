/*
 * One discovery record: the glade's danger level and the time it was found.
 */
using System;
using Rendania.Buildings;

namespace Rendania.Model.State
{
    [Serializable]
    public class GladeDiscoveredState
    {
        public DangerLevel level;
        public float time;
    }
}
