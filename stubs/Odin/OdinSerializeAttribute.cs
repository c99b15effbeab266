// Stand-in for Odin's [OdinSerialize] (Sirenix.Serialization): a marker. The engine stand-in's
// serializer already reads the fields it marks (public, with "$type" for subclasses).
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage( AttributeTargets.Field | AttributeTargets.Property )]
    public sealed class OdinSerializeAttribute : Attribute { }
}
