/*
 * Reads unit specifications from an EC schema's custom attributes and turns each one into a
 * UnitSpecification. BuildUnitSpecificationsFromSchema first takes the schema-level list
 * attribute, then the per-property attributes of every class, and hands each value container to
 * GetUnitSpecificationFromValueContainer. That method copies the string properties and resolves
 * the default unit by name through LibraryUnits.Current. AddAllowableUnits then resolves the
 * allowable units and requires them to share one dimension, and any names that do not resolve go
 * to MissingUnitsElementHelper.AskUserThenAddMissingUnit. Every specification built from a
 * non-null container is checked by ValidateUnitSpecification, and all exceptions pass through
 * ThrowingPolicy.Apply before being thrown.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Units
    {
    public static class UnitsSchemaReader
        {
        /// <summary>
        /// Builds a list of UnitSpecifications from an EC schema.
        /// </summary>
        /// <param name="unitSpecificationSchema">Schema <see cref="IECSchema" /> containing the unit specifications.</param>
        /// <returns>List of UnitSpecifications (may be empty, but not null).</returns>
        public static List<UnitSpecification> BuildUnitSpecificationsFromSchema(IECSchema unitSpecificationSchema)
            {
            // A null schema throws, while a schema without any of the attributes yields an empty
            // list.
            if (unitSpecificationSchema == null)
                {
                throw ThrowingPolicy.Apply(new global::System.ArgumentNullException("unitSpecificationSchema"));
                }

            List<UnitSpecification> unitSpecifications = new List<UnitSpecification>();

            // Entries from this schema-level list keep whatever ClassName and PropertyName their
            // own containers supply.
            IECInstance unitSpecificationsAttribute = unitSpecificationSchema.GetCustomAttributes(UnitsConstants.UnitSpecifications);
            if (unitSpecificationsAttribute != null)
                {
                IECPropertyValue speclistProp = unitSpecificationsAttribute.GetPropertyValue(UnitsConstants.UnitSpecificationList);
                if (speclistProp != null)
                    {
                    unitSpecifications = new List<UnitSpecification>();
                    foreach (var valueContainer in speclistProp.ContainedValues)
                        {
                        // An exception from any one element, such as a dimension mismatch or a
                        // failed validation, aborts the whole build and no partial list is
                        // returned.
                        unitSpecifications.Add(GetUnitSpecificationFromValueContainer(valueContainer));
                        }
                    }
                }

            // Property-level entries are appended after the schema-level ones, in class order and
            // then property order, and duplicates for the same class and property are not merged.
            IECClass[] ecclasses = unitSpecificationSchema.GetClasses();
            foreach (IECClass ecclass in ecclasses)
                {
                foreach (IECProperty prop in ecclass)
                    {
                    var unitSpecificationAttr = prop.GetCustomAttributes(UnitsConstants.UnitSpecification);
                    if (unitSpecificationAttr != null)
                        {
                        // Validation runs inside this call, before the names are overwritten, so
                        // it sees only the names read from the attribute: an attribute on a
                        // property that carries a ClassName and a DimensionName but no
                        // PropertyName throws as a class-level override.
                        UnitSpecification unitSpecification = GetUnitSpecificationFromValueContainer(unitSpecificationAttr);
                        // The names of where the attribute sits replace any names read from it.
                        unitSpecification.ClassName = ecclass.Name;
                        unitSpecification.PropertyName = prop.Name;
                        unitSpecifications.Add(unitSpecification);
                        }
                    }
                }

            return unitSpecifications;
            }

        /// <summary>
        /// Builds a UnitSpecification object from a value container read from an XML file.
        /// </summary>
        /// <param name="unitSpecificationVC">The <see cref="IECValueContainer"/> to process.</param>
        /// <returns>A UnitSpecification object.</returns>
        public static UnitSpecification GetUnitSpecificationFromValueContainer(IECValueContainer unitSpecificationVC)
            {
            // Runs before any lookup through LibraryUnits.Current below, on every call.
            UnitInitialization.Initialize();

            UnitSpecification unitSpecification = new UnitSpecification();
            // A null container returns an all-empty specification without validation, so it does
            // not hit the "does not have any information" check.
            if (unitSpecificationVC == null)
                {
                return unitSpecification;
                }

            var classNameProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.ClassName);
            if (classNameProp != null)
                {
                unitSpecification.ClassName = classNameProp.StringValue;
                }

            var propertyNameProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.PropertyName);
            if (propertyNameProp != null)
                {
                unitSpecification.PropertyName = propertyNameProp.StringValue;
                }

            var dimProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.DimensionName);
            if (dimProp != null)
                {
                unitSpecification.DimensionName = dimProp.StringValue;
                }

            var koqProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.KindOfQuantityName);
            if (koqProp != null)
                {
                unitSpecification.KindOfQuantityName = koqProp.StringValue;
                }

            // A missing UnitName property or an empty string leaves Unit null and triggers no
            // missing-unit handling.
            var defaultUnitProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.UnitName);
            bool addMissingUnit = false;
            string defaultUnitName = null;
            if (defaultUnitProp != null)
                {
                defaultUnitName = defaultUnitProp.StringValue;

                if (!string.IsNullOrEmpty(defaultUnitName))
                    {
                    unitSpecification.Unit = LibraryUnits.Current.GetUnit(defaultUnitName);
                    if (unitSpecification.Unit == null)
                        {
                        // This unit either does not exist or was a renamed user-defined unit.
                        addMissingUnit = true;
                        }
                    }
                }

            // This runs before a missing default unit is resolved, so Unit is still null there;
            // with no DimensionName given, the dimension comes from the first allowable unit
            // found, and that dimension is then passed on below.
            AddAllowableUnits(unitSpecificationVC, unitSpecification);

            if (addMissingUnit)
                {
                // DimensionName can still be null here if none was given and no allowable unit
                // resolved.
                unitSpecification.Unit = MissingUnitsElementHelper.AskUserThenAddMissingUnit(defaultUnitName, unitSpecification.DimensionName);
                }

            ValidateUnitSpecification(unitSpecification);
            return unitSpecification;
            }

        private static void AddAllowableUnits(IECValueContainer unitSpecificationVC, UnitSpecification unitSpecification)
            {
            // If the property is absent, AllowableUnits keeps whatever value the new
            // UnitSpecification has.
            var allowableUnitsProp = unitSpecificationVC.GetPropertyValue(UnitsConstants.AllowableUnits);
            if (allowableUnitsProp != null)
                {
                // Note that if all AllowableUnits cannot be found, these units will be added as 'missing units'.
                List<Unit> allowableUnits = new List<Unit>();

                // An explicit DimensionName wins over the default unit's dimension, so a default
                // unit from another dimension is not rejected here.
                if (unitSpecification.DimensionName == null && unitSpecification.Unit != null)
                    {
                    // Default the dimension name to that of the default unit.
                    unitSpecification.DimensionName = unitSpecification.Unit.Dimension.Name;
                    }

                List<string> unknownUnitNames = new List<string>();
                // Only resolved units are compared. For example, DimensionName "A" plus a resolved
                // unit of dimension "B" throws with the message ending "A, B".
                foreach (var allowableUnitProp in allowableUnitsProp.ContainedValues)
                    {
                    Unit anAllowableUnit = LibraryUnits.Current.GetUnit(allowableUnitProp.StringValue);
                    if (anAllowableUnit == null)
                        {
                        unknownUnitNames.Add(allowableUnitProp.StringValue);
                        }
                    else
                        {
                        if (unitSpecification.DimensionName == null)
                            {
                            // Set the dimension name to that of the first allowable unit.
                            unitSpecification.DimensionName = anAllowableUnit.Dimension.Name;
                            }
                        else if (anAllowableUnit.Dimension.Name != unitSpecification.DimensionName)
                            {
                            // This aborts the current specification and, when called from
                            // BuildUnitSpecificationsFromSchema, the whole schema read.
                            throw ThrowingPolicy.Apply(new global::Bentley.Exceptions.ProgrammerException("Dimensions are not the same for all of the AllowableUnits: "
                                                                                                 + unitSpecification.DimensionName + ", " + anAllowableUnit.Dimension.Name));
                            }

                        allowableUnits.Add(anAllowableUnit);
                        }
                    }

                // Unknown names are handled after the loop so they receive the dimension settled
                // by the resolved units. They are appended after those units, so [a, x, b] with x
                // unknown becomes [a, b, x'].
                if (unknownUnitNames.Count > 0)
                    {
                    // One or more of the specified allowableUnits does not exist, which may be because its a renamed user-defined unit.
                    foreach(string unitName in unknownUnitNames)
                        {
                        // Units obtained this way are not checked against DimensionName.
                        Unit missingAllowableUnit = MissingUnitsElementHelper.AskUserThenAddMissingUnit(unitName, unitSpecification.DimensionName);
                        allowableUnits.Add(missingAllowableUnit);
                        }
                    }

                // The count is zero only when the list property has no elements, because unknown
                // names are still added through the missing-unit path.
                if (allowableUnits.Count > 0)
                    {
                    unitSpecification.AllowableUnits = allowableUnits;
                    }
                }
            }

        /// <summary>
        /// This method looks at the unit specification to see if has valid data.
        /// </summary>
        /// <param name="unitSpec">Unit specification object</param>
        private static void ValidateUnitSpecification(UnitSpecification unitSpec)
            {
            if (unitSpec == null)
                {
                throw ThrowingPolicy.Apply(new global::System.ArgumentNullException("unitSpec", "The UnitSpecification being validated is null."));
                }

            // A class name with no property name marks a class-level specification, which may not
            // carry a KindOfQuantity.
            if (string.IsNullOrEmpty(unitSpec.PropertyName)
                && !string.IsNullOrEmpty(unitSpec.ClassName)
                && !string.IsNullOrEmpty(unitSpec.KindOfQuantityName))
                {
                throw ThrowingPolicy.Apply(new MalformedUnitSpecificationException("The UnitSpecification tries to override a KindOfQuantity at the class level.", unitSpec));
                }

            // DimensionName may have been derived from the default or allowable units rather than
            // given, so a class-level specification with allowable units also fails here.
            if (string.IsNullOrEmpty(unitSpec.PropertyName)
                && !string.IsNullOrEmpty(unitSpec.ClassName)
                && !string.IsNullOrEmpty(unitSpec.DimensionName))
                {
                throw ThrowingPolicy.Apply(new MalformedUnitSpecificationException("The UnitSpecification tries to override a Dimension at the class level.", unitSpec));
                }

            // A specification passes this check if any one of these six members is set, for
            // example just a resolved Unit.
            if (string.IsNullOrEmpty(unitSpec.ClassName)
                && string.IsNullOrEmpty(unitSpec.PropertyName)
                && string.IsNullOrEmpty(unitSpec.DimensionName)
                && string.IsNullOrEmpty(unitSpec.KindOfQuantityName)
                && unitSpec.Unit == null
                && unitSpec.AllowableUnits == null)
                {
                throw ThrowingPolicy.Apply(new MalformedUnitSpecificationException("The UnitSpecification does not have any information in it."));
                }
            }
        }
    }
