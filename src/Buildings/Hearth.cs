using System.Linq;
using Rendania.MapObjects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
    public class Hearth : GameMB
    {
        public HearthState state;

        /// <summary>
        /// The place by the hearth for the animation; the hearth itself where it has none.
        /// </summary>
        public Pose GetHookFor( AnimHookType type )
        {
            var hook = GetComponentsInChildren<AnimationHook>().FirstOrDefault( h => h.type == type );
            var point = hook != null ? hook.transform : transform;
            return new Pose( point.position, point.rotation );
        }
    }
}
