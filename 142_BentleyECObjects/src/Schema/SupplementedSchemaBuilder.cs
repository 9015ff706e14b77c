using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Bentley.Collections;
using Bentley.ECObjects.Internal;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema.Localization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// SupplementedSchemaBuilder builds supplemented schemas.
    /// </summary>
    public class SupplementedSchemaBuilder
        {
        /// <summary>
        /// Schema precedence ordered lower to greater.
        /// </summary>
        public enum SchemaPrecedence
            {
            /// <summary>
            /// The supplemental schema is lower precedence than the primary schema.
            /// </summary>
            Lower,
            /// <summary>
            /// The supplemental schema is equal precedence as the already merged schema.
            /// </summary>
            Equal,
            /// <summary>
            /// The supplemental schema is greater precedence as the already merged schema.
            /// </summary>
            Greater
            }

        /// <summary>
        /// Methods that merge customattributes on a per class basis have this signature.
        /// It takes the supplemental and consolidated Customattribute instances, and its precedence 
        /// relative to the consolidated schema.
        /// </summary>
        /// <param name="consolidatedCustomAttributeContainer">The container of consolidated customattributes being merged into.</param>
        /// <param name="supplementalCustomAttribute">The supplemental custom attribute instance being merged into the consolidated customattribute instance.</param>
        /// <param name="consolidatedCustomAttribute">The consolidated customattribute instance.</param>
        /// <param name="supplementalPrecedenceCompairedToConsolidated">The precedence of the supplemental customattribute instance 
        /// compared to the consolidated instance.</param>
        public delegate void CustomAttributeMergingDelegate
            (
            IECCustomAttributeContainer consolidatedCustomAttributeContainer,
            IECInstance supplementalCustomAttribute,
            IECInstance consolidatedCustomAttribute,
            SchemaPrecedence supplementalPrecedenceCompairedToConsolidated
            );

        private const int PRECEDENCE_THRESHOLD = 199;
        private const int MAX_PRECEDENCE = 699;

        private IExtendedParameters m_extendedParameters;
        private CustomAttributeMergingDelegate m_mergeCustomAttributes;
        private IECSchema m_supplementedSchema;

        private Dictionary<string, string> m_supplementalSchemaNamesAndPurposes;
        private string m_primarySchemaName;
        private bool m_supplementPrimarySchemaInsteadOfCopy = false;
        private bool m_onlyUpdateSpecifiedClasses = false;
        private List<IECClass> m_classesToUpdate;

        /// <summary>
        /// An optional list of merging delegates.
        /// </summary>
        private static Dictionary<string, CustomAttributeMergingDelegate> m_mergingDelegatesByClass;

        #region CustomAttributeMergingDelegate things.
        /// <summary>
        /// Associates a given <see cref="CustomAttributeMergingDelegate"/> with a given ECClass.
        /// </summary>
        /// <returns><b>True</b> if the delegate was successfully added, or false if a delegate was already associated with the ECClass.</returns>
        internal static bool AddCustomAttributeMergingDelegate(string schemaFullName, string className, CustomAttributeMergingDelegate mergingDelegate)
            {
            // The registry is static and shared by all builders. It is created on first add and
            // has no locking.
            if (null == m_mergingDelegatesByClass)
                m_mergingDelegatesByClass = new Dictionary<string, CustomAttributeMergingDelegate>();

            if (string.IsNullOrEmpty(schemaFullName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (null == mergingDelegate)
                throw ThrowingPolicy.Apply(new ArgumentNullException("mergingDelegate"));

            // One delegate per class. A second add for the same key returns false and leaves the
            // first in place.
            string schemaAndClassName = schemaFullName + ":" + className;
            if (m_mergingDelegatesByClass.ContainsKey(schemaAndClassName))
                return false;

            m_mergingDelegatesByClass.Add(schemaAndClassName, mergingDelegate);
            return true;
            }

        /// <summary>
        /// Associates a given <see cref="CustomAttributeMergingDelegate"/> with a given ECClass.
        /// </summary>
        /// <returns><b>True</b> if the delegate was successfully added, or false if a delegate was already associated with the ECClass.</returns>
        internal static bool AddCustomAttributeMergingDelegate(IECClass customAttributeClass, CustomAttributeMergingDelegate mergingDelegate)
            {
            if (null == customAttributeClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeClass"));

            if (null == mergingDelegate)
                throw ThrowingPolicy.Apply(new ArgumentNullException("mergingDelegate"));

            return AddCustomAttributeMergingDelegate(customAttributeClass.Schema.FullName, customAttributeClass.Name, mergingDelegate);
            }

        /// <summary>
        /// If it exists, removes the <see cref="CustomAttributeMergingDelegate"/> associated with the given class.
        /// </summary>
        internal static bool RemoveCustomAttributeMergingDelegate(string schemaFullName, string className)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (null == m_mergingDelegatesByClass)
                return false;

            return m_mergingDelegatesByClass.Remove(schemaFullName + ":" + className);
            }

        /// <summary>
        /// If it exists, removes the <see cref="CustomAttributeMergingDelegate"/> associated with the <paramref name="customAttributeClass"/>.
        /// </summary>
        /// <param name="customAttributeClass">The CA class whose delegate should be removed.  If it doesn't exist, nothing is changed.</param>
        /// <returns><b>True</b> if the delegate was removed, otherwise <b>false</b></returns>
        internal static bool RemoveCustomAttributeMergingDelegate(IECClass customAttributeClass)
            {
            if (null == customAttributeClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeClass"));

            return RemoveCustomAttributeMergingDelegate(customAttributeClass.Schema.FullName, customAttributeClass.Name);
            }

        /// <summary>
        /// Determines whether a <see cref="CustomAttributeMergingDelegate"/> exists explicitly for the given IECClass.
        /// </summary>
        internal static bool CustomAttributeMergingDelegateExists(string schemaFullName, string className)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (null == m_mergingDelegatesByClass)
                return false;

            return m_mergingDelegatesByClass.ContainsKey(schemaFullName + ":" + className);
            }

        /// <summary>
        /// Determines whether a <see cref="CustomAttributeMergingDelegate"/> exists explicitly for the given IECClass.
        /// </summary>
        /// <param name="customAttributeClass">The CA class which should be checked.</param>
        internal static bool CustomAttributeMergingDelegateExists(IECClass customAttributeClass)
            {
            if (null == customAttributeClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeClass"));

            return CustomAttributeMergingDelegateExists(customAttributeClass.Schema.FullName, customAttributeClass.Name);
            }

        internal static string GetQualifiedClassNameHandledByMergingDelegate(CustomAttributeMergingDelegate mergingDelegate)
            {
            if (null == mergingDelegate)
                throw ThrowingPolicy.Apply(new ArgumentNullException("mergingDelegate"));

            if (null == m_mergingDelegatesByClass)
                return null;

            foreach (KeyValuePair<string, CustomAttributeMergingDelegate> item in m_mergingDelegatesByClass)
                {
                // Delegates are compared by equality, so this returns the key of the first
                // registration that matches in enumeration order.
                if ((CustomAttributeMergingDelegate)item.Value == mergingDelegate)
                    {
                    return item.Key;
                    }
                }

            return null;
            }
        #endregion

        /// <summary>
        /// Gets the primary schema name.
        /// </summary>
        /// <value>The name of the primary schema.</value>
        public string PrimarySchemaName
            {
            get
                {
                return m_primarySchemaName;
                }
            }

        /// <summary>
        /// Gets the schema names of the supplemental schemas supplemented into the supplemented schema.
        /// </summary>
        /// <value>The supplemental schema names.</value>
        public IList<string> SupplementalSchemaNames
            {
            get
                {
                List<string> supplementalSchemaNames = new List<string>(m_supplementalSchemaNamesAndPurposes.Count);
                foreach (KeyValuePair<string, string> iter in m_supplementalSchemaNamesAndPurposes)
                    {
                    supplementalSchemaNames.Add(iter.Key);
                    }

                return supplementalSchemaNames as IList<string>;
                }
            }

        /// <summary>
        /// Gets the resulting <see cref="IECSchema">schema</see> after applying supplements.
        /// </summary>
        /// <value>The supplemented schema.</value>
        public IECSchema SupplementedSchema
            {
            get
                {
                return m_supplementedSchema;
                }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplementedSchemaBuilder"/> class.
        /// </summary>
        public SupplementedSchemaBuilder()
            {
            ECObjects.Initialize();
            m_mergeCustomAttributes = DefaultMergeCustomAttributesDelegate;
            }

        internal void UnsupplementSchema(ref IECSchema supplementedSchema)
            {
            if (null == supplementedSchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementedSchema"));

            m_supplementedSchema = supplementedSchema;

            UnsupplementSchemaContainer();
            UnsupplementClasses(supplementedSchema.GetClasses());

            // The schema is cleared in place, and after this it reports that it is not
            // supplemented and has no supplemental info.
            supplementedSchema.IsSupplemented = false;
            supplementedSchema.SetSupplementalInfo(null);
            }

        /// <summary>
        /// Creates an <see cref="IECSchema">ECSchema</see> from the supplemetalSchemaList which supplements the primarySchema.
        /// The supplements in the supplemental schemas in the <paramref name="supplementalSchemaList"/> will be ordered based
        /// on the precedences set in the <see cref="SupplementalSchemaMetaData"/> of each schema, so the order of the list
        /// is not important.  The resulting schema will include everything in the primary schema plus any supplements and
        /// new CAClasses in the supplemental schemas that target the primary schema and customattributes in
        /// the primary schema.
        /// </summary>
        internal void UpdateSchema
            (
            ref IECSchema primarySchema,
            IEnumerable<IECSchema> supplementalSchemaList,
            object schemaContext,
            params string[] classesToUpdate
            )
            {
            m_classesToUpdate = new List<IECClass>();
            if (null != classesToUpdate)
                {
                foreach (string className in classesToUpdate)
                    {
                    // Null or empty names are skipped. An unknown name throws before anything is
                    // changed.
                    if (!string.IsNullOrEmpty(className))
                        {
                        IECClass classToUpdate = primarySchema[className];
                        if (null == classToUpdate)
                            {
                            throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(className, primarySchema.FullName));
                            }
                        m_classesToUpdate.Add(classToUpdate);
                        }
                    }
                }

            // Both flags are reset after BuildSchema, even if it throws.
            m_supplementPrimarySchemaInsteadOfCopy = true;
            // With this flag set and m_classesToUpdate not null, only the listed classes are
            // visited. An empty list therefore merges schema-level attributes only.
            m_onlyUpdateSpecifiedClasses = true;
            try
                {
                BuildSchema(primarySchema, supplementalSchemaList, schemaContext);
                }
            finally
                {
                m_supplementPrimarySchemaInsteadOfCopy = false;
                m_onlyUpdateSpecifiedClasses = false;
                m_classesToUpdate = null;
                }
            }

        /// <summary>
        /// Creates an <see cref="IECSchema">ECSchema</see> from the supplemetalSchemaList which supplements the primarySchema.
        /// The supplements in the supplemental schemas in the <paramref name="supplementalSchemaList"/> will be ordered based
        /// on the precedences set in the <see cref="SupplementalSchemaMetaData"/> of each schema, so the order of the list
        /// is not important.  The resulting schema will include everything in the primary schema plus any supplements and
        /// new CAClasses in the supplemental schemas that target the primary schema and customattributes in
        /// the primary schema.
        /// </summary>
        public void UpdateSchema(ref IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemaList, object schemaContext)
            {
            m_supplementPrimarySchemaInsteadOfCopy = true;
            try
                {
                BuildSchema(primarySchema, supplementalSchemaList, schemaContext);
                }
            finally
                {
                m_supplementPrimarySchemaInsteadOfCopy = false;
                }
            }

        /// <summary>
        /// Creates an <see cref="IECSchema">ECSchema</see> from the supplemetalSchemaList which supplements the primarySchema.
        /// The supplements in the supplemental schemas in the <paramref name="supplementalSchemaList"/> will be ordered based
        /// on the precedences set in the <see cref="SupplementalSchemaMetaData"/> of each schema, so the order of the list
        /// is not important.  The resulting schema will include everything in the primary schema plus any supplements and
        /// new CAClasses in the supplemental schemas that target the primary schema and customattributes in
        /// the primary schema.
        /// </summary>
        public IECSchema BuildSchema(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemaList, object schemaContext)
            {
            if (null == primarySchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchema"));

            if (null == supplementalSchemaList)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchemaList"));

            m_supplementalSchemaNamesAndPurposes = new Dictionary<string, string>();
            m_primarySchemaName = primarySchema.FullName;

            // Extended parameters are only created when a context is given. Otherwise the field
            // keeps whatever an earlier call on this builder left in it.
            if (null != schemaContext)
                {
                m_extendedParameters = ExtendedParameters.Create();
                NamedValueAccessor<SchemaContextAccessor, object>.SetIn((IAddAndSetNamedValues<object>)m_extendedParameters, schemaContext);
                }

            BuildSupplementedSchema(primarySchema, supplementalSchemaList);

            return m_supplementedSchema;
            }

        /// <summary>
        /// Creates an <see cref="IECSchema">ECSchema</see> from the supplemetalSchemaList which supplements the primarySchema.
        /// The supplements in the supplemental schemas in the <paramref name="supplementalSchemaList"/> will be ordered based
        /// on the precedences set in the <see cref="SupplementalSchemaMetaData"/> of each schema, so the order of the list
        /// is not important.  The resulting schema will include everything in the primary schema plus any supplements and
        /// new CAClasses in the supplemental schemas that target the primary schema and customattributes in
        /// the primary schema.
        /// </summary>
        public IECSchema BuildSchema(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemaList)
            {
            return BuildSchema(primarySchema, supplementalSchemaList, null);
            }

        private void BuildSupplementedSchema(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemaList)
            {
            SortedList<int, IECSchema> schemasByPrecedence = new SortedList<int, IECSchema>();
            List<IECSchema> localizationSchemas = new List<IECSchema>();

            OrderSupplementalSchemas(primarySchema, supplementalSchemaList, schemasByPrecedence, localizationSchemas);

            if (m_supplementPrimarySchemaInsteadOfCopy)
                {
                // In update mode the caller's schema is changed in place. Any earlier
                // supplementation is removed first so attributes are not applied twice.
                m_supplementedSchema = primarySchema;

                // If the primary schema is already supplemented, unsupplement it because
                // it will be resupplemented.
                if (m_supplementedSchema.IsSupplemented)
                    {
                    UnsupplementSchemaContainer();
                    // When only some classes are being updated, only those classes are cleared.
                    // The others keep their earlier supplementation.
                    if (null != m_classesToUpdate)
                        UnsupplementClasses(m_classesToUpdate);
                    else
                        UnsupplementClasses(m_supplementedSchema.GetClasses());
                    }
                }
            else
                {
                m_supplementedSchema = ECSchemaHelper.CopySchema(primarySchema, m_extendedParameters);
                }

            MergeSchemasIntoSupplementedSchema(schemasByPrecedence);

            ECSchemaResourceManager resourceManager = new ECSchemaResourceManager();
            ((ECSchema)this.m_supplementedSchema).ResourceManager = resourceManager;

            ResourceSet resourceSet;
            foreach (IECSchema localizationSchema in localizationSchemas)
                {
                string locale = LocalizationHelper.GetLocaleFromSupplementalSchema(localizationSchema);
                ResourceSet localizationResourceSet = LocalizationHelper.SupplementSchemaToResourceSet(localizationSchema);
                // Only the first localization schema for a locale is cached. Later schemas with
                // the same locale are ignored, and so are schemas with an empty locale.
                if (!string.IsNullOrEmpty(locale) && !resourceManager.ResourceSetCache.TryGetValue(locale, out resourceSet))
                    {
                    resourceManager.ResourceSetCache.Add(locale, localizationResourceSet);
                    }
                }

            // The supplemented flag and info are set only after the merge succeeds. A merge
            // exception leaves them as they were, and in update mode the schema may by then be
            // unsupplemented.
            m_supplementedSchema.IsSupplemented = true;
            SupplementalSchemaInfo supplementalInfo = new SupplementalSchemaInfo(m_supplementedSchema.FullName, m_supplementalSchemaNamesAndPurposes);
            m_supplementedSchema.SetSupplementalInfo(supplementalInfo);

            CustomAttributeLocalizationHelper.ApplyLocalization(m_supplementedSchema);
            }

        private void UnsupplementSchemaContainer()
            {
            IECSupplementableCustomAttributeContainer supplementableCustomAttributeContainer = m_supplementedSchema as IECSupplementableCustomAttributeContainer;
            if (null == supplementableCustomAttributeContainer)
                throw ThrowingPolicy.Apply(new NotImplementedException("IECSupplementableCustomAttributeContainer is not implemented on schema container"));

            supplementableCustomAttributeContainer.UnsupplementContainer();
            }

        private void OrderSupplementalSchemas(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemaList, SortedList<int, IECSchema> schemasByPrecedence, List<IECSchema> localizationSchemas)
            {
            foreach (IECSchema supplementalSchema in supplementalSchemaList)
                {
                // opps, supplemental schemas have no supplemental metadata, throw.
                SupplementalSchemaMetaData metaData = null;
                if (!SupplementalSchemaMetaData.TryGetFromSchema(supplementalSchema, out metaData))
                    {
                    throw ThrowingPolicy.Apply(new SupplementalSchemaMetaDataMissingException(supplementalSchema.FullName));
                    }

                // Dictionary.Add throws on a second schema with the same full name, so a
                // supplement list may not hold the same schema twice.
                m_supplementalSchemaNamesAndPurposes.Add(supplementalSchema.FullName, metaData.SupplementalSchemaPurpose);

                int schemaPrecedence = metaData.SupplementalSchemaPrecedence;

                // Localization supplements never enter precedence ordering. They are turned into
                // resource sets after the merge, and the precedence value read from their metadata
                // goes unused for them.
                if (LocalizationHelper.IsLocalizationSupplementalSchema(supplementalSchema))
                    {
                    localizationSchemas.Add(supplementalSchema);
                    }
                else
                    {
                    // Schemas sharing a precedence key are folded into one merged schema, so the
                    // SortedList keeps one entry per key. A schema whose precedence is taken can
                    // therefore still contribute.
                    if (schemasByPrecedence.ContainsKey(schemaPrecedence))
                        {
                        try
                            {
                            schemasByPrecedence[schemaPrecedence] = CreateMergedSchemaFromSchemasWithEqualPrecedence(schemasByPrecedence[schemaPrecedence], supplementalSchema);
                            }
                        catch (SchemaMergeException ex)
                            {
                            string exceptionMessage;
                            // The key's current value is a merged copy once a third schema with
                            // the same precedence arrives. The message then notes that the
                            // conflicting attribute may have come from an earlier schema rather
                            // than the named one.
                            if (DuplicatedSupplementalSchemaAccessor.IsDuplicated(schemasByPrecedence[schemaPrecedence]))
                                {
                                exceptionMessage = String.Format
                                    (CultureInfo.CurrentCulture,
                                    "The schemas: '{0}', '{1}' have a conflicting custom attribute.  See inner exception for more info.",
                                    schemasByPrecedence[schemaPrecedence].FullName, supplementalSchema.FullName, ex);
                                }
                            else
                                {
                                exceptionMessage = String.Format
                                    (CultureInfo.CurrentCulture,
                                    "The schemas '{0}', '{1}' have a conflicting custom attribute but the schema '{0}' could contain custom attributes from other schemas of equal precedence.  See inner exception for more info",
                                    schemasByPrecedence[schemaPrecedence].FullName, supplementalSchema.FullName, ex);
                                }

                            throw ThrowingPolicy.Apply(new SchemaMergeException(exceptionMessage, ex));
                            }
                        }
                    else
                        {
                        schemasByPrecedence.Add(schemaPrecedence, supplementalSchema);
                        }
                    }
                }
            }

        private static void UnsupplementClasses(IEnumerable<IECClass> classesToClear)
            {
            foreach (IECClass classToClear in classesToClear)
                {
                IECSupplementableCustomAttributeContainer supplementableCustomAttributeContainer = classToClear as IECSupplementableCustomAttributeContainer;
                if (null == supplementableCustomAttributeContainer)
                    throw ThrowingPolicy.Apply(new NotImplementedException("IECCustomAttributeContainer is not implemented on class container"));

                // Clear extra supplementer's custom attributes from the existing class.
                supplementableCustomAttributeContainer.UnsupplementContainer();

                IECRelationshipClass classToClearAsRelationship = classToClear as IECRelationshipClass;
                if (null != classToClearAsRelationship)
                    {
                    IECSupplementableCustomAttributeContainer relationshipClassSourceCustomAttributeContainer = classToClearAsRelationship.Source as IECSupplementableCustomAttributeContainer;
                    if (null == relationshipClassSourceCustomAttributeContainer)
                        throw ThrowingPolicy.Apply(new NotImplementedException("IECCustomAttributeContainer is not implemented on source constraint container"));

                    IECSupplementableCustomAttributeContainer relationshipClassTargetCustomAttributeContainer = classToClearAsRelationship.Target as IECSupplementableCustomAttributeContainer;
                    if (null == relationshipClassTargetCustomAttributeContainer)
                        throw ThrowingPolicy.Apply(new NotImplementedException("IECCustomAttributeContainer is not implemented on target constraint container"));

                    relationshipClassSourceCustomAttributeContainer.UnsupplementContainer();
                    relationshipClassTargetCustomAttributeContainer.UnsupplementContainer();
                    }

                // Transient properties are collected first and removed after the loop. Removing
                // them while enumerating makes the next MoveNext throw InvalidOperationException.
                List<string> transientPropertiesToRemove = new List<string>();

                IEnumerator<IECProperty> propertyEnumerator = classToClear.GetEnumerator(false);
                while (propertyEnumerator.MoveNext())
                    {
                    IECProperty ecProperty = propertyEnumerator.Current;
                    // Transient properties are local copies added during supplementation. Removing
                    // them lets the inherited property show through again.
                    if (TransientPropertyAccessor.IsTransient(ecProperty))
                        {
                        // These cause the enumerator's collection to "change" causing a
                        // an InvalidOperationException to be thrown on next call to
                        // propertyEnumerator.MoveNext().
                        transientPropertiesToRemove.Add(ecProperty.Name);
                        }
                    else
                        {
                        IECSupplementableCustomAttributeContainer supplementableProperty = ecProperty as IECSupplementableCustomAttributeContainer;
                        if (null == supplementableProperty)
                            throw ThrowingPolicy.Apply(new NotImplementedException("IECCustomAttributeContainer is not implemented on property container"));

                        supplementableProperty.UnsupplementContainer();
                        }
                    }

                foreach (string transientPropertyName in transientPropertiesToRemove)
                    {
                    classToClear.Remove(transientPropertyName);
                    }
                }
            }

        private void MergeSchemasIntoSupplementedSchema(SortedList<int, IECSchema> schemasByPrecedence)
            {
            Stack<IECSchema> lowerSchemas = new Stack<IECSchema>();

            foreach (KeyValuePair<int, IECSchema> item in schemasByPrecedence)
                {
                // Precedences at or below the threshold go on a stack and are merged after every
                // higher one. SortedList yields ascending keys, so higher supplements go in lowest
                // first and each overwrites the last; lower ones pop highest first and only fill
                // gaps. With keys 100, 150, 200 and 300, the merge order is 200, 300 as Greater,
                // then 150, 100 as Lower.
                if (item.Key <= PRECEDENCE_THRESHOLD)
                    {
                    lowerSchemas.Push(item.Value);
                    continue;
                    }

                MergeIntoSupplementedSchema(item.Value, SchemaPrecedence.Greater);
                }

            // Lower supplements run last so they see every attribute already set by greater ones.
            // Under the default delegate they only add an attribute where the consolidated
            // container has none.
            while (lowerSchemas.Count > 0)
                MergeIntoSupplementedSchema(lowerSchemas.Pop(), SchemaPrecedence.Lower);
            }

        private void MergeIntoSupplementedSchema(IECSchema supplementalSchema, SchemaPrecedence supplementalPrecedenceCompairedToConsolidated)
            {
            string supplementalSchemaFullName = null;
            try
                {
                IList<IECInstance> supplementalSchemaCustomAttributes = supplementalSchema.GetCustomAttributeList();
                if (m_supplementPrimarySchemaInsteadOfCopy)
                    {
                    supplementalSchemaFullName = supplementalSchema.FullName;
                    }

                MergeCustomAttributeClasses(m_supplementedSchema, supplementalSchemaCustomAttributes, supplementalPrecedenceCompairedToConsolidated, supplementalSchemaFullName, null);
                }
            catch (SchemaMergeException ex)
                {
                throw ThrowingPolicy.Apply(new SchemaMergeException
                    (
                    string.Format
                        (
                        CultureInfo.CurrentCulture,
                        "Failed to merge the custom attributes from the supplemental schema '{0}' into the supplemented schema '{1}'.  See the inner exception for detailed information.",
                        supplementalSchema.FullName,
                        m_supplementedSchema.FullName
                        ),
                    ex
                    ));
                }

            // Merge Classes
            if (null != m_classesToUpdate)
                {
                foreach (IECClass consolidatedECClass in m_classesToUpdate)
                    {
                    try
                        {
                        SupplementClass(supplementalSchema, consolidatedECClass,
                            supplementalPrecedenceCompairedToConsolidated, supplementalSchemaFullName);
                        }
                    catch (SchemaMergeException ex)
                        {
                        throw ThrowingPolicy.Apply(new SchemaMergeException
                            (
                            string.Format
                                (
                                CultureInfo.CurrentCulture,
                                "Failed to merge the customa attributes from the supplemental class '{0}:{1}' into the supplemented class '{2}:{1}'.  See the inner exception for detailed information.",
                                supplementalSchema.FullName,
                                consolidatedECClass.Name,
                                m_supplementedSchema.FullName
                                ),
                            ex
                            ));
                        }
                    }
                }
            else if (!m_onlyUpdateSpecifiedClasses)
                {
                foreach (IECClass consolidatedECClass in m_supplementedSchema.GetClasses())
                    {
                    try
                        {
                        SupplementClass(supplementalSchema, consolidatedECClass,
                            supplementalPrecedenceCompairedToConsolidated, supplementalSchemaFullName);
                        }
                    catch (SchemaMergeException ex)
                        {
                        throw ThrowingPolicy.Apply(new SchemaMergeException
                            (
                            string.Format
                                (
                                CultureInfo.CurrentCulture,
                                "Failed to merge the customa attributes from the supplemental class '{0}:{1}' into the supplemented class '{2}:{1}'.  See the inner exception for detailed information.",
                                supplementalSchema.FullName,
                                consolidatedECClass.Name,
                                m_supplementedSchema.FullName
                                ),
                            ex
                            ));
                        }
                    }
                }
            }

        private void SupplementClass
            (
            IECSchema supplementalSchema,
            IECClass consolidatedECClass,
            SchemaPrecedence supplementalPrecedenceCompairedToConsolidated,
            string supplementalSchemaFullName
            )
            {
            // Only Update existing classes, classes can not be created by supplements.
            IECClass supplementalECClass = supplementalSchema.GetClass(consolidatedECClass.Name);
            if (null != supplementalECClass)
                {
                // Base classes on a supplemental class only produce a warning. They are not
                // merged.
                if (supplementalECClass.HasBaseClasses)
                    {
                    string warningMessage = String.Format(CultureInfo.CurrentCulture, "The class '{0}' from the Supplemental Schema '{1}' has one or more base classes, this is not allowed and in the future may cause an exception.", supplementalECClass.Name, supplementalSchema.FullName);
                    ECObjects.Logger.warning(warningMessage);
                    }

                // Handle the RelationshipClass, and their constraints specially.
                IECRelationshipClass consolidatedRelationshipECClass = consolidatedECClass as IECRelationshipClass;
                if (null != consolidatedRelationshipECClass)
                    {
                    MergeRelationshipClassConstraints(supplementalPrecedenceCompairedToConsolidated, consolidatedECClass, supplementalECClass);
                    }

                IList<IECInstance> supplementalCustomAttributes = supplementalECClass.GetCustomAttributeList();
                if (null != supplementalCustomAttributes)
                    {
                    MergeCustomAttributeClasses(consolidatedECClass, supplementalCustomAttributes, supplementalPrecedenceCompairedToConsolidated,
                        supplementalSchemaFullName, null);
                    }

                // Merge Properties
                MergePropertyCustomAttributes(supplementalPrecedenceCompairedToConsolidated, consolidatedECClass, supplementalECClass);
                }
            }

        private void MergeRelationshipClassConstraints(SchemaPrecedence supplementalPrecedenceCompairedToConsolidated, IECClass consolidatedECClass, IECClass supplementalECClass)
            {
            IECRelationshipClass supplementalECRelationshipClass = supplementalECClass as IECRelationshipClass;
            if (null != supplementalECRelationshipClass)
                {
                // Merge settings into Target Constraint
                IECRelationshipClass consolidatedECRelationshipClass = (IECRelationshipClass)consolidatedECClass;

                string supplementalSchemaFullName = null;
                string mergedSchemaFullName = null; // Create Copy/SupplementPrimarySchema

                // Origins are recorded only when supplementing in place, which is when
                // UnsupplementContainer must later tell supplemental attributes apart.
                if (m_supplementPrimarySchemaInsteadOfCopy)
                    {
                    supplementalSchemaFullName = supplementalECClass.Schema.FullName;
                    mergedSchemaFullName = consolidatedECClass.Schema.FullName;
                    }

                IList<IECInstance> customAttributesList = supplementalECRelationshipClass.Target.GetCustomAttributeList();
                MergeCustomAttributeClasses(consolidatedECRelationshipClass.Target, customAttributesList, supplementalPrecedenceCompairedToConsolidated,
                    supplementalSchemaFullName, mergedSchemaFullName);

                customAttributesList = supplementalECRelationshipClass.Source.GetCustomAttributeList();
                MergeCustomAttributeClasses(consolidatedECRelationshipClass.Source, customAttributesList, supplementalPrecedenceCompairedToConsolidated,
                    supplementalSchemaFullName, mergedSchemaFullName);
                }
            else
                {
                // A relationship class in the primary schema must be matched by a relationship
                // class in the supplement, otherwise the merge fails.
                throw ThrowingPolicy.Apply(new SchemaMergeException(
                    string.Format(CultureInfo.CurrentCulture, "The primary class is an IECRelationshipClass but the supplemental class is not.  Class name: '{0}.{1}'",
                            supplementalECClass.Schema.FullName, supplementalECClass.Name)));
                }
            }

        private void MergePropertyCustomAttributes(SchemaPrecedence supplementalPrecedenceCompairedToConsolidated, IECClass consolidatedECClass, IECClass supplementalECClass)
            {
            ECPropertyCopyOptions options = new ECPropertyCopyOptions();
            options.CopyCustomAttributes = false;

            string supplementalSchemaFullName = null;

            if (m_supplementPrimarySchemaInsteadOfCopy)
                {
                supplementalSchemaFullName = supplementalECClass.Schema.FullName;
                }

            foreach (IECProperty consolidatedECProperty in consolidatedECClass)
                {
                IECProperty supplementalECProperty = supplementalECClass.FindLocalProperty(consolidatedECProperty.Name);
                if (null != supplementalECProperty)
                    {
                    IList<IECInstance> supplementalCustomAttributes = supplementalECProperty.GetCustomAttributeList();

                    // only need to do stuff if there are supplemental CustomAttributes
                    if (null != supplementalCustomAttributes)
                        {
                        // The consolidated property may be inherited. A local copy marked
                        // transient is added so supplemental attributes never land on the base
                        // class property.
                        IECProperty mergedECProperty = consolidatedECClass.FindLocalProperty(consolidatedECProperty.Name);
                        // Create a copy of the existing Property from the original schema because changes are required.
                        if (null == mergedECProperty)
                            {
                            // Custom attributes are not copied, so the transient copy starts empty
                            // apart from what is merged into it next.
                            mergedECProperty = ECPropertyCopier.Copy(consolidatedECProperty, options, m_extendedParameters);
                            TransientPropertyAccessor.SetAsTransient(mergedECProperty);
                            consolidatedECClass.Add(mergedECProperty);

                            // After a local override is added to a class, derived classes that
                            // hold their own local property of the same name have it removed and
                            // re-added.
                            UpdateBasePropertiesOnDerivedClasses(consolidatedECClass, consolidatedECProperty);
                            }
                        else
                            {
                            mergedECProperty = consolidatedECProperty;
                            }

                        MergeCustomAttributeClasses(mergedECProperty, supplementalCustomAttributes, supplementalPrecedenceCompairedToConsolidated,
                            supplementalSchemaFullName, null);
                        }
                    }
                }
            }

        private static void UpdateBasePropertiesOnDerivedClasses(IECClass baseClass, IECProperty propertyToUpdate)
            {
            IECSchema schema = baseClass.Schema;

            foreach (IECClass ecClass in schema.GetClasses())
                {
                if (!ecClass.Is(baseClass))
                    continue;
                
                IECProperty fromDerived = ecClass.FindLocalProperty(propertyToUpdate.Name);
                if (null != fromDerived)
                    {
                    ecClass.Remove(propertyToUpdate.Name);
                    ecClass.Add(fromDerived);
                    }
                }
            }

        private void MergeCustomAttributeClasses(IECCustomAttributeContainer consolidatedCustomAttributeContainer,
            IList<IECInstance> supplementalCustomAttributes, SchemaPrecedence supplementalPrecedenceCompairedToConsolidated,
            string supplementalSchemaFullName, string consolidatedSchemaFullName)
            {
            if (null == supplementalCustomAttributes)
                {
                return;
                }
            foreach (IECInstance supplementalCustomAttribute in supplementalCustomAttributes)
                {
                //skip instances of supplementalSchemaMetaData. They aren't really used.
                if (SupplementalSchemaMetaData.CustomAttributeAccessor == supplementalCustomAttribute.ClassDefinition.Name)
                    {
                    continue;
                    }

                // Both instances are copied by serialization, so delegates and containers never
                // hold the supplemental or consolidated originals.
                IECInstance supplementalCustomAttributeCopy = ECInstanceHelper.CopyInstanceUsingSerialization(supplementalCustomAttribute, m_extendedParameters);
                if (null != supplementalSchemaFullName && null != supplementalCustomAttributeCopy)
                    {
                    CustomAttributeOriginAccessor.SetOrigin(supplementalCustomAttributeCopy, supplementalSchemaFullName);
                    }

                IECInstance consolidatedCustomAttribute = GetCustomAttributeFromContainer(consolidatedCustomAttributeContainer, supplementalCustomAttribute.ClassDefinition);
                // The consolidated instance may be null. The copy helper is called on it anyway,
                // and a null result skips the origin step.
                consolidatedCustomAttribute = ECInstanceHelper.CopyInstanceUsingSerialization(consolidatedCustomAttribute, m_extendedParameters);
                if (null != consolidatedSchemaFullName && null != consolidatedCustomAttribute)
                    {
                    CustomAttributeOriginAccessor.SetOrigin(consolidatedCustomAttribute, consolidatedSchemaFullName);
                    }

                // A delegate registered for the attribute's schema and class wins. Otherwise the
                // per-builder default is used.
                CustomAttributeMergingDelegate mergeCADelegate = GetMergingDelegate(supplementalCustomAttributeCopy);
                mergeCADelegate(consolidatedCustomAttributeContainer, supplementalCustomAttributeCopy, consolidatedCustomAttribute, supplementalPrecedenceCompairedToConsolidated);
                }
            }

        private IECInstance GetCustomAttributeFromContainer(IECCustomAttributeContainer consolidatedCustomAttributeContainer, IECClass customAttributeClass)
            {
            IList<IECInstance> consolidatedCustomAttributes = consolidatedCustomAttributeContainer.GetCustomAttributeList();
            if (null != consolidatedCustomAttributes)
                {
                foreach (IECInstance customAttribute in consolidatedCustomAttributes)
                    {
                    // Only the first matching attribute of the class is returned, or null when the
                    // container has none.
                    if (ECClassHelper.AreEqual(customAttributeClass, customAttribute.ClassDefinition))
                        {
                        return customAttribute;
                        }
                    }
                }

            return null;
            }

        private CustomAttributeMergingDelegate GetMergingDelegate(IECInstance customAttribute)
            {
            CustomAttributeMergingDelegate mergingDelegate = null;
            // The key format "schemaFullName:className" must match the one built in
            // AddCustomAttributeMergingDelegate, or registered delegates are never found.
            string customAttributeClassName = customAttribute.ClassDefinition.Schema.FullName + ":" + customAttribute.ClassDefinition.Name;
            if (null != m_mergingDelegatesByClass && m_mergingDelegatesByClass.TryGetValue(customAttributeClassName, out mergingDelegate))
                {
                return mergingDelegate;
                }
            else
                {
                return m_mergeCustomAttributes;
                }
            }

        private IECSchema CreateMergedSchemaFromSchemasWithEqualPrecedence(IECSchema schema1, IECSchema schema2)
            {
            IECSchema mergedSchema = null;
            // The first fold copies schema1 and marks the copy as duplicated, so the caller's
            // supplemental schema is never changed. Later folds at the same key reuse that copy.
            if (!DuplicatedSupplementalSchemaAccessor.IsDuplicated(schema1))
                {
                mergedSchema = ECSchemaHelper.CopySchema(schema1, m_extendedParameters);
                DuplicatedSupplementalSchemaAccessor.SetAsDuplicated(mergedSchema);
                }
            else
                {
                mergedSchema = schema1;
                }

            // Merge Custom Attribute Containers
            string supplementalSchemaFullName = null;
            string mergedSchemaFullName = null;
            if (m_supplementPrimarySchemaInsteadOfCopy)
                {
                supplementalSchemaFullName = schema2.FullName;
                // mergedSchemaFullName is schema1's name even after later folds, because schema1
                // is what the caller passed in at the time.
                mergedSchemaFullName = schema1.FullName;
                }

            IList<IECInstance> schema2CustomAttributes = schema2.GetPrimaryCustomAttributeList();
            MergeCustomAttributeClasses(mergedSchema, schema2CustomAttributes, SchemaPrecedence.Equal, supplementalSchemaFullName, mergedSchemaFullName);

            // Merge supplement settings only for classes that exist in both the primary schema and the supplemental schema.
            ECClassCopyOptions classCopyOptions = new ECClassCopyOptions();
            classCopyOptions.CopyCustomAttributeInstancesUsingSerialization = true;

            ECPropertyCopyOptions propertyCopyOptions = new ECPropertyCopyOptions();
            propertyCopyOptions.CopyCustomAttributeInstancesUsingSerialization = true;

            if (null != m_classesToUpdate)
                {
                foreach (IECClass mergedSchemaClass in m_classesToUpdate)
                    {
                    IECClass supplementalClass = schema2[mergedSchemaClass.Name];
                    if (null != supplementalClass)
                        MergeClassesWithEqualPrecedence(mergedSchema, supplementalClass, classCopyOptions, propertyCopyOptions, supplementalSchemaFullName, mergedSchemaFullName);
                    }
                }
            else if (!m_onlyUpdateSpecifiedClasses)
                {
                foreach (IECClass supplementalClass in schema2.GetClasses())
                    MergeClassesWithEqualPrecedence(mergedSchema, supplementalClass, classCopyOptions, propertyCopyOptions, supplementalSchemaFullName, mergedSchemaFullName);
                }

            return mergedSchema;
            }

        private void MergeClassesWithEqualPrecedence
            (
            IECSchema mergedSchema,
            IECClass supplementalClass,
            ECClassCopyOptions classCopyOptions,
            ECPropertyCopyOptions propertyCopyOptions,
            string supplementalSchemaFullName,
            string mergedSchemaFullName
            )
            {
            IECClass existingClass = mergedSchema.GetClass(supplementalClass.Name);
            if (null == existingClass)
                {
                // A class only one of the equal-precedence schemas defines is copied whole into
                // the merged schema, together with its attributes.
                existingClass = ECClassCopier.Copy(supplementalClass, classCopyOptions, propertyCopyOptions, m_extendedParameters);
                mergedSchema.AddClass(existingClass);

                // If we copy the class over first, we should add the origin to all of its custom attribute containers.
                if (!string.IsNullOrEmpty(supplementalSchemaFullName))
                    AddOriginToSupplementalClass(existingClass, supplementalSchemaFullName);
                }
            else
                {
                // If the supplemental class is a relationship, merge its constraints
                if (existingClass is IECRelationshipClass)
                    {
                    MergeRelationshipClassConstraints(SchemaPrecedence.Equal, existingClass, supplementalClass);
                    }

                // Merge the supplemental properties 
                foreach (IECProperty supplementalProperty in supplementalClass)
                    {
                    // Properties missing from the merged class are copied in. Existing ones only
                    // have their attributes merged at Equal precedence, which throws on a
                    // duplicate.
                    IECProperty existingProperty = existingClass.FindLocalProperty(supplementalProperty.Name);
                    if (null == existingProperty)
                        {
                        existingProperty = ECPropertyCopier.Copy(supplementalProperty, propertyCopyOptions, m_extendedParameters);
                        existingClass.Add(existingProperty);
                        if (!string.IsNullOrEmpty(supplementalSchemaFullName))
                            {
                            AddOriginToCustomAttributeContainer(existingProperty, supplementalSchemaFullName);
                            }
                        }
                    else
                        {
                        IList<IECInstance> supplementalCustomAttributes = supplementalProperty.GetPrimaryCustomAttributeList();
                        MergeCustomAttributeClasses(existingProperty, supplementalCustomAttributes,
                            SchemaPrecedence.Equal, supplementalSchemaFullName, mergedSchemaFullName);
                        }
                    }

                // Merge the supplemental class option settings
                IList<IECInstance> customAttributeInstances = supplementalClass.GetPrimaryCustomAttributeList();
                MergeCustomAttributeClasses(existingClass, customAttributeInstances, SchemaPrecedence.Equal, supplementalSchemaFullName, mergedSchemaFullName);
                }
            }

        private static void AddOriginToSupplementalClass(IECClass supplementalClass, string supplementalSchemaFullName)
            {
            AddOriginToCustomAttributeContainer(supplementalClass, supplementalSchemaFullName);

            IECRelationshipClass supplementalRelationshipClass = supplementalClass as IECRelationshipClass;
            if (null != supplementalRelationshipClass)
                {
                AddOriginToCustomAttributeContainer(supplementalRelationshipClass.Source, supplementalSchemaFullName);
                AddOriginToCustomAttributeContainer(supplementalRelationshipClass.Target, supplementalSchemaFullName);
                }

            foreach (IECProperty supplementalProperty in supplementalClass)
                {
                IECProperty getter = supplementalClass.FindLocalProperty(supplementalProperty.Name);
                AddOriginToCustomAttributeContainer(getter, supplementalSchemaFullName);
                }
            }

        private static void AddOriginToCustomAttributeContainer(IECCustomAttributeContainer supplementalContainer, string supplementalSchemaFullName)
            {
            IList<IECInstance> customAttributes = supplementalContainer.GetCustomAttributeList();
            if (null != customAttributes)
                {
                foreach (IECInstance customAttribute in customAttributes)
                    {
                    CustomAttributeOriginAccessor.SetOrigin(customAttribute, supplementalSchemaFullName);
                    }
                }
            }

        private void DefaultMergeCustomAttributesDelegate
            (
            IECCustomAttributeContainer consolidatedCustomAttributeContainer,
            IECInstance supplementalCustomAttribute,
            IECInstance consolidatedCustomAttribute,
            SchemaPrecedence supplementalPrecedenceCompairedToConsolidated
            )
            {
            IECClass customAttributeClass = supplementalCustomAttribute.ClassDefinition;

            // Greater overwrites whatever is consolidated. Equal throws if a primary attribute of
            // the same class already exists. Lower writes only when nothing is there yet.
            if (SchemaPrecedence.Greater == supplementalPrecedenceCompairedToConsolidated)
                consolidatedCustomAttributeContainer.SetConsolidatedCustomAttribute(supplementalCustomAttribute);
            else if (SchemaPrecedence.Equal == supplementalPrecedenceCompairedToConsolidated)
                {
                // Equal precedence reaches this point only while schemas that share a precedence
                // are combined. Two of them defining the same attribute on the same container is a
                // conflict, not something to resolve by order.
                if (null != consolidatedCustomAttributeContainer.GetPrimaryCustomAttributes(customAttributeClass))
                    {
                    throw ThrowingPolicy.Apply(new SchemaMergeException("The CustomAttribute: " + customAttributeClass.Schema.FullName + ":" + customAttributeClass.Name + " exists in the same place in two schemas who have the same precedence.\n"));
                    }

                consolidatedCustomAttributeContainer.SetCustomAttribute(supplementalCustomAttribute);
                }
            else
                {
                if (null == consolidatedCustomAttribute)
                    {
                    consolidatedCustomAttributeContainer.SetConsolidatedCustomAttribute(supplementalCustomAttribute);
                    }
                }
            }

        internal static void IgnoreSupplementalCustomAttributeMergingDelegate
            (
            IECCustomAttributeContainer consolidatedCustomAttributeContainer,
            IECInstance supplementalCustomAttribute,
            IECInstance consolidatedCustomAttribute,
            SchemaPrecedence supplementalPrecedenceCompairedToConsolidated
            )
            {
            return;
            }

        /// <summary>
        /// Determines if a <paramref name="supplementalSchema"/> can be used to supplement a given <paramref name="primarySchema"/>
        /// </summary>
        /// <param name="supplementalSchema">This must have supplemental customattribute information on it, and must reference the given
        /// <paramref name="primarySchema"/> as its primary schema.</param>
        public static bool CanSupplementSchema(IECSchema primarySchema, IECSchema supplementalSchema, object context)
            {
            if (null == primarySchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primaySchema"));

            if (null == supplementalSchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchema"));

            SupplementalSchemaMetaData metaData = null;
            return CanSupplementSchema(primarySchema.Name, primarySchema.VersionMajor, primarySchema.VersionMinor, supplementalSchema, out metaData, context);
            }

        internal static bool CanSupplementSchema(string primarySchemaName, int primarySchemaVersionMajor, int primarySchemaVersionMinor, IECSchema supplementalSchema, out SupplementalSchemaMetaData supplementalMetadata, object context)
            {
            if (string.IsNullOrEmpty(primarySchemaName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchemaName"));

            // Versions must be zero or more. Minor is checked here but only major has to match.
            if (-1 >= primarySchemaVersionMajor)
                throw ThrowingPolicy.Apply(new ArgumentException("Invalid Version Major.", "primarySchemaVersionMajor"));

            if (-1 >= primarySchemaVersionMinor)
                throw ThrowingPolicy.Apply(new ArgumentException("Invalid Version Minor.", "primarySchemaVersionMinor"));

            if (null == supplementalSchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchema"));

            if (!SupplementalSchemaMetaData.TryGetFromSchema(supplementalSchema, out supplementalMetadata))
                {
                // Does not have supplemental metadata, definitely not a supplementalschema
                return false;
                }

            if (supplementalMetadata.PrimarySchemaName != primarySchemaName)
                {
                // Primary schema name doesn't match the primary schema object name!
                return false;
                }

            // Only the major version has to match. A supplement written for any minor version is
            // accepted.
            if (supplementalMetadata.PrimarySchemaMajorVersion != primarySchemaVersionMajor)
                {
                // If the supplemental schema targets a different Major version of the
                // Primary schema, it is not a valid supplement for the primary schema.
                return false;
                }

            return true;
            }

        /// <summary>
        /// Trolls through the possibleSupplementalSchemas and returns those which meet the base criteria for being an actual supplemental schema for the 
        /// given primary schema.
        /// </summary>
        /// <returns>A list of <see cref="IECSchema"/>s which actually supplement the given schema.</returns>
        public static IList<IECSchema> BuildListOfSupplementalSchemas(string primarySchemaName, int primarySchemaVersionMajor, int primarySchemaVersionMinor, List<IECSchema> possibleSupplementalSchemas, object context)
            {
            if (string.IsNullOrEmpty(primarySchemaName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchemaName"));

            if (-1 >= primarySchemaVersionMajor)
                throw ThrowingPolicy.Apply(new ArgumentException("Invalid Version Major.", "primarySchemaVersionMajor"));

            if (-1 >= primarySchemaVersionMinor)
                throw ThrowingPolicy.Apply(new ArgumentException("Invalid Version Minor.", "primarySchemaVersionMinor"));

            if (null == possibleSupplementalSchemas)
                throw ThrowingPolicy.Apply(new ArgumentNullException("possibleSupplementalSchemas"));

            List<IECSchema> supplementalSchemaList = new List<IECSchema>();
            foreach (IECSchema foundSupplementalSchema in possibleSupplementalSchemas)
                {
                AddSupplementalSchemaToList(primarySchemaName, primarySchemaVersionMajor, primarySchemaVersionMinor, foundSupplementalSchema, supplementalSchemaList);
                }

            return supplementalSchemaList;
            }

        /// <summary>
        /// Trolls through the possibleSupplementalSchemas and returns those which meet the base criteria for being an actual supplemental schema for the 
        /// given <paramref name="primarySchema"/>
        /// </summary>
        /// <returns>A list of <see cref="IECSchema"/>s which actually supplement the given schema.</returns>
        public static IList<IECSchema> BuildListOfSupplementalSchemas(IECSchema primarySchema, List<IECSchema> possibleSupplementalSchemas, object context)
            {
            if (null == primarySchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchema"));

            return BuildListOfSupplementalSchemas(primarySchema.Name, primarySchema.VersionMajor, primarySchema.VersionMinor, possibleSupplementalSchemas, context);
            }

        private static void AddSupplementalSchemaToList(string primarySchemaName, int primarySchemaVersionMajor, int primarySchemaVersionMinor, IECSchema foundSupplementalSchema, List<IECSchema> supplementalSchemaList)
            {
            if (null == foundSupplementalSchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("foundSupplementalSchema"));

            if (null == supplementalSchemaList)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchemaList"));

            SupplementalSchemaMetaData foundSupplementalMetadata = null;
            if (!CanSupplementSchema(primarySchemaName, primarySchemaVersionMajor, primarySchemaVersionMinor, foundSupplementalSchema, out foundSupplementalMetadata, null))
                {
                return;
                }

            // If the container list is empty there's no need to run comparisons, just add the discovered supplemental schema.
            if (supplementalSchemaList.Count == 0)
                {
                supplementalSchemaList.Add(foundSupplementalSchema);
                return;
                }

            // Iterate over the supplemental schemas in our list already.
            bool shouldAdd = true;
            int replaceIdx = -1;
            for (int i = 0; i < supplementalSchemaList.Count; i++)
                {
                IECSchema existingSupplementalSchema = supplementalSchemaList[i];

                // Supplemental Schema names must match, if they don't move on to the next schema
                if (!existingSupplementalSchema.Name.Equals(foundSupplementalSchema.Name, StringComparison.CurrentCultureIgnoreCase))
                    continue;

                shouldAdd = false;
                // Already have the same supplemental schema, double check that its the same version.
                int compareVersions = CompareSchemaVersions(foundSupplementalSchema, existingSupplementalSchema);
                // An identical version is already present, so the list stays unchanged.
                if (0 == compareVersions)
                    {
                    break;
                    }

                SupplementalSchemaMetaData existingMetadata = null;
                if (!SupplementalSchemaMetaData.TryGetFromSchema(existingSupplementalSchema, out existingMetadata))
                    {
                    // Existing supplemental schema is missing metadata; that should not happen, but
                    // as long as it continues we are protected.  We definitely don't want to toss the
                    // existing one though; it may or may not be the right version.
                    break;
                    }

                if (existingMetadata.PrimarySchemaMinorVersion != foundSupplementalMetadata.PrimarySchemaMinorVersion)
                    {
                    // When they target different minor versions, the priority is an exact match
                    // with the requested minor, then the higher targeted minor. With a requested
                    // minor of 3, targets of 2 and 5 keep 5, while targets of 3 and 5 keep 3.
                    if (existingMetadata.PrimarySchemaMinorVersion == primarySchemaVersionMinor)
                        {
                        // Existing solution matches the version we're trying to create, 
                        // it should not be replaced
                        break;
                        }
                    if (foundSupplementalMetadata.PrimarySchemaMinorVersion == primarySchemaVersionMinor)
                        {
                        // If they don't match, and this one does, 
                        // replace the one in the list.
                        replaceIdx = i;
                        break;
                        }
                    // NEXT, if one is higher, it should replace the lower.
                    if (existingMetadata.PrimarySchemaMinorVersion < foundSupplementalMetadata.PrimarySchemaMinorVersion)
                        {
                        // New one is higher version
                        replaceIdx = i;
                        break;
                        }

                    // Doesn't match 
                    break;
                    }

                // Both schemas are the same major and minor versions for the primary schema they
                // supplement, look at which one has a higher version, and replace accordingly
                if (1 == compareVersions)
                    {
                    // New version is higher
                    replaceIdx = i;
                    }

                break;
                }
            if (-1 < replaceIdx)
                {
                supplementalSchemaList[replaceIdx] = foundSupplementalSchema;
                }
            else if (shouldAdd)
                {
                supplementalSchemaList.Add(foundSupplementalSchema);
                }
            }

        /// <summary>
        /// Returns 1, -1 or 0, comparing the major version and then the minor version.
        /// </summary>
        private static int CompareSchemaVersions(IECSchema firstSchema, IECSchema secondSchema)
            {
            // Neither null check throws. Null schemas fail on the next property access instead.
            if (null == firstSchema)
                ThrowingPolicy.Apply(new ArgumentNullException("firstSchema"));

            if (null == secondSchema)
                ThrowingPolicy.Apply(new ArgumentNullException("secondSchema"));

            if (firstSchema.VersionMajor > secondSchema.VersionMajor)
                {
                return 1;
                }
            if (firstSchema.VersionMajor < secondSchema.VersionMajor)
                {
                return -1;
                }
            if (firstSchema.VersionMinor > secondSchema.VersionMinor)
                {
                return 1;
                }
            if (firstSchema.VersionMinor < secondSchema.VersionMinor)
                {
                return -1;
                }

            return 0;
            }
        }
    }
