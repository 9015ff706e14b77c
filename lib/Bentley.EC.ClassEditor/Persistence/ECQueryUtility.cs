using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// Queries for MetaSchema instances of a class editor connection.
    /// </summary>
    public static class ECQueryUtility
        {
        /// <summary>A query for the instance with the given id of the named MetaSchema class, with all its properties.</summary>
        public static ECQuery CreateQueryForInstance (string instanceId, string metaSchemaClassName)
            {
            ECQuery query = new ECQuery (MetaSchema.Class (metaSchemaClassName));
            query.SelectClause.SelectAllProperties = true;
            query.WhereClause.Add (new ECInstanceIdExpression (instanceId));
            return query;
            }

        /// <summary>A query for the class definitions that derive directly from the class definition with the given id.</summary>
        public static ECQuery CreateQueryForDerivedClasses (string classInstanceId, bool selectProperties, string metaSchemaClassName)
            {
            return CreateQueryForRelatedClasses (classInstanceId, selectProperties, metaSchemaClassName, RelatedInstanceDirection.Forward);
            }

        /// <summary>A query for the direct base class definitions of the class definition with the given id.</summary>
        public static ECQuery CreateQueryForBaseClasses (string classInstanceId, bool selectProperties, string metaSchemaClassName)
            {
            return CreateQueryForRelatedClasses (classInstanceId, selectProperties, metaSchemaClassName, RelatedInstanceDirection.Backward);
            }

        /// <summary>A query for the property definitions local to the class definition with the given id.</summary>
        public static ECQuery CreateQueryForLocalClassProperties (string classInstanceId)
            {
            ECQuery query = new ECQuery (MetaSchema.Class ("ECPropertyDef"));
            query.SelectClause.SelectAllProperties = true;
            QueryRelatedClassSpecifier owner = new QueryRelatedClassSpecifier (MetaSchema.Relationship ("ClassHasLocalProperty"), false, RelatedInstanceDirection.Backward, MetaSchema.Class ("ECClassDef"), true);
            query.WhereClause.Add (new RelatedCriterion (owner, new WhereCriteria (new ECInstanceIdExpression (classInstanceId))));
            return query;
            }

        // ClassHasBaseClass runs from a derived class to its base class: forward from the found class reaches its base
        // (so it finds the derived classes of the given one), backward reaches the classes deriving from it (so it
        // finds the base classes of the given one).
        private static ECQuery CreateQueryForRelatedClasses (string classInstanceId, bool selectProperties, string metaSchemaClassName, RelatedInstanceDirection direction)
            {
            ECQuery query = new ECQuery (MetaSchema.Class (metaSchemaClassName));
            query.SearchClasses[0].IsPolymorphic = true;
            query.SelectClause.SelectAllProperties = true;
            QueryRelatedClassSpecifier related = new QueryRelatedClassSpecifier (MetaSchema.Relationship ("ClassHasBaseClass"), false, direction, MetaSchema.Class ("ECClassDef"), true);
            query.WhereClause.Add (new RelatedCriterion (related, new WhereCriteria (new ECInstanceIdExpression (classInstanceId))));
            if (selectProperties)
                {
                QueryRelatedClassSpecifier properties = new QueryRelatedClassSpecifier (MetaSchema.Relationship ("ClassHasProperty"), RelatedInstanceDirection.Forward, MetaSchema.Class ("ECPropertyDef"));
                query.SelectClause.SelectedRelatedInstances.Add (new RelatedInstanceSelectCriteria (properties, true));
                }
            return query;
            }
        }
    }
