/*
 * COM-facing description of one property. It gives the name, whether it is writable, custom or
 * clearable, flags for geometric, list, reference and nullable kinds, the value types, and the
 * user units.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("26685A83-4B1B-4C2A-83CC-E4A56D0A29F2")]
    public interface IIsmPropertyInfo
    {
        string Name { get; }

        bool IsWritable { get; }
        bool IsCustomProperty { get; }
        bool IsClearable { get; }

        bool IsGeometricProperty { get; }
        bool IsGeometricListProperty { get; }

        bool IsListProperty { get; }

        bool IsReferenceProperty { get; }
        bool IsReferenceListProperty { get; }

        bool IsNullableValueType { get; }

        /// <summary>
        /// Three Type members separate the nullable value type, the property value type and the
        /// list item type.
        /// </summary>
        Type NullableValueType { get; }

        Type PropertyValueType { get; }

        Type ListItemValueType { get; }

        string UserUnits { get; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo GetInterface();
    }
}
