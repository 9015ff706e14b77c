#region Using Directives

using System;
using System.Text;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;
using Bentley.Units.Core;
using System.Diagnostics;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

#endregion // using directives

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Encapsulates all of the mapping information between two properties, the source and target property.
    /// No assumptions should be made as to these properties. Both, one or even neither property will exist 
    /// in the ECSchemas that contain them.
    /// </summary>
    public partial class PropertyMap : BaseMap
        {

        #region Fields

        // The ClassMap in which this property map is contained.
        private ClassMap m_classMap;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Gets the <see cref="ClassMap"/> in which this property map is contained.
        /// </summary>
        public ClassMap ClassMap
            {
            get { return m_classMap; }
            
            internal set
                {
                m_classMap = value;
                }
            }

        /// <summary>
        /// Gets or set the source property type.
        /// </summary>
        public IECType SourcePropertyType
            {
            get
                {
                return m_sourcePropertyType;
                }
            set
                {
                m_sourcePropertyType = value;
                // Each setter below recomputes the transform flags, so setting names and types in
                // any order gives the same final state.
                this.SetRequiresTransform();
                }
            }

        /// <summary>
        /// Gets or sets the target property type.
        /// </summary>
        public IECType TargetPropertyType
            {
            get
                {
                return m_targetPropertyType;
                }
            set
                {
                m_targetPropertyType = value;
                this.SetRequiresTransform();
                }
            }

        /// <summary>
        /// Gets or sets the source property name. Can be empty or null if the 
        /// source property doesn't exist in the reality model.
        /// </summary>
        public string SourcePropertyName
            {
            get { return SourceName; }
            set
                {
                SourceName = value;
                this.SetRequiresTransform();
                }
            }

        /// <summary>
        /// Gets or sets the target property name. Can be empty or null if the 
        /// target property doesn't exist in the reality model.
        /// </summary>
        public string TargetPropertyName
            {
            get { return TargetName; }
            set
                {
                TargetName = value;
                this.SetRequiresTransform();
                }
            }

        /// <summary>
        /// Recomputes m_requiresTransform and m_typeChange from the current names, types and unit
        /// flag. Any setter that touches those inputs must call it.
        /// </summary>
        private void SetRequiresTransform()
            {
            var sourceIsEmpty = string.IsNullOrEmpty(this.SourcePropertyName);
            var targetIsEmpty = string.IsNullOrEmpty(this.TargetPropertyName);

            if (this.m_requiresUnitConversion)
                {
                this.m_requiresTransform = true;
                }
            else if (sourceIsEmpty)
                {
                // With no source property there is nothing to carry over, so no transform is
                // flagged unless the type check below sets one.
                this.m_requiresTransform = false;
                }
            else
                {
                // Renaming alone requires a transform; equal names keep it false. The comparison
                // is ordinal and case-sensitive.
                this.m_requiresTransform = !string.Equals(this.SourcePropertyName, this.TargetPropertyName);
                }

            if (!sourceIsEmpty && !targetIsEmpty)
                {
                bool sourceIsArray;
                IECType unwrappedSourceType;
                // If the type is not an array, the unwrapped output is not used; the type itself
                // is compared instead.
                sourceIsArray = ECTypeHelper.IsArray(this.SourcePropertyType, out unwrappedSourceType);
                if (!sourceIsArray)
                    {
                    unwrappedSourceType = this.SourcePropertyType;
                    }
                bool targetIsArray;
                IECType unwrappedTargetType;
                targetIsArray = ECTypeHelper.IsArray(this.TargetPropertyType, out unwrappedTargetType);
                if (!targetIsArray)
                    {
                    unwrappedTargetType = this.TargetPropertyType;
                    }

                // Changing between an array and a single value always needs a transform, even when
                // the element types match.
                if (sourceIsArray != targetIsArray)
                    {
                    // source array target not array or vice versa, transform required
                    this.m_typeChange = DataTypeChange.Transform;
                    }
                else
                    {
                    // Look for differences in the types.
                    if (ECTypeHelper.AreEqual(
                            unwrappedSourceType,
                            unwrappedTargetType))
                        {
                        this.m_typeChange = DataTypeChange.NoChange;
                        // Returns early and skips the final check, so a name or unit based
                        // m_requiresTransform set above is kept as is.
                        return;
                        }

                    // Only the source is tested. Struct to primitive, or struct to a different
                    // struct, both become Transform.
                    if (ECTypeHelper.IsStruct(unwrappedSourceType))
                        {
                        // type not matching in any way- only possible for transforms
                        this.m_typeChange = DataTypeChange.Transform;
                        }
                    else
                        {
                        // Primitive to primitive
                        if (PrimitiveTypeChangeHelper.TypesAreCompatible(unwrappedSourceType, unwrappedTargetType))
                            {
                            // if we lose precision we will still want to flag it a such- this is a compatible change that is also converible.
                            m_typeChange = DataTypeChange.CompatibleChange;
                            }
                        else if (PrimitiveTypeChangeHelper.TypesAreConvertible(unwrappedSourceType, unwrappedTargetType))
                            {
                            m_typeChange = DataTypeChange.Conversion;
                            }
                        else if (PrimitiveTypeChangeHelper.TypesAreTransformable(unwrappedSourceType, unwrappedTargetType))
                            {
                            m_typeChange = DataTypeChange.Transform;
                            }
                        else
                            {
                            m_typeChange = DataTypeChange.CustomTransform;
                            }
                        }
                    }
                }
            // Compatible changes migrate without a transform. Conversion, Transform and
            // CustomTransform force one even when the names match.
            if (this.m_typeChange != DataTypeChange.NoChange && this.m_typeChange != DataTypeChange.CompatibleChange)
                {
                this.m_requiresTransform = true;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this unit mapping requires a unit conversion to migrate.
        /// </summary>
        public bool RequiresUnitConversion
            {
            get
                {
                return this.m_requiresUnitConversion;
                }
            set
                {
                this.m_requiresUnitConversion = value;
                this.SetRequiresTransform();
                }
            }

        /// <summary>
        /// Gets a value indicating whether this unit mapping requires unit conversions or
        /// related transforms to migrate.
        /// </summary>
        public bool RequiresTransform
            {
            get
                {
                return this.m_requiresTransform;
                }
            }

        /// <summary>
        /// Gets the overall mapping type for these two properties.
        /// </summary>
        public override MappingType MappingType
            {
            get
                {
                MappingType mappingType = base.MappingType;
                // Only an unchanged base mapping is refined. A type difference is reported before
                // a unit difference when both apply.
                if (Transformation.MappingType.NoChange == mappingType)
                    {
                    // Look for inequalities in the types that could require conversions/transforms.
                    // We need to use ECTypeHelper because certain types are "equal" that Enum doesn't evaluate as equal.
                    if (!ECTypeHelper.AreEqual(this.SourcePropertyType, this.TargetPropertyType))
                        {
                        return Transformation.MappingType.TypeChange;
                        }

                    if (m_requiresUnitConversion)
                        return Transformation.MappingType.UnitChange;
                    }
                return mappingType;
                }
            }

        #endregion // Properties
        #region Constructors

        /// <summary>
        /// Constructor when all the mapping information is known.
        /// </summary>
        internal PropertyMap
            (
            string sourcePropertyName,
            string targetPropertyName,
            ClassMap containingClassMap
            )
            {
            SourcePropertyName = sourcePropertyName;
            TargetPropertyName = targetPropertyName;
            this.ClassMap = containingClassMap;
            }

        /// <summary>
        /// Constructor when all the mapping information is known.
        /// </summary>
        internal PropertyMap
            (
            string sourcePropertyName,
            string targetPropertyName,
            PropertyType propertyType,
            ClassMap containingClassMap
            )
            {
            SourcePropertyName = sourcePropertyName;
            TargetPropertyName = targetPropertyName;
            this.PropertyType = propertyType;
            this.ClassMap = containingClassMap;
            }

        #endregion // Constructors

        #region internal Methods

        private const string INCOMPATIBLE_UNITS = "Failed to create property map because the source '{0}:{1}.{2}' and target '{3}:{4}.{5}' have incompatible units, '{6}' and '{7}' respectively.";

        internal static bool CheckIfUnitConversionRequired(IECProperty sourceProperty, IECProperty targetProperty, bool throwExceptionOnError)
            {
            // Non-primitive types such as structs never need unit conversion.
            if (!ECTypeHelper.IsPrimitive(sourceProperty.Type) && !ECTypeHelper.IsPrimitiveArray(sourceProperty.Type))
                {
                return false;
                }

            // Permit units as "normal" types.
            if (ECTypeHelper.IsDouble(sourceProperty.Type) ||
                ECTypeHelper.IsDoubleArray(sourceProperty.Type) ||
                ECTypeHelper.IsCommonGeometry(sourceProperty.Type) ||
                ECTypeHelper.IsCommonGeometryArray(sourceProperty.Type) ||
                ECTypeHelper.IsInteger(sourceProperty.Type) ||
                ECTypeHelper.IsIntegerArray(sourceProperty.Type) ||
                ECTypeHelper.IsLong(sourceProperty.Type) ||
                ECTypeHelper.IsLongArray(sourceProperty.Type))
                {
                // Determine whether the source and target property are in different units.
                Unit sourceUnit;
                Unit targetUnit;

                sourceUnit = ECSchemaUnitsManager.GetPropertyUnit(sourceProperty);
                targetUnit = ECSchemaUnitsManager.GetPropertyUnit(targetProperty);

                // Units are compared by reference. Two null units count as equal, so no conversion
                // is required.
                if (sourceUnit != targetUnit)
                    {
                    // Determine if this targetProperty has a custom transform expression
                    bool bTransform = SchemaMap.HasPropertyTransformationExpression(targetProperty, true);
                    
                    // A custom transform expression on the target can bridge any units, so
                    // compatibility is not checked.
                    if (bTransform)
                        {
                        return true;
                        }

                    // When throwExceptionOnError is false, incompatible or missing units still
                    // return true, leaving the caller to handle them.
                    if ((sourceUnit == null || targetUnit == null || !sourceUnit.CanConvertBetween(targetUnit)) && throwExceptionOnError)
                        {
                        CultureInfo ci = CultureInfo.CurrentCulture;
                        string message = string.Format(ci, INCOMPATIBLE_UNITS,
                            sourceProperty.ClassDefinition.Schema.FullName,
                            sourceProperty.ClassDefinition.Name,
                            sourceProperty.Name,

                            targetProperty.ClassDefinition.Schema.FullName,
                            targetProperty.ClassDefinition.Name,
                            targetProperty.Name,

                            sourceUnit != null ? sourceUnit.Name : "",
                            targetUnit != null ? targetUnit.Name : "");

                        throw ThrowingPolicy.Apply(new MappingValidationException(message));
                        }
                    return true;
                    }
                }
            return false;
            }

        #endregion // internal Methods
        #region Methods

        #endregion // Methods
        }
    }
