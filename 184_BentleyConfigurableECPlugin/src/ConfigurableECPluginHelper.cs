/*
 * Supports a configurable navigation plugin with helper checks. They test whether a connection
 * belongs to a registered plugin, whether a schema or element is hidden or acceptable, and which
 * classes of a schema appear at the top of a browser tree. They also count instances through count
 * queries and copy a query by serializing it. The top-level class lookup is the most involved
 * path. GetTopLevelClasses reads an optional "off" switch from the extended parameters, then asks
 * up to three sources in fixed order: browser settings, custom attributes, then a filter string in
 * the extended parameters. The first source that defines anything decides the answer. The class
 * holds no state; every method works only on its arguments and on the services it obtains from
 * factories.
 */
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using ECBSettings = Bentley.EC.Controls.ECBSettings;

namespace Bentley.ConfigurableECPlugin
{
    internal static class ConfigurableECPluginHelper
    {
        /// <summary>
        /// Values of the "ECB_TREE_ECCLASSES_TO_SHOW_AT_TOP_LEVEL_OFF" parameter, each of which
        /// skips one source of top-level classes; they are stored in upper case so they can be
        /// compared with an upper-cased option.
        /// </summary>
        private const string TopLevelClassFilterOptions_CustomAttributeFilterOff = "CUSTOMATTRIBUTEFILTEROFF";
        private const string TopLevelClassFilterOptions_CFGFilterOff = "CFGFILTEROFF";
        private const string TopLevelClassFilterOptions_ECSettingsFilterOff = "ECSETTINGSFILTEROFF";

