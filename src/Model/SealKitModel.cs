using System;

namespace Rendania.Model
{
    // A part of the seal: orders of which one completes it, and its reward
    [Serializable]
    public class SealKitModel
    {
        public OrderModel[] orders;
        public EffectModel reward;
    }
}
