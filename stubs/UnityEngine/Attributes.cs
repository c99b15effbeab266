// Stand-in for the engine's attributes: markers only; SerializeField is read by the stand-in's serializer.
using System;

namespace UnityEngine
{
    [AttributeUsage( AttributeTargets.Field )]
    public sealed class SerializeField : Attribute { }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage( AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true )]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped here, while Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute( string header ) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute( string tooltip ) { }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute( float min, float max ) { }
    }

    [AttributeUsage( AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true )]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute( float height ) { }
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class DisallowMultipleComponent : Attribute { }
}
