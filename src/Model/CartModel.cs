using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Cart" )]
    public class CartModel : SO
    {
        public int baseCapacity;
        public float baseSpeed;
    }
}
