using System;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The first and last API versions that carry a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ApiVersionAttribute : Attribute
    {
        public ApiVersionAttribute(Api firstVersion, Api lastVersion)
        {
            FirstVersion = firstVersion;
            LastVersion = lastVersion;
        }

        public Api FirstVersion { get; }

        public Api LastVersion { get; }
    }

    /// <summary>
    /// The editability of a property whose value is derived from other objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DerivedPropertyEditabilityAttribute : Attribute
    {
        public DerivedPropertyEditabilityAttribute(PropertyEditability editability)
        {
            Editability = editability;
        }

        public PropertyEditability Editability { get; }
    }

    /// <summary>
    /// Marks a property whose API members are written in a partial method of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsIncludedInSeparatePartialMethodAttribute : Attribute
    {
    }
}
