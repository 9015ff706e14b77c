using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.Collections;
using System.Collections.Generic;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Provides access to the standard ECSchema and ECClasses that are used in a Repository that
    /// uses ECObjects and Documents functionality.
    /// </summary>
    public class RepositoryStandardClassesHelper
        {
        /// <summary>
        /// The name of the custom attribute class that indicates that a schema provides standard EC functionality.
        /// </summary>
        public const string SCHEMA_NAME_STANDARD_CUSTOM_ATTRIBUTES = "Bentley_Standard_CustomAttributes";
        /// <summary>
        /// The name of the custom attribute that is applied to the schema
        /// </summary>
        public const string CUSTOM_ATTRIBUTE_STANDARD_CLASSES = "IdentificationOfStandardClasses";

        /// <summary>
        /// Only the class name of the custom attribute is compared. Its schema is not checked.
        /// </summary>
        private const string CUSTOM_ATTRIBUTE_RELATES_TO_EXTENDED_PROPERTY_OBJECT = "RelatesToExtendedPropertyObject";
        public RepositoryStandardClassesHelper() { }

        /// <summary>
        /// Retrieves the ECSchema of the Repository.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECSchema RepositoryECSchema(RepositoryConnection connection)
            {
            // Schema and class lookups go through a per-connection cache. ClearCache removes it.
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.RepositoryECSchema;
            }
        /// <summary>
        /// When the Repository defines folders, this retrieves the ECClass that
        /// defines Folders.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECClass FolderClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.FolderClass;
            }
        /// <summary>
        /// When the Repository defines project, this retrieves the ECClass that
        /// defines Projects.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECClass ProjectClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.ProjectClass;
            }
        /// <summary>
        /// When the Repository defines Documents, this retrieves the ECClass that
        /// defines Documents.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECClass DocumentClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.DocumentClass;
            }
        /// <summary>
        /// When the Repository defines documents, in order to get the relationships
        /// between documents and child docs and child folder, this retrieves the
        /// ECRelationshipClass which defines the relationships.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECRelationshipClass DocumentParentRelationshipClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.DocumentParentRelationshipClass;
            }
        /// <summary>
        /// When the Repository defines projects, this retrieves the
        /// ECRelationshipClass which defines the relationships of projects to their parents.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECRelationshipClass ProjectParentRelationshipClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.ProjectParentRelationshipClass;
            }

        /// <summary>
        /// When the Repository defines folders, in order to get the relationships
        /// between folders and child docs and child folder, this retrieves the
        /// ECRelationshipClass which defines the relationships.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static IECRelationshipClass FolderParentRelationshipClass(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            return cache.FolderParentRelationshipClass;
            }
        /// <summary>
        /// Returns true if the Repository's ECSchema's support documents.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool SupportsDocuments(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            // Documents count as supported only when the cache resolved a document class.
            if (cache.DocumentClass == null)
                {
                return false;
                }
            return true;

            }
        /// <summary>
        /// Returns true if the Repository's ECSchema's support folders.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool SupportsFolders(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            if (cache.FolderClass == null)
                {
                return false;
                }
            return true;
            }
        /// <summary>
        /// Returns true if the Repository's ECSchema's support projects.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool SupportsProjects(RepositoryConnection connection)
            {
            RepositoryStandardClassesCache cache = RepositoryStandardClassesCache.GetInstance(connection);
            if (cache.ProjectClass == null)
                {
                return false;
                }
            return true;
            }
      
        /// <summary>
        /// This function supports obtaining the names of any properties that are considered 'extended properties'.
        /// </summary>
        /// <param name="connection">The connection the class is loaded from.</param>
        /// <param name="pfdECClass">The ECClass which you are searching for your relationships with.</param>
        /// <returns></returns>
        public static IEnumerable<QueryRelatedClassSpecifier> GetExtendedPropertiesRelationships(RepositoryConnection connection, IECClass pfdECClass)
            {
            // Scans every schema of the connection. It collects one specifier for each constraint
            // class on the opposite end of each matching extended-property relationship.
            List<QueryRelatedClassSpecifier> relationshipClasses = new List<QueryRelatedClassSpecifier>();

// Retrieve the schemas from the PersistenceService.
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            string[] schemaNames = persistenceService.GetSchemaFullNames(connection);
            object schemaContext = persistenceService.GetSchemaContext(connection);

            // Traverse through each schema, keeping track of just the relationship classes.
            foreach (string schemaName in schemaNames)
                {
                // Only exact schema name matches are used. A schema that cannot be located is
                // skipped silently.
                IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
                if (schema != null)
                    {
                    foreach (IECRelationshipClass relationshipClass in schema.GetRelationshipClasses())
                        {
                        if(IsExtendedPropertyRelationship(relationshipClass))
                            {
                            // The source end is checked first. When both ends accept the class,
                            // only the forward specifiers are added.
                            if(relationshipClass.Source.SupportsClass(pfdECClass))
                                {
                                IECRelationshipConstraint rhsConstraint = relationshipClass.Target;
                                foreach (IECRelationshipConstraintClass constraintClass in rhsConstraint.GetClasses())
                                    {
                                    QueryRelatedClassSpecifier param = new QueryRelatedClassSpecifier(relationshipClass, RelatedInstanceDirection.Forward, constraintClass.Class);
                                    relationshipClasses.Add(param);
                                    }
                                }
                            else if(relationshipClass.Target.SupportsClass(pfdECClass))
                                {
                                IECRelationshipConstraint lhsConstraint = relationshipClass.Source;
                                foreach (IECRelationshipConstraintClass constraintClass in lhsConstraint.GetClasses())
                                    {
                                    QueryRelatedClassSpecifier param = new QueryRelatedClassSpecifier(relationshipClass, RelatedInstanceDirection.Backward, constraintClass.Class);
                                    relationshipClasses.Add(param);
                                    }
                                }
                            }
                        }                    
                    }
                }
            // Returns an empty list when no relationship matches. The result may contain
            // duplicates if schemas overlap.
            return relationshipClasses;
            }

        /// <summary>
        /// This function supports determining whether an IECClass is a Extended Property Relationship Class.
        /// </summary>
        /// <param name="relationshipClass">The IECClass in which you are determining whether or not it is an Extended Property Relationship Class.</param>
        /// <returns></returns>
        public static bool IsExtendedPropertyRelationship(IECClass relationshipClass)
            {
            // Returns true if any custom attribute on the class is named
            // RelatesToExtendedPropertyObject. With no custom attributes it returns false.
            IECInstance[] customAttributes = relationshipClass.GetCustomAttributes();
            if (customAttributes != null)
                {
                foreach (IECInstance customAttribute in customAttributes)
                    {
                    if (customAttribute.ClassDefinition.Name == CUSTOM_ATTRIBUTE_RELATES_TO_EXTENDED_PROPERTY_OBJECT)
                        {
                        return true;
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Remove cached Repository schemas, classes and wsg-supported domain urls
        /// </summary>
        /// <param name="connection">The repository connection</param>
        public static void ClearCache( RepositoryConnection connection)
            {
            // The next call for this connection rebuilds the cache, picking up schema changes.
            NamedValueAccessor<RepositoryStandardClassesCache, RepositoryStandardClassesCache>.RemoveFrom(connection);
            }        
        }
    }
