using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// A static utility class that can build a structs and custom attributes schema
    /// containing Unit Specifications.  This schema can then be set as supplemental
    /// data to a schema that contains classes and properties that require units.
    /// </summary>
    public static class UnitsSchemaCreator
        {
        private const string UNIT_ATTRIBUTES_SCHEMA_NAME = "Unit_Attributes.01.00";
        /// <summary>
        /// Loaded lazily by UnitAttributesSchema and then shared by every caller; it is never
        /// reset, so the first schema located stays in use for the life of the process.
        /// </summary>
        private static IECSchema              s_unitAttributesSchema; // Cache this readonly provided schema so we only have to load it once.
        private static object s_schemaAccessLock = new object();

        /// <summary>
        /// Initializes the <see cref="UnitsSchemaCreator"/> class.
        /// </summary>
        static UnitsSchemaCreator ()
            {
            s_unitAttributesSchema = null;
            }

        /// <summary>
        /// Gets the units attributes schema.
        /// </summary>
        /// <value>The units attributes schema.</value>
        public static IECSchema UnitAttributesSchema
            {
            get
                {
                // Double-checked locking: the outer test skips the lock once the schema is cached,
                // and the inner test stops a second thread that waited on the lock from locating
                // the schema again.
                if (null == s_unitAttributesSchema)
                    {
                    lock (s_schemaAccessLock)
                        {
                        if (null == s_unitAttributesSchema)
                            {
                            // LatestCompatible lets a newer compatible Unit_Attributes schema
                            // satisfy the request, so the class and property names used here must
                            // remain stable across those versions.
                            s_unitAttributesSchema = ECObjects.LocateSchema(UNIT_ATTRIBUTES_SCHEMA_NAME, SchemaMatchType.LatestCompatible);
                            
                            // A missing schema throws instead of caching null, so every later
                            // access retries the lookup and fails again until the schema can be
                            // found.
                            if (null == s_unitAttributesSchema)
                                {
                                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(UNIT_ATTRIBUTES_SCHEMA_NAME));
                                }
                            }
                        }
                    }
                return s_unitAttributesSchema;
                }
            }
        
        /// <summary>
        /// Appends a passed in Unit Specification to the passed in schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="unitSpecification">The unit specification.</param>
        /// <param name="replaceIfExists">If set to true then any unit specification already present for the
        /// passed in class and property names will be replaced with the passed in unit specification
        /// otherwise a ProgrammerException will be thrown if the unit specification already exists.
        /// </param>
        public static void AddUnitSpecificationToSchema(IECSchema schema, UnitSpecification unitSpecification, bool replaceIfExists)
            {
            if (null == schema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));
                }
            if (null == unitSpecification)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecification"));
                }

            // Both start as null so the private overload looks up or creates the schema-level
            // UnitSpecifications attribute itself.
            IECInstance unitSpecificationsCustomAttribute = null;
            IECArrayValue unitSpecificationsArray = null;
            AddUnitSpecificationToSchema(schema, unitSpecification, ref unitSpecificationsCustomAttribute, ref unitSpecificationsArray, replaceIfExists);
            }

        /// <summary>
        /// Appends a list of passed in Unit Specifications to the passed in schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="unitSpecificationList">The unit specification.</param>
        /// <param name="replaceIfExists">If set to true then any unit specification already present for each passed in class and property names will be replaced with the passed in unit specification
        /// otherwise a ProgrammerException will be thrown if the unit specification already exists.
        /// </param>
        public static void AddUnitSpecificationsToSchema(IECSchema schema, IList<UnitSpecification> unitSpecificationList, bool replaceIfExists)
            {
            if (null == schema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));
                }
            if (null == unitSpecificationList)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecificationList"));
                }

            // Shared across the loop so the schema-level attribute and its array are found or
            // created once, on the first specification that needs them, and reused after that.
            IECInstance unitSpecificationsCustomAttribute = null;
            IECArrayValue unitSpecificationsArray = null;
            foreach (UnitSpecification unitSpec in unitSpecificationList)
                {
                AddUnitSpecificationToSchema(schema, unitSpec, ref unitSpecificationsCustomAttribute, ref unitSpecificationsArray, replaceIfExists);
                }

            }
        /// <summary>
        /// A specification with neither class name nor property name is schema-wide and goes into
        /// the schema's UnitSpecifications array. Any other specification goes onto the named
        /// property as its own UnitSpecification attribute. The two ref arguments cache the array
        /// between calls; after the first use they must point at the same schema.
        /// </summary>
        private static void AddUnitSpecificationToSchema(IECSchema schema, UnitSpecification unitSpecification, ref IECInstance unitSpecifications, ref IECArrayValue unitSpecArray, bool replaceIfExists)
            {
            // A specification with only one of the two names set takes the property path. A
            // missing class or property name then fails the lookup below.
            if (String.IsNullOrEmpty(unitSpecification.ClassName) && String.IsNullOrEmpty(unitSpecification.PropertyName))
                {
                if (null == unitSpecifications)
                    {
                    unitSpecifications = schema.GetCustomAttributes(UnitsConstants.UnitSpecifications);
                    }

                if (null == unitSpecifications)
                    {
                    IECClass unitSpecificationsClass = UnitAttributesSchema.GetClass(UnitsConstants.UnitSpecifications);
                    if (null == unitSpecificationsClass)
                        {
                        throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(UnitsConstants.UnitSpecifications));
                        }
                    unitSpecifications = unitSpecificationsClass.CreateInstance();
                    // The new attribute is attached before it is filled, so the array entries
                    // written below are expected to land on the instance the schema holds.
                    schema.SetCustomAttribute(unitSpecifications);
                    }

                if (null == unitSpecArray)
                    {
                    unitSpecArray = unitSpecifications[UnitsConstants.UnitSpecificationList] as IECArrayValue;
                    }
                AddUnitSpecificationToUnitSpecificationsArrary(unitSpecification, unitSpecArray, replaceIfExists);
                }
            else
                {
                IECClass unitizedClass = schema.GetClass(unitSpecification.ClassName);
                if (null == unitizedClass)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(unitSpecification.ClassName));
                    }

                IECProperty propertyOnClass = unitizedClass.FindECProperty(unitSpecification.PropertyName);
                if (null == propertyOnClass)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.PropertyNotFound(unitizedClass, unitSpecification.PropertyName));
                    }

                // When replaceIfExists is true the new attribute is set over the old one with no
                // removal first, so this relies on SetCustomAttribute replacing an attribute of
                // the same class.
                if (!replaceIfExists && propertyOnClass.GetCustomAttributes(UnitsConstants.UnitSpecification) != null)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("A UnitSpecification already exists on the " + unitizedClass.Name + "." + propertyOnClass.Name + " property and the replaceIfExists parameter was false"));
                    }

                // No null check here, unlike BuildCustomAttributeFromUnitSpecification, so a
                // Unit_Attributes schema without the UnitSpecification class fails at
                // CreateInstance.
                IECClass unitSpecCustomAttributeClass = UnitAttributesSchema.GetClass(UnitsConstants.UnitSpecification);
                IECInstance unitSpecCustomAttribute = unitSpecCustomAttributeClass.CreateInstance();
                propertyOnClass.SetCustomAttribute(unitSpecCustomAttribute);
                IECValueContainer unitSpecVC = unitSpecCustomAttribute;
                BuildCustomAttributeFromUnitSpecification(unitSpecification, ref unitSpecVC);
                }
            }
        /// <summary>
        /// Matches on the key from IsTheSameUnitSpec. A match is overwritten in place or rejected,
        /// and a new key is appended at the end.
        /// </summary>
        private static void AddUnitSpecificationToUnitSpecificationsArrary(UnitSpecification unitSpecification, IECArrayValue unitSpecArray, bool replaceIfExists)
            {
            // Indexing an array value at Count appears to add a new element. With an empty array,
            // index 0 creates the first entry.
            if (0 == unitSpecArray.Count)
                {
                IECValueContainer unitSpecVC = (IECValueContainer)unitSpecArray[0];
                BuildCustomAttributeFromUnitSpecification(unitSpecification, ref unitSpecVC);
                }
            else
                {
                List<UnitSpecification> existingUnitSpecs = new List<UnitSpecification>();
                // Each existing entry is turned back into a UnitSpecification so that it can be
                // compared by key. The reader may ask the user about units it cannot find, and it
                // may throw on malformed entries.
                foreach (IECValueContainer unitSpecVC in unitSpecArray.ContainedValues)
                    {
                    existingUnitSpecs.Add(UnitsSchemaReader.GetUnitSpecificationFromValueContainer(unitSpecVC));
                    }

                int index = 0;
                bool unitSpecFoundInExistingList = false;
                foreach (UnitSpecification existingUnitSpec in existingUnitSpecs)
                    {
                    // The loop keeps going after a match, so if the array already holds
                    // duplicates, each of them is overwritten.
                    if (IsTheSameUnitSpec(existingUnitSpec, unitSpecification))
                        {
                        unitSpecFoundInExistingList = true;
                        if (replaceIfExists)
                            {
                            IECValueContainer unitSpecVC = (IECValueContainer)unitSpecArray[index];
                            BuildCustomAttributeFromUnitSpecification(unitSpecification, ref unitSpecVC);
                            }
                        else
                            {
                            throw ThrowingPolicy.Apply(new ProgrammerException("A UnitSpecification already exists on the " + unitSpecification.ClassName + "." + unitSpecification.PropertyName + " property and the replaceIfExists parameter was false"));
                            }
                        }
                    index++;
                    }

                if (!unitSpecFoundInExistingList)
                    {
                    // Appends one element by indexing at Count. For example, with 3 entries, index
                    // 3 becomes the fourth.
                    IECValueContainer unitSpecVC = (IECValueContainer)unitSpecArray[unitSpecArray.Count];
                    BuildCustomAttributeFromUnitSpecification(unitSpecification, ref unitSpecVC);
                    }
                }
            }

        /// <summary>
        /// Both specifications are updated from their own information before the keys are built, so
        /// a specification given only a unit compares equal to one that also lists the dimension
        /// derived from it. The passed-in object is changed as a side effect.
        /// </summary>
        private static bool IsTheSameUnitSpec(UnitSpecification existingUnitSpec, UnitSpecification unitSpecification)
            {
            existingUnitSpec.UpdateUsingExistingInformation();
            unitSpecification.UpdateUsingExistingInformation();
            String existing = existingUnitSpec.BuildUnitSpecificationKey();
            String passedInUnitSpec = unitSpecification.BuildUnitSpecificationKey();
            if (existing == passedInUnitSpec) return true;

            return false;
            }

        /// <summary>
        /// Builds a schema from a list of UnitSpecifications.
        /// </summary>
        /// <param name="schemaName">The name of the schema that will be built.</param>
        /// <param name="schemaVersionMajor">The major version of the schema.</param>
        /// <param name="schemaVersionMinor">The minor version of the schema.</param>
        /// <param name="schemaNameSpacePrefix">The schema namespace prefix.</param>
        /// <param name="schemaType">The type of schema that is to be built.  Can be Standard or Supplemental.
        /// If this value is null then schema with NO schema meta-data custom attributes will be returned.</param>
        /// <param name="unitSpecifications">The unit specifications that should comprise the build schema's custom attributes and structs.</param>
        /// <returns>A schema that has structs and custom attributes that match the passed in unit specifications.</returns>
        public static IECSchema BuildSchemaFromUnitSpecifications(string schemaName,
                                                                       int schemaVersionMajor,
                                                                       int schemaVersionMinor,
                                                                       string schemaNameSpacePrefix,
                                                                       string schemaType,
                                                                       List<UnitSpecification> unitSpecifications)
            {
            IECSchema unitAttributesSchema = UnitAttributesSchema;

            // The zeros and the empty domain name are ignored unless schemaType is Supplemental.
            // With that type they produce supplemental metadata that has an empty domain name.
            return BuildSchemaFromUnitSpecifications(unitAttributesSchema, schemaName, schemaVersionMajor, schemaVersionMinor, schemaNameSpacePrefix, schemaType, 0, String.Empty, 0, 0, unitSpecifications);
            }

        /// <summary>
        /// Builds a schema from a list of UnitSpecifications.
        /// </summary>
        /// <param name="unitAttributesSchema">The unit_attributes schema.  It contains all the possible unit specification custom attributes.</param>
        /// <param name="schemaName">The name of the schema that will be built.</param>
        /// <param name="schemaVersionMajor">The major version of the schema.</param>
        /// <param name="schemaVersionMinor">The minor version of the schema.</param>
        /// <param name="schemaNameSpacePrefix">The schema namespace prefix.</param>
        /// <param name="schemaType">The type of schema that is to be built.  Can be Standard or Supplemental.
        /// If this value is null then schema w/ NO schema meta-data custom attributes will be returned.</param>
        /// <param name="unitSpecifications">The unit specifications that should comprise the build schema's custom attributes and structs.</param>
        /// <returns>A schema that has structs and custom attributes that match the passed in unit specifications.</returns>
        public static IECSchema BuildSchemaFromUnitSpecifications(IECSchema unitAttributesSchema, string schemaName,
                                                                  int schemaVersionMajor,
                                                                  int schemaVersionMinor,
                                                                  string schemaNameSpacePrefix,
                                                                  string schemaType,
                                                                  List<UnitSpecification> unitSpecifications)
            {
            return BuildSchemaFromUnitSpecifications(unitAttributesSchema, schemaName, schemaVersionMajor, schemaVersionMinor, schemaNameSpacePrefix, schemaType, 0, String.Empty, 0, 0, unitSpecifications);
            }

        /// <summary>
        /// Builds a supplemental schema from a list of UnitSpecifications.
        /// </summary>
        /// <param name="schemaName">The name of the schema that will be built.</param>
        /// <param name="schemaVersionMajor">The major version of the schema.</param>
        /// <param name="schemaVersionMinor">The minor version of the schema.</param>
        /// <param name="schemaNameSpacePrefix">The schema namespace prefix.</param>
        /// <param name="unitSpecifications">The unit specifications that should comprise the build schema's custom attributes and structs.</param>
        /// <returns>A schema that has structs and custom attributes that match the passed in unit specifications.</returns>
        public static IECSchema BuildSchemaFromUnitSpecifications(string schemaName,
                                                                  int schemaVersionMajor,
                                                                  int schemaVersionMinor,
                                                                  string schemaNameSpacePrefix,
                                                                  int precedence,
                                                                  string domainSchemaName,
                                                                  int domainSchemaMajorVersion,
                                                                  int domainSchemaMinorVersion,
                                                                  List<UnitSpecification> unitSpecifications)
            {
            IECSchema unitAttributesSchema = UnitAttributesSchema;
            return BuildSchemaFromUnitSpecifications(unitAttributesSchema, schemaName, schemaVersionMajor, schemaVersionMinor, schemaNameSpacePrefix, UnitsConstants.SupplementalSchema, precedence, domainSchemaName, domainSchemaMajorVersion, domainSchemaMinorVersion, unitSpecifications);
            }

        /// <summary>
        /// Builds a schema from a list of UnitSpecifications.
        /// </summary>
        /// <param name="schemaName">The name of the schema that will be built.</param>
        /// <param name="schemaVersionMajor">The major version of the schema.</param>
        /// <param name="schemaVersionMinor">The minor version of the schema.</param>
        /// <param name="schemaNameSpacePrefix">The schema namespace prefix.</param>
        /// <param name="schemaType">The type of schema that is to be built.  Can be Standard or Supplemental.
        /// If this value is null then schema w/ NO schema meta-data custom attributes will be returned.</param>
        /// <param name="unitSpecifications">The unit specifications that should comprise the build schema's custom attributes and structs.</param>
        /// <returns>A schema that has structs and custom attributes that match the passed in unit specifications.</returns>
        public static IECSchema BuildSchemaFromUnitSpecifications(string schemaName, int schemaVersionMajor,
                                                                  int schemaVersionMinor,
                                                                  string schemaNameSpacePrefix,
                                                                  string schemaType,
                                                                  int precedence,
                                                                  string domainSchemaName,
                                                                  int domainSchemaMajorVersion,
                                                                  int domainSchemaMinorVersion,
                                                                  List<UnitSpecification> unitSpecifications)
            {
            IECSchema unitAttributesSchema = UnitAttributesSchema;
            return BuildSchemaFromUnitSpecifications(unitAttributesSchema, schemaName, schemaVersionMajor, schemaVersionMinor, schemaNameSpacePrefix, schemaType, precedence, domainSchemaName, domainSchemaMajorVersion, domainSchemaMinorVersion, unitSpecifications);
            }

        /// <summary>
        /// Builds a schema from a list of UnitSpecifications.
        /// </summary>
        /// <param name="unitAttributesSchema">The unit_attributes schema.  It contains all the possible unit specification custom attributes.</param>
        /// <param name="schemaName">The name of the schema that will be built.</param>
        /// <param name="schemaVersionMajor">The major version of the schema.</param>
        /// <param name="schemaVersionMinor">The minor version of the schema.</param>
        /// <param name="schemaNameSpacePrefix">The schema namespace prefix.</param>
        /// <param name="schemaType">The type of schema that is to be built.  Can be Standard or Supplemental.
        /// If this value is null then schema w/ NO schema meta-data custom attributes will be returned.</param>
        /// <param name="unitSpecifications">The unit specifications that should comprise the build schema's custom attributes and structs.</param>
        /// <returns>A schema that has structs and custom attributes that match the passed in unit specifications.</returns>
        public static IECSchema BuildSchemaFromUnitSpecifications(
            IECSchema unitAttributesSchema,
            string schemaName,
            int schemaVersionMajor,
            int schemaVersionMinor,
            string schemaNameSpacePrefix,
            string schemaType,
            int precedence,
            string domainSchemaName,
            int domainSchemaMajorVersion,
            int domainSchemaMinorVersion,
            List<UnitSpecification> unitSpecifications)
            {
            if (null == unitAttributesSchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException ("unitAttributesSchema"));
                }

            if (String.IsNullOrEmpty(schemaName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaName"));
                }

            if (String.IsNullOrEmpty(schemaNameSpacePrefix))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaNameSpacePrefix"));
                }

            if (null == unitSpecifications)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecifications"));
                }

            IECClass unitSpecificationsClass = unitAttributesSchema.GetClass(UnitsConstants.UnitSpecifications);
            IECClass unitSpecificationClass = unitAttributesSchema.GetClass(UnitsConstants.UnitSpecification);

            // Keyed by class name without a prefix. It collects one new class per unitized class,
            // and each class gets one string property per specification.
            Dictionary<String, IECClass> classBasedUnitSpecifications = new Dictionary<String, IECClass>();
            if (null == unitSpecificationClass)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The passed in schema " + unitAttributesSchema.FullName +
                    " does not contain the UnitSpecification class.  Are you sure this schema is the Unit_Attributes schema?"));
                }

            if (null == unitSpecificationsClass)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The passed in schema " + unitAttributesSchema.FullName +
                    " does not contain the UnitSpecifications class (holds an array of UnitSpecifications).  Are you sure this schema is the Unit_Attributes schema?"));
                }

            IECSchema unitSpecificationsSchema = new ECSchema(schemaName, schemaVersionMajor, schemaVersionMinor, schemaNameSpacePrefix);

            // A single schema-level UnitSpecifications instance is always attached, even when no
            // specification is schema-wide, so its array may be empty.
            IECInstance unitSpecifications1 = unitSpecificationsClass.CreateInstance();
            IECArrayValue unitSpecArray = unitSpecifications1[UnitsConstants.UnitSpecificationList] as IECArrayValue;

            BuildCustomAttributesAndClasses(unitSpecifications, unitSpecificationClass, classBasedUnitSpecifications, unitSpecArray);

            foreach (IECClass unitSpecificationClassForUnitedClass in classBasedUnitSpecifications.Values)
                {
                unitSpecificationsSchema.AddClass(unitSpecificationClassForUnitedClass);
                }

            // Returns null unless schemaType is Supplemental, compared without case. Any other
            // value, including null, leaves the schema with no metadata attribute.
            IECInstance schemaMetaData = BuildSchemaTypeCustomAttribute(unitAttributesSchema, schemaType, precedence, domainSchemaName, domainSchemaMajorVersion, domainSchemaMinorVersion);
            if (null != schemaMetaData)
                {
                unitSpecificationsSchema.SetCustomAttribute(schemaMetaData);
                }

            unitSpecificationsSchema.SetCustomAttribute(unitSpecifications1);
            return unitSpecificationsSchema;
            }

        private static IECInstance BuildSchemaTypeCustomAttribute(IECSchema unitAttributesSchema, string schemaType, int precedence, string domainSchemaName, int domainSchemaMajorVersion, int domainSchemaMinorVersion)
            {
            IECInstance metaData = null;
            if (null != schemaType && schemaType.Equals(UnitsConstants.SupplementalSchema, StringComparison.InvariantCultureIgnoreCase))
                {
                metaData = BuildSupplementalSchemaMetaData(domainSchemaName, domainSchemaMajorVersion, domainSchemaMinorVersion, precedence);
                }
            
            return metaData;
            }

        private static IECInstance BuildSupplementalSchemaMetaData(string domainSchemaName, int domainSchemaMajorVersion, int domainSchemaMinorVersion, int precedence)
            {
            SupplementalSchemaMetaData schemaMetaData = new SupplementalSchemaMetaData(domainSchemaName, domainSchemaMajorVersion, domainSchemaMinorVersion, precedence, null, false);
            return schemaMetaData.CreateCustomAttribute();
            }

        private static void AddPropertyToClass(UnitSpecification unitSpecification, IECClass unitSpecClass, IECClass unitizedClass)
            {
            // The property type is always string. Only the unit attribute on the property matters
            // to readers of this schema, not the type.
            IECProperty prop = new ECProperty(unitSpecification.PropertyName, ECObjects.StringType);
            IECValueContainer unitSpecVC = unitSpecClass.CreateInstance();
            BuildCustomAttributeFromUnitSpecification(unitSpecification, ref unitSpecVC);
            prop.SetCustomAttribute(unitSpecVC as IECInstance);

            unitizedClass.Add(prop);
            }

        private static void BuildCustomAttributesAndClasses(List<UnitSpecification> unitSpecifications, IECClass unitSpecClass, Dictionary<String, IECClass> classBasedUnitSpecs, 
            IECArrayValue unitSpecArray)
            {
            // i counts only the schema-wide entries, so the array stays dense while k walks every
            // specification. For example, for specifications [prop, wide, wide], the wide ones go
            // to indexes 0 and 1.
            int i = 0;
            for (int k = 0; k < unitSpecifications.Count; k++)
                {
                UnitSpecification unitSpec = unitSpecifications[k];
                if (String.IsNullOrEmpty(unitSpec.ClassName) && String.IsNullOrEmpty(unitSpec.PropertyName))
                    {
                    IECValueContainer unitSpecVC = (IECValueContainer)unitSpecArray[i];
                    i++;
                    BuildCustomAttributeFromUnitSpecification(unitSpec, ref unitSpecVC);
                    }
                else
                    {
                    BuildClassBasedCustomAttributeFromUnitSpecification(unitSpecClass, classBasedUnitSpecs, unitSpec);
                    }
                }
            }

        private static void BuildClassBasedCustomAttributeFromUnitSpecification(IECClass unitSpecClass, Dictionary<String, IECClass> classBasedUnitSpecs,
                                                                                UnitSpecification unitSpecification)
            {

            if (!String.IsNullOrEmpty(unitSpecification.ClassName))
                {
                // Removes any "prefix:" from the class name, and this changes the caller's object.
                // IndexOf returns -1 when there is no colon, so Substring(0) keeps the whole name.
                unitSpecification.ClassName = unitSpecification.ClassName.Substring(unitSpecification.ClassName.IndexOf(':') + 1);
                }

            IECClass unitizedClass = null;
            // A null ClassName reaches TryGetValue only when PropertyName is set, and a null key
            // makes Dictionary throw ArgumentNullException.
            if (classBasedUnitSpecs.TryGetValue(unitSpecification.ClassName, out unitizedClass))
                {
                // The same class and property twice is a conflict, even when both specifications
                // are identical.
                if (!ECClassHelper.Contains(unitizedClass, unitSpecification.PropertyName))
                    {
                    AddPropertyToClass(unitSpecification, unitSpecClass, unitizedClass);
                    }
                else
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("The UnitSpecification conflicts with a unit specification that has already been added.\n" + unitSpecification.ToString()));
                    }
                }
            else
                {
                unitizedClass = new ECClass(unitSpecification.ClassName);
                AddPropertyToClass(unitSpecification, unitSpecClass, unitizedClass);
                classBasedUnitSpecs.Add(unitizedClass.Name, unitizedClass);
                }
            }


        /// <summary>
        /// Build the custom attribute required for this unit specification
        /// </summary>
        /// <param name="unitSpecification">The unit specification to be converted to an empty custom attribute</param>
        /// <param name="unitSpecCustomAttribute">Optional instance (may be null) of a custom attribute that can be used as the one to add to
        /// Each property's custom attributes.  This allows this method to not have to create a custom attribute repeatedly
        /// for each property.  It is an optimization only for when you know you are going to create multiple instances of
        /// a custom attribute and they aren't dynamic in some property values.</param>
        public static void BuildCustomAttributeFromUnitSpecification(UnitSpecification unitSpecification, ref IECValueContainer unitSpecCustomAttribute)
            {
            if (null == unitSpecification)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecification"));
                }

            // A null container is replaced by a new instance, and the caller sees it through ref.
            // A non-null container is filled in place.
            if (null == unitSpecCustomAttribute)
                {
                IECClass unitSpecCustomAttributeClass = UnitAttributesSchema.GetClass(UnitsConstants.UnitSpecification);
                if (null == unitSpecCustomAttributeClass)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(UnitsConstants.UnitSpecification));
                    }
                unitSpecCustomAttribute = unitSpecCustomAttributeClass.CreateInstance();
                }

            // Null fields are skipped and never cleared, so filling an existing container over old
            // values leaves any stale values that are not overwritten.
            if (null != unitSpecification.DimensionName)
                {
                unitSpecCustomAttribute[UnitsConstants.DimensionName].StringValue = unitSpecification.DimensionName;
                }

            if (null != unitSpecification.KindOfQuantityName)
                {
                unitSpecCustomAttribute[UnitsConstants.KindOfQuantityName].StringValue = unitSpecification.KindOfQuantityName;
                }

            if (null != unitSpecification.Unit)
                {
                unitSpecCustomAttribute[UnitsConstants.UnitName].StringValue = unitSpecification.Unit.Name;
                }

            // Entries are written by index from 0. If the existing array is longer, the tail
            // entries from an earlier value remain.
            if (null != unitSpecification.AllowableUnits && unitSpecification.AllowableUnits.Count > 0)
                {
                IECArrayValue array = unitSpecCustomAttribute[UnitsConstants.AllowableUnits] as IECArrayValue;

                for (int i = 0; i < unitSpecification.AllowableUnits.Count; i++)
                    {
                    array[i].StringValue = unitSpecification.AllowableUnits[i].Name;
                    }
                }
            }
        }
    }
