// Stand-in for the render pipeline's volumes (UnityEngine.Rendering, UnityEngine.Rendering.Universal): a
// profile holds its effect components, each with its "active" switch; nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        VolumeProfile profileValue;

        /// <summary>As in the engine, a volume without a profile gets a new empty one.</summary>
        public VolumeProfile profile
        {
            get => profileValue ??= ScriptableObject.CreateInstance<VolumeProfile>();
            set => profileValue = value;
        }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>( out T component ) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class MotionBlur : VolumeComponent { }
}
