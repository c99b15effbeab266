using System;

namespace Rendania.View
{
    // Marks a field that holds the key of a localised text
    [AttributeUsage( AttributeTargets.Field )]
    public class LocalizationStringAttribute : Attribute
    {
    }
}
