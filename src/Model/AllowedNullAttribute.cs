using System;

namespace Rendania.Model
{
    /// <summary>
    /// Marks a model field that may stay empty
    /// </summary>
    [AttributeUsage( AttributeTargets.Field )]
    public class AllowedNullAttribute : Attribute
    {
    }
}
