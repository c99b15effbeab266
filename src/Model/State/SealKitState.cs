using System;
using Rendania.Model.Orders;

namespace Rendania.Model.State
{
    [Serializable]
    public class SealKitState
    {
        public OrderState[] orders;
        /// <summary>
        /// The order that completed the kit; below zero while none has.
        /// </summary>
        public int completedIndex = -1;
    }
}
