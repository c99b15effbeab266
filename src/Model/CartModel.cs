/*
 * Cart data: display texts, an icon, a cart type, and base capacity and speed.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Cart" )]
    public class CartModel : SO
    {
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;
        public CartType type;
        public int baseCapacity;
        public float baseSpeed;
    }
}
