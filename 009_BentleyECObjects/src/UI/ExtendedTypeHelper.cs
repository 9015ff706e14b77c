using System;
using Bentley.Units.Core;

namespace Bentley.ECObjects.UI
    {
    using Expressions;
    using Instance;
    using Schema;
    using Units;

    /// <summary>
    /// Helper for locating the display support of extended types.
    /// </summary>
    public interface IExtendedTypeHelper
        {
        /// <summary>
        /// Locates the type converter with the specified name.
        /// </summary>
        Type LocateTypeConverter(string name, bool forArrayMember);

        /// <summary>
        /// Gets the name of the standard extended type with the specified id.
        /// </summary>
        string GetStandardExtendedTypeName(int id);

        /// <summary>
        /// Locates the property value formatter with the specified name.
        /// </summary>
        IECPropertyValueFormatter LocatePropertyValueFormatter(string name);

        /// <summary>
        /// Gets the supplier of format options for the specified property.
        /// </summary>
        IPropertyValueFormatOptionsSupplier GetPropertyValueFormatOptionsSupplier(IECProperty prop, bool forArrayMember);

        /// <summary>
        /// Gets the type used to display the specified property.
        /// </summary>
        Type GetDisplayType(IECProperty prop, bool forArrayMember);

        /// <summary>
        /// Gets the units of the specified property value.
        /// </summary>
        UnitInfo GetUnits(IECPropertyValue propertyValue, bool forArrayMember);
        }

    /// <summary>
    /// Supplies the default formatting options for property values.
    /// </summary>
    public interface IPropertyValueFormatOptionsSupplier
        {
        /// <summary>
        /// Creates the default formatting options.
        /// </summary>
        IECInstance CreateDefaultFormattingOptions(bool includeAllValues);
        }
    }
