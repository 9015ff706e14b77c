/*
 * Finds and remembers, for each repository connection, the schema that identifies the repository's
 * standard classes and the six classes it names: project, folder and document base classes and a
 * parent relationship class for each. GetInstance builds the cache on first use for a connection
 * and stores it on that connection through the NamedValueAccessor base, so later calls reuse the
 * same object. The constructor does all the lookup work, and the properties only return what it
 * found. They stay null when no schema carries the identifying custom attribute.
 */
using System;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;


namespace Bentley.EC.Persistence
    {
    internal class RepositoryStandardClassesCache : NamedValueAccessor<RepositoryStandardClassesCache, RepositoryStandardClassesCache>
        {
        private const string PROPERTY_PROJECT_BASE_CLASS = "ProjectBaseClass";
        private const string PROPERTY_FOLDER_BASE_CLASS = "FolderBaseClass";
        private const string PROPERTY_DOCUMENT_BASE_CLASS = "DocumentBaseClass";
        private const string PROPERTY_FOLDER_PARENT_RELATIONSHIP_CLASS = "FolderParentRelationshipClass";
        private const string PROPERTY_PROJECT_PARENT_RELATIONSHIP_CLASS = "ProjectParentRelationshipClass";
        private const string PROPERTY_DOCUMENT_PARENT_RELATIONSHIP_CLASS = "DocumentParentRelationshipClass";

        Bentley.ECSystem.Repository.RepositoryConnection m_connection;

        private IECSchema m_repositoryECSchema;
        private IECClass m_folderBaseClass;
        private IECClass m_projectBaseClass;
        private IECClass m_documentBaseClass;
        private IECRelationshipClass m_folderParentRelationshipClass;
        private IECRelationshipClass m_projectParentRelationshipClass;
        private IECRelationshipClass m_documentParentRelationshipClass;
        
        /// <summary>
        /// Scans the connection's schema full names in order and locates each with the latest
        /// compatible match, skipping names that cannot be located. The first schema carrying a
        /// custom attribute of class IdentificationOfStandardClasses is used, and the scan stops
        /// there.
        /// </summary>
        private RepositoryStandardClassesCache (Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            m_connection = connection;

            PersistenceService ps = PersistenceServiceFactory.GetService();

            string[] schemaNames = ps.GetSchemaFullNames (m_connection);
            object schemaContext = ps.GetSchemaContext (m_connection);

            // The inner break leaves only the attribute loop, so this flag is what stops the outer
            // schema loop.
            bool schemaFoundMatchingCustomAttribute = false;

            foreach (string schemaName in schemaNames)
                {
                IECSchema ecSchema = ECObjects.ECObjects.LocateSchema (schemaName, SchemaMatchType.LatestCompatible, null, schemaContext);
                if (null != ecSchema)
                    {
                    IECInstance[] customAttributes = ((IECCustomAttributeContainer)ecSchema).GetCustomAttributes();

                    #region Search custom attributes for IdentificationOfStandardClasses
                    if (null != customAttributes)
                        {
                        foreach (IECInstance customAttribute in customAttributes)
                            {
                            if (customAttribute.ClassDefinition.Name == "IdentificationOfStandardClasses")
                                {
                                schemaFoundMatchingCustomAttribute = true;
                                // Must be set before the GetStandardClass calls, because they look
                                // class names up in this schema.
                                m_repositoryECSchema = ecSchema;
                                m_folderBaseClass = GetStandardClass (customAttribute, PROPERTY_FOLDER_BASE_CLASS);
                                m_projectBaseClass = GetStandardClass (customAttribute, PROPERTY_PROJECT_BASE_CLASS);
                                m_documentBaseClass = GetStandardClass (customAttribute, PROPERTY_DOCUMENT_BASE_CLASS);
                                // The relationship classes use a direct cast, so a named class
                                // that is not a relationship class throws InvalidCastException.
                                m_folderParentRelationshipClass = (IECRelationshipClass)GetStandardClass (customAttribute, PROPERTY_FOLDER_PARENT_RELATIONSHIP_CLASS);
                                m_projectParentRelationshipClass = (IECRelationshipClass)GetStandardClass (customAttribute, PROPERTY_PROJECT_PARENT_RELATIONSHIP_CLASS);
                                m_documentParentRelationshipClass = (IECRelationshipClass)GetStandardClass (customAttribute, PROPERTY_DOCUMENT_PARENT_RELATIONSHIP_CLASS);
                                break;
                                }
                            }
                        }
                    #endregion
                    }
                if (schemaFoundMatchingCustomAttribute)
                    {
                    break;
                    }
                }
            }

        internal static RepositoryStandardClassesCache GetInstance (Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException("connection"));
                }

            // Builds and stores a cache only when the connection holds none yet; either way the
            // object returned is the one stored on the connection.
            if (!RepositoryStandardClassesCache.IsContainedIn (connection))
                {
                RepositoryStandardClassesCache cachedStandardClasses = new RepositoryStandardClassesCache (connection);
                RepositoryStandardClassesCache.SetIn (connection, cachedStandardClasses);
                }
            return RepositoryStandardClassesCache.GetFrom (connection);
            }

        internal IECSchema RepositoryECSchema
            { 
            get { return m_repositoryECSchema; }
            }


        internal IECClass FolderClass
            {
            get { return m_folderBaseClass; }
            }

        internal IECClass ProjectClass
            {
            get { return m_projectBaseClass; }
            }

        internal IECClass DocumentClass
            {
            get { return m_documentBaseClass; }
            }

        internal IECRelationshipClass DocumentParentRelationshipClass
            {
            get { return m_documentParentRelationshipClass; }
            }

        internal IECRelationshipClass ProjectParentRelationshipClass
            {
            get { return m_projectParentRelationshipClass; }
            }

        internal IECRelationshipClass FolderParentRelationshipClass
            {
            get { return m_folderParentRelationshipClass; }
            }

        /// <summary>
        /// Reads the named string property from the attribute and looks that class name up in the
        /// repository schema. A missing property value or a null string gives null; otherwise the
        /// lookup result is returned as is.
        /// </summary>
        private IECClass GetStandardClass (IECInstance customAttribute, string propertyname)
            {
            IECClass retVal = null;

            IECPropertyValue propertyValue = customAttribute.GetPropertyValue (propertyname);
            if (null != propertyValue)
                {
                string standardClassName = propertyValue.StringValue;

                if (null != standardClassName)
                    {
                    retVal = RepositoryECSchema [standardClassName];
                    }
                }
            return retVal;
            }
        }
    }
