/*
 * Turns a denormalization configuration into flat rows. GetSchema resolves schemas by short name
 * and caches them. GetECClass and RelationSearch map tree nodes to classes and to the relationship
 * that joins each node to its parent. ReadInstances queries the root class's instances, and Join
 * walks the tree recursively, multiplying rows for each related instance. Query then stamps times
 * and passes the rows through the enabled pivot, unpivot and custom-expression transforms in that
 * order, with the headers changing at each step. Relationship lookups without a schema name only
 * search schemas already cached, so loading the classes first matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.Transformation.Denormalization
{
    /// <summary>
    /// The query engine of a denormalization: finds the configured classes in the repository's schemas, reads their
    /// instances and those of their related classes, and flattens them into rows under the configuration's headers,
    /// then applies the pivot, unpivot and computed columns.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Used by every schema lookup and query. It is not opened here.
        /// </summary>
        RepositoryConnection m_connection;
        bool m_closeConnection;
        /// <summary>
        /// Keyed by the name as requested. It also stores null for names that were not found, so a
        /// miss is not looked up again until Close clears the cache.
        /// </summary>
        Dictionary<string, IECSchema> m_schemas = new Dictionary<string, IECSchema>();

        /// <summary>Holds the stand-in properties for the columns that are not EC properties (class name, time stamp, computed).</summary>
        static readonly ECClass s_attributeClass = new ECClass("DenormalizationAttribute");

        /// <summary>
        /// Fetched from the factory on each access instead of being stored.
        /// </summary>
        static PersistenceService Persistence
        {
            get { return PersistenceServiceFactory.GetService(); }
        }

        /// <param name="closeConnection">Close also closes the repository connection.</param>
        public Model(RepositoryConnection connection, bool closeConnection)
        {
            if (null == connection)
                throw new ArgumentNullException("connection");
            m_connection = connection;
            m_closeConnection = closeConnection;
        }

        /// <summary>An iModel file: no reader for that format is part of this build.</summary>
        public Model(string imodelfile, bool closeConnection)
        {
            if (!File.Exists(imodelfile))
                throw new FileNotFoundException("iModel file not found", imodelfile);
            throw new NotSupportedException("No iModel reader is available; open the data through a RepositoryConnection.");
        }

        /// <summary>Columns that are reported as strings and not through an EC property of the data.</summary>
        public static bool IsMappedAttribute(IECProperty property)
        {
            // Reference comparison with the shared static class: only columns built by
            // GetExpectedPropertyAfterUnPivot for headers without an EC property match.
            return null != property && property.ClassDefinition == s_attributeClass;
        }

        /// <summary>Locates the schemas of every class the configuration names.</summary>
        /// <param name="required">Throw when a class is not found in the repository.</param>
        public void LoadTransformationOnlySchemasAndClasses(Configuration config, bool required)
        {
            // Covers every node, roll-ups included. Each lookup fills the schema cache as a side
            // effect, which name-only relationship searches later depend on.
            foreach (DenormalizationClass data in config.DenormalizationTree.GetAllClasses())
            {
                // When not required, a missing class is skipped without notice and its node later
                // yields no EC class.
                if (null == GetECClass(data) && required)
                    throw new InvalidOperationException(string.Format("Class {0}:{1} of configuration {2} is not in the repository.", data.Schema, data.ClassName, config.Name));
            }
        }

        IECSchema GetSchema(string schemaName)
        {
            // Null or empty names return null without touching the cache.
            if (string.IsNullOrEmpty(schemaName))
                return null;
            IECSchema schema;
            if (m_schemas.TryGetValue(schemaName, out schema))
                return schema;
            // Accepts an exact full name or one that continues with a dot. For example, "Geo"
            // matches "Geo" and "Geo.x" but not "Geography". The first match in the service's
            // order wins.
            string fullName = Persistence.GetSchemaFullNames(m_connection).FirstOrDefault(n => n == schemaName || n.StartsWith(schemaName + ".", StringComparison.Ordinal));
            schema = null == fullName ? null : Persistence.LocateSchema(m_connection, fullName, SchemaMatchType.Latest);
            // Caches null as well when no schema matched.
            m_schemas[schemaName] = schema;
            return schema;
        }

        public IECClass GetECClass(DenormalizationClass data)
        {
            if (null == data)
                return null;
            IECSchema schema = GetSchema(data.Schema);
            return null == schema ? null : schema[data.ClassName];
        }

        public IECClass GetECClass(DenormalizationTreeNode node)
        {
            return null == node ? null : GetECClass(node.ClassData);
        }

        /// <summary>A relationship class by "Schema:Name" or by its name in the loaded schemas.</summary>
        public IECRelationshipClass GetRelationshipClass(string relation)
        {
            if (string.IsNullOrEmpty(relation))
                return null;
            // "S:R" splits into schema S and class R. A colon at index 0 is not treated as a
            // separator, so the whole string is searched as a name.
            int colon = relation.IndexOf(':');
            if (colon > 0)
            {
                IECSchema schema = GetSchema(relation.Substring(0, colon));
                return null == schema ? null : schema[relation.Substring(colon + 1)] as IECRelationshipClass;
            }
            // Searches only cached schemas, and the first schema in dictionary order that holds a
            // relationship of that name wins.
            return m_schemas.Values.Where(s => null != s).Select(s => s[relation] as IECRelationshipClass).FirstOrDefault(r => null != r);
        }

        /// <summary>
        /// Finds the relationship that leads from parentClass to childClass (the named one, or the first in the loaded
        /// schemas whose ends fit) and the direction it is followed in.
        /// </summary>
        public void RelationSearch(IECInstance parentInstance, IECClass parentClass, IECClass childClass, string relationName,
            out IECRelationshipClass relation, out DenormQueryDirection direction)
        {
            // These are the results when nothing fits: no relation and Forward.
            relation = null;
            direction = DenormQueryDirection.Forward;
            // The instance's own class replaces parentClass, so relationships declared on a
            // derived class are found.
            if (null != parentInstance)
                parentClass = parentInstance.ClassDefinition;
            if (null == parentClass || null == childClass)
                return;

            // A named relation gives one candidate or none. Without a name, every relationship
            // class in the cached schemas is tried.
            IEnumerable<IECRelationshipClass> candidates = null != relationName
                ? new[] { GetRelationshipClass(relationName) }.Where(r => null != r)
                : m_schemas.Values.Where(s => null != s).SelectMany(s => s.GetClasses()).OfType<IECRelationshipClass>();

            foreach (IECRelationshipClass candidate in candidates)
            {
                // Forward means source accepts the parent and target accepts the child. Backward
                // is the reverse.
                bool forward = candidate.Source.SupportsClass(parentClass) && candidate.Target.SupportsClass(childClass);
                bool backward = candidate.Target.SupportsClass(parentClass) && candidate.Source.SupportsClass(childClass);
                if (forward || backward)
                {
                    relation = candidate;
                    // When both directions fit, as with a relationship whose two ends accept the
                    // same class, the result is Either. The first fitting candidate ends the
                    // search.
                    direction = forward && backward ? DenormQueryDirection.Either : (forward ? DenormQueryDirection.Forward : DenormQueryDirection.Backward);
                    return;
                }
            }
        }

        /// <summary>The relationship from the node's parent to the node.</summary>
        public void GetRelationship(DenormalizationTreeNode node, out IECRelationshipClass relation, out DenormQueryDirection direction)
        {
            // For the root, Parent is null, so the parent class is null and the relation comes
            // back null.
            RelationSearch(null, GetECClass(node.Parent), GetECClass(node), node.ParentRelationship, out relation, out direction);
        }

        /// <summary>The headers of the rows before pivot, unpivot and computed columns.</summary>
        public List<string> GetAllColumns(Configuration config)
        {
            return config.GetInitialHeaderDisplayNamesAsStringList();
        }

        List<IDataRowTransform> GetTransforms(Configuration config)
        {
            List<IDataRowTransform> transforms = new List<IDataRowTransform>();
            // The order is fixed: pivot, then unpivot, then custom expressions. The expression
            // collection is always added, even when it holds no expressions.
            if (null != config.PivotProperty && config.PivotProperty.Enabled)
                transforms.Add(config.PivotProperty);
            if (null != config.UnPivotProperty && config.UnPivotProperty.Enabled)
                transforms.Add(config.UnPivotProperty);
            transforms.Add(new CustomExpressionCollection(config.GetCustomExpressions(true)));
            return transforms;
        }

        /// <summary>
        /// A property per final column, named after it: typed as the configured EC property whose target name it is,
        /// else a string attribute.
        /// </summary>
        public IEnumerable<IECProperty> GetExpectedPropertyAfterUnPivot(Configuration config, List<string> headers)
        {
            // Works on a copy so the caller's list is unchanged. Each enabled transform maps the
            // headers the same way Query will.
            List<string> final = new List<string>(headers);
            foreach (IDataRowTransform transform in GetTransforms(config))
                if (transform.Enabled)
                    final = transform.GetExpectedHeaderResults(final);

            foreach (string header in final)
            {
                IECProperty property = null;
                // The first node, depth-first, whose settings target this header and whose class
                // has the named property decides the column's type.
                foreach (DenormalizationTreeNode node in config.DenormalizationTree.GetAllNodes())
                {
                    DenomalizationProperty setting = node.ClassData.GetProperties(true).FirstOrDefault(p => p.TargetName == header);
                    IECClass ecclass = null == setting ? null : GetECClass(node);
                    property = null == ecclass ? null : ecclass[setting.ClassPropertyName];
                    if (null != property)
                        break;
                }
                // The column keeps the header's name; its type and class come from the EC property behind it.
                IECProperty column = new ECProperty(header, null == property ? ECObjects.ECObjects.StringType : property.Type);
                // The attribute class marks the column as not backed by an EC property, which
                // IsMappedAttribute detects.
                column.ClassDefinition = null == property ? s_attributeClass : property.ClassDefinition;
                yield return column;
            }
        }

        /// <summary>
        /// Reads the root class's instances, joins each to its related instances down the tree (a row per
        /// combination; a missing optional instance leaves its columns empty, a missing required one drops the row),
        /// then applies the transforms.
        /// </summary>
        public IEnumerable<DataRowAsList> Query(Configuration config, out List<string> headers)
        {
            // The out headers are set before the root check, so the caller gets them even when
            // null is returned.
            headers = GetAllColumns(config);
            DenormalizationTreeNode root = config.DenormalizationTree.root;
            IECClass rootClass = GetECClass(root);
            // Both a missing root class and an empty tree end here with null.
            if (null == rootClass)
                return null;

            // For duplicate headers the first position wins, so a later duplicate column is never
            // filled.
            Dictionary<string, int> index = new Dictionary<string, int>();
            for (int i = 0; i < headers.Count; i++)
                if (!index.ContainsKey(headers[i]))
                    index.Add(headers[i], i);

            List<DataRowAsList> rows = new List<DataRowAsList>();
            int width = headers.Count;
            foreach (IECInstance instance in ReadInstances(rootClass, root))
            {
                // Every row starts with one null per header.
                DataRowAsList row = new DataRowAsList(Enumerable.Repeat<object>(null, width));
                // Join can yield several rows per root instance, or none when a required child has
                // no related instance.
                rows.AddRange(Join(root, instance, row, index));
            }

            // A null TimeStampHeader becomes "" for the lookup. All rows get the same local time,
            // in the sortable "s" format.
            if (config.ShowTimeStamps && index.ContainsKey(config.TimeStampHeader ?? ""))
            {
                string now = DateTime.Now.ToString("s");
                foreach (DataRowAsList row in rows)
                    row[index[config.TimeStampHeader]] = now;
            }

            IEnumerable<DataRowAsList> result = rows;
            foreach (IDataRowTransform transform in GetTransforms(config))
            {
                if (!transform.Enabled)
                    continue;
                List<string> next;
                // Each transform gets the headers produced by the previous one and hands back its
                // own.
                result = transform.Transform(result, headers, out next);
                // A transform that returns null aborts the whole query with null.
                if (null == result)
                    return null;
                headers = next;
            }
            return result;
        }

        IEnumerable<DataRowAsList> Join(DenormalizationTreeNode node, IECInstance instance, DataRowAsList row, Dictionary<string, int> index)
        {
            // Copies the incoming row so that sibling branches do not share cells. Backing
            // instances are carried over explicitly.
            DataRowAsList current = new DataRowAsList(row);
            current.BackingInstances.AddRange(row.BackingInstances);
            // A null instance stands for a missing optional child. Its columns stay null, but its
            // children are still walked.
            if (null != instance)
            {
                current.BackingInstances.Add(instance);
                DenormalizationClass data = node.ClassData;
                foreach (DenomalizationProperty setting in data.GetProperties(true))
                {
                    IECPropertyValue value = instance.FindPropertyValue(setting.ClassPropertyName, false, false, false);
                    // Null or absent values leave the cell unchanged. Settings whose target has no
                    // header are ignored.
                    if (null != value && !value.IsNull && index.ContainsKey(setting.TargetName))
                        current[index[setting.TargetName]] = value.NativeValue;
                }
                if (data.ShowClassName && null != data.ClassNameHeader && index.ContainsKey(data.ClassNameHeader))
                    current[index[data.ClassNameHeader]] = instance.ClassDefinition.Name;
            }

            List<DataRowAsList> rows = new List<DataRowAsList> { current };
            // Rows multiply for each child. For example, a root with children A (3 related
            // instances) and B (2 related instances) gives 3 rows after A and 6 after B.
            foreach (DenormalizationTreeNode child in node.Children)
            {
                List<DataRowAsList> joined = new List<DataRowAsList>();
                foreach (DataRowAsList partial in rows)
                {
                    // Under a missing instance there is nothing to relate to, so the list is
                    // empty.
                    List<IECInstance> related = null == instance ? new List<IECInstance>() : RelatedInstances(instance, child);
                    // An optional child with no related instances contributes one null branch. A
                    // required one leaves joined empty, which drops every row of this branch.
                    if (related.Count == 0 && !child.Required)
                        related.Add(null);
                    foreach (IECInstance relatedInstance in related)
                        joined.AddRange(Join(child, relatedInstance, partial, index));
                }
                rows = joined;
            }
            return rows;
        }

        List<IECInstance> ReadInstances(IECClass ecclass, DenormalizationTreeNode node)
        {
            ECQuery query = new ECQuery(ecclass);
            query.SelectClause.SelectAllProperties = true;
            // Requests related instances only for the root's direct children, each along the
            // relationship RelationSearch finds. Either is sent as Forward.
            foreach (DenormalizationTreeNode child in node.Children)
            {
                IECRelationshipClass relation;
                DenormQueryDirection direction;
                IECClass childClass = GetECClass(child);
                RelationSearch(null, ecclass, childClass, child.ParentRelationship, out relation, out direction);
                if (null != relation)
                    query.SelectClause.SelectedRelatedInstances.Add(new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(relation,
                        direction == DenormQueryDirection.Backward ? RelatedInstanceDirection.Backward : RelatedInstanceDirection.Forward, childClass), true));
            }
            // Collects the results of every page into a list before the results are disposed.
            using (QueryResults results = Persistence.ExecuteQuery(m_connection, query, -1))
                return results.ElementsInAllPages.ToList();
        }

        /// <summary>The instances at the other end of the instance's relationships that lead to the child node's class.</summary>
        List<IECInstance> RelatedInstances(IECInstance instance, DenormalizationTreeNode child)
        {
            IECRelationshipClass relation;
            DenormQueryDirection direction;
            IECClass childClass = GetECClass(child);
            // Searches from the instance's own class, not the parent node's class.
            RelationSearch(instance, null, childClass, child.ParentRelationship, out relation, out direction);
            List<IECInstance> related = new List<IECInstance>();
            if (null == relation)
                return related;
            foreach (IECRelationshipInstance relationship in instance.GetRelationshipInstances())
            {
                // Is also accepts relationship classes derived from the one found.
                if (!relationship.ClassDefinition.Is(relation))
                    continue;
                // Takes the opposite end, whichever side the instance is on, using a reference
                // comparison.
                IECInstance other = relationship.Source == instance ? relationship.Target : relationship.Source;
                if (null != other && other.ClassDefinition.Is(childClass))
                    related.Add(other);
            }
            return related;
        }

        public void Close()
        {
            // The connection is closed only when the model was created with closeConnection. The
            // cache is always cleared, so later lookups locate their schemas again.
            if (m_closeConnection && null != m_connection)
                RepositoryConnectionServiceFactory.GetService().Close(m_connection, null);
            m_schemas.Clear();
        }
    }
}
