/*
 * Tags a transform with an AnimHookType so VillagersPositioner can find it.
 */
using UnityEngine;

namespace Rendania.MapObjects
{
    public class AnimationHook : MB
    {
        public AnimHookType type;
    }
}
