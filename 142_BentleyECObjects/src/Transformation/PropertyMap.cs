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
    public class PropertyMap : BaseMap
    {
        private PropertyType m_propertyType = PropertyType.None;
        private DataTypeChange m_typeChange = DataTypeChange.NoChange;
        private bool m_requiresUnitConversion;
        private bool m_requiresTransform;

        private IECType m_sourcePropertyType;
        private IECType m_targetPropertyType;

        /// <summary>
        /// The IECType of the source property.
        /// </summary>
        public IECType SourcePropertyType
        {
            get { return m_sourcePropertyType; }
            set
            {
                m_sourcePropertyType = value;
                SetRequiresTransform();
            }
        }

        /// <summary>
        /// The IECType of the target property.
        /// </summary>
        public IECType TargetPropertyType
        {
            get { return m_targetPropertyType; }
            set
            {
                m_targetPropertyType = value;
                SetRequiresTransform();
            }
        }

        /// <summary>
        /// The source property name.
        /// </summary>
        public string SourcePropertyName
        {
            get { return SourceName; }
            set
            {
                SourceName = value;
                SetRequiresTransform();
            }
        }

        /// <summary>
        /// The target property name.
        /// </summary>
        public string TargetPropertyName
        {
            get { return TargetName; }
            set
            {
                TargetName = value;
                SetRequiresTransform();
            }
        }

        private void SetRequiresTransform()
        {
            // This runs on every name, type or unit setter, so the result depends on the current
            // state. Each setter call recomputes it from scratch.
            bool sourcePropertyNameEmpty = string.IsNullOrEmpty(SourcePropertyName);
            bool targetPropertyNameEmpty = string.IsNullOrEmpty(TargetPropertyName);

            // A unit conversion alone forces a transform. Without one, a missing source name means
            // no transform, and otherwise a rename means a transform, with ordinal, case-sensitive
            // comparison.
            if (m_requiresUnitConversion)
                m_requiresTransform = true;
            else if (sourcePropertyNameEmpty)
                m_requiresTransform = false;
            else
                m_requiresTransform = !string.Equals(SourcePropertyName, TargetPropertyName);

            // The type change is only recomputed when both names are set. Otherwise m_typeChange
            // keeps its last value, which starts as NoChange.
            if (!sourcePropertyNameEmpty && !targetPropertyNameEmpty)
            {
                IECType sourceElementType;
                bool sourcePropertyIsArray;
                
                // For arrays the element type is compared. Otherwise the property type itself is
                // used, so a double array against a long array is checked as double against long.
                if (!(sourcePropertyIsArray = ECTypeHelper.IsArray(SourcePropertyType, out sourceElementType)))
                    sourceElementType = SourcePropertyType;

                IECType targetElementType;
                bool targetPropertyIsArray;

                if (!(targetPropertyIsArray = ECTypeHelper.IsArray(TargetPropertyType, out targetElementType)))
                    targetElementType = TargetPropertyType;

                // Any change between array and non-array is always a Transform, whatever the
                // element types are.
                if (sourcePropertyIsArray != targetPropertyIsArray)
                {
                    m_typeChange = DataTypeChange.Transform;
                }
                else
                {
                    if (ECTypeHelper.AreEqual(sourceElementType, targetElementType))
                    {
                        m_typeChange = DataTypeChange.NoChange;
                    }
                    else if (ECTypeHelper.IsStruct(sourceElementType))
                    {
                        m_typeChange = DataTypeChange.Transform;
                    }
                    else if (PrimitiveTypeChangeHelper.TypesAreCompatible(sourceElementType, targetElementType))
                    {
                        m_typeChange = DataTypeChange.CompatibleChange;
                    }
                    else if (PrimitiveTypeChangeHelper.TypesAreConvertible(sourceElementType, targetElementType))
                    {
                        m_typeChange = DataTypeChange.Conversion;
                    }
                    else if (PrimitiveTypeChangeHelper.TypesAreTransformable(sourceElementType, targetElementType))
                    {
                        m_typeChange = DataTypeChange.Transform;
                    }
                    else
                    {
                        m_typeChange = DataTypeChange.CustomTransform;
                    }
                }
            }

            // Compatible changes assign directly, so only Conversion, Transform and
            // CustomTransform force a transform. This also adds to the rename result from above.
            if (m_typeChange != DataTypeChange.NoChange && m_typeChange != DataTypeChange.CompatibleChange)
                this.m_requiresTransform = true;
        }

        /// <summary>
        /// The type of property for this map.
        /// </summary>
        public PropertyType PropertyType
        {
            get { return m_propertyType; }
            set { m_propertyType = value; }
        }

        /// <summary>
        /// Indicates if this PropertyMap requires a unit conversion.
        /// </summary>
        public bool RequiresUnitConversion
        {
            get { return m_requiresUnitConversion; }
            set 
            { 
                m_requiresUnitConversion = value;
                SetRequiresTransform();
            }
        }

        /// <summary>
        /// Indicates if this Propertymap requires a transform (either unit conversion, renaming, or dropping the property)
        /// </summary>
        public bool RequiresTransform
        {
            get { return m_requiresTransform; }
        }

        /// <summary>
        /// Reports the MappingType of this PropertyMap.
        /// </summary>
        public override MappingType MappingType
        {
            get
            {
                MappingType mappingType = base.MappingType;
                // A type or unit change is only reported when the base mapping is NoChange. A
                // rename, delete or new mapping keeps its own type, and a type change outranks a
                // unit change.
                if (MappingType.NoChange == mappingType)
                {
                    if (!ECTypeHelper.AreEqual(SourcePropertyType, TargetPropertyType))
                        return MappingType.TypeChange;
                    else if (m_requiresUnitConversion)
                        return Bentley.ECObjects.Transformation.MappingType.UnitChange;
                }

                return mappingType;
            }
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
        /// Checks if the source and target properties require unit conversion
        /// returns true if unit conversion is required, false if it is not or throws an exception if 
        /// the source and target properties have non-comformable units (meters to seconds for example).
        /// </summary>
        /// <param name="sourceProperty"></param>
        /// <param name="targetProperty"></param>
        /// <param name="throwExceptionOnError"></param>
        /// <returns></returns>
        internal static bool CheckIfUnitConversionRequired(IECProperty sourceProperty, IECProperty targetProperty, bool throwExceptionOnError)
        {
            // Only primitive properties and primitive arrays carry units, so struct properties
            // never need unit conversion.
            if (!ECTypeHelper.IsPrimitive(sourceProperty.Type) && !ECTypeHelper.IsPrimitiveArray(sourceProperty.Type))
                return false;

            if (ECTypeHelper.IsDouble(sourceProperty.Type)
                || ECTypeHelper.IsDoubleArray(sourceProperty.Type)
                || ECTypeHelper.IsCommonGeometry(sourceProperty.Type)
                || ECTypeHelper.IsCommonGeometryArray(sourceProperty.Type)
                || ECTypeHelper.IsInteger(sourceProperty.Type)
                || ECTypeHelper.IsIntegerArray(sourceProperty.Type)
                || ECTypeHelper.IsLong(sourceProperty.Type)
                || ECTypeHelper.IsLongArray(sourceProperty.Type)
                )
            {
                Unit sourceUnit = ECSchemaUnitsManager.GetPropertyUnit(sourceProperty);
                Unit targetUnit = ECSchemaUnitsManager.GetPropertyUnit(targetProperty);

                // Units are compared by reference. When both units are null this finds them equal
                // and returns false.
                if (sourceUnit != targetUnit)
                {
                    // A missing unit on one side always throws, whatever throwExceptionOnError
                    // says. The flag only suppresses the error for units that cannot be converted,
                    // in which case true is still returned.
                    if (sourceUnit == null || targetUnit == null || (!sourceUnit.CanConvertBetween(targetUnit) && throwExceptionOnError != false))
                    {
                        throw ThrowingPolicy.Apply(new ProgrammerException(String.Format(CultureInfo.CurrentCulture, 
                            "Failed to create property map because the source '{0}:{1}.{2}' and target '{3}:{4}.{5}' have incompatible units, '{6}' and '{7}' respectively.",
                            sourceProperty.ClassDefinition.Schema.FullName, sourceProperty.ClassDefinition.Name, sourceProperty.Name,
                            targetProperty.ClassDefinition.Schema.FullName, targetProperty.ClassDefinition.Name, targetProperty.Name,
                            sourceUnit == null ? "" : sourceUnit.Name, targetUnit == null ? "" : targetUnit.Name)));
                    }

                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(SourcePropertyName))
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "Source Property: '{0}'{1}", this.SourcePropertyName, Environment.NewLine);
                if (SourcePropertyType != null)
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Source Type:     '{0}'{1}", this.SourcePropertyType.Name, Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(TargetPropertyName))
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "Target Property: '{0}'{1}", this.TargetPropertyName, Environment.NewLine);
                if (TargetPropertyType != null)
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Target Type:     '{0}'{1}", this.TargetPropertyType, Environment.NewLine);
            }

            sb.AppendFormat(CultureInfo.CurrentCulture, "Mapping Type: '{0}'{1}", this.MappingType, Environment.NewLine);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Requires Transform: '{0}'{1}", this.RequiresTransform, Environment.NewLine);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Requires Unit Conversion: '{0}'{1}", this.RequiresUnitConversion, Environment.NewLine);

            return sb.ToString();
        }
    }
}
