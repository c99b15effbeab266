using System;

namespace Rendania.Model
{
    // Marks a model field that may stay empty
    [AttributeUsage( AttributeTargets.Field )]
    public class AllowedNullAttribute : Attribute
    {
    }
}
