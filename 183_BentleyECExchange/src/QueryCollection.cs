/*
 * Holds the ordered list of Query objects that belong to one Definition. Query names must be
 * unique within the list, and each query may sit in only one collection, tracked through its
 * Collection back-reference. Queries form trees: a child names its parent in RelatedToQuery, and
 * GetRootQueries and GetChildQueries walk that link. Validate and ValidateAgainstConnections ask
 * every query to check itself and turn each failure into a message, so one bad query does not hide
 * the others. They then throw a single ECExchangeDefinitionQueriesValidationException for the
 * owning Definition that lists every message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using System.Globalization;
using Bentley.EC.Persistence;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Enumeration and both indexers read the same list, so index order is the order of Add and
    /// Insert calls.
    /// </summary>
    public class QueryCollection : IEnumerable<Query>
        {
        /// <summary>
        /// The owning Definition; it is used only to tag validation exceptions raised by this
        /// collection.
        /// </summary>
        internal Definition _owner;

        List<Query> m_list = new List<Query>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner"></param>
        internal QueryCollection(Definition owner)
            {
            _owner = owner;
            }

        /// <summary>
        /// Add a query to the collection
        /// </summary>
        /// <param name="query"></param>
        public void Add(Query query)
            {
            // Name uniqueness is checked by a linear scan with ordinal, case-sensitive string
            // equality, so "Q1" and "q1" may coexist.
            if (Contains(query.Name))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.QueryWithName0AlreadyExists, query.Name), "query");

            // A query already owned by any collection, including this one, is rejected; call
            // Remove on its current owner first.
            if (query.Collection != null)
                throw new ArgumentException(LocalizedStrings.QueryIsAlreadyContainedInAnotherCollection, "query");

            m_list.Add(query);
            // The back-reference is set only after the list insert succeeds, so a failed add
            // leaves the query unowned.
            query.Collection = this;
            }

        /// <summary>
        /// Inserts a query in specified position
        /// </summary>
        /// <param name="index"></param>
        /// <param name="query"></param>
        public void Insert(int index, Query query)
            {
            // Same name and ownership checks as Add; they run before the index is used.
            if (Contains(query.Name))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.QueryWithName0AlreadyExists, query.Name), "query");

            if (query.Collection != null)
                throw new ArgumentException(LocalizedStrings.QueryIsAlreadyContainedInAnotherCollection, "query");

            // List.Insert accepts 0 through Count; any other index throws
            // ArgumentOutOfRangeException, after both checks have passed.
            m_list.Insert(index, query);
            query.Collection = this;
            }

        /// <summary>
        /// Remove a query.
        /// </summary>
        /// <param name="query"></param>
        public void Remove(Query query)
            {
            // List.Remove does nothing when the query is absent, but the back-reference below is
            // cleared either way.
            m_list.Remove(query);
            query.Collection = null;
            }

        /// <summary>
        /// Remove a query.
        /// </summary>
        /// <param name="queryName"></param>
        public void Remove(string queryName)
            {
            // Unlike Remove(Query), removing by name throws when no query has that name.
            Query q = this[queryName];
            if (q == null)
                throw new ArgumentException(LocalizedStrings.SpecifiedQueryDoesnTExist, "queryName");

            Remove(q);
            }

        /// <summary>
        /// Remove all queries.
        /// </summary>
        public void Clear()
            {
            // A copy is iterated because each Remove changes m_list, and changing a List while
            // enumerating it throws InvalidOperationException.
            Query[] queryArray = m_list.ToArray();
            foreach (Query q in queryArray)
                Remove(q);
            }

        /// <summary>
        /// Returns query located under specified index. Use it with 'for' loop.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Query this[int index]
            {
            get
                {
                // Throws ArgumentOutOfRangeException when index is negative or not less than
                // Count.
                return m_list[index];
                }
            }

        /// <summary>
        /// Returns query with specified name.
        /// </summary>
        /// <param name="queryName"></param>
        /// <returns></returns>
        public Query this[string queryName]
            {
            get
                {
                // Linear search that returns the first match; with unique names there is at most
                // one. A missing name gives null.
                foreach (Query q in m_list)
                    {
                    if (q.Name == queryName)
                        return q;
                    }
                return null;
                }
            }

        #region IEnumerable<Query> Members

        public IEnumerator<Query> GetEnumerator()
            {
            return m_list.GetEnumerator();
            }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
            {
            return m_list.GetEnumerator();
            }

        #endregion

        /// <summary>
        /// True when the name indexer finds a query; this is the same scan Add and Insert use for
        /// the duplicate check.
        /// </summary>
        public bool Contains(string queryName)
            {
            return (null != this[queryName]);
            }

        public int Count
            {
            get
                {
                return m_list.Count;
                }
            }
        /// <summary>
        /// Returns collection of root queries (not related to any query).
        /// </summary>
        /// <returns></returns>
        public List<Query> GetRootQueries()
            {
            List<Query> rootList = new List<Query>();
            foreach (Query q in this)
                {
                // A recursive query counts as a root even when it names a related query, so it
                // gets its own subtree in the entry-point check.
                if (q.RelatedToQuery == null || q.IsRecursive == true)
                    rootList.Add(q);
                }
            return rootList;
            }

        /// <summary>
        /// Gets the index of a query in the collection.
        /// </summary>
        /// <param name="query">The query object to find in the collection.</param>
        /// <returns></returns>
        public int IndexOf(Query query)
            {
            return m_list.IndexOf(query);
            }

        /// <param name="queryName">The name of the query to find in the collection.</param>
        /// <returns></returns>
        public int IndexOf(string queryName)
            {
            Query q = this[queryName];

            if (q == null)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Query0IsNotContainedInCollection, queryName), "queryName");

            return m_list.IndexOf(q);
            }

        /// <summary>
        /// Validates the queries in the collection.
        /// </summary>
        /// <param name="schemaContext">Schema context used to validate the queries.</param>
        public void Validate(IExtendedParameters schemaContext)
            {
            // Each query is checked twice, once for its relationship and once for building its
            // ECQuery, and each failure is kept as a message instead of stopping the loop.
            List<string> issues = new List<string>();

            foreach (Query query in this)
                {
                try
                    {
                    query.ValidateRelationship(schemaContext);
                    }
                catch (Exception e)
                    {
                    issues.Add(e.Message);
                    }

                try
                    {
                    query.GetECQuery(schemaContext);
                    }
                catch (Exception e)
                    {
                    // The localized text and the exception message are joined first, and the
                    // result is used as the format string with the query name as {0}.
                    issues.Add(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.ErrorRetrievingECQueryFromQuery0 + e.Message, query.Name));
                    }
                }

            // Only do this check if we don't have any issues...this potentially prevents creating a "wrong"
            // warning message.
            if (issues.Count == 0)
                {
                // The sibling entry-point check runs only when every query passed its own checks,
                // because its results depend on relationships that are already valid.
                foreach (Query rootQuery in GetRootQueries())
                    FindChildQueriesOnSameEntryPoint(rootQuery, issues);
                }

            // If we have any issues, throw exception.
            if (issues.Count > 0)
                throw new ECExchangeDefinitionQueriesValidationException(_owner, issues);
            }

        /// <summary>
        /// Validates the collection of queries against the specified connections.
        /// </summary>
        /// <param name="sourceConnection">The source repository connection.</param>
        /// <param name="targetConnection">The target repository connection.</param>
        public void ValidateAgainstConnections(RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
            {
            // The public overload passes no persistence services and hands both connections to the
            // internal overload.
            this.ValidateAgainstConnections(null, null, sourceConnection, targetConnection);
            }

        internal void ValidateAgainstConnections(PersistenceService sourcePersistenceService, PersistenceService targetPersistenceService, RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
            {
            // Only the source connection is required; a null target is passed on to each query
            // unchanged.
            if (sourceConnection == null)
                throw new ArgumentNullException("sourceConnection");

            List<string> issues = new List<string>();

            foreach (Query query in this)
                {
                try
                    {
                    // Each query's failure becomes one message, and the loop goes on to the next
                    // query.
                    query.ValidateAgainstConnections(sourcePersistenceService, targetPersistenceService, sourceConnection, targetConnection);
                    }
                catch (Exception e)
                    {
                    issues.Add(e.Message);
                    }
                }
            // If we have any issues, throw exception.
            if (issues.Count > 0)
                throw new ECExchangeDefinitionQueriesValidationException(_owner, issues);
            }

        /// <summary>
        /// Groups each parent's direct children by direction, relationship, schema and target
        /// class, then reports every group of two or more. It then repeats this for each child, so
        /// the whole subtree under a root is checked.
        /// </summary>
        private static void FindChildQueriesOnSameEntryPoint(Query parent, List<string> issues)
            {
            Dictionary<string, List<Query>> dict = new Dictionary<string, List<Query>>();
            List<Query> qList = parent.GetChildQueries();

            foreach (Query q in qList)
                {
                // The four values are joined with no separator to form the grouping key, so
                // children that agree on all four land in the same list.
                string key = q.RelatedQueryDirectionAsString + q.RelatedQueryRelationship + q.RelatedQuerySchema + q.RelatedQueryTargetClass;
                List<Query> sameEntryPointList;
                if (dict.ContainsKey(key))
                    {
                    sameEntryPointList = dict[key];
                    }
                else
                    {
                    sameEntryPointList = new List<Query>();
                    dict[key] = sameEntryPointList;
                    }
                sameEntryPointList.Add(q);
                }
            foreach (List<Query> lq in dict.Values)
                {
                if (lq.Count > 1)
                    {
                    // Builds a quoted, comma-separated list. For children A and B the result is
                    // "A", "B", and the first query in the group supplies the relationship and
                    // target class shown in the message.
                    string name = "";

                    foreach (Query q in lq)
                        {
                        if (!String.IsNullOrEmpty(name))
                            name += ", ";
                        name += "\"" + q.Name + "\"";
                        }
                    string issue = String.Format(CultureInfo.InvariantCulture,
                            LocalizedStrings.ChildQueries0ofQuery1UseSameEntryPoint23,
                            name, parent.Name, lq[0].RelatedQueryRelationship, lq[0].RelatedQueryTargetClass);
                    issues.Add(issue);
                    }
                }
            // recursively call itself until nothing more to check.
            foreach (Query q in qList)
                {
                FindChildQueriesOnSameEntryPoint(q, issues);
                }
            }

        /// <summary>
        /// Appends the children of the named query to the caller's list without clearing it. With
        /// recursive set, it descends depth first, so each child is followed by its own
        /// descendants.
        /// </summary>
        internal void GetChildQueries(string parentQueryName, List<Query> queries, bool recursive)
            {
            if (String.IsNullOrEmpty(parentQueryName))
                throw new ArgumentException(LocalizedStrings.NameOfParentQueryShouldBeProvided, "parentQueryName");

            // May be null when no query has that name; the loop then finds children only by the
            // name string.
            Query parentQuery = this[parentQueryName];

            foreach (Query q in this)
                {
                if (parentQueryName == q.RelatedToQuery)
                    {
                    // Skips a query that names itself as its parent, so a self-related recursive
                    // query is not added and does not recurse into itself endlessly.
                    if (parentQuery != q)
                        {
                        queries.Add(q);
                        if (recursive)
                            {
                            GetChildQueries(q.Name, queries, recursive);
                            }
                        }
                    }
                }
            }

      /// <summary>
      /// Runs before a query's name changes. It throws if newName is already in use, then points
      /// each child of the query at newName. Each child keeps its relationship, schema, direction,
      /// target class and maximum recursion level. The query's own Name is not changed here.
      /// </summary>
      internal void QueryRenaming(Query query, string newName)
          {
            if (Contains(newName))
              throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.QueryWithName0AlreadyExists, newName));

            foreach(Query childQuery in query.GetChildQueries())
            {
              childQuery.AddRelationship(newName, childQuery.RelatedQueryRelationship, childQuery.RelatedQuerySchema, childQuery.RelatedQueryDirection, childQuery.RelatedQueryTargetClass, childQuery.MaxRecursionLevel);
            }
        }
    }
    }
