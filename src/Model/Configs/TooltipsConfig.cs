using System;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// How long the pointer rests on a slot before its tooltip opens
    /// </summary>
    [Serializable]
    public class TooltipsConfig
    {
        public float raceSlotDelay = 0.3f;
        public float resolveEffectDelay = 0.3f;
    }
}
