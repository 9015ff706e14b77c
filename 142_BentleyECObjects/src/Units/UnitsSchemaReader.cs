/*
 * Reads unit specification custom attributes from an ECSchema and turns each one into a
 * UnitSpecification. The schema-level UnitSpecifications attribute is read first as a list of
 * entries. Then every property of every class is scanned for its own UnitSpecification attribute,
 * and each result found there is stamped with that class and property name. Each entry is
 * converted by GetUnitSpecificationFromValueContainer, which copies the name fields, resolves
 * units through LibraryUnits.Current, hands names the library lacks to MissingUnitsElementHelper,
 * and validates the result, throwing only for attributes whose class belongs to the standard unit
 * attributes schema and otherwise logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Translates unit spec custom attributes in an ECSchema to a list of UnitSpecifications
    /// and vice versa.
    /// </summary>
    public static class UnitsSchemaReader
        {
        /// <summary>
        /// Builds a collection of UnitSpecifications from the passed in schema.  If requested, the passed in schema
        /// will have the built UnitSpecifications removed from it so that it won't try to read the unit
        /// specifications again if this method is called twice.  After the method terminates the classes
        /// that are specified by the the built UnitSpecifications will then no longer contain the custom attributes
        /// that specify the unit.
        /// </summary>
        /// <param name="unitSpecificationSchema">The unit specification schema.</param>
        /// <param name="removeUnitAttributesFromSchema">If true, the read unit specification custom attributes are removed from the schema.</param>
        /// <returns>A list of UnitSpecifications gleaned from the passed in schema or null of no UnitSpecifications are found</returns>
        internal static List<UnitSpecification> BuildUnitSpecificationsFromSchema(IECSchema unitSpecificationSchema, bool removeUnitAttributesFromSchema)
            {
            // A null schema is rejected through ThrowingPolicy.Apply rather than a bare throw, so
            // the active policy decides how the error surfaces.
            if (null == unitSpecificationSchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecificationSchema"));
                }

            // The list stays null until something is found, so callers get null rather than an
            // empty list when the schema carries no unit attributes at all.
            List<UnitSpecification> unitSpecifications = null; 
            IECInstance schemaUnitSpecifications = unitSpecificationSchema.GetCustomAttributes(UnitsConstants.UnitSpecifications);
            if (null != schemaUnitSpecifications)
                {
                IECPropertyValue unitSpecificationsPV = schemaUnitSpecifications.GetPropertyValue(UnitsConstants.UnitSpecificationList);
                if (null != unitSpecificationsPV)
                    {
                    // The list is created as soon as the list property value exists, so a schema
                    // attribute with an empty list yields an empty list, not null.
                    unitSpecifications = new List<UnitSpecification>();
                    foreach (IECValueContainer unitSpecVC in unitSpecificationsPV.ContainedValues)
                        {
                        // Entries from the schema-level list keep whatever ClassName and
                        // PropertyName they carry themselves; nothing here fills them in.
                        unitSpecifications.Add(GetUnitSpecificationFromValueContainer(unitSpecVC));
                        }

                    // The whole schema attribute is removed only after all its entries have been
                    // converted, so a conversion that throws leaves the attribute in place.
                    if (removeUnitAttributesFromSchema)
                        {
                        unitSpecificationSchema.RemoveCustomAttribute(UnitsConstants.UnitSpecifications);
                        }
                    }
                }

            // Second pass: property-level attributes are read and appended after the schema-level
            // entries, whether or not the first pass found anything.
            IECClass[] classes = unitSpecificationSchema.GetClasses();
            foreach (IECClass ecClass in classes)
                {
                foreach (IECProperty ecProperty in ecClass)
                    {
                    IECValueContainer unitSpecVC = ecProperty.GetCustomAttributes(UnitsConstants.UnitSpecification);
                    if (null != unitSpecVC)
                        {
                        if (null == unitSpecifications)
                            {
                            unitSpecifications = new List<UnitSpecification>();
                            }

                        UnitSpecification unitSpec = GetUnitSpecificationFromValueContainer(unitSpecVC);
                        // These assignments overwrite any class or property name stored inside the
                        // attribute, so the property that actually holds the attribute always
                        // wins.
                        unitSpec.ClassName = ecClass.Name;
                        unitSpec.PropertyName = ecProperty.Name;
                        unitSpecifications.Add(unitSpec);

                        if (removeUnitAttributesFromSchema)
                            {
                            ecProperty.RemoveCustomAttribute(UnitsConstants.UnitSpecification);
                            }
                        }
                    }
                }
            return unitSpecifications;
            }

        /// <summary>
        /// Builds a collection of UnitSpecifications from the passed in schema.  The passed in schema
        /// is left unchanged.
        /// </summary>
        /// <param name="unitSpecificationSchema">The unit specification schema.</param>
        /// <returns>A list of UnitSpecifications gleaned from the passed in schema or null of no UnitSpecifications are found</returns>
        public static List<UnitSpecification> BuildUnitSpecificationsFromSchema(IECSchema unitSpecificationSchema)
            {
            // The public overload never removes attributes, so calling it repeatedly on the same
            // schema returns the same specifications each time.
            return BuildUnitSpecificationsFromSchema(unitSpecificationSchema, false);
            }


        /// <summary>
        /// Converts the passed in value container into a unit specification object.
        /// </summary>
        /// <param name="unitSpecificationVC">The unit specification value container  (should be a UnitSpecification or UnitSpecificationReference custom attribute)</param>
        /// <returns>The unit specification read from the value container.</returns>
        public static UnitSpecification GetUnitSpecificationFromValueContainer(IECValueContainer unitSpecificationVC)
            {
            // Runs before any lookup through LibraryUnits.Current below, and also runs when the
            // container turns out to be null.
            UnitInitialization.Initialize();
            UnitSpecification unitSpec = new UnitSpecification();
            // A null container yields an empty specification and skips validation entirely, so the
            // "no information" check is never triggered here.
            if (null == unitSpecificationVC)
                {
                return unitSpec;
                }

            //We don't actually care about a few of these properties, since the UnitSpecification requires
            //the property/class name for Unit specifications (and the schema name for Unit Specification References)
            //Nevertheless we don't want to error if people make these widgets manually and forget to fill everything
            //in.
            IECPropertyValue unitSpecificationClassNameProperty = unitSpecificationVC.GetPropertyValue(UnitsConstants.ClassName);
            if (null != unitSpecificationClassNameProperty && !unitSpecificationClassNameProperty.IsNull)
                {
                unitSpec.ClassName = unitSpecificationClassNameProperty.StringValue;
                }

            IECPropertyValue unitSpecificationPropertyNameProperty = unitSpecificationVC.GetPropertyValue(UnitsConstants.PropertyName);
            if (null != unitSpecificationPropertyNameProperty && !unitSpecificationPropertyNameProperty.IsNull)
                {
                unitSpec.PropertyName = unitSpecificationPropertyNameProperty.StringValue;
                }

            IECPropertyValue unitSpecificationDimensionProperty = unitSpecificationVC.GetPropertyValue(UnitsConstants.DimensionName);
            if (null != unitSpecificationDimensionProperty && !unitSpecificationDimensionProperty.IsNull)
                {
                unitSpec.DimensionName = unitSpecificationDimensionProperty.StringValue;
                }

            IECPropertyValue unitSpecificationKindOfQuantityNameProperty = unitSpecificationVC.GetPropertyValue(UnitsConstants.KindOfQuantityName);
            if (null != unitSpecificationKindOfQuantityNameProperty && !unitSpecificationKindOfQuantityNameProperty.IsNull)
                {
                unitSpec.KindOfQuantityName = unitSpecificationKindOfQuantityNameProperty.StringValue;
                }

            IECPropertyValue unitNamePropertyValue =
                unitSpecificationVC.GetPropertyValue(UnitsConstants.UnitName);
            // missingUnitName keeps the read name even when the lookup succeeds, but
            // addMissingUnit is set only when the library has no unit of that name; an empty name
            // leaves Unit null with no prompt.
            bool   addMissingUnit = false;
            string missingUnitName = null;

            if (null != unitNamePropertyValue && (!unitNamePropertyValue.IsNull))
                {
                missingUnitName = unitNamePropertyValue.StringValue;
                if (!String.IsNullOrEmpty(missingUnitName))
                    {
                    unitSpec.Unit = LibraryUnits.Current.GetUnit(missingUnitName);

                    if (null == unitSpec.Unit)
                        {
                        addMissingUnit = true;
                        }
                    }
                }

            // Allowable units are read before the missing unit is resolved so that DimensionName
            // can be learned from them first. Example: UnitName is not in the library and no
            // DimensionName is given; the first known allowable unit has dimension D, so
            // DimensionName becomes D and the helper below is asked for the missing unit with D.
            AddAllowableUnits(unitSpecificationVC, unitSpec);

            if (addMissingUnit)
                {
                // The helper's result replaces the null Unit left by the failed lookup.
                unitSpec.Unit = MissingUnitsElementHelper.AskUserThenAddMissingUnit(missingUnitName, unitSpec.DimensionName);
                }

            // Validation runs on the fully built specification, after any missing units have been
            // supplied; it either throws or only logs.
            ValidateUnitSpecification (unitSpec, unitSpecificationVC);

            return unitSpec;
            }

        private static void AddAllowableUnits(IECValueContainer unitSpecificationVC, UnitSpecification unitSpecification)
            {
            // If the attribute has no AllowableUnits property, the specification's AllowableUnits
            // is left untouched.
            IECPropertyValue allowableUnitsPV = unitSpecificationVC.GetPropertyValue(UnitsConstants.AllowableUnits);
            if (null != allowableUnitsPV)
                {
                List<Unit> allowableUnits = new List<Unit>();
                // The main unit's dimension is seeded first so every allowable unit is checked
                // against it; when the main unit was not found, Unit is still null here and the
                // dimension comes from the allowable units instead.
                if (null == unitSpecification.DimensionName && null != unitSpecification.Unit)
                    {
                    unitSpecification.DimensionName = unitSpecification.Unit.Dimension.Name;
                    }
                List<String> missingUnitList = new List<String>();
                foreach (IECPropertyValue allowableUnitVC in allowableUnitsPV.ContainedValues)
                    {
                    Unit unit = LibraryUnits.Current.GetUnit(allowableUnitVC.StringValue);
                    if (null == unit)
                        {
                        // Unknown names are deferred until the loop ends so that a dimension can
                        // still be learned from known units listed after them.
                        missingUnitList.Add(allowableUnitVC.StringValue);
                        continue;
                        }

                    // The first known unit fixes the dimension when none was given; every later
                    // known unit must match it.
                    if (null == unitSpecification.DimensionName)
                        {
                        unitSpecification.DimensionName = unit.Dimension.Name;
                        }
                    else if (unit.Dimension.Name != unitSpecification.DimensionName)
                        {
                        // A dimension mismatch aborts the whole conversion through ThrowingPolicy;
                        // the message names both the expected and the conflicting dimension.
                        throw ThrowingPolicy.Apply(new ProgrammerException(String.Format(CultureInfo.CurrentCulture, "One or more of the AllowableUnits has an inconsistent dimension.  Expected Dimension: '{0}'.  Inconsistent Dimension: '{1}'" +
                            Environment.NewLine + "To repair ensure that all the allowable units have the same dimension and that it matches the dimension defined in the UnitSpecification.",
                            new object[] { unitSpecification.DimensionName, unit.Dimension.Name })));
                        }

                    allowableUnits.Add(unit);
                    }
                if (0 < missingUnitList.Count)
                    {
                    // Deferred units are resolved with the dimension settled by the loop and
                    // appended after the known ones, so the resulting order is the known units in
                    // their listed order followed by the missing ones.
                    foreach (String missingUnitName in missingUnitList)
                        {
                        Unit missingUnit =
                            MissingUnitsElementHelper.AskUserThenAddMissingUnit(missingUnitName, unitSpecification.DimensionName);
                        allowableUnits.Add(missingUnit);
                        }
                    }

                // An empty result is not assigned, so a specification whose AllowableUnits
                // property has no contained values keeps its previous AllowableUnits value.
                if (0 < allowableUnits.Count)
                    {
                    unitSpecification.AllowableUnits = allowableUnits;
                    }
                }
            }

        private static void ValidateUnitSpecification(UnitSpecification unitSpec, IECValueContainer unitSpecCustomAttribute)
            {
            // The checks are ordered and only the first matching rule produces an exception; a
            // class-level entry with both KindOfQuantityName and DimensionName reports the
            // KindOfQuantity problem.
            Exception validationException = null;
            if (null == unitSpec)
                {
                validationException = new ArgumentNullException("unitSpec", "The UnitSpecification being validated is null.");
                }
            else if (String.IsNullOrEmpty(unitSpec.PropertyName) && !String.IsNullOrEmpty(unitSpec.ClassName) && !String.IsNullOrEmpty(unitSpec.KindOfQuantityName))
                {
                // A ClassName without a PropertyName marks a class-level entry, which may not
                // carry a KindOfQuantityName.
                validationException = new MalformedUnitSpecificationException("The UnitSpecification tries to override a KindOfQuantity at the class level.", unitSpec);
                }
            else if (String.IsNullOrEmpty(unitSpec.PropertyName) && !String.IsNullOrEmpty(unitSpec.ClassName) && !String.IsNullOrEmpty(unitSpec.DimensionName))
                {
                validationException = new MalformedUnitSpecificationException("The UnitSpecification tries to override a Dimension at the class level.", unitSpec);
                }
            else if (String.IsNullOrEmpty(unitSpec.ClassName) && String.IsNullOrEmpty(unitSpec.PropertyName) &&
                     String.IsNullOrEmpty(unitSpec.DimensionName) &&
                     String.IsNullOrEmpty(unitSpec.KindOfQuantityName) &&
                     null == unitSpec.Unit &&
                     null == unitSpec.AllowableUnits)
                {
                // This case applies only when every field is empty and neither a unit nor a list
                // of allowable units was resolved.
                validationException = new MalformedUnitSpecificationException("The UnitSpecification does not have any information in it.");
                }

            if (null != validationException)
                {
                // Malformed specifications are fatal only for the standard attribute classes; for
                // any other attribute class the problem is only logged and the specification is
                // still returned.
                if (UnitSpecificationCustomAttributeClassIsStandard(unitSpecCustomAttribute))
                    {
                    throw ThrowingPolicy.Apply(validationException);
                    }
                ECObjects.Logger.error(validationException.Message);
                }
            }
        private static bool UnitSpecificationCustomAttributeClassIsStandard(IECValueContainer unitSpecCustomAttribute)
            {
            // Containers that are not named value containers expose no class definition, so they
            // are treated as non-standard and their errors are logged instead of thrown.
            IECNamedValueContainer hold = unitSpecCustomAttribute as IECNamedValueContainer;
            if (null == hold)
                return false;
            
            IECSchema containingSchema = hold.ClassDefinition.Schema;
            if (null == containingSchema)
                return false;

            // The check compares schema names only, so any schema with the same name as
            // UnitsSchemaCreator.UnitAttributesSchema counts as standard.
            if (UnitsSchemaCreator.UnitAttributesSchema.Name == containingSchema.Name)
                return true;
            return false;
            }
        }
    }
