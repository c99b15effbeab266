using UnityEngine;

namespace Rendania
{
    public static class Constants
    {
        public static readonly Vector2 Vector2Zero = Vector2.zero;
    }
}
