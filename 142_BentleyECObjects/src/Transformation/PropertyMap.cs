/*
 * Describes how one source property maps to one target property. It records the property kind, the
 * data-type change, whether a unit conversion or a transform is needed, and the source and target
 * IECTypes. ToString turns the map into readable multi-line text. The constructors only set names
 * and the property kind, so the other state keeps its defaults until something assigns it.
 */
using System;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Transformation
{
	
    /// <summary>
    /// Defines mapping between a source and target property
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("SourcePropertyName={SourcePropertyName}, TargetPropertyName:{TargetPropertyName}, MappingType:{MappingType}, PropertyType:{PropertyType}, RequiresTransform:{RequiresTransform}")]
    public partial class PropertyMap : BaseMap
    {
        /// <summary>
        /// Stays None unless the PropertyType setter or the three-argument constructor assigns it.
        /// </summary>
        private PropertyType m_propertyType = PropertyType.None;
        /// <summary>
        /// Starts as NoChange, so a new map reports no data-type change until one is recorded.
        /// </summary>
        private DataTypeChange m_typeChange = DataTypeChange.NoChange;
        private bool m_requiresUnitConversion;
        private bool m_requiresTransform;

        /// <summary>
        /// Both types are null until assigned, and ToString checks for null before it prints either
        /// one.
        /// </summary>
        private IECType m_sourcePropertyType;
        private IECType m_targetPropertyType;

        /// <summary>
        /// The type of property for this map.
        /// </summary>
        public PropertyType PropertyType
        {
            get { return m_propertyType; }
            set { m_propertyType = value; }
        }

        /// <summary>
        /// Create an unitialized PropertyMap
        /// </summary>
        internal PropertyMap()
        {
        }

        /// <summary>
        /// Create a PropertyMap based on sourcePropertyName and targetPropertyName.
        /// </summary>
        /// <param name="sourcePropertyName"></param>
        /// <param name="targetPropertyName"></param>
        internal PropertyMap(string sourcePropertyName, string targetPropertyName)
        {
            // This constructor leaves PropertyType at None.
            this.SourcePropertyName = sourcePropertyName;
            this.TargetPropertyName = targetPropertyName;
        }

        /// <summary>
        /// Create a PropertyMap with a sourcePropertyName, targetPropertyName and a propertyType.
        /// </summary>
        /// <param name="sourcePropertyName"></param>
        /// <param name="targetPropertyName"></param>
        /// <param name="propertyType"></param>
        internal PropertyMap(string sourcePropertyName, string targetPropertyName, PropertyType propertyType)
        {
            this.SourcePropertyName = sourcePropertyName;
            this.TargetPropertyName = targetPropertyName;
            this.PropertyType = propertyType;
        }

        /// <summary>
        /// Builds one line per item, each ending in Environment.NewLine and formatted with the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The source block is skipped when the name is null or empty. For example, name
            // "Width" with no type yields only the line "Source Property: 'Width'".
            if (!string.IsNullOrEmpty(SourcePropertyName))
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "Source Property: '{0}'{1}", this.SourcePropertyName, Environment.NewLine);
                if (SourcePropertyType != null)
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Source Type:     '{0}'{1}", this.SourcePropertyType.Name, Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(TargetPropertyName))
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "Target Property: '{0}'{1}", this.TargetPropertyName, Environment.NewLine);
                // Formats the type object itself rather than its Name, so this text comes from the
                // type's own ToString.
                if (TargetPropertyType != null)
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Target Type:     '{0}'{1}", this.TargetPropertyType, Environment.NewLine);
            }

            // These three lines are always appended, even when both names are empty.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Mapping Type: '{0}'{1}", this.MappingType, Environment.NewLine);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Requires Transform: '{0}'{1}", this.RequiresTransform, Environment.NewLine);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Requires Unit Conversion: '{0}'{1}", this.RequiresUnitConversion, Environment.NewLine);

            return sb.ToString();
        }
    }
}
