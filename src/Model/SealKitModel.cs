using System;

namespace Rendania.Model
{
    /// <summary>
    /// A part of the seal: orders of which one completes it, and its reward
    /// </summary>
    [Serializable]
    public class SealKitModel
    {
        public OrderModel[] orders;
        public EffectModel reward;
    }
}
