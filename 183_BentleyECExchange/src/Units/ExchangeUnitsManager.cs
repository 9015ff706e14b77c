/*
 * Holds units managers for a source and a target repository, one per schema whose primary metadata
 * reports units, keyed by schema name, together with each connection's persistence policy. Lookups
 * pick a dictionary by repository side, find the class and locally declared property, and ask the
 * manager for its unit; GetPropertySchemaUnits pairs source and target units and caches the pair.
 * TransformUnits walks an instance's values, recursing into arrays and structs through access
 * strings, converts doubles and geometry in place, and can follow relationships with a shared
 * ProcessedInstanceTracker so that no instance is converted twice. ConvertTargetToSchemaLevelUnits
 * reuses that path for values that carry a per-instance unit override. CreateSourceUnitsManager
 * must run before any transform, because the source policy is read during conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.Units.Core;
using Bentley.EC.Persistence;

namespace Bentley.ECExchange.Units
    {
    public class ExchangeUnitsManager
        {
        /// <summary>
        /// Source-side managers keyed by schema Name; CreateSourceUnitsManager replaces the whole
        /// dictionary, and it holds only schemas whose primary metadata says they contain units.
        /// </summary>
        IDictionary<String, ECSchemaUnitsManager> m_sourceUnitsManagers = new Dictionary<String, ECSchemaUnitsManager>();

        /// <summary>
        /// Target-side managers with the same keying and contents rule as the source dictionary.
        /// </summary>
        IDictionary<String, ECSchemaUnitsManager> m_targetUnitsManagers = new Dictionary<String, ECSchemaUnitsManager>();

        public IDictionary<String, ECSchemaAnalyzer> m_schemasAnalyzers = new Dictionary<String, ECSchemaAnalyzer>();

        /// <summary>
        /// Cache keyed by "SchemaName.ClassName.PropertyName", so equal class and property names
        /// in two schemas keep separate entries.
        /// </summary>
        IDictionary<String, SourceTargetUnits> m_classPrpertyUnitsCache = new Dictionary<String, SourceTargetUnits>();

        /// <summary>
        /// Policy of the source connection; GetPerPropertyValueUnits reads its
        /// UnitsPerPropertyValue flag on every primitive conversion, so it must be set first.
        /// </summary>
        private PersistenceServicePolicy m_sourceRepositoryPolicy;

        /// <summary>
        /// Policy of the target connection, set alongside the target managers and only exposed
        /// through TargetRepositoryUnitsPolicy.
        /// </summary>
        private PersistenceServicePolicy m_targetRepositoryPolicy;

        /// <summary>
        /// Returns the field itself, so changes a caller makes to this dictionary change what later
        /// lookups find.
        /// </summary>
        public IDictionary<String, ECSchemaUnitsManager> SourceRepositoryUnitsManagers
            {
            get
                {
                return m_sourceUnitsManagers;
                }
            }

        public IDictionary<String, ECSchemaUnitsManager> TargetRepositoryUnitsManagers
            {
            get
                {
                return m_targetUnitsManagers;
                }
            }

        public PersistenceServicePolicy SourceRepositoryUnitsPolicy
            {
            get
                {
                return m_sourceRepositoryPolicy;
                }
            }

        public PersistenceServicePolicy TargetRepositoryUnitsPolicy
            {
            get
                {
                return m_targetRepositoryPolicy;
                }
            }

        /// <summary>
        /// False before CreateSourceUnitsManager has run and also when no source schema reports
        /// units.
        /// </summary>
        public Boolean SourceRepositoryHasUnitsManager
            {
            get
                {
                if (0 == m_sourceUnitsManagers.Count)
                    {
                    return false;
                    }
                return true;
                }
            }

        public Boolean TargetRepositoryHasUnitsManager
            {
            get
                {
                if (0 == m_targetUnitsManagers.Count)
                    {
                    return false;
                    }
                return true;
                }
            }

        /// <summary>
        /// Chooses which of the two manager dictionaries a lookup searches.
        /// </summary>
        public enum UnitsManagerRepositoryType
            {
            Source,
            Target
            }

        /// <summary>
        /// UnitInitialization.Initialize runs on every construction, before any units manager can
        /// be created.
        /// </summary>
        public ExchangeUnitsManager()
            {
            UnitInitialization.Initialize();
            }

        /// <summary>
        /// Source is built before target; calling again replaces both dictionaries and policies,
        /// but the pair cache is not cleared, so pairs cached earlier stay in use.
        /// </summary>
        public void CreateUnitsManagers(RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
            {
            CreateSourceUnitsManager(sourceConnection);
            CreateTargetUnitsManager(targetConnection);
            }

        public void CreateSourceUnitsManager(RepositoryConnection sourceConnection)
            {
            m_sourceUnitsManagers = CreateUnitsManager(sourceConnection);
            m_sourceRepositoryPolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(sourceConnection, null);
            }

        public void CreateTargetUnitsManager(RepositoryConnection targetConnection)
            {
            m_targetUnitsManagers = CreateUnitsManager(targetConnection);
            m_targetRepositoryPolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(targetConnection, null);
            }

        /// <summary>
        /// Returns a fresh dictionary keyed by schema Name rather than full name; Dictionary.Add
        /// throws ArgumentException if two located schemas share a Name, for example two versions
        /// of one schema.
        /// </summary>
        private static IDictionary<String, ECSchemaUnitsManager> CreateUnitsManager(RepositoryConnection connection)
            {
            IDictionary<String, ECSchemaUnitsManager> unitsManagers = new Dictionary<String, ECSchemaUnitsManager>();

            // get set of schemas
            List<IECSchema> schemaContexts = GetSchemas(connection);

            for (Int32 i = 0; i < schemaContexts.Count(); i++)
                {
                PrimarySchemaMetaData primaryMetaData;
                // Schemas without primary metadata, or whose metadata reports no units, get no
                // manager, so later lookups for them return null.
                if (PrimarySchemaMetaData.TryGetFromSchema(schemaContexts[i], out primaryMetaData) && primaryMetaData.ContainsUnits)
                    {
                    ECSchemaUnitsManager unitsManager = new ECSchemaUnitsManager(schemaContexts[i]);
                    unitsManagers.Add(schemaContexts[i].Name, unitsManager);
                    }
                }
            return unitsManagers;
            }

        /// <summary>
        /// Resolves every full name the persistence service lists for the connection into a located
        /// schema, in the listed order.
        /// </summary>
        private static List<IECSchema> GetSchemas(RepositoryConnection repositoryConnection)
            {
            PersistenceService persistence = PersistenceServiceFactory.GetService();

            List<String> schemaNames = new List<String>(persistence.GetSchemaFullNames(repositoryConnection));

            List<IECSchema> schemas = new List<IECSchema>();

            IECSchema schema;

            foreach (String schemaName in schemaNames)
                {
                // Exact matching means the full name, including its version part, must resolve to
                // exactly that schema.
                schema = persistence.LocateSchema(repositoryConnection, schemaName, SchemaMatchType.Exact);

                schemas.Add(schema);

                // The null check comes after the Add, but the exception abandons the list, so a
                // null schema is never returned.
                if (null == schema)
                    throw new Bentley.ECObjects.ECObjectsException.SchemaNotFound(schemaName);
                }

            return schemas;
            }

        /// <summary>
        /// Resolves a unit by names: a schema with no manager, a missing class or a property not
        /// declared locally on that class all give null. Any exception raised on the way, including
        /// from GetUnit, is wrapped in a UnitConversionException and passed through
        /// ThrowingPolicy.Apply.
        /// </summary>
        public Unit GetUnitFromManager(UnitsManagerRepositoryType managerType, String schemaName, String className, String propertyName)
            {
            try
                {
                ECSchemaUnitsManager unitsManager;

                if (UnitsManagerRepositoryType.Source == managerType)
                    {
                    m_sourceUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }
                else
                    {
                    m_targetUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }

                IECClass ecClass = GetECClassFromManager(unitsManager, className);
                if (null == ecClass)
                    return null;
                IECProperty ecProperty = GetECPropertyFromManager(unitsManager, className, propertyName);
                if (null != ecProperty)
                    {
                    // Passes both class and property so the manager resolves the unit in the
                    // context of this class.
                    return unitsManager.GetUnit(ecClass, ecProperty);
                    }
                }
            catch (Exception innerException)
                {
                // This message doesn't really tell us what happended.
                // In this case the unit is not defined and the schemas are not compatible.
                throw ThrowingPolicy.Apply(new UnitConversionException(LocalizedStrings.UnitsAreNotCompatibleBetweenSourceAndTarget, innerException));
                }
            // Reached when the class exists but FindLocalProperty found nothing, so inherited
            // properties yield null here.
            return null;
            }

        /// <summary>
        /// Maps a property from either side onto the same-named class and property in the chosen
        /// repository's schema. Unlike the name-based overload there are no null checks, so a
        /// missing manager or class surfaces as a NullReferenceException that the catch turns into
        /// UnitConversionException.
        /// </summary>
        public Unit GetUnitFromManager(UnitsManagerRepositoryType managerType, String schemaName, IECProperty ecProperty)
            {
            try
                {
                ECSchemaUnitsManager unitsManager;
                if (UnitsManagerRepositoryType.Source == managerType)
                    {
                    m_sourceUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }
                else
                    {
                    m_targetUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }
                IECClass ecClass = GetECClassFromManager(unitsManager, ecProperty.ClassDefinition.Name);
                IECProperty ecProperty1 = ecClass[ecProperty.Name];
                return unitsManager.GetUnit(ecProperty1);
                }
            catch (Exception innerException)
                {
                // This message doesn't really tell us what happended.
                // In this case the unit is not defined and the schemas are not compatible.
                throw ThrowingPolicy.Apply(new UnitConversionException(LocalizedStrings.UnitsAreNotCompatibleBetweenSourceAndTarget, innerException));
                }
            }

        /// <summary>
        /// Null when the schema has no manager, the class is missing or the property is not
        /// declared locally on that class.
        /// </summary>
        public IECProperty GetECPropertyFromManager(UnitsManagerRepositoryType managerType, String schemaName, String className, String propertyName)
            {
            IECClass ecClass = this.GetECClassFromManager(managerType, schemaName, className);
            if (null == ecClass)
                return null;
            return ecClass.FindLocalProperty(propertyName);
            }

        /// <summary>
        /// A schema without a manager returns null rather than throwing; only failures inside the
        /// class lookup itself are wrapped into UnitConversionException.
        /// </summary>
        public IECClass GetECClassFromManager(UnitsManagerRepositoryType managerType, String schemaName, String className)
            {
            IECClass ecClass = null;
            try
                {
                ECSchemaUnitsManager unitsManager;
                if (UnitsManagerRepositoryType.Source == managerType)
                    {
                    m_sourceUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }
                else
                    {
                    m_targetUnitsManagers.TryGetValue(schemaName, out unitsManager);
                    }
                if (null != unitsManager)
                    {
                    ecClass = GetECClassFromManager(unitsManager, className);
                    }
                }
            catch (Exception innerException)
                {
                // This message doesn't really tell us what happended.
                // In this case the unit is not defined and the schemas are not compatible.
                throw ThrowingPolicy.Apply(new UnitConversionException(LocalizedStrings.UnitsAreNotCompatibleBetweenSourceAndTarget, innerException));
                }
            return ecClass;
            }

        /// <summary>
        /// Shared null-tolerant helper: a null manager, as left by a failed TryGetValue, yields
        /// null instead of an exception.
        /// </summary>
        private static IECClass GetECClassFromManager(ECSchemaUnitsManager unitsManager, String className)
            {
            if (null != unitsManager)
                {
                return unitsManager.DomainSchema.GetClass(className);
                }
            return null;
            }

        private static IECProperty GetECPropertyFromManager(ECSchemaUnitsManager unitsManager, String className, String propertyName)
            {
            IECClass ecClass = GetECClassFromManager(unitsManager, className);
            if (null == ecClass)
                return null;
            return ecClass.FindLocalProperty(propertyName);
            }

        /// <summary>
        /// The first request for a key queries both sides and stores the pair, null units included;
        /// later requests return the stored pair without consulting the managers. Example: property
        /// Length of class Pipe in schema Plant is cached under "Plant.Pipe.Length".
        /// </summary>
        public SourceTargetUnits GetPropertySchemaUnits(IECClass propertyClass, IECProperty property)
            {
            SourceTargetUnits sourceTargetUnits;
            if (!m_classPrpertyUnitsCache.TryGetValue(propertyClass.Schema.Name + "." + propertyClass.Name + "." + property.Name, out sourceTargetUnits))
                {
                sourceTargetUnits = new SourceTargetUnits();
                sourceTargetUnits.SourceUnits = GetUnitFromManager(UnitsManagerRepositoryType.Source, propertyClass.Schema.Name, propertyClass.Name, property.Name);
                sourceTargetUnits.TargetUnits = GetUnitFromManager(UnitsManagerRepositoryType.Target, propertyClass.Schema.Name, propertyClass.Name, property.Name);
                m_classPrpertyUnitsCache.Add(propertyClass.Schema.Name + "." + propertyClass.Name + "." + property.Name, sourceTargetUnits);
                return sourceTargetUnits;
                }
            return sourceTargetUnits;
            }

        /// <summary>
        /// When the source repository supports per-value units and the instance carries an override
        /// for this value, the override becomes the source unit, the target unit comes from the
        /// schema-level target lookup, and SourceUnitsPerValue is set; such pairs are not cached.
        /// Otherwise the cached schema pair of the property's defining class is used.
        /// </summary>
        private SourceTargetUnits GetPerPropertyValueUnits(IECInstance sourceInstance, IECProperty property, String propertyAccessString)
            {
            if (m_sourceRepositoryPolicy.SupportsUnits.UnitsPerPropertyValue)
                {
                // Using the access string lets an array element or struct member, such as
                // "Points[2]" or "Dims.Width", carry its own override; at top level the property
                // name is used.
                Unit unitOverride = PerInstanceUnitOverrides.GetUnitOverride(sourceInstance, String.IsNullOrEmpty(propertyAccessString) ? property.Name : propertyAccessString);
                if (null != unitOverride)
                    return new SourceTargetUnits { SourceUnits = unitOverride, TargetUnits = GetUnitFromManager(UnitsManagerRepositoryType.Target, sourceInstance.ClassDefinition.Schema.Name, property), SourceUnitsPerValue = true };

                }
            return GetPropertySchemaUnits(property.ClassDefinition, property);
            }

        /// <summary>
        /// Transforms the value of the given property
        /// </summary>
        /// <returns>True if the property had a unit that needed to be transformed, false if the property did not require transformation or if the transformation failed</returns>
        public Boolean TransformUnits(IECInstance sourceInstance, IECProperty property, String accessString)
            {
            Boolean isSuccess = false;
            // An empty access string addresses the property itself; otherwise it addresses the
            // element or member built by the recursive calls below.
            IECPropertyValue propValue = sourceInstance.GetPropertyValue(String.IsNullOrEmpty(accessString) ? property.Name : accessString);
            // A missing or null value is left untouched and the method returns true.
            if (null != propValue && !propValue.IsNull)
                {
                if (propValue.IsPrimitive)
                    {
                    SourceTargetUnits sourceTargetUnits = this.GetPerPropertyValueUnits(sourceInstance, property, accessString);
                    // Whether source and target differ is decided by SourceTargetUnits; if it
                    // reports no conversion the value is left as it is.
                    if (sourceTargetUnits.NeedsConversion)
                        {
                        IECType type = null;
                        // If IsArray reports false, the property's own type is checked; otherwise
                        // the type it returns through its out parameter is checked.
                        if (!ECTypeHelper.IsArray(propValue.Property.Type, out type))
                            type = propValue.Property.Type;

                        // Only double and common-geometry values can be converted; any other
                        // primitive that needs conversion throws whatever ThrowingPolicy.Apply
                        // returns.
                        if (ECTypeHelper.IsDouble(type))
                            propValue.DoubleValue = sourceTargetUnits.ConvertToTarget(propValue.DoubleValue);
                        else if (ECTypeHelper.IsCommonGeometry(type))
                            propValue.NativeValue = sourceTargetUnits.ConvertToTarget((Bentley.Geometry.Common.IGeometry)propValue.NativeValue);
                        else
                            throw ThrowingPolicy.Apply(new UnitConversionException(LocalizedStrings.UnitConversionOfUnsupportedTypes));
                        isSuccess = true;
                        }

                    // The per-value override is removed from the instance whether or not a
                    // conversion was made.
                    if (sourceTargetUnits.SourceUnitsPerValue)
                        {
                        String name = String.IsNullOrEmpty(accessString) ? property.Name : accessString;
                        PerInstanceUnitOverrides.RemoveUnitOverride(sourceInstance, name);
                        }
                    }
                else if (propValue.IsArray)
                    {
                    IECArrayValue arrayValue = (IECArrayValue)propValue;

                    for (Int32 i = 0; i < arrayValue.Count; i++)
                        {
                        String subPropAccessString = String.IsNullOrEmpty(accessString) ? property.Name + "[" + i + "]" : accessString + "[" + i + "]";
                        TransformUnits(sourceInstance, property, subPropAccessString);
                        }
                    }
                else if (propValue.IsStruct)
                    {
                    // Each member of the struct class is visited recursively; as with arrays the
                    // members' results are discarded and the method returns false.
                    IECType type = propValue.Type;
                    IECClass structClass = type as IECClass;
                    foreach (IECProperty subProperty in structClass)
                        {
                        // At top level the access string starts with the struct property name; nested
                        // levels append ".SubName" to the current path.
                        String subPropAccessString = String.IsNullOrEmpty(accessString) ? property.Name + "." + subProperty.Name : accessString + "." + subProperty.Name;

                        TransformUnits(sourceInstance, subProperty, subPropAccessString);
                        }
                    }
                else
                    return true;
                }
            else
                return true;

            return isSuccess;
            }

        /// <summary>
        /// Transforms the value of the given property
        /// </summary>
        /// <returns>True if the property had a unit that needed to be transformed, false if the property did not require transformation or if the transformation failed</returns>		
        public Boolean TransformUnits(IECInstance sourceInstance, IECProperty property)
            {
            // Converts the property's top-level value, starting with an empty access string.
            return TransformUnits(sourceInstance, property, String.Empty);
            }

        /// <summary>
        /// Transforms units, optionally for instances related to the given instance by relationship instances.
        /// </summary>
        /// <param name="instance">Instance to be transformed.</param>
        /// <param name="transformRelated">True if related instances should be transformed</param>
        public void TransformUnits(IECInstance instance, Boolean transformRelated)
            {
            // A fresh tracker per call means instances are only deduplicated within this one
            // traversal.
            TransformUnits(instance, transformRelated, new ProcessedInstanceTracker());
            }

        /// <param name="instance">Instance to be transformed.</param>
        /// <param name="transformRelated">True if related instances should be transformed</param>
        /// <param name="processed">Set of instances that have already been processed (to prevent infinite loops)</param>
        void TransformUnits(IECInstance instance, Boolean transformRelated, ProcessedInstanceTracker processed)
            {
            if (null != processed && processed.IsProcessed(instance))
                return;
            foreach (IECProperty ecProperty in instance.ClassDefinition)
                {
                this.TransformUnits(instance, ecProperty, String.Empty);
                }
            if (null != processed)
                processed.MarkProcessed(instance);

            if (!(instance is IECRelationshipInstance) && transformRelated)
                {
                foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
                    {
                    // The instance is compared with the relationship's Source to pick the opposite
                    // end as the one to visit.
                    IECInstance related = (instance == relationshipInstance.Source) ? relationshipInstance.Target : relationshipInstance.Source;
                    TransformUnits(related, true, processed);
                    TransformUnits(relationshipInstance, false, processed);
                    }
                }
            }

        /// <summary>
        /// One tracker for the whole batch, so an instance reachable from several inputs is
        /// converted only once rather than scaled repeatedly.
        /// </summary>
        public void TransformUnits(IEnumerable<IECInstance> instances, Boolean transformRelated)
            {
            ProcessedInstanceTracker processed = new ProcessedInstanceTracker();
            foreach (var instance in instances)
                {
                TransformUnits(instance, transformRelated, processed);
                }
            }

        /// <summary>
        /// Shares one tracker across the batch for the same reason as the batch TransformUnits.
        /// </summary>
        public void ConvertTargetToSchemaLevelUnits(IEnumerable<IECInstance> targetInstances, Boolean convertRelated)
            {
            ProcessedInstanceTracker processed = new ProcessedInstanceTracker();
            foreach (var instance in targetInstances)
                {
                ConvertTargetToSchemaLevelUnits(instance, convertRelated, processed);
                }
            }
        /// <summary>
        /// Converts the given target instance from instance-level units to schema-level targe units for any properties that have targea unit overrides.
        /// </summary>
        public void ConvertTargetToSchemaLevelUnits(IECInstance targetInstance, Boolean convertRelated)
            {
            // A fresh tracker per call; repeated calls on connected instances can convert an
            // instance again.
            ConvertTargetToSchemaLevelUnits(targetInstance, convertRelated, new ProcessedInstanceTracker());
            }

        /// <summary>
        /// Same traversal and processed-marking order as the relationship-following TransformUnits,
        /// but each property goes through the override check first.
        /// </summary>
        private void ConvertTargetToSchemaLevelUnits(IECInstance targetInstance, Boolean convertRelated, ProcessedInstanceTracker processed)
            {
            if (null != processed && processed.IsProcessed(targetInstance))
                {
                return;
                }
            foreach (IECProperty ecProperty in targetInstance.ClassDefinition)
                {
                this.ConvertTargetToSchemaLevelUnits(targetInstance, ecProperty);
                }
            if (null != processed)
                processed.MarkProcessed(targetInstance);

            if (!(targetInstance is IECRelationshipInstance) && convertRelated)
                {
                foreach (IECRelationshipInstance relationshipInstance in targetInstance.GetRelationshipInstances())
                    {
                    IECInstance related = (targetInstance == relationshipInstance.Source) ? relationshipInstance.Target : relationshipInstance.Source;
                    this.ConvertTargetToSchemaLevelUnits(related, true, processed);
                    this.ConvertTargetToSchemaLevelUnits(relationshipInstance, false, processed);
                    }
                }
            }

        public Boolean ConvertTargetToSchemaLevelUnits(IECInstance targetInstance, String property)
            {
            // Looks the property up by name on the instance's class definition before checking it.
            return ConvertTargetToSchemaLevelUnits(targetInstance, targetInstance.ClassDefinition[property]);
            }

        /// <summary>
        /// Converts the value of the given target property from instance-level units to schema-level target units if the target property
        /// has a unit overrides
        /// </summary>
        /// <returns>True if the property had a unit that needed to be transformed, false if the property did not require transformation or if the transformation failed</returns>		
        public Boolean ConvertTargetToSchemaLevelUnits(IECInstance targetInstance, IECProperty property)
            {
            Boolean isSuccess = false;
            IECPropertyValue propValue = targetInstance[property.Name];
            if (null != PerInstanceUnitOverrides.GetUnitOverride(propValue) && !propValue.IsNull)
                {
                isSuccess = this.TransformUnits(targetInstance, property, String.Empty);
                }
            return isSuccess;
            }
        }
    }
