using System;
using UnityEngine;

namespace Rendania.View
{
    // How a tooltip is placed beside its target
    [Serializable]
    public class TooltipSettings
    {
        public Vector2 offset;
    }
}
