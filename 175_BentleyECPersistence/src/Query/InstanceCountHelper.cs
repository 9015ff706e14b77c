/*
 * Builds, runs and inspects ECQuery objects aimed at the standard instance-count class, whose rows
 * carry ECSchemaName, ECClassName and Count. The CreateInstanceCountQuery overloads all funnel
 * into the three-argument form, which adds optional Count bounds and an OR of per-schema groups
 * (schema name equals X AND class name IN list). QueryClassesHavingInstances runs such a query
 * with a minimum of 1 and resolves each returned row back to an IECClass through the connection's
 * schema context. IsClassConstrained walks a where clause for that same nested shape to recover
 * the classes, and IsInstanceCountQuery tells whether a query targets the count class alone.
 */
using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence.Query
    {
    public class InstanceCountHelper
        {
        /// <summary>
        /// Asks the persistence service for the count class policy, requesting only the Selectable
        /// assertion, and reports whether selecting from that class is supported on this
        /// connection.
        /// </summary>
        public static bool InstanceCountIsSupported (Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            PersistenceService ps = PersistenceServiceFactory.GetService();

            PersistenceServicePolicy policy = ps.GetClassPolicy (connection, StandardClassesHelper.InstanceCountClass,
                                                                 null, new string[] { PersistenceServicePolicy.PolicyAssertionNames.Selectable });
            return policy.Selectable.Supported;
            }

        public static ECQuery CreateInstanceCountQuery (params IECClass[] classes)
            {
            // A minimum of 0 and a maximum of -1 both switch off their bound in the three-argument
            // overload, so only the class filter applies.
            return CreateInstanceCountQuery (0, -1, classes);
            }

        public static ECQuery CreateInstanceCountQuery (int minimumCount, params IECClass[] classes)
            {
            // For example, a minimum of 1 keeps only count rows with Count >= 1, and the -1
            // maximum leaves no upper bound.
            return CreateInstanceCountQuery (minimumCount, -1, classes);
            }

        /// <summary>
        /// The minimum is applied only when positive and the maximum only when zero or more, so a
        /// maximum of 0 asks for rows with Count &lt;= 0. A null or empty classes array adds no
        /// class filter. A null element throws ArgumentNullException, and a class without a schema
        /// throws ClassHasNoSchema.
        /// </summary>
        public static ECQuery CreateInstanceCountQuery (int minimumCount, int maximumCount, params IECClass[] classes)
            {
            ECQuery query = QueryHelper.CreateQuery (StandardSchemas.Bentley_Standard_Classes_Schema, new string [] { StandardClassesHelper.InstanceCountClass.Name });
            query.SelectClause.SelectAllProperties = true;

            if (minimumCount > 0)
                {
                query.WhereClause.Add (new Expression (RelationalOperator.GTEQ, "Count", minimumCount));
                }

            if (maximumCount >= 0)
                {
                query.WhereClause.Add (new Expression (RelationalOperator.LTEQ, "Count", maximumCount));
                }

            // Condition: (xxx.ECSchemaName = 'xx' AND xxx.ECClassName IN ('xx1','xx2')) OR (yyy.ECSchemaName='yy' AND yyy.ECClassName IN ('yy1','yy2'))
            if (classes != null && classes.Length > 0)
                {
                // Groups class names by schema full name so each schema yields one group, skipping
                // repeats so each IN list holds a name once; e.g. A.X, A.Y, B.Z, A.X gives {A: [X,
                // Y], B: [Z]}.
                Dictionary<string, List<string>> schemaClassMap = new Dictionary<string, List<string>>();
                foreach (IECClass ecClass in classes)
                    {
                    if (ecClass == null)
                        {
                        throw ThrowingPolicy.Apply (new ArgumentNullException ("classes", "One or more IECClass in the classes param is null."));
                        }

                    if (ecClass.Schema == null)
                        {
                        throw ThrowingPolicy.Apply (new ECObjectsException.ClassHasNoSchema (ecClass.Name));
                        }

                    if (schemaClassMap.ContainsKey (ecClass.Schema.FullName))
                        {
                        if (!schemaClassMap[ecClass.Schema.FullName].Contains (ecClass.Name))
                            {
                            schemaClassMap[ecClass.Schema.FullName].Add (ecClass.Name);
                            }
                        }
                    else
                        {
                        schemaClassMap[ecClass.Schema.FullName] = new List<string>();
                        schemaClassMap[ecClass.Schema.FullName].Add (ecClass.Name);
                        }
                    }

                WhereCriteria orCriteria = new WhereCriteria();
                foreach (string schemaName in schemaClassMap.Keys)
                    {
                    // Each schema becomes an AND group of the schema-name equality followed by a
                    // nested criteria holding only the IN expression; IsClassConstrained expects
                    // exactly this two-part nesting when it parses a clause back.
                    WhereCriteria andCriteria = new WhereCriteria();
                    andCriteria.Add (new Expression (RelationalOperator.EQ, "ECSchemaName", schemaName));

                    WhereCriteria innerOrCriteria = new WhereCriteria();
                    innerOrCriteria.Add (new PropertyExpression (RelationalOperator.IN, StandardClassesHelper.InstanceCountClass["ECClassName"], schemaClassMap[schemaName].ToArray()));
                    andCriteria.Add (innerOrCriteria);

                    orCriteria.Add (andCriteria);
                    // The first group has no operator before it; every later group is joined to
                    // the one before it with OR, so a row matches if it falls in any schema's
                    // group.
                    if (orCriteria.Count > 1)
                        {
                        orCriteria.SetLogicalOperatorBefore (orCriteria.Count - 1, LogicalOperator.OR);
                        }
                    }
                // The whole OR block goes in as one criterion, so its groups stay together as a
                // unit beside the Count bounds.
                query.WhereClause.Add (orCriteria);
                }

            return query;
            }

        public static List<IECClass> QueryClassesHavingInstances (Bentley.ECSystem.Repository.RepositoryConnection connection, params IECClass[] classes)
            {
            PersistenceService ps = PersistenceServiceFactory.GetService();

            List<IECClass> instantiatedClasses = new List<IECClass>();

            // A minimum of 1 limits the rows to classes that have at least one instance.
            ECQuery ecQuery = InstanceCountHelper.CreateInstanceCountQuery (1, classes);
            // Results are fetched with a page size of 100, ElementsInAllPages walks every page,
            // and the using block disposes the results once iteration ends.
            using (QueryResults results = ps.ExecuteQuery (connection, ecQuery, 100, LoadModifiers.None))
                {
                foreach (IECInstance abstractInstance in results.ElementsInAllPages)
                    {
                    string schemaName = abstractInstance["ECSchemaName"].StringValue;
                    string className = abstractInstance["ECClassName"].StringValue;

                    // Each row's schema is located by name with the Latest match type in the
                    // connection's schema context, and the class is then taken from it by name;
                    // the list follows the order in which rows are returned.
                    object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
                    IECSchema ecSchema = ECObjects.ECObjects.LocateSchema (schemaName, SchemaMatchType.Latest, null, schemaContext);
                    instantiatedClasses.Add (ecSchema[className]);
                    }
                }


            return instantiatedClasses;
            }

        public static bool IsClassConstrained (Bentley.ECSystem.Repository.RepositoryConnection connection, WhereCriteria where, out IECClass[] classes)
            {
            // Resolves the schema context from the connection and delegates to the overload that
            // works on a context.
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
            return IsClassConstrained (schemaContext, where, out classes);
            }

        /// <summary>
        /// Returns true and fills classes only when at least one schema/class group was parsed and
        /// every top-level criterion after the first is joined by AND; otherwise classes stays
        /// null. An empty where clause returns false at once. A top-level criterion that is not a
        /// WhereCriteria is not parsed, but its joining operator is still checked.
        /// </summary>
        public static bool IsClassConstrained (object schemaContext, WhereCriteria where, out IECClass[] classes)
            {
            classes = null;
            List<IECClass> constrainedClasses = new List<IECClass>();
            bool isClassConstrained = false;

            if (where.Count == 0)
                {
                return false;
                }

            // Looks for something like the following (found within the main where clause):
            // ( (abc.ECSchemaName = 'xxx') AND (abc.ECClassName IN ('ddd','eee','zzz')) )
            // OR
            // ( (abc.ECSchemaName = 'yyy') AND (abc.ECClassName IN ('fff')) )
            for (int i = 0; i < where.Count; i++)
                {
                WhereCriterion wc = where[i];
                WhereCriteria outerCriteria = wc as WhereCriteria;
                if (outerCriteria != null)
                    {
                    for (int j = 0; j < outerCriteria.Count; j++)
                        {
                        // Mismatches found before the schema equality is confirmed only break out
                        // of this outer criteria, keeping classes already collected; mismatches
                        // after it return false for the whole clause.
                        if (outerCriteria[j] == null)
                            {
                            break;
                            }

                        WhereCriteria innerCriteria = outerCriteria[j] as WhereCriteria;
                        // The expected group has exactly two parts: the schema equality expression
                        // and a nested criteria.
                        if (innerCriteria == null || innerCriteria.Count != 2)
                            {
                            break;
                            }
                        if (!(innerCriteria[0] is Expression))
                            {
                            break;
                            }
                        Expression firstExpression = (Expression)innerCriteria[0];
                        // The first part must be an EQ expression whose left side reads
                        // ECSchemaName.
                        if (!(firstExpression.LeftSide.ToString() == "ECSchemaName") || firstExpression.Operator != RelationalOperator.EQ)
                            {
                            break;
                            }
                        if (!(innerCriteria[1] is WhereCriteria))
                            {
                            return false;
                            }
                        WhereCriteria innerMostCriteria = (WhereCriteria)innerCriteria[1];
                        // The nested criteria must hold exactly one IN expression on ECClassName,
                        // the shape CreateInstanceCountQuery emits.
                        if (innerMostCriteria.Count != 1)
                            {
                            return false;
                            }
                        if (!(innerMostCriteria[0] is Expression))
                            {
                            return false;
                            }
                        Expression secondExpression = (Expression)innerMostCriteria[0];
                        if (!(secondExpression.LeftSideString == "ECClassName") || secondExpression.Operator != RelationalOperator.IN)
                            {
                            return false;
                            }

                        // These strings hold the schema name and the list of class names the query is constrained to.
                        string schemaName = firstExpression.RightSide.ToString();
                        // The right side is treated as a comma-separated list of class names.
                        string classNames = secondExpression.RightSideString;

                        // If the schema cannot be located in the context, the whole clause is
                        // reported as not class-constrained.
                        IECSchema ecSchema = ECObjects.ECObjects.LocateSchema (schemaName, SchemaMatchType.Latest, null, schemaContext);
                        if (ecSchema == null)
                            {
                            return false;
                            }
                        else
                            {
                            // Splitting does no trimming, so each piece is looked up in the schema
                            // exactly as it appears; e.g. "X,Y" looks up "X" and "Y".
                            string[] classNameArray = classNames.Split (',');
                            for (int k = 0; k < classNameArray.Length; k++)
                                {
                                // Results are added without checking for repeats, so a class named
                                // in two groups appears twice.
                                constrainedClasses.Add (ecSchema[classNameArray[k]]);
                                }
                            isClassConstrained = true;
                            }

                        }
                    }
                // Top-level criteria must be joined by AND. An OR between them means the classes
                // do not bound the result, so the method returns false.
                if (i > 0)
                    {
                    if (where.GetLogicalOperatorBefore (i) != LogicalOperator.AND)
                        {
                        return false;
                        }
                    }

                }
            if (isClassConstrained)
                {
                // The array is only assigned on success, so callers see null whenever false is
                // returned.
                classes = constrainedClasses.ToArray();
                }
            return isClassConstrained;
            }

        public static bool IsInstanceCountQuery (ECQuery query)
            {
            // Counts every search class and flags the query when any of them passes the Is test
            // against the count class.
            bool isInstanceCountQuery = false;
            int classCount = 0;
            foreach (SearchClass sc in query.SearchClasses)
                {
                if (sc.Class.Is (StandardClassesHelper.InstanceCountClass))
                    {
                    isInstanceCountQuery = true;
                    }
                classCount++;
                }
            // InstanceCountClass must be the only class in an instance count query.
            if (isInstanceCountQuery && 1 != classCount)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("For InstanceCountQuery, InstanceCountClass must be the only SearchClass"));
                }

            return isInstanceCountQuery;
            }
        }
    }
