using System;
using System.Globalization;

using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// This utility class operates with queries regarding the synchronization ID value in an
    /// class that is described with the corresponding custom attribute
    /// </summary>
    public abstract class QueryHelper
    {
        /// <summary>
        /// Builds the query with the expression, which looks for an instance with the specified
        /// synchronization Ids
        /// </summary>
        /// <param name="ecClass">ECClass of the looked instance</param>
        /// <param name="syncIDs">A list of synchronization Ids, which are matched with the input class</param>
        /// <returns>ECQuery, which classifies a query for a scant instance</returns>
        /// <exception cref="ProgrammerException">Exception is thrown if the specified ECClass has
        /// not defined the synchronization ID property.</exception>
        public static ECQuery GetQuery(ECClass ecClass, params String[] syncIDs)
        {
            ECQuery query = new ECQuery();
            // Non-polymorphic, so only instances of exactly this class match.
            query.SearchClasses.Add(new SearchClass(ecClass, false));
            query.WhereClause.Add(GetExpression(ecClass, syncIDs));
            return query;
        }

        /// <summary>
        /// Builds the expression, which looks for an instance with the specified
        /// synchronization Ids
        /// </summary>
        /// <param name="ecClass">ECClass of the looked instance</param>
        /// <param name="syncIDs">A list of synchronization Ids, which are matched with the input class</param>
        /// <returns>PropertyExpression class, which classifies a query for a scant instance</returns>
        /// <exception cref="ProgrammerException">Exception is thrown if the specified ECClass has
        /// not defined the synchronization ID property.</exception>
        public static PropertyExpression GetExpression(IECClass ecClass, params String[] syncIDs)
        {
            String syncIDPropertyName = SyncIDAccessor.GetSyncIDProperty(ecClass);
            // The ThrowingPolicy result is not thrown here; a null name reaches the class indexer
            // below.
            if (syncIDPropertyName == null)
                ThrowingPolicy.Apply(new ProgrammerException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Class0HasNotDefinedSyncIDProperty, ecClass.Name)));

            // Cast passes the ids as the array of values to match rather than as one object.
            return new PropertyExpression(ecClass[syncIDPropertyName], (object[])syncIDs);
        }
    }
}
