using System;
using System.Collections.Generic;
using Bentley.ECSystem.Repository;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
	{
    /// <summary>
    /// Builds queries on the instance count class, which has one row per class with ECSchemaName,
    /// ECClassName and Count, and reads such queries back.
    /// </summary>
    public class InstanceCountHelper
        {
        
        /// <summary>
        /// Verifies that Selectable policy on <see cref="StandardClassesHelper.InstanceCountClass"/> is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public static bool InstanceCountIsSupported(RepositoryConnection connection)
            {
            PersistenceService service = PersistenceServiceFactory.GetService();
            PersistenceServicePolicy classPolicy = service.GetClassPolicy(connection, StandardClassesHelper.InstanceCountClass, null, PersistenceServicePolicy.PolicyAssertionNames.Selectable);
            return classPolicy.Selectable.Supported;
            }

        /// <summary>
        /// Creates the instance count query.
        /// </summary>
        /// <param name="classes">Classes whose class count constraints should be loaded. If null or empty array, the query will select count instances from all known classes.</param>
        /// <returns></returns>
        public static ECQuery CreateInstanceCountQuery(params IECClass[] classes)
            {
            // 0 and -1 mean no lower and no upper limit; see the checks in the main overload.
            return CreateInstanceCountQuery(0, -1, classes);
            }

        /// <summary>
        /// Creates the instance count query.
        /// </summary>
        /// <param name="minimumCount">The query will only include classes that have at least this number of instances.</param>
        /// <param name="classes">Classes whose class count constraints should be loaded. If null or empty array, the query will select count instances from all known classes.</param>
        /// <returns></returns>
        public static ECQuery CreateInstanceCountQuery(int minimumCount, params IECClass[] classes)
            {
            return CreateInstanceCountQuery(minimumCount, -1, classes);
            }

        /// <summary>
        /// Creates the instance count query.
        /// </summary>
        /// <param name="minimumCount">The query will only include classes that have at least this number of instances.</param>
        /// <param name="maximumCount">The query will only include classes that have this or less number of instances.</param>
        /// <param name="classes">Classes whose class count constraints should be loaded. If null or empty array, the query will select count instances from all known classes.</param>
        /// <returns></returns>
        public static ECQuery CreateInstanceCountQuery(int minimumCount, int maximumCount, params IECClass[] classes)
            {
            ECQuery query = QueryHelper.CreateQuery(StandardSchemas.Bentley_Standard_Classes_Schema, StandardClassesHelper.InstanceCountClass.Name);
            query.SelectClause.SelectAllProperties = true;

            // A minimum of 0 or less adds no condition, since every count is at least 0.
            if (0 < minimumCount)
                query.WhereClause.Add(new Expression(RelationalOperator.GTEQ, "Count", minimumCount));

            // Any negative maximum means no upper limit; 0 is a real limit and matches only
            // classes with no instances.
            if (0 <= maximumCount)
                query.WhereClause.Add(new Expression(RelationalOperator.LTEQ, "Count", maximumCount));

            // we do not want to load count that is not constraining anything so that the user does not need to distinguish between absence of constraint and constraint missing from the response due to permission
            if (null != classes && classes.Length > 0)
                {
                // class parameter constraints build query that looks like this:
                // where (ecschemaname='schema1' AND ecclassname IN('class1'...'classn')) OR (ecschemaname='schema2' AND ecclassname IN ('class1'...'classn')) OR ...

                Dictionary<string, List<string>> classNamesInSchema = new Dictionary<string, List<string>>();
                // Groups class names by full schema name and drops duplicates. Example: A.X, A.Y,
                // B.X, A.X gives {A: [X, Y], B: [X]}.
                foreach (IECClass cls in classes)
                    {
                    if (null == cls)
                        throw ThrowingPolicy.Apply(new ArgumentNullException("classes", "One or more IECClass in the classes param is null."));
                    if (null == cls.Schema)
                        throw ThrowingPolicy.Apply(new ECObjectsException.ClassHasNoSchema(cls.Name));

                    string schemaName = cls.Schema.FullName;
                    string className = cls.Name;

                    if (classNamesInSchema.ContainsKey(schemaName))
                        {
                        if (!classNamesInSchema[schemaName].Contains(className))
                            classNamesInSchema[schemaName].Add(className);
                        }
                    else
                        {
                        classNamesInSchema[schemaName] = new List<string>();
                        classNamesInSchema[schemaName].Add(className);
                        }
                    }

                WhereCriteria allClassesQuery = new WhereCriteria();

                foreach (string schemaName in classNamesInSchema.Keys)
                    {
                    WhereCriteria specificSchemaQuery = new WhereCriteria();
                    specificSchemaQuery.Add(new Expression(RelationalOperator.EQ, "ECSchemaName", schemaName));

                    WhereCriteria specificClassesQuery = new WhereCriteria();
                    specificClassesQuery.Add(new PropertyExpression(RelationalOperator.IN, StandardClassesHelper.InstanceCountClass["ECClassName"], classNamesInSchema[schemaName].ToArray()));

                    specificSchemaQuery.Add(specificClassesQuery);
                    allClassesQuery.Add(specificSchemaQuery);
                    // Each schema group after the first is joined with OR; the default joining
                    // operator between groups is left in place for the first.
                    if (allClassesQuery.Count > 1)
                        allClassesQuery.SetLogicalOperatorBefore(allClassesQuery.Count - 1, LogicalOperator.OR);
                    }

                // This OR group is added to the conditions on Count, so it narrows the count
                // limits above.
                query.WhereClause.Add(allClassesQuery);
                }

            return query;
            }

        /// <summary>
        /// Creates sub query that constrains it to return counts for the classes in the repository only. The query will not search for count instances of system classes (i.e. those from the Core schema).
        /// </summary>
        /// <param name="minimumCount">The query will only include classes that have at least this number of instances.</param>
        /// <param name="maximumCount">The query will only include classes that have this or less number of instances.</param>
        /// <param name="repositoryConnection">The connection to get schemas from.</param>
        /// <returns></returns>
        public static ECQuery CreateInstanceCountQuery(int minimumCount, int maximumCount, RepositoryConnection repositoryConnection)
            {
            PersistenceService service = PersistenceServiceFactory.GetService();

            IList<IECSchema> schemasInRepo = service.GetConnectionSchemas(repositoryConnection);

            List<IECClass> classes = new List<IECClass>();

            foreach (IECSchema schema in schemasInRepo)
                {
                // Standard, system and supplemental schemas are skipped, so only the repository's
                // own domain classes are counted.
                if (!StandardSchemas.IsStandardSchema(schema.Name) && /* no system-schema notion in ECObjects here */ !SupplementalSchemaMetaData.IsSupplemental(schema))
                    classes.AddRange(schema.GetDomainClasses());
                }

            // If no domain classes are found, the array is empty and the query counts every class
            // instead of none.
            return CreateInstanceCountQuery(minimumCount, maximumCount, classes.ToArray());
            }

        /// <summary>
        /// Queries all instances of 'classes' and returns a list of classes having instances in the repository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="classes">The classes.</param>
        /// <returns></returns>
        public static System.Collections.Generic.List<IECClass> QueryClassesHavingInstances(RepositoryConnection connection, params IECClass[] classes)
        {
            PersistenceService service = PersistenceServiceFactory.GetService();

            List<IECClass> classesHavingInstances = new List<IECClass>();

            // A minimum of 1 keeps only classes that have at least one instance; with no classes
            // given, every class is checked.
            ECQuery query = CreateInstanceCountQuery(1, classes);

            ECQuerySettings settings = new ECQuerySettings(100, LoadModifiers.None);

            using (QueryResults qr = service.ExecuteQuery(connection, query, settings))
            {
                foreach (IECInstance countInstance in qr.ElementsInAllPages)
                {
                    string schemaName = countInstance["ECSchemaName"].StringValue;
                    string className = countInstance["ECClassName"].StringValue;
                    // The schema context is fetched again for every row; it does not depend on the
                    // row.
                    object context = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                    // The Latest match means a row is mapped to the newest schema version known to
                    // the context, which need not be the version the count was made for.
                    IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Latest, null, context);
                    if (null == schema)
                    {
                        Logger.Instance.error("Class '{0}:{1}' not found because schema could not be located", schemaName, className);
                    }
                    else
                    {
                        // The schema indexer's result is added as is, with no null check for the
                        // class name.
                        classesHavingInstances.Add(schema[className]);
                    }
                }
            }

            return classesHavingInstances;
        }

        /// <summary>
        /// Determines whether the classes are constrained.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="where">The where.</param>
        /// <param name="classes">The classes.</param>
        /// <returns>
        ///   <c>true</c> if [is class constrained] [the specified connection]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsClassConstrained(RepositoryConnection connection, WhereCriteria where, out IECClass[] classes)
        {
            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            return IsClassConstrained(schemaContext, where, out classes);
        }

        /// <summary>
        /// Determines whether the classes are constrained.
        /// </summary>
        /// <param name="schemaContext">Schema context obtained through <see cref="PersistenceService.GetSchemaContext(Bentley.ECSystem.Repository.RepositoryConnection)"/>.</param>
        /// <param name="where"></param>
        /// <param name="classes"></param>
        /// <returns>
        ///   <c>true</c> if [is class constrained] [the specified schema context]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsClassConstrained(Object schemaContext, WhereCriteria where, out IECClass[] classes)
            {
            classes = null;
            List<IECClass> constraintClasses = new List<IECClass>();
            bool isClassConstrained = false;
            // An empty where clause has no class limits.
            if (0 == where.Count)
                {
                return false;
                }
            // Looks for the shape that CreateInstanceCountQuery builds: groups of (ECSchemaName =
            // s AND a class-name test). A group of another shape stops the scan of that criteria
            // group with break, but a wrong inner part returns false at once.
            for (int i = 0; i < where.Count; i++)
                {
                WhereCriterion criterion = where[i];
                WhereCriteria wc = criterion as WhereCriteria;
                if (null != wc)
                    {
                    for (int j = 0; j < wc.Count; j++)
                        {
                        if (null == wc[j])
                            break;

                        // A non-criteria entry here stops the scan of this group like any other
                        // shape mismatch.
                        WhereCriteria subWC = wc[j] as WhereCriteria;

                        if ((null == subWC) || (2 != subWC.Count) || !(subWC[0] is Expression))
                            {
                            break;
                            }
                        Expression ecSchemaNamExpression = (Expression)subWC[0];
                        if (!(ecSchemaNamExpression.LeftSide.ToString() == "ECSchemaName") || (ecSchemaNamExpression.Operator != RelationalOperator.EQ))
                            {
                            break;
                            }
                        else
                            {
                            if (!(subWC[1] is WhereCriteria))
                                return false;

                            WhereCriteria wcClasses = (WhereCriteria)subWC[1];
                            if ((1 != wcClasses.Count) || !(wcClasses[0] is Expression))
                                return false;
                            Expression ecClassNameExpression = (Expression)wcClasses[0];
                            // An EQ test or the IN list built by CreateInstanceCountQuery is
                            // accepted.
                            if (ecClassNameExpression.LeftSideString != "ECClassName" || (ecClassNameExpression.Operator != RelationalOperator.EQ && ecClassNameExpression.Operator != RelationalOperator.IN))
                                return false;
                            string schemaName = ecSchemaNamExpression.RightSide.ToString();
                            string classNames = ecClassNameExpression.RightSideString;
                            IECSchema constraintSchema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Latest, null, schemaContext);
                            if (null == constraintSchema)
                                return false;
                            // The right side is split on commas with no trimming. Example: "A,B"
                            // gives the classes A and B.
                            string[] classNameList = classNames.Split(',');
                            for (int k = 0; k < classNameList.Length; k++)
                                {
                                constraintClasses.Add(constraintSchema[classNameList[k]]);
                                }
                            isClassConstrained = true;
                            }
                        }
                    }
                // Top-level criteria must be joined by AND; any other operator means the classes
                // are not a strict limit on the query.
                if (0 < i && LogicalOperator.AND != where.GetLogicalOperatorBefore(i))
                    return false;
                }
            // classes stays null unless at least one schema-and-class group was found.
            if (isClassConstrained)
                classes = constraintClasses.ToArray();
            return isClassConstrained;
            }

        /// <summary>
        /// Determines whether query instance count query or not.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>
        ///   <c>true</c> if [is instance count query] [the specified query]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInstanceCountQuery(ECQuery query)
            {
            bool hasCountClass = false;
            int numberOfClasses = 0;
            // Counts every search class, so the check below can spot a count class mixed with
            // other classes.
            foreach (SearchClass sc in query.SearchClasses)
                {
                if (sc.Class.Is(StandardClassesHelper.InstanceCountClass))
                    hasCountClass = true;
                ++numberOfClasses;
                }
            // A count query may have the count class, or a subclass of it, as its only search
            // class; mixing it with others throws instead of returning false.
            if (hasCountClass && 1 != numberOfClasses)
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("For InstanceCountQuery, InstanceCountClass must be the only SearchClass"));
            return hasCountClass;
            }

        }
	}