        /// <summary>
        /// Returns true only when the connection's plugin ID exactly matches one of the plugin
        /// identifiers registered for the connection's session; a null identifier collection yields
        /// false.
        /// </summary>
        internal static bool IsConnectionSupported(RepositoryConnection connection)
        {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

            ICollection<ECPluginIdentifier> identifiers = service.GetECPluginIdentifierCollection(connection.Session);

            if (null != identifiers)
            {
                string ecPluginID = connection.RepositoryIdentifier.ECPluginID;

                foreach (ECPluginIdentifier identifier in identifiers)
                {
                    // Plain string equality, so the match is ordinal and case-sensitive.
                    if (ecPluginID == identifier.ECPluginID)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A missing DisplayOptions attribute counts as not hidden, so metadata without display
        /// options is always shown.
        /// </summary>
        internal static bool IsHidden(IExtensibleMetadata extensibleMetadata)
        {
            if (extensibleMetadata == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extensibleMetadata"));

            DisplayOptions displayOptions = DisplayOptions.Get(extensibleMetadata);

            if (displayOptions == null)
                return false;
            return displayOptions.Hidden;
        }

        /// <summary>
        /// Same lookup as IsHidden but reads the HideRelated flag; with no DisplayOptions the
        /// answer is false.
        /// </summary>
        internal static bool HideRelated(IExtensibleMetadata extensibleMetadata)
        {
            if (extensibleMetadata == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extensibleMetadata"));

            DisplayOptions displayOptions = DisplayOptions.Get(extensibleMetadata);

            if (displayOptions == null)
                return false;
            return displayOptions.HideRelated;
        }

        /// <summary>
        /// Rejects the two standard Bentley schemas by exact name and any schema that carries
        /// supplemental-schema metadata; every other schema is accepted.
        /// </summary>
        internal static bool IsAcceptableSchema(IECSchema schema)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            if ("Bentley_Standard_Classes" == schema.Name || "Bentley_Standard_CustomAttributes" == schema.Name)
                return false;

            //Filter out supplemental schemas.
            SupplementalSchemaMetaData metaData;

            if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out metaData) && metaData != null)
                return false;

            return true;
        }

        /// <summary>
        /// Compares only the part of each name before the first dot, so "Foo.01.00" and "Foo.02.00"
        /// both reduce to "Foo" and are equal, while "Foo" and "foo" are not. Both names must be
        /// non-null because IndexOf is called on them.
        /// </summary>
        internal static bool AreSchemaNamesEquivalent(string schemaName1, string schemaName2)
        {
            string normalizedName1 = schemaName1;
            string normalizedName2 = schemaName2;

            int index1 = normalizedName1.IndexOf('.');
            int index2 = normalizedName2.IndexOf('.');

            if (index1 != -1)
                normalizedName1 = normalizedName1.Substring(0, index1);

            if (index2 != -1)
                normalizedName2 = normalizedName2.Substring(0, index2);

            return normalizedName1.Equals(normalizedName2);
        }


        /// <summary>
        /// Returns null if unable to get the list of classes 
        /// Returns an empty list if the schema defines that there are no top level classes
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        internal static List<IECClass> GetTopLevelClasses(IECSchema schema, Collections.IExtendedParameters extendedParameters)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            // Stays empty when the parameter is absent, which lets all three sources below be
            // consulted.
            string topLevelClassFilterOption = string.Empty;
            if (null != extendedParameters && extendedParameters.TryGetValueAs<string>
                ("ECB_TREE_ECCLASSES_TO_SHOW_AT_TOP_LEVEL_OFF", out topLevelClassFilterOption))
            {
                // A parameter that is present but empty makes the whole lookup give up with null.
                if (string.IsNullOrEmpty(topLevelClassFilterOption))
                {
                    return null;
                }
                // Only the custom-attribute, CFG and ECSettings "off" values pass this check; any
                // other value returns null here.
                if (!(TopLevelClassFilterOptions_CustomAttributeFilterOff.ToUpperInvariant() == topLevelClassFilterOption.ToUpperInvariant() ||
                    TopLevelClassFilterOptions_CFGFilterOff.ToUpperInvariant() == topLevelClassFilterOption.ToUpperInvariant() ||
                    TopLevelClassFilterOptions_ECSettingsFilterOff.ToUpperInvariant() == topLevelClassFilterOption.ToUpperInvariant()))
                {
                    return null;
                }
            }
            List<IECClass> topLevelClasses;
            bool allClassesAreAtTheTop;

            // Each block below runs unless the option names exactly its own source. For example
            // "cfgFilterOff" upper-cases to "CFGFILTEROFF", so the browser-settings and
            // custom-attribute sources are still tried and only the extended-parameter source is
            // skipped.
            if (string.IsNullOrEmpty(topLevelClassFilterOption) || TopLevelClassFilterOptions_ECSettingsFilterOff != topLevelClassFilterOption.ToUpperInvariant())
            {
                if (AreTopLevelClassesDefinedInECBSettings(schema, out topLevelClasses, out allClassesAreAtTheTop, extendedParameters))
                {
                    // A source that defines classes ends the search. A specific list is returned,
                    // while a source that puts every class at the top returns null, which the
                    // caller treats as no filtering.
                    if (!allClassesAreAtTheTop)
                    {
                        return topLevelClasses;
                    }
                    else 
                    {
                        return null;
                    }
                }
            }

            // Reached only when browser settings are skipped or define nothing for this schema.
            if (string.IsNullOrEmpty(topLevelClassFilterOption) || TopLevelClassFilterOptions_CustomAttributeFilterOff != topLevelClassFilterOption.ToUpperInvariant())
            {
                if (AreTopLevelClassesDefinedByCustomAttributes(schema, out topLevelClasses, out allClassesAreAtTheTop))
                {
                    if (!allClassesAreAtTheTop)
                    {
                        return topLevelClasses;
                    }
                    else 
                    {
                        return null;
                    }
                }
            }

            // Last source; if it defines nothing as well, the method falls through to null.
            if (string.IsNullOrEmpty(topLevelClassFilterOption) || TopLevelClassFilterOptions_CFGFilterOff != topLevelClassFilterOption.ToUpperInvariant())
            {
                if (AreTopLevelClassesDefinedInExtendedParameters(schema, out topLevelClasses, out allClassesAreAtTheTop, extendedParameters))
                {
                    if (!allClassesAreAtTheTop)
                    {
                        return topLevelClasses;
                    }
                    else 
                    {
                        return null;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Parses a filter string into class-name lists keyed by schema, then looks up this schema
        /// by short name first and by full name second. Matching classes are appended to the
        /// caller's list. Returns false when the string cannot be parsed or does not mention the
        /// schema.
        /// </summary>
        private static bool TryGetTopLevelClassesFromFilter(string topLevelClassFilter, IECSchema schema, ref List<IECClass> topLevelClasses, ref bool allClassesAreAtTheTop)
        {
            allClassesAreAtTheTop = false;
            IDictionary<string, IList<string>> schemaClasses;

            if (!ECBSettings.TopLevelItemFilterHelper.TryParseTopLevelClassFilterString(topLevelClassFilter, out schemaClasses))
                return false;

            IList<string> topLevelClassNames;

            if (!schemaClasses.TryGetValue(schema.Name, out topLevelClassNames) &&
                !schemaClasses.TryGetValue(schema.FullName, out topLevelClassNames))
                return false;

            foreach (string topLevelClassName in topLevelClassNames)
            {
                // "*" marks all classes as top level and stops reading. Classes listed before it
                // stay in the list but are ignored by GetTopLevelClasses, which then returns null.
                if ("*" == topLevelClassName)
                {
                    allClassesAreAtTheTop = true;
                    break;
                }

                // "none" stops reading with the flag cleared. For "A,none,B" only A is kept; for
                // "none" alone the list stays empty, so the schema shows no top-level classes.
                if ("none" == topLevelClassName)
                {
                    allClassesAreAtTheTop = false;
                    break;
                }

                // Names that the schema does not contain come back null and are skipped silently.
                IECClass ecClass = schema[topLevelClassName];

                if (null != ecClass)
                    topLevelClasses.Add(ecClass);
            }

            return true;
        }

        /// <summary>
        /// Reads the "TopLevelItemsFilter" section of the browser settings stored in the extended
        /// parameters. It turns that section into a filter string and hands it to
        /// TryGetTopLevelClassesFromFilter. Any missing piece returns false with a null list.
        /// </summary>
        private static bool AreTopLevelClassesDefinedInECBSettings(IECSchema schema, out List<IECClass> topLevelClasses, out bool allClassesAreAtTheTop, Collections.IExtendedParameters extendedParameters)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            topLevelClasses = null;
            allClassesAreAtTheTop = false;

            if (extendedParameters == null)
                return false;

            IDictionary<string, IDictionary<string, string>> ecbrowserSettings = null;
            if (!ECBSettings.ECBrowserSettings.TryGetSettings(extendedParameters, out ecbrowserSettings))
                return false;

            IDictionary<string, string> topLevelItemsFilterSettings = null;
            if (!ecbrowserSettings.TryGetValue("TopLevelItemsFilter", out topLevelItemsFilterSettings))
                return false;

            string topLevelClassFilter = ECBSettings.TopLevelItemFilterHelper.GetTopLevelClassFilterFromSettings(topLevelItemsFilterSettings);
            if (string.IsNullOrEmpty(topLevelClassFilter))
                return false;

            // The list must exist before the call because the parser only appends to it.
            topLevelClasses = new List<IECClass>();

            if (!TryGetTopLevelClassesFromFilter(topLevelClassFilter, schema, ref topLevelClasses, ref allClassesAreAtTheTop))
                return false;

            return true;
        }


        /// <summary>
        /// A class-level ItemsBrowserTreePresentation attribute overrides the schema-level one. For
        /// example, with the schema attribute set to ShowAtTopLevel true, class A without an
        /// attribute is included and class B with ShowAtTopLevel false is excluded. Relationship
        /// classes are neither counted nor included.
        /// </summary>
        private static bool AreTopLevelClassesDefinedByCustomAttributes(IECSchema schema, out List<IECClass> topLevelClasses, out bool allClassesAreAtTheTop)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            topLevelClasses = new List<IECClass>();
            int classCount = 0;

            //First check if one of the classes has the ShowAtTopLevel custom attribute.
            bool classesAreDefinedToShowAtTopLevel = false;
            ItemsBrowserTreePresentation schemaItemTreePresentationAttribute = EncapsulatedECCustomAttribute<IExtensibleMetadata, ItemsBrowserTreePresentation>.Get(schema);
            foreach (IECClass ecClass in schema.GetDomainClasses())
            {
                if (ecClass is IECRelationshipClass)
                    continue;

                ++classCount;
                ItemsBrowserTreePresentation itemTreePresentationAttribute =
                    EncapsulatedECCustomAttribute<IExtensibleMetadata, ItemsBrowserTreePresentation>.Get(ecClass);

                if (null != itemTreePresentationAttribute)
                    classesAreDefinedToShowAtTopLevel = true;

                // With neither attribute present, the class cannot be a top-level class.
                if (null == itemTreePresentationAttribute && null == schemaItemTreePresentationAttribute)
                    continue;

                if ((null == itemTreePresentationAttribute) && (!schemaItemTreePresentationAttribute.ShowAtTopLevel))
                    continue;

                if ((null != itemTreePresentationAttribute) && (!itemTreePresentationAttribute.ShowAtTopLevel))
                    continue;

                topLevelClasses.Add(ecClass);
            }

            // Compares against the non-relationship class count. A schema whose only classes are
            // relationships gives 0 == 0, so it reports that all classes are at the top.
            allClassesAreAtTheTop = topLevelClasses.Count == classCount;

            // Reports a definition whenever the schema carries the attribute or any class does,
            // even if the resulting list is empty.
            return classesAreDefinedToShowAtTopLevel || !(null == schemaItemTreePresentationAttribute);
        }

        /// <summary>
        /// Uses the filter string from the "ECB_TREE_ECCLASSES_TO_SHOW_AT_TOP_LEVEL" parameter. An
        /// absent or empty value returns false with a null list, so GetTopLevelClasses moves on.
        /// </summary>
        private static bool AreTopLevelClassesDefinedInExtendedParameters(IECSchema schema, out List<IECClass> topLevelClasses, out bool allClassesAreAtTheTop, Collections.IExtendedParameters extendedParameters)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            topLevelClasses = null;
            allClassesAreAtTheTop = false;

            if (extendedParameters == null)
                return false;

            string topLevelClassFilter;
            if (!extendedParameters.TryGetValueAs<string>("ECB_TREE_ECCLASSES_TO_SHOW_AT_TOP_LEVEL", out topLevelClassFilter) ||
                string.IsNullOrEmpty(topLevelClassFilter))
                return false;

            topLevelClasses = new List<IECClass>();

            if (!TryGetTopLevelClassesFromFilter(topLevelClassFilter, schema, ref topLevelClasses, ref allClassesAreAtTheTop))
                return false;

            return true;
        }

        /// <summary>
        /// Answers only whether custom attributes define top-level classes; the computed list and
        /// flag are discarded.
        /// </summary>
        internal static bool IsTopLevelClassesDefinedByCustomAttribute(IECSchema schema)
        {
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            List<IECClass> topLevelClasses;
            bool allClassesAreAtTheTop;

            return AreTopLevelClassesDefinedByCustomAttributes(schema, out topLevelClasses, out allClassesAreAtTheTop);
        }

        internal static string GetDisplayItemType(Bentley.EC.AbstractUI.AUIDisplayItem displayItem)
        {
            if (displayItem == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("displayItem"));

            string displayItemType = string.Empty;

            // The out argument replaces the initial empty string with whatever the lookup assigns.
            Bentley.EC.Presentation.Navigation.StandardDisplayItemType.TryGetFrom(displayItem.ExtendedData, out displayItemType);

            return displayItemType;
        }

        /// <summary>
        /// Items with no type are rejected. Search-root items pass for any schema, and other items
        /// pass only when their key's schema name equals the given full name exactly.
        /// </summary>
        internal static bool IsSupportedDisplayItem(Bentley.EC.AbstractUI.AUIDisplayItem displayItem, string fullSchemaName)
        {
            string displayItemType = string.Empty;

            Bentley.EC.Presentation.Navigation.StandardDisplayItemType.TryGetFrom(displayItem.ExtendedData, out displayItemType);

            if (string.IsNullOrEmpty(displayItemType))
                return false;

            if (DisplayItemType.ECBrowserSearchRoot_Item == displayItemType)
                return true;

            if (displayItem.Key.SchemaName != fullSchemaName)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the query stored under "ConfigurableNavigationProviderQuery"; the cast throws
        /// InvalidCastException if that entry holds another type.
        /// </summary>
        internal static ECQuery GetPredefinedQuery(Bentley.Collections.IExtendedParameters extendedParameters)
        {
            if (extendedParameters == null)
                return null;

            if (extendedParameters.ContainsKey("ConfigurableNavigationProviderQuery"))
            {
                return (ECQuery)extendedParameters["ConfigurableNavigationProviderQuery"];
            }
            return null;
        }

        /// <summary>
        /// A null "MaximumNumberOfItems" option means no limit, expressed as int.MaxValue.
        /// </summary>
        internal static int GetMaxCountOfInstanceNodes(Bentley.Collections.IExtendedParameters extendedParameters)
        {
            IECInstance options = ConfigurableNavigationProvider.GetOptions(extendedParameters);
            int maxInstances = int.MaxValue;

            if (!options["MaximumNumberOfItems"].IsNull)
                maxInstances = options["MaximumNumberOfItems"].IntValue;

            return maxInstances;
        }

        /// <summary>
        /// Runs a count query for the single class and reads "Count" from the first result row.
        /// Returns false when counting is unsupported or no row comes back, leaving the count at 0.
        /// </summary>
        internal static bool GetInstanceCount(out int instanceCount, RepositoryConnection connection, IECClass ecClass, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            instanceCount = 0;

            if (!InstanceCountHelper.InstanceCountIsSupported(connection))
                return false;

            ECQuery query = InstanceCountHelper.CreateInstanceCountQuery(new IECClass[] { ecClass });

            using (QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 1, extendedParameters))
            {
                foreach (IECInstance resultInstance in results.ElementsInAllPages)
                {
                    instanceCount = resultInstance["Count"].IntValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one count query over all visible schemas and sums the per-class counts it
        /// returns. Relationship classes are skipped, and hidden classes are skipped unless hidden
        /// types are shown.
        /// </summary>
        internal static bool GetInstanceCountBySchemas(out int instanceCount, RepositoryConnection connection, IList<IECSchema> schemas, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            instanceCount = 0;

            if (!InstanceCountHelper.InstanceCountIsSupported(connection))
                return false;

            // Maps each full schema name to its schema so result rows, which carry schema and
            // class names as strings, can be resolved back to classes. Adding the same full name
            // twice would throw, so the schemas must be distinct.
            IDictionary<string, IECSchema> ecSchemaDictionary = new Dictionary<string, IECSchema>();
            bool showHiddenTypes = ConfigurableNavigationProvider.ShowHiddenTypesOption.Show == ConfigurableNavigationProvider.GetShowHiddenTypesOption(extendedParameters);

            // Starts with no classes, so only the schema-name criteria added below restrict the
            // query.
            ECQuery query = InstanceCountHelper.CreateInstanceCountQuery(new IECClass[] { });

            bool previouslyAddedWhereClause = false;
            Expression expression;
            WhereCriteria whereCriteria;
            foreach (IECSchema schema in schemas)
            {
                if (!IsHidden(schema) || showHiddenTypes)
                {
                    ecSchemaDictionary.Add(schema.FullName, schema);

                    expression = new Expression(RelationalOperator.EQ, "ECSchemaName", schema.FullName);
                    whereCriteria = query.WhereClause;
                    whereCriteria.Add(expression);

                    // The first expression has no operator before it; each later one is joined
                    // with OR. Two visible schemas A and B give ECSchemaName = A OR ECSchemaName =
                    // B.
                    if (previouslyAddedWhereClause)
                        whereCriteria.SetLogicalOperatorBefore(whereCriteria.IndexOf(expression),
                            LogicalOperator.OR);

                    previouslyAddedWhereClause = true;
                }
            }

            // With every schema hidden there is nothing to count; the method succeeds with a count
            // of 0 instead of running an unrestricted query.
            if (query.WhereClause.Count == 0)
                return true;

            using (QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 1, extendedParameters))
            {
                IECClass ecClass;
                foreach (IECInstance resultInstance in results.ElementsInAllPages)
                {
                    // Indexing both the dictionary and the schema assumes each row names a schema
                    // added above and a class it contains.
                    ecClass = ecSchemaDictionary[resultInstance["ECSchemaName"].StringValue][resultInstance["ECClassName"].StringValue];

                    if (ecClass is ECRelationshipClass)
                        continue;

                    // Class visibility is checked separately from schema visibility, so a visible
                    // schema can still contribute no counts from its hidden classes.
                    if (!IsHidden(ecClass) || showHiddenTypes)
                        instanceCount += resultInstance["Count"].IntValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Forward navigation goes from source to target, so the target is the related instance;
        /// any other direction yields the source.
        /// </summary>
        internal static IECInstance GetRelatedInstance(RelatedInstanceDirection direction, IECRelationshipInstance relationshipInstance)
        {
            IECInstance relatedInstance;
            if (direction == RelatedInstanceDirection.Forward)
            {
                relatedInstance = relationshipInstance.Target;
            }
            else
            {
                relatedInstance = relationshipInstance.Source;
            }

            return relatedInstance;
        }

        /// <summary>
        /// Checks that the class name and the relationship direction match the specified values,
        /// and that the ownerInstance is pointing at the correct end of the relationship.
        /// </summary>
        internal static bool CompareClassAndDirection(IECRelationshipInstance relationshipInstance, string className, RelatedInstanceDirection direction, IECInstance ownerInstance)
        {
            // Class names are compared ordinally and case-sensitively.
            if (className != relationshipInstance.ClassDefinition.Name)
                return false;

            if (direction == RelatedInstanceDirection.Forward)
            {
                // The comparison uses the interface's default operator, so it is reference
                // identity: an equal but separate instance object does not match.
                if (relationshipInstance.Source != ownerInstance)
                    return false;
            }
            else
            {
                if (relationshipInstance.Target != ownerInstance)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Makes an independent copy of the query by writing it to XML in memory and reading it
        /// back. Null arguments or a connection that is not open return null, and so does any
        /// exception during the round trip.
        /// </summary>
        internal static ECQuery CopyECQuery(ECQuery query, RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            if (query == null || connection == null || extendedParameters == null)
                return null;

            if (ConnectionState.Open != RepositoryConnectionServiceFactory.GetService().GetState(connection, extendedParameters))
            {
                return null;
            }

            try
            {
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    // The copied parameters receive the connection's schema context so
                    // deserialization can resolve the query's schemas and classes, without
                    // changing the caller's parameters.
                    Bentley.Collections.IExtendedParameters extendedParams =
                        Collections.ExtendedParameters.Create(extendedParameters);
                    QueryDeserializationSchemaContext.SetIn(extendedParams, PersistenceServiceFactory.GetService().GetSchemaContext(connection));

                    using (System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8))
                    {
                        Serialization.DynamicXmlSerializer.Serialize(xmlTextWriter, query);
                        // The writer buffers output, so it must be flushed before the stream is
                        // rewound; otherwise the reader would see an incomplete document.
                        xmlTextWriter.Flush();

                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                        using (System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(memoryStream))
                        {
                            // The result is null if the XML deserializes to something other than
                            // an ECQuery.
                            return Serialization.DynamicXmlSerializer.Deserialize(xmlTextReader,
                                extendedParams) as ECQuery;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
