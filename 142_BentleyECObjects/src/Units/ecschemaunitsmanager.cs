using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.Units.Core;
using Bentley.Units;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Saves to domain schema's ECExtendedData so we dont have to constantly query
    /// </summary>
    public class ECSchemaUnitsManager : UnitsManager
        {
        /// <summary>
        /// Key under which GetManagerForSchema stores the manager in the schema's ExtendedData, so
        /// each schema keeps one manager that is reused.
        /// </summary>
        internal const string ECSCHEMA_UNITS_MANAGER = "ECSchemaUnitsManager";

        private IECSchema m_domainSchema;
        private IECSchema[] m_referencedSchemas;
        
        /// <summary>
        /// Starts null. AddUnitSpecToCache creates it on the first resolved lookup, and
        /// TryGetUnitSpecificationFromCache treats null as an empty cache.
        /// </summary>
        Dictionary<string, UnitSpecification> m_unitSpecificationCache;     // This includes the entire inheritence structure (other unit specs)
        /// <summary>
        /// Holds the finished per class/property spec that GetUnitSpecification builds. A hit here
        /// skips every later resolution step, so entries are never refreshed once added.
        /// </summary>
        Dictionary<string, UnitSpecification> m_fullUnitSpecCache;          // To quick reference previously determined unit specs

        /// <summary>
        /// Filled once in the constructor from the domain schema's UnitSpecifications attribute and
        /// from at most one referenced unit system schema. Lookups after construction only read it.
        /// </summary>
        Dictionary<string, UnitSpecification> m_domainUnitSpecCache;        // This includes just the unit specs in the domain schema

        /// <summary>
        /// Returns the manager already stored on the schema if there is one. Otherwise it creates
        /// one and stores it, so later calls for the same schema share its caches.
        /// </summary>
        public static ECSchemaUnitsManager GetManagerForSchema(IECSchema domainSchema)
            {
            if (null == domainSchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("domainSchema"));
                }

            ECSchemaUnitsManager ecUnitsManager = null;
            // A manager stored here is returned as is, even if the schema's attributes have
            // changed since. Call RemoveManagerForSchema to force a rebuild.
            if (domainSchema.ExtendedData.TryGetValueAs<ECSchemaUnitsManager>(ECSCHEMA_UNITS_MANAGER, out ecUnitsManager))
                {
                return ecUnitsManager;
                }

            ecUnitsManager = new ECSchemaUnitsManager(domainSchema);
            domainSchema.ExtendedDataValueSetter[ECSCHEMA_UNITS_MANAGER] = ecUnitsManager;

            return ecUnitsManager;
            }

        /// <summary>
        /// Drops the stored manager so the next GetManagerForSchema builds fresh caches. A null
        /// schema is ignored rather than rejected.
        /// </summary>
        public static void RemoveManagerForSchema(IECSchema domainSchema)
            {
            if (null == domainSchema)
                return;

            domainSchema.ExtendedData.Remove(ECSCHEMA_UNITS_MANAGER);
            }

        /// <summary>
        /// Get the Unit associated with an IECProperty.  Uses all inheritence as well as the unit cache
        /// </summary>
        /// <param name="ecProperty"></param>
        /// <returns></returns>
        public static Unit GetPropertyUnit(IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            ECSchemaUnitsManager ecUnitsManager = GetManagerForSchema(ecProperty.ClassDefinition.Schema);
            return ecUnitsManager.GetUnit(ecProperty);
            }

        /// <summary>
        /// Uses the manager of the property's own schema. Per-instance overrides are honoured by
        /// the instance GetUnit it calls.
        /// </summary>
        public static Unit GetPropertyValueUnit(IECPropertyValue propertyValue)
            {
            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            ECSchemaUnitsManager ecUnitsManager = GetManagerForSchema(propertyValue.Property.ClassDefinition.Schema);
            return ecUnitsManager.GetUnit(propertyValue);
            }

        /// <summary>
        /// The domain cache is built eagerly here. BuildUnitSpecificationCache also records
        /// m_referencedSchemas, which the schema-routing checks depend on, so it must run before
        /// any lookup.
        /// </summary>
        public ECSchemaUnitsManager(IECSchema domainSchema)
            {
            if (null == domainSchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("domainSchema"));
                }

            m_domainSchema = domainSchema;

            BuildUnitSpecificationCache(domainSchema, ref m_domainUnitSpecCache);
            }

        /// <summary>
        /// Merge callback for a single UnitSpecification custom attribute. With no consolidated
        /// attribute, the supplemental one is taken unchanged. Otherwise both are read, merged by
        /// precedence and rebuilt into a new attribute instance.
        /// </summary>
        public static void MergeUnitSpecificationDelegate(IECCustomAttributeContainer consolidatedCustomAttributeContainer, IECInstance supplementalCustomAttribute, IECInstance consolidatedCustomAttribute, SupplementedSchemaBuilder.SchemaPrecedence supplementalPrecedenceCompairedToConsolidated)
            {
            if (null != consolidatedCustomAttribute)
                {
                UnitSpecification consolidatedUnitSpec = UnitsSchemaReader.GetUnitSpecificationFromValueContainer(consolidatedCustomAttribute);
                UnitSpecification supplementalUnitSpec = UnitsSchemaReader.GetUnitSpecificationFromValueContainer(supplementalCustomAttribute);

                UnitSpecification mergedUnitSpec = MergeUnitSpecificationUsingPrecedence(consolidatedUnitSpec, supplementalUnitSpec, supplementalPrecedenceCompairedToConsolidated);

                IECValueContainer newUnitSpecValueContainer = null;
                UnitsSchemaCreator.BuildCustomAttributeFromUnitSpecification(mergedUnitSpec, ref newUnitSpecValueContainer);

                consolidatedCustomAttributeContainer.SetConsolidatedCustomAttribute(newUnitSpecValueContainer as IECInstance);
                }
            else
                {
                consolidatedCustomAttributeContainer.SetConsolidatedCustomAttribute(supplementalCustomAttribute);
                }
            }

        /// <summary>
        /// Field by field, the first spec passed to MergeUnitSpecification wins wherever it has a
        /// value. Greater puts the supplemental first and Lower puts the consolidated first. For
        /// Equal, DetectConflict throws first if any field is set on both sides with
        /// different values. After that, fields set on both sides are equal, so the argument order
        /// only decides which side fills fields the other lacks.
        /// </summary>
        private static UnitSpecification MergeUnitSpecificationUsingPrecedence(UnitSpecification consolidatedUnitSpec, UnitSpecification supplementalUnitSpec, SupplementedSchemaBuilder.SchemaPrecedence supplementalPrecedenceCompairedToConsolidated)
            {
            UnitSpecification mergedUnitSpec = null;
            if (SupplementedSchemaBuilder.SchemaPrecedence.Greater == supplementalPrecedenceCompairedToConsolidated)
                {
                mergedUnitSpec = MergeUnitSpecification(supplementalUnitSpec, consolidatedUnitSpec, "Any");
                }
            else if (SupplementedSchemaBuilder.SchemaPrecedence.Lower == supplementalPrecedenceCompairedToConsolidated)
                {
                mergedUnitSpec = MergeUnitSpecification(consolidatedUnitSpec, supplementalUnitSpec, "Any");
                }
            else
                {
                DetectConflict(supplementalUnitSpec, consolidatedUnitSpec);
                mergedUnitSpec = MergeUnitSpecification(supplementalUnitSpec, consolidatedUnitSpec, "Any");
                }

            return mergedUnitSpec;
            }

        /// <summary>
        /// Merge callback for the UnitSpecifications list attribute. It only accepts a supplemental
        /// attribute of that class and throws otherwise.
        /// </summary>
        public static void MergeUnitSpecificationsDelegate(IECCustomAttributeContainer consolidatedCustomAttributeContainer, IECInstance supplementalCustomAttribute, IECInstance consolidatedCustomAttribute, SupplementedSchemaBuilder.SchemaPrecedence supplementalPrecedenceCompairedToConsolidated)
            {
            if (UnitsConstants.UnitSpecifications != supplementalCustomAttribute.ClassDefinition.Name)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The supplemental custom attribute passed in is not of the correct type.\nExpected: "
                                           + UnitsConstants.UnitSpecifications + "\nActual:   " + supplementalCustomAttribute.ClassDefinition.Name));
                }

            // Create a blank IECAttribute - we will fill it up with the merged UnitSpecs
            IECInstance newUnitSpecsInstance = supplementalCustomAttribute.ClassDefinition.CreateInstance();
            // The merged specs are written into this array of a new, empty instance, so neither
            // input attribute is modified.
            IECArrayValue unitSpecArray = newUnitSpecsInstance[UnitsConstants.UnitSpecificationList] as IECArrayValue;

            // Build a dictionary out of the supplemental ones
            Dictionary<string, UnitSpecification> supplementalUnitSpecDict = new Dictionary<string, UnitSpecification>();
            // Duplicate keys inside either list throw here (ignoreConflicts is false). A null
            // consolidated attribute gives an empty dictionary, so every supplemental spec passes
            // through unmerged.
            BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(supplementalCustomAttribute, ref supplementalUnitSpecDict, false);

            // Build a dictionary out of the domain schema's ones
            Dictionary<string, UnitSpecification> consolidatedUnitSpecDict = new Dictionary<string, UnitSpecification>();
            BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(consolidatedCustomAttribute, ref consolidatedUnitSpecDict, false);

            // Merge the ones that conflict and add them to a list
            List<UnitSpecification> listOfMergedUnitSpecs = new List<UnitSpecification>();
            // Output order is supplemental keys first (merged or alone), then the leftover
            // consolidated ones. For example, supplemental {A,B} with consolidated {B,C} gives A,
            // merged B, C.
            foreach (string key in supplementalUnitSpecDict.Keys)
                {
                UnitSpecification consolidatedUnitSpec;
                if (consolidatedUnitSpecDict.TryGetValue(key, out consolidatedUnitSpec))
                    {
                    // found conflict - merge them using precedence
                    UnitSpecification mergedUnitSpec = MergeUnitSpecificationUsingPrecedence(consolidatedUnitSpec, 
                                                                                             supplementalUnitSpecDict[key],
                                                                                             supplementalPrecedenceCompairedToConsolidated);
                    // Removing the matched key leaves only consolidated specs without a
                    // supplemental partner for the loop that follows, so none is added twice.
                    consolidatedUnitSpecDict.Remove(key);
                    listOfMergedUnitSpecs.Add(mergedUnitSpec);
                    }
                else
                    {
                    // Add supplemental one - no conflict
                    listOfMergedUnitSpecs.Add(supplementalUnitSpecDict[key]);
                    }
                }

            // Add the consolidated ones that didn't conflict
            foreach (UnitSpecification nonConflictingUnitSpec in consolidatedUnitSpecDict.Values)
                {
                listOfMergedUnitSpecs.Add(nonConflictingUnitSpec);
                }

            // Add these merged ones to the IECAttribute
            for (int index = 0; index < listOfMergedUnitSpecs.Count; index++)
                {
                UnitSpecification unitSpec = listOfMergedUnitSpecs[index];
                IECValueContainer unitSpecValueContainer = (IECValueContainer)unitSpecArray[index];
                UnitsSchemaCreator.BuildCustomAttributeFromUnitSpecification(unitSpec, ref unitSpecValueContainer);
                }

            consolidatedCustomAttributeContainer.SetConsolidatedCustomAttribute(newUnitSpecsInstance);
            }

        public IECSchema DomainSchema
            {
            get { return m_domainSchema; }
            }

        /// <summary>
        /// A null or empty name throws here. The GetUnit(string) overload, by contrast, maps that
        /// case to the default key.
        /// </summary>
        public UnitSpecification GetUnitSpecification(string kindOfQuantityName)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName"));
                }

            // Call functions which will determine if the cache needs updating - no need to keep return values
            GetUnit(kindOfQuantityName);
            GetAllowableUnits(kindOfQuantityName);

            // Get UnitSpecification from cache
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, null, null, kindOfQuantityName);
            // Derives whatever fields can be filled from the ones already set. This mutates the
            // cached instance itself.
            unitSpec.UpdateUsingExistingInformation();

            return unitSpec;
            }

        /// <summary>
        /// Returns a spec that reflects any per-instance unit override. The override is applied to
        /// a duplicate so the shared cached spec is left unchanged.
        /// </summary>
        public UnitSpecification GetUnitSpecification(IECPropertyValue propertyValue)
            {
            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            IECClass ecClass = propertyValue.Property.ClassDefinition;
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.PropertyContainerMissing(propertyValue.Property.Name));
                }


            Unit overridableUnit = null;
            PerInstanceUnitOverrides.TryGetUnitOverride(propertyValue, out overridableUnit);


            // Go down to base property if we need to so we can access this information for referenced schemas
            UnitSpecification unitSpec;
            IECSchema testSchema = null;
            IECProperty testProperty = null;
            // A false result means the property's unit data belongs to another schema's manager,
            // which is then asked instead.
            if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, propertyValue.Property, out testSchema, out testProperty))
                {
                ECSchemaUnitsManager testEcSchemaUnitsManager = GetManagerForSchema(testSchema);
                unitSpec = testEcSchemaUnitsManager.GetUnitSpecification(testProperty);
                }
            else
                {
                // The schema check was just done, so it is skipped (false) on this path.
                unitSpec = GetUnitSpecification(ecClass, propertyValue.Property, false);
                }

            // Callers always receive a non-null spec, even when nothing is known about the
            // property.
            if (null == unitSpec)
                {
                unitSpec = new UnitSpecification();
                }

            if (null != overridableUnit)
                {
                // Duplicate before setting the unit. Writing to unitSpec directly would alter the
                // copy held in m_fullUnitSpecCache for every later caller.
                UnitSpecification altUnitSpec = unitSpec.Duplicate();
                altUnitSpec.Unit = overridableUnit;
                altUnitSpec.UpdateUsingExistingInformation();
                return altUnitSpec;
                }

            return unitSpec;
            }

        public UnitSpecification GetUnitSpecification(IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            return GetUnitSpecification(ecProperty.ClassDefinition, ecProperty, true);
            }

        public UnitSpecification GetUnitSpecification(IECClass ecClass, IECProperty ecProperty)
            {
            return GetUnitSpecification(ecClass, ecProperty, true);
            }

        /// <summary>
        /// Resolution order is: full-spec cache, then unit, kind of quantity and allowable units
        /// (each fills m_unitSpecificationCache), then the combined result is stored in the full
        /// cache. Only the unit lookup honours testClassAndProperty.
        /// </summary>
        private UnitSpecification GetUnitSpecification(IECClass ecClass, IECProperty ecProperty, bool testClassAndProperty)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            UnitSpecification fullUnitSpec = null;
            // The final argument makes a miss return null instead of a fresh spec, which is what
            // triggers the resolution below.
            if ((fullUnitSpec = TryGetUnitSpecificationFromCache(m_fullUnitSpecCache, ecClass, ecProperty, null, true)) == null)
                {
                // Call functions which will determine if the cache needs updating - no need to keep return values
                GetUnit(ecClass, ecProperty, testClassAndProperty);
                GetKindOfQuantity(ecClass, ecProperty, false);
                GetAllowableUnits(ecClass, ecProperty, false);

                // Read back from the cache after the calls above. If none of them found anything,
                // this is a new spec holding just the class and property names, and that spec is
                // still stored in the full cache.
                fullUnitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);
                fullUnitSpec.UpdateUsingExistingInformation();

                AddUnitSpecToCache(ref m_fullUnitSpecCache, fullUnitSpec);
                }

            return fullUnitSpec;
            }

        /// <summary>
        /// Get the unit system from the DomainSchema's IECSchemaUnitSpecification CustomAttribute
        /// 
        /// Mainly Used to IEC Instances and validate that they have the correct attributes.  Different sources may have different unit systems
        /// </summary>
        /// <returns></returns>
        public override UnitSystem GetUnitSystem()
            {
            // NOTE: Different units may have different unit systems - but this is by design.  You can use units from multiple unit systems in
            // the same instance.

            if (null != m_domainSchema.GetCustomAttributes(UnitsConstants.SIUnitSystemCustomAttribute))
                {
                return StandardUnitSystems.Si;
                }
            else if (null != m_domainSchema.GetCustomAttributes(UnitsConstants.USUnitSystemCustomAttribute))
                {
                return StandardUnitSystems.UsCustomary;
                }
            else if (null != m_domainSchema.GetCustomAttributes(UnitsConstants.MixedUnitSystemCustomAttribute))
                {
                return StandardUnitSystems.Both;
                }

            return StandardUnitSystems.None;
            }

        /// <summary>
        /// A resolved unit's own system takes priority. The schema-level system is used only when
        /// no unit is found.
        /// </summary>
        public UnitSystem GetUnitSystem(IECProperty ecProperty)
            {
            Unit unit = GetUnit(ecProperty);
            if (null != unit)
                {
                return unit.UnitSystem;
                }

            return GetUnitSystem();
            }

        public UnitSystem GetUnitSystem(IECClass ecClass, IECProperty ecProperty)
            {
            Unit unit = GetUnit(ecClass, ecProperty);
            if (null != unit)
                {
                return unit.UnitSystem;
                }

            return GetUnitSystem();
            }

        public UnitSystem GetUnitSystem(IECPropertyValue propertyValue)
            {
            Unit unit = GetUnit(propertyValue);
            if (null != unit)
                {
                return unit.UnitSystem;
                }

            return GetUnitSystem();
            }

        public UnitSystem GetUnitSystem(IECInstance ecInstance, IECPropertyValue propertyValue)
            {
            Unit unit = GetUnit(ecInstance, propertyValue);
            if (null != unit)
                {
                return unit.UnitSystem;
                }

            return GetUnitSystem();
            }

        public override UnitSystem GetUnitSystem(string kindOfQuantityName)
            {
            Unit unit = this.GetUnit(kindOfQuantityName);
            if (null != unit)
                {
                return unit.UnitSystem;
                }

            return GetUnitSystem();
            }

        /// <summary>
        /// Get the unit associated with an IECPropertyValue (IECInstance has all information to get unit)
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public Unit GetUnit(IECPropertyValue propertyValue)
            {
            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            IECClass ecClass = propertyValue.Property.ClassDefinition;
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.PropertyContainerMissing(propertyValue.Property.Name));
                }

            Unit overridableUnit = null;
            PerInstanceUnitOverrides.TryGetUnitOverride(propertyValue, out overridableUnit);
            if (null != overridableUnit)
                {
                return overridableUnit;
                }

            // Go down to base property if we need to so we can access this information for referenced schemas
            IECSchema correctSchema = null;
            IECProperty correctProperty = null;
            if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, propertyValue.Property, out correctSchema, out correctProperty))
                {
                ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                return correctEcSchemaUnitsManager.GetUnit(correctProperty);
                }

            // should be in cache now
            return GetUnit(ecClass, propertyValue.Property);
            }

        /// <summary>
        /// Get the unit associated with an IECPropertyValue (IECInstance has all information to get unit)
        /// 
        /// NOTE: This function is slightly more efficient since we already have the IECInstance - no need to 'find' it by searching upwards
        /// </summary>
        /// <param name="ecInstance"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public Unit GetUnit(IECInstance ecInstance, IECPropertyValue propertyValue)
            {
            if (null == ecInstance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecInstance"));
                }

            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            // since IECInstance has all information to determine unit we can override the property value 
            // even if it is not from this schema.
            if (!(propertyValue.Container is IECInstance))
                {
                return GetUnit(propertyValue);
                }

            Unit overridableUnit = null;
            PerInstanceUnitOverrides.TryGetUnitOverride(ecInstance, propertyValue.Property.Name, out overridableUnit);
            if (null != overridableUnit)
                {
                return overridableUnit;
                }

            // Go down to base property if we need to so we can access this information for referenced schemas
            IECSchema correctSchema = null;
            IECProperty correctProperty = null;
            if (!AssertClassAndPropertyComesFromCorrectSchema(ecInstance.ClassDefinition, propertyValue.Property, out correctSchema, out correctProperty))
                {
                ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                return correctEcSchemaUnitsManager.GetUnit(correctProperty);
                }

            // should be in cache now
            return GetUnit(ecInstance.ClassDefinition, propertyValue.Property, false);
            }

        public Unit GetUnit(IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            return this.GetUnit(ecProperty.ClassDefinition, ecProperty, true);
            }

        public Unit GetUnit(IECClass ecClass, IECProperty ecProperty)
            {
            return GetUnit(ecClass, ecProperty, true);
            }

        /// <summary>
        /// Lookup order: the resolved-spec cache, then the property's own UnitSpecification
        /// attribute, then the domain schema cache. A unit found in either of the last two is
        /// cached. A miss is not cached, so it is repeated on every call.
        /// </summary>
        private Unit GetUnit(IECClass ecClass, IECProperty ecProperty, bool testClassAndProperty)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            // If we are doing lookup on actual IECProperty,IECClass then we have to assert that it is coming from the correct schema/class
            // If we are doing lookup on a IECPropertyValue then we know we are going to get it from the instance directly so dont have to worry about it
            if (testClassAndProperty)
                {
                IECSchema correctSchema = null;
                IECProperty correctProperty = null;
                // A false result hands the whole lookup to the manager of the schema that owns the
                // property (or its base property).
                if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, ecProperty, out correctSchema, out correctProperty))
                    {
                    ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                    return correctEcSchemaUnitsManager.GetUnit(correctProperty);
                    }
                }
            
            // Look at the 2 dictionaries to see if we already have the Unit in cache
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);
            // TryGetUnitSpecificationFromCache never returns null with its default flag, so
            // dereferencing the result is valid here.
            if (unitSpec.Unit != null)
                {
                return unitSpec.Unit;
                }

            // Update out unit spec using the property if we can
            UpdateUnitSpecificationUsingProperty(ecClass, ecProperty, ref unitSpec);

            // Found in Property?
            if (unitSpec.Unit != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.Unit;
                }

            // Find a unit in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "Unit");

            // Found in cache?
            if (unitSpec.Unit != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.Unit;
                }

            return null;
            }

        /// <summary>
        /// An empty or null name falls back to the schema's default specification key, so it still
        /// returns any default unit.
        /// </summary>
        public override Unit GetUnit(string kindOfQuantityName)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName))
                {
                kindOfQuantityName = UnitsConstants.DefaultUnitSpecificationKey;
                }

            // Look at the 2 dictionaries to see if we already have the Unit in cache
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, null, null, kindOfQuantityName);
            if (unitSpec.Unit != null)
                {
                return unitSpec.Unit;
                }

            // Find a unit in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "Unit");

            // Found in cache?
            if (unitSpec.Unit != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.Unit;
                }

            return null;
            }

        public KindOfQuantity GetKindOfQuantity(IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            return this.GetKindOfQuantity(ecProperty.ClassDefinition, ecProperty, true);
            }

        public KindOfQuantity GetKindOfQuantity(IECClass ecClass, IECProperty ecProperty)
            {
            return GetKindOfQuantity(ecClass, ecProperty, true);
            }

        /// <summary>
        /// Follows the same order as the unit lookup: cache, property attribute, domain schema
        /// cache. The found kind of quantity is cached with the spec.
        /// </summary>
        private KindOfQuantity GetKindOfQuantity(IECClass ecClass, IECProperty ecProperty, bool testClassAndProperty)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            if (testClassAndProperty)
                {
                IECSchema correctSchema = null;
                IECProperty correctProperty = null;
                if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, ecProperty, out correctSchema, out correctProperty))
                    {
                    ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                    return correctEcSchemaUnitsManager.GetKindOfQuantity(correctProperty);
                    }
                }

            // Look at the 2 dictionaries to see if we already have the Unit in cache
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);
            if (unitSpec.KindOfQuantity != null)
                {
                return unitSpec.KindOfQuantity;
                }

            // Update out unit spec using the property if we can
            UpdateUnitSpecificationUsingProperty(ecClass, ecProperty, ref unitSpec);

            // Found in Property?
            if (unitSpec.KindOfQuantity != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.KindOfQuantity;
                }

            // Find a kindOfQuantity in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "KindOfQuantity");
            if (unitSpec.KindOfQuantity != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.KindOfQuantity;
                }

            return null;
            }

        public KindOfQuantity GetKindOfQuantity(IECPropertyValue ecPropertyValue)
            {
            if (null == ecPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecPropertyValue"));
                }

            // Routed through the public overload, so the owning-schema check runs. Per-instance
            // overrides are not considered for kind of quantity.
            return this.GetKindOfQuantity(ecPropertyValue.Property.ClassDefinition, ecPropertyValue.Property);
            }

        public KindOfQuantity GetKindOfQuantity(IECInstance ecInstance, IECPropertyValue ecPropertyValue)
            {
            if (null == ecInstance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecInstance"));
                }
            if (null == ecPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecPropertyValue"));
                }

            return this.GetKindOfQuantity(ecInstance.ClassDefinition, ecPropertyValue.Property);
            }

        public KindOfQuantity GetBaseKindOfQuantity(IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            return this.GetBaseKindOfQuantity(ecProperty.ClassDefinition, ecProperty);
            }

        /// <summary>
        /// Returns the quantity itself if it is a base. Otherwise it returns its
        /// BaseKindOfQuantity, or null when no kind of quantity is found.
        /// </summary>
        public KindOfQuantity GetBaseKindOfQuantity(IECClass ecClass, IECProperty ecProperty)
            {
            KindOfQuantity kindOfQuantity = this.GetKindOfQuantity(ecClass, ecProperty);
            if (null != kindOfQuantity)
                {
                if (kindOfQuantity.IsBaseKindOfQuantity)
                    {
                    return kindOfQuantity;
                    }
                else
                    {
                    return kindOfQuantity.BaseKindOfQuantity;
                    }
                }

            return null;
            }

        public KindOfQuantity GetBaseKindOfQuantity(IECPropertyValue ecPropertyValue)
            {
            if (null == ecPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecPropertyValue"));
                }

            IECClass ecClass = ecPropertyValue.Property.ClassDefinition;
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.PropertyContainerMissing(ecPropertyValue.Property.Name));
                }

            return this.GetBaseKindOfQuantity(ecClass, ecPropertyValue.Property);
            }


        /// <summary>
        /// ecProperty is dereferenced before the null check in the other overload, so a null here
        /// surfaces as a NullReferenceException.
        /// </summary>
        public Dimension GetDimension(IECProperty ecProperty)
            {
            return this.GetDimension(ecProperty.ClassDefinition, ecProperty);
            }

        /// <summary>
        /// After the explicit dimension lookups, it falls back to the unit's dimension and then to
        /// the kind of quantity's dimension. Those fallbacks are not cached.
        /// </summary>
        public Dimension GetDimension(IECClass ecClass, IECProperty ecProperty)
            {
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            IECSchema correctSchema = null;
            IECProperty correctProperty = null;
            if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, ecProperty, out correctSchema, out correctProperty))
                {
                ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                return correctEcSchemaUnitsManager.GetDimension(correctProperty);
                }

            // Look at the 2 dictionaries to see if we already have the Unit in cache
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);

            // Check For Dimension first
            if (unitSpec.Dimension != null)
                {
                return unitSpec.Dimension;
                }

            // Update out unit spec using the property if we can
            UpdateUnitSpecificationUsingProperty(ecClass, ecProperty, ref unitSpec);

            // Found in Property?
            if (unitSpec.Dimension != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.Dimension;
                }

            // Find a dimension in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "Dimension");
            if (unitSpec.Dimension != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.Dimension;
                }

            // Check to see if we have a unit - which is also a dimension
            if (unitSpec.Unit != null)
                {
                return unitSpec.Unit.Dimension;
                }

            // Check for kind of quantity - determine the dimension from it
            if (unitSpec.KindOfQuantity != null)
                {
                return unitSpec.KindOfQuantity.Dimension;
                }

            return null;
            }

        public Dimension GetDimension(IECPropertyValue ecPropertyValue)
            {
            if (null == ecPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecPropertyValue"));
                }

            return this.GetDimension(ecPropertyValue.Property.ClassDefinition, ecPropertyValue.Property);
            }

        public Dimension GetDimension(IECInstance ecInstance, IECPropertyValue ecPropertyValue)
            {
            if (null == ecInstance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecInstance"));
                }
            if (null == ecPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecPropertyValue"));
                }

            return GetDimension(ecInstance.ClassDefinition, ecPropertyValue.Property);
            }

        /// <summary>
        /// For a kind of quantity with no explicit list, this falls back to all units of its
        /// dimension, or of its unit's dimension. Only an explicit list gets cached.
        /// </summary>
        public override List<Unit> GetAllowableUnits(string kindOfQuantityName)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName))
                {
                kindOfQuantityName = UnitsConstants.DefaultUnitSpecificationKey;
                }

            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, null, null, kindOfQuantityName);
            if (unitSpec.AllowableUnits != null)
                {
                return unitSpec.AllowableUnits;
                }

            // Find a unit in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "AllowableUnits");

            // Found in cache?
            if (unitSpec.AllowableUnits != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.AllowableUnits;
                }

            // Check to see Dimension
            if (unitSpec.Dimension != null)
                {
                return new List<Unit> (unitSpec.Dimension.Units);
                }

            // Check to see if we have a unit - which is also a dimension
            if (unitSpec.Unit != null)
                {
                return new List<Unit> (unitSpec.Unit.Dimension.Units);
                }

            return null;
            }

        public List<Unit> GetAllowableUnits(IECPropertyValue propertyValue)
            {
            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            // true forces the owning-schema check even for a property value. Any per-instance unit
            // override does not change the allowable list.
            return GetAllowableUnits(propertyValue.Property.ClassDefinition, propertyValue.Property, true);
            }

        public List<Unit> GetAllowableUnits(IECInstance ecInstance, IECPropertyValue propertyValue)
            {
            if (null == ecInstance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecInstance"));
                }

            if (null == propertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
                }

            return GetAllowableUnits(ecInstance.ClassDefinition, propertyValue.Property, true);
            }

        public List<Unit> GetAllowableUnits(IECProperty ecProperty)
            {
            return this.GetAllowableUnits(ecProperty.ClassDefinition, ecProperty, true);
            }

        public List<Unit> GetAllowableUnits(IECClass ecClass, IECProperty ecProperty)
            {
            return GetAllowableUnits(ecClass, ecProperty, true);
            }

        /// <summary>
        /// Fallback order: explicit list from the cache, then the property attribute, then the
        /// domain schema cache, then every unit of the dimension, and finally every unit of the
        /// unit's dimension.
        /// </summary>
        private List<Unit> GetAllowableUnits(IECClass ecClass, IECProperty ecProperty, bool testClassAndProperty)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }
            if (null == ecProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
                }

            // If we are doing lookup on actual IECProperty,IECClass then we have to assert that it is coming from the correct schema/class
            // If we are doing lookup on a IECPropertyValue then we know we are going to get it from the instance directly so dont have to worry about it
            if (testClassAndProperty)
                {
                IECSchema correctSchema = null;
                IECProperty correctProperty = null;
                if (!AssertClassAndPropertyComesFromCorrectSchema(ecClass, ecProperty, out correctSchema, out correctProperty))
                    {
                    ECSchemaUnitsManager correctEcSchemaUnitsManager = GetManagerForSchema(correctSchema);
                    return correctEcSchemaUnitsManager.GetAllowableUnits(correctProperty);
                    }
                }

            // Check the unit spec for allowable units right here first, no need to go any further if we already have them
            UnitSpecification unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);
            if (unitSpec.AllowableUnits != null)
                {
                return unitSpec.AllowableUnits;
                }

            // Update out unit spec using the property if we can
            UpdateUnitSpecificationUsingProperty(ecClass, ecProperty, ref unitSpec);

            // Found in Property?
            if (unitSpec.AllowableUnits != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.AllowableUnits;
                }
            
            // Find a unit in the schema cache - doesnt check inheritence
            // NOTE: No matter what schema we are passed in we will only search the domain schema
            UpdateUnitSpecificationUsingSchemaCache(m_domainUnitSpecCache, ref unitSpec, "AllowableUnits");

            // Found in cache?
            if (unitSpec.AllowableUnits != null)
                {
                // Add to cache for quick lookups
                AddUnitSpecToCache(ref m_unitSpecificationCache, unitSpec);

                return unitSpec.AllowableUnits;
                }

            // Check to see Dimension
            if (unitSpec.Dimension != null)
                {
                return new List<Unit> (unitSpec.Dimension.Units);
                }

            // Check to see if we have a unit - which is also a dimension
            if (unitSpec.Unit != null)
                {
                return new List<Unit> (unitSpec.Unit.Dimension.Units);
                }

            return null;
            }

        #region Helper Functions

        /// <summary>
        /// Returns true when this manager should answer for the property. It returns false with
        /// correctSchema/correctProperty set when another manager should answer. It throws when the
        /// property's schema is neither the domain schema nor one it references.
        /// </summary>
        private bool AssertClassAndPropertyComesFromCorrectSchema(IECClass ecClass, IECProperty ecProperty, out IECSchema correctSchema, out IECProperty correctProperty)
            {
            // Out value should always be our current schema
            correctSchema = m_domainSchema;
            // Defaults are set first so the out parameters are always assigned, even on the paths
            // that return true.
            correctProperty = ecProperty;

            IECClass propertyContainerClass = ecProperty.ClassDefinition;
            if (null == propertyContainerClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.PropertyContainerMissing(ecProperty.Name));
                }
            IECSchema propertyContainerSchema = propertyContainerClass.Schema;

            if (ECSchemaHelper.AreEqual(propertyContainerSchema, m_domainSchema))
                {
                // A property in the domain schema that inherits from a base property in a
                // referenced schema, without its own UnitSpecification attribute, takes its units
                // from the base property's schema.
                if (UnitSpecificationMayBeAppliedToBasePropertyInReferencedSchema(ecProperty))
                    {
                    // Set the base properties schema and class as the out vaues
                    correctProperty = ecProperty.BaseProperty;
                    correctSchema = correctProperty.ClassDefinition.Schema;

                    return false;
                    }
                else         // supplemental ecSchema
                    {
                    // Check to make sure that the property (which will hold the unitSpec attribute) is indeed from the same supplemental schema as this manager
                    if (m_domainSchema.IsSupplemented && !m_domainSchema.SupplementalInformation.HasSameSupplementalSchemasForPurpose(propertyContainerSchema, SupplementalSchemaMetaData.StandardPurpose.Units))
                        {
                        // If there are no 'standard' information in the supplemented schema - we will get the exception below
                        throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFromSameSupplementedSchema(propertyContainerClass.Name, m_domainSchema.FullName));
                        }

                    return true;
                    }
                }

            // if this manager was passed a class from a referenced schema
            if (SchemaIsReferencedInDomainSchema(propertyContainerSchema))
                {
                // Set the proper schema as the output parameter
                correctSchema = propertyContainerSchema;

                return false;
                }

            throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFromSameSupplementedSchema(propertyContainerClass.Name, m_domainSchema.FullName));
            }

        /// <summary>
        /// True only if the property has a base property, carries no UnitSpecification attribute of
        /// its own, and the base lives in a schema other than the domain schema.
        /// </summary>
        private bool UnitSpecificationMayBeAppliedToBasePropertyInReferencedSchema(IECProperty property)
            {
            // Accept a UnitSpecification bestowal from base just if the decorating property is not in a supplemental schema but still in a referenced schema
            // IE - if the base property is in one of our referenced schemas and has no Unit Specification Bestowal, and we extend the property
            // w/o applying a unit spec custom attribute then we should use the base's unit spec information.
            if (property.BaseProperty == null)
                {
                return false;
                }

            IList<IECInstance> ecAttributes = property.GetCustomAttributeList();

            // if the property carries its own UnitSpecification custom attribute - that one applies, not the base's
            if (null != ecAttributes && ecAttributes.Count > 0)
                {
                foreach (IECInstance instance in ecAttributes)
                    {
                    // found the unit spec custom attribute - stop
                    if (UnitsConstants.UnitSpecification == instance.ClassDefinition.Name)
                        {
                        return false;
                        }
                    }
                }

            // I would say they are considered the same schema
            if (ECSchemaHelper.AreEqual(property.BaseProperty.ClassDefinition.Schema, m_domainSchema))
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Matched by FullName, so a different object that represents the same schema still counts.
        /// A null schema or no referenced schemas gives false.
        /// </summary>
        private bool SchemaIsReferencedInDomainSchema(IECSchema possibleReferencedSchema)
            {
            if (null == possibleReferencedSchema)
                {
                return false;
                }

            if (m_referencedSchemas != null && m_referencedSchemas.Length > 0)
                {
                foreach (IECSchema referencedSchema in m_referencedSchemas)
                    {
                    if (referencedSchema.FullName == possibleReferencedSchema.FullName)
                        {
                        return true;
                        }
                    }
                    }
                    
            return false;
                }

        private void UpdateUnitSpecificationWithKindOfQuantityOrDimension(IECClass ecClass, IECProperty ecProperty, ref UnitSpecification unitSpec)
            {
            KindOfQuantity kindOfQ = GetKindOfQuantity(ecClass, ecProperty);

            // If we couldnt get a KOQ explicitly
            if (null == kindOfQ && null == unitSpec.DimensionName)
                {
                GetDimension(ecClass, ecProperty);
                }

            // Grab the info that was updated in the cache
            unitSpec = TryGetUnitSpecificationFromCache(m_unitSpecificationCache, ecClass, ecProperty, null);
            }

        /// <summary>
        /// Stops at the first key whose cached spec has the requested field. It copies only that
        /// field (plus names) into unitSpec, and only where unitSpec is still empty.
        /// </summary>
        private void UpdateUnitSpecificationUsingSchemaCache(Dictionary<string, UnitSpecification> unitSpecCache, ref UnitSpecification unitSpec, string lookingFor)
            {
            // First get a list of unit specification keys that we are allowed to search for (most specialized ones first)
            List<string> possibleUnitSpecKeys = unitSpec.BuildPossibleUnitSpecificationKeys();

            // For each key, test it against our cache and see if the UnitSpecification contains a Unit
            UnitSpecification cachedUnitSpec = null;
            foreach (string unitSpecKey in possibleUnitSpecKeys)
                {
                // Found a Unit Assigned to this key?
                if (unitSpecCache.TryGetValue(unitSpecKey, out cachedUnitSpec))
                    {
                    if (UnitSpecificationHasWhatWeAreLookingFor(cachedUnitSpec, lookingFor))
                        {
                        UpdateUnitSpecification(cachedUnitSpec, ref unitSpec, lookingFor);
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// "Dimension" and "KindOfQuantity" test the name fields, not the resolved objects. "Any"
        /// matches every spec. Any other string matches nothing.
        /// </summary>
        private bool UnitSpecificationHasWhatWeAreLookingFor(UnitSpecification unitSpec, string lookingFor)
            {
            if ("Unit" == lookingFor)
                {
                if (null != unitSpec.Unit)
                    {
                    return true;
                    }
                }
            else if ("AllowableUnits" == lookingFor)
                {
                if (null != unitSpec.AllowableUnits)
                    {
                    return true;
                    }
                }
            else if ("Dimension" == lookingFor)
                {
                if (null != unitSpec.DimensionName)
                    {
                    return true;
                    }
                }
            else if ("KindOfQuantity" == lookingFor)
                {
                if (null != unitSpec.KindOfQuantityName)
                    {
                    return true;
                    }
                }
            else if ("Any" == lookingFor)
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// For each selected field the higher spec wins if it has a value. For kind of quantity and
        /// dimension, the resolved object is preferred over the name before falling back to the
        /// lower spec. Fields set in neither spec stay null.
        /// </summary>
        private static UnitSpecification MergeUnitSpecification(UnitSpecification higherPrecedenceUnitSpec, UnitSpecification lowerPrecedenceUnitSpec, string propertyToMerge)
            {
            UnitSpecification mergedSpec = new UnitSpecification();
            if (null != higherPrecedenceUnitSpec.ClassName)
                {
                mergedSpec.ClassName = higherPrecedenceUnitSpec.ClassName;
                }
            else if (null != lowerPrecedenceUnitSpec.ClassName)
                {
                mergedSpec.ClassName = lowerPrecedenceUnitSpec.ClassName;
                }

            if(null != higherPrecedenceUnitSpec.PropertyName)
                {
                mergedSpec.PropertyName = higherPrecedenceUnitSpec.PropertyName;
                }
            else if(null != lowerPrecedenceUnitSpec.PropertyName)
                {
                mergedSpec.PropertyName = lowerPrecedenceUnitSpec.PropertyName;
                }

            if (IsThePropertyToUpdate(propertyToMerge, "KindOfQuantity"))
                {
                if (null != higherPrecedenceUnitSpec.KindOfQuantity)
                    {
                    mergedSpec.KindOfQuantity = higherPrecedenceUnitSpec.KindOfQuantity;
                    }
                else if (null != higherPrecedenceUnitSpec.KindOfQuantityName)
                    {
                    mergedSpec.KindOfQuantityName = higherPrecedenceUnitSpec.KindOfQuantityName;
                    }
                else if (null != lowerPrecedenceUnitSpec.KindOfQuantity)
                    {
                    mergedSpec.KindOfQuantity = lowerPrecedenceUnitSpec.KindOfQuantity;
                    }
                else if (null != lowerPrecedenceUnitSpec.KindOfQuantityName)
                    {
                    mergedSpec.KindOfQuantityName = lowerPrecedenceUnitSpec.KindOfQuantityName;
                    }
                }

            if (IsThePropertyToUpdate(propertyToMerge, "Dimension"))
                {
                if (null != higherPrecedenceUnitSpec.Dimension)
                    {
                    mergedSpec.Dimension = higherPrecedenceUnitSpec.Dimension;
                    }
                else if (null != higherPrecedenceUnitSpec.DimensionName)
                    {
                    mergedSpec.DimensionName = higherPrecedenceUnitSpec.DimensionName;
                    }
                else if (null != lowerPrecedenceUnitSpec.Dimension)
                    {
                    mergedSpec.Dimension = lowerPrecedenceUnitSpec.Dimension;
                    }
                else if (null != lowerPrecedenceUnitSpec.DimensionName)
                    {
                    mergedSpec.DimensionName = lowerPrecedenceUnitSpec.DimensionName;
                    }
                }

            if (IsThePropertyToUpdate(propertyToMerge, "Unit"))
                {
                if (null != higherPrecedenceUnitSpec.Unit)
                    {
                    mergedSpec.Unit = higherPrecedenceUnitSpec.Unit;
                    }
                else if (null != lowerPrecedenceUnitSpec.Unit)
                    {
                    mergedSpec.Unit = lowerPrecedenceUnitSpec.Unit;
                    }
                }

            if (IsThePropertyToUpdate(propertyToMerge, "AllowableUnits"))
                {
                if (null != higherPrecedenceUnitSpec.AllowableUnits)
                    {
                    mergedSpec.AllowableUnits = higherPrecedenceUnitSpec.AllowableUnits;
                    }
                else if (null != lowerPrecedenceUnitSpec.AllowableUnits)
                    {
                    mergedSpec.AllowableUnits = lowerPrecedenceUnitSpec.AllowableUnits;
                    }
                }

            return mergedSpec;
            }

        /// <summary>
        /// Throws on the first field set in both specs with differing values. A field null on
        /// either side never conflicts.
        /// </summary>
        private static void DetectConflict(UnitSpecification unitSpecA, UnitSpecification unitSpecB)
            {
            if (null != unitSpecA.ClassName && null != unitSpecB.ClassName && unitSpecA.ClassName != unitSpecB.ClassName)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("ClassName", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.PropertyName && null != unitSpecB.PropertyName && unitSpecA.PropertyName != unitSpecB.PropertyName)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("PropertyName", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.KindOfQuantity && null != unitSpecB.KindOfQuantity && unitSpecA.KindOfQuantity != unitSpecB.KindOfQuantity)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("KindOfQuantity", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.KindOfQuantityName && null != unitSpecB.KindOfQuantityName && unitSpecA.KindOfQuantityName != unitSpecB.KindOfQuantityName)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("KindOfQuantityName", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.Dimension && null != unitSpecB.Dimension && unitSpecA.Dimension != unitSpecB.Dimension)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("Dimension", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.DimensionName && null != unitSpecB.DimensionName && unitSpecA.DimensionName != unitSpecB.DimensionName)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("DimensionName", unitSpecA, unitSpecB)));
                }
            if (null != unitSpecA.Unit && null != unitSpecB.Unit && unitSpecA.Unit != unitSpecB.Unit)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("Unit", unitSpecA, unitSpecB)));
                }
            // Lists are compared without regard to order, e.g. [m, ft] matches [ft, m].
            if (null != unitSpecA.AllowableUnits && null != unitSpecB.AllowableUnits && UnitListsDontMatch(unitSpecA.AllowableUnits, unitSpecB.AllowableUnits))
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException(BuildUnresolvableConflictErrorMessage("AllowableUnits", unitSpecA, unitSpecB)));
                }
            }

        /// <summary>
        /// Requires equal counts and every unit of listA to be present in listB. Duplicates are not
        /// counted, so [m, m, ft] and [m, ft, ft] compare as matching.
        /// </summary>
        private static bool UnitListsDontMatch(List<Unit> listA, List<Unit> listB)
            {
            if (null == listA && null == listB)
                {
                return false;
                }
            else if ((null != listA && null == listB) || (null == listA && null != listB))
                {
                return true;
                }

            if (listA.Count != listB.Count)
                {
                return true;
                }

            foreach (Unit unit in listA)
                {
                if (UnitNotFoundInList(unit, listB))
                    {
                    return true;
                    }
                }

            return false;
            }

        private static bool UnitNotFoundInList(Unit unitToFind, List<Unit> listToSearch)
            {
            bool notFound = true;
            foreach (Unit unit in listToSearch)
                {
                // Not using Equals because Lists are Unit based and there is an operator== override for Unit class
                if (unit == unitToFind)
                    {
                    notFound = false;
                    break;
                    }
                }

            return notFound;
            }

        private static string BuildUnresolvableConflictErrorMessage(string conflictingElement, UnitSpecification unitSpecA, UnitSpecification unitSpecB)
            {
            return String.Format("Two UnitSpecifications have an unresolvable conflict in element: {0}.  \n{1}\n{2}", conflictingElement, unitSpecA.ToString(), unitSpecB.ToString());
            }

        /// <summary>
        /// Fills only fields that are still null in unitSpecToUpdate, so existing values always
        /// win. For kind of quantity and dimension, the resolved object is copied in preference to
        /// its name.
        /// </summary>
        private void UpdateUnitSpecification(UnitSpecification inputUnitSpec, ref UnitSpecification unitSpecToUpdate, string propertyToUpdate)
            {
            if (null != inputUnitSpec.ClassName && null == unitSpecToUpdate.ClassName)
                {
                unitSpecToUpdate.ClassName = inputUnitSpec.ClassName;
                }
            if (null != inputUnitSpec.PropertyName && null == unitSpecToUpdate.PropertyName)
                {
                unitSpecToUpdate.PropertyName = inputUnitSpec.PropertyName;
                }

            if (null != inputUnitSpec.KindOfQuantity && null == unitSpecToUpdate.KindOfQuantity && IsThePropertyToUpdate(propertyToUpdate, "KindOfQuantity"))
                {
                unitSpecToUpdate.KindOfQuantity = inputUnitSpec.KindOfQuantity;
                }
            else if (null != inputUnitSpec.KindOfQuantityName && null == unitSpecToUpdate.KindOfQuantityName && IsThePropertyToUpdate(propertyToUpdate, "KindOfQuantity"))
                {
                unitSpecToUpdate.KindOfQuantityName = inputUnitSpec.KindOfQuantityName;
                }

            if (null != inputUnitSpec.Dimension && null == unitSpecToUpdate.Dimension && IsThePropertyToUpdate(propertyToUpdate, "Dimension"))
                {
                unitSpecToUpdate.Dimension = inputUnitSpec.Dimension;
                }
            else if (null != inputUnitSpec.DimensionName && null == unitSpecToUpdate.DimensionName && IsThePropertyToUpdate(propertyToUpdate, "Dimension"))
                {
                unitSpecToUpdate.DimensionName = inputUnitSpec.DimensionName;
                }

            if (null != inputUnitSpec.Unit && null == unitSpecToUpdate.Unit && IsThePropertyToUpdate(propertyToUpdate, "Unit"))
                {
                unitSpecToUpdate.Unit = inputUnitSpec.Unit;
                }
            if (null != inputUnitSpec.AllowableUnits && null == unitSpecToUpdate.AllowableUnits && IsThePropertyToUpdate(propertyToUpdate, "AllowableUnits"))
                {
                unitSpecToUpdate.AllowableUnits = inputUnitSpec.AllowableUnits;
                }

            // Recomputes derived fields from what was just copied, e.g. resolving a name that was
            // filled in.
            unitSpecToUpdate.UpdateUsingExistingInformation();
            }

        private static bool IsThePropertyToUpdate(string propertyToUpdate, string currentProperty)
            {
            if ((propertyToUpdate == currentProperty) || (propertyToUpdate == "Any"))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Reads a UnitSpecifications list attribute and copies the requested field from the most
        /// specific matching entry. A null attribute leaves unitSpec unchanged, and duplicate keys
        /// throw.
        /// </summary>
        private void UpdateUnitSpecificationUsingCustomAttribute(IECInstance unitSpecCustomAttribute, ref UnitSpecification unitSpec, string lookingFor)
            {
            if (null == unitSpecCustomAttribute)
                {
                return;
                }

            // Organize the attribute by dictionary so we dont have to keep constantly looping over the attributes array
            Dictionary<string, UnitSpecification> unitSpecDictionary = new Dictionary<string, UnitSpecification>();
            BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(unitSpecCustomAttribute, ref unitSpecDictionary, false);

            // All the possible keys that could allow us to determine a Unit
            List<string> possibleUnitSpecKeys = unitSpec.BuildPossibleUnitSpecificationKeys();

            // For each key, test it against our unitSpecAttribute and see if the UnitSpecification contains a Unit
            UnitSpecification tempUnitSpec = null;
            foreach (string unitSpecKey in possibleUnitSpecKeys)
                {
                if (unitSpecDictionary.TryGetValue(unitSpecKey, out tempUnitSpec))
                    {
                    if (UnitSpecificationHasWhatWeAreLookingFor(tempUnitSpec, lookingFor))
                        {
                        UpdateUnitSpecification(tempUnitSpec, ref unitSpec, lookingFor);
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Reads the property's own UnitSpecification attribute, if any. Values already in unitSpec
        /// are kept. Class and property names default to those of ecClass and ecProperty when
        /// neither source supplies them.
        /// </summary>
        private void UpdateUnitSpecificationUsingProperty(IECClass ecClass, IECProperty ecProperty, ref UnitSpecification unitSpec)
            {
            // First look at any custom attribute
            UnitSpecification attributeUnitSpec;
            IECValueContainer unitSpecCustomAttributeContainer = ecProperty.GetCustomAttributes(UnitsConstants.UnitSpecification);
            if (null != unitSpecCustomAttributeContainer)
                {
                // Build a UnitSpecification from it
                attributeUnitSpec = UnitsSchemaReader.GetUnitSpecificationFromValueContainer(unitSpecCustomAttributeContainer);
                }
            else
                {
                attributeUnitSpec = new UnitSpecification();
                }

            // Now just check the simple properties
            if (unitSpec.ClassName == null)
                {
                if (attributeUnitSpec.ClassName == null)
                    {
                    unitSpec.ClassName = ecClass.Name;
                    }
                else
                    {
                    unitSpec.ClassName = attributeUnitSpec.ClassName;
                    }
                }

            // Same with PropertyName
            if (unitSpec.PropertyName == null)
                {
                if (attributeUnitSpec.PropertyName == null)
                    {
                    unitSpec.PropertyName = ecProperty.Name;
                    }
                else
                    {
                    unitSpec.PropertyName = attributeUnitSpec.PropertyName;
                    }
                }

            if (unitSpec.AllowableUnits == null && attributeUnitSpec.AllowableUnits != null)
                {
                unitSpec.AllowableUnits = attributeUnitSpec.AllowableUnits;
                }

            if (unitSpec.DimensionName == null && attributeUnitSpec.DimensionName != null)
                {
                unitSpec.DimensionName = attributeUnitSpec.DimensionName;
                }

            if (unitSpec.KindOfQuantityName == null && attributeUnitSpec.KindOfQuantityName != null)
                {
                unitSpec.KindOfQuantityName = attributeUnitSpec.KindOfQuantityName;
                }

            if (unitSpec.Unit == null && attributeUnitSpec.Unit != null)
                {
                unitSpec.Unit = attributeUnitSpec.Unit;
                }

            unitSpec.UpdateUsingExistingInformation();
            }

        /// <summary>
        /// Entries with an empty key go under the default key. A duplicate key throws unless
        /// ignoreConflicts is set, in which case the entry already present is kept and the new one
        /// is dropped.
        /// </summary>
        private static void BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(IECInstance unitSpecCustomAttribute, ref Dictionary<string, UnitSpecification> unitSpecDictionary, bool ignoreConflicts)
            {
            if (null != unitSpecCustomAttribute)
                {
                IECPropertyValue unitSpecListProperty = unitSpecCustomAttribute.GetPropertyValue(UnitsConstants.UnitSpecificationList);
                if (null != unitSpecListProperty)
                    {
                    foreach (IECValueContainer unitSpecListItem in unitSpecListProperty.ContainedValues)
                        {
                        // Organize this list into a Dictionary for quick lookups later
                        UnitSpecification unitSpec = UnitsSchemaReader.GetUnitSpecificationFromValueContainer(unitSpecListItem);
                        string key = unitSpec.BuildUnitSpecificationKey();
                        if (string.IsNullOrEmpty(key))
                            {
                            key = UnitsConstants.DefaultUnitSpecificationKey;
                            }

                        if (unitSpecDictionary.ContainsKey(key))
                            {
                            // Colliding ECAttributes arent allowed unless we are using overrides
                            if (!ignoreConflicts)
                                {
                                throw ThrowingPolicy.Apply(new ProgrammerException("Duplicate UnitSpecification: The UnitSpecification with the key: " 
                                                                                   + key + " already exists in this UnitSpecificationList.  \nPreexisting UnitSpecification: " 
                                                                                   + unitSpecDictionary[key].ToString() + "\nNew UnitSpecification:     " + unitSpec.ToString()));
                                }
                            }
                        else
                            {
                            unitSpecDictionary.Add(key, unitSpec);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Fills the unit specification cache from the IECSchema and its referenced unit system schema.
        /// </summary>
        /// <param name="ecSchema"></param>
        /// <param name="unitSpecCache"></param>
        private void BuildUnitSpecificationCache(IECSchema ecSchema, ref Dictionary<string, UnitSpecification> unitSpecCache)
            {
            if (null == ecSchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));
                }

            // Read before the referenced schemas are processed. The domain entries are inserted
            // first, so with conflicts ignored later, they take precedence over unit system schema
            // entries with the same key.
            IECInstance unitSpecificationCollection = ecSchema.GetCustomAttributes(UnitsConstants.UnitSpecifications);
            m_referencedSchemas = ecSchema.GetReferencedSchemas();

            if (null == unitSpecCache)
                {
                unitSpecCache = new Dictionary<string, UnitSpecification>();
                }

            // First check the explicit Unit Spec custom attribute, don't ignore conflicts here
            BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(unitSpecificationCollection, ref unitSpecCache, false);

            // Now check the referenced schemas for a unit system schema
            bool foundUnitSystemSchema = false;
            foreach(IECSchema referencedSchema in m_referencedSchemas)
                {
                // A unit system schema?
                if (null != referencedSchema.GetCustomAttributes(UnitsConstants.IsUnitSystemSchema))
                    {
                    // At most one referenced schema may be marked as a unit system schema. A
                    // second one throws.
                    if (foundUnitSystemSchema)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("ECSchemaUnitsManager: Multiple Unit System schemas found for schema '" + ecSchema.FullName + "'"));
                        }

                    // Ignore conflicts (overridden) ones here
                    unitSpecificationCollection = referencedSchema.GetCustomAttributes(UnitsConstants.UnitSpecifications);
                    BuildUnitSpecDictionaryFromUnitSpecCustomAttribute(unitSpecificationCollection, ref unitSpecCache, true);

                    foundUnitSystemSchema = true;
                    }
                }
                
            }

        /// <summary>
        /// Creates the cache on first use and replaces any existing entry under the same key, so
        /// the latest resolved spec wins.
        /// </summary>
        private void AddUnitSpecToCache(ref Dictionary<string, UnitSpecification> unitSpecCache, UnitSpecification unitSpec)
            {
            string key = unitSpec.BuildUnitSpecificationKey();

            if (null == unitSpecCache)
                {
                unitSpecCache = new Dictionary<string, UnitSpecification>();
                }

            if (!unitSpecCache.ContainsKey(key))
                {
                unitSpecCache.Add(key, unitSpec);
                }
            else
                {
                unitSpecCache[key] = unitSpec;
                }
            }

        private UnitSpecification TryGetUnitSpecificationFromCache(Dictionary<string, UnitSpecification> unitSpecCache, IECClass ecClass, IECProperty ecProperty, string kindOfQuantityName)
            {
            return TryGetUnitSpecificationFromCache(unitSpecCache, ecClass, ecProperty, kindOfQuantityName, false);
            }

        /// <summary>
        /// Builds a probe spec from whichever of class, property and kind-of-quantity name are
        /// given, then looks it up by its key. On a miss it returns the probe itself, or null when
        /// onlyReturnUnitSpecIfFoundInCache is set.
        /// </summary>
        private UnitSpecification TryGetUnitSpecificationFromCache(Dictionary<string, UnitSpecification> unitSpecCache, IECClass ecClass, IECProperty ecProperty, string kindOfQuantityName, bool onlyReturnUnitSpecIfFoundInCache)
            {
            // Attempt to return this class/property's full unit spec
            UnitSpecification unitSpec = new UnitSpecification();

            if (null != ecClass)
                {
                unitSpec.ClassName = ecClass.Name;
                }

            if (null != ecProperty)
                {
                unitSpec.PropertyName = ecProperty.Name;
                }

            if (!string.IsNullOrEmpty(kindOfQuantityName))
                {
                unitSpec.KindOfQuantityName = kindOfQuantityName;
                }

            // If we can do a lookup, try to determine if we already have a UnitSpecification for this item
            if (null != unitSpecCache)
                {
                // Derived fields must be filled before building the key, so the probe's key is
                // comparable with the keys of cached specs.
                unitSpec.UpdateUsingExistingInformation();

                UnitSpecification unitSpecFromCache = null;
                string key = unitSpec.BuildUnitSpecificationKey();
                if (unitSpecCache.TryGetValue(key, out unitSpecFromCache))
                    {
                    return unitSpecFromCache;
                    }
                }

            if (onlyReturnUnitSpecIfFoundInCache)
                {
                return null;
                }
            else
                {
                return unitSpec;
                }
            }
        #endregion Helper Functions
        }
    }
