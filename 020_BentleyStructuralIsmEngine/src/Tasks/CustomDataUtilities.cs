/*
 * Builds EC queries over the IsmCustomData class of the given ISM schema. One method filters by
 * application id and data id; the other has no filter. Each method returns a list holding one
 * query, or an empty list when the schema has no IsmCustomData class, so callers can loop over the
 * result without checking for null.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
    static class CustomDataUtilities
        {
        public static IEnumerable<ECQuery> GetQuery
            (
            IECSchema ismSchema,
            Guid applicationId,
            string dataId
            )
            {
            // The coalescing happens before any expression is built, so a null data id turns into
            // an equality test of DataId against the empty string rather than a test against null.
            dataId = dataId ?? "";
            // The "D" format is the lowercase hyphenated 8-4-4-4-12 form without braces. Stored
            // ApplicationId values must use this same text for the EQ comparison to hold.
            var applicationIdAsString = applicationId.ToString ("D"); // pretty

            // Query by:
            //  ApplicationId - required
            //  DataId - a null DataId is treated as empty
            IList<ECQuery> ecQueryList = new List<ECQuery>();
            var customDataClass = ismSchema["IsmCustomData"];

            // An unknown class gives an empty list, not null, so the caller runs no query at all.
            if (customDataClass == null)
                return ecQueryList;

            var ecPropertyAppId = customDataClass ["ApplicationId"];
            var ecPropertyDataId = customDataClass ["DataId"];

            var query = new ECQuery ();
            query.AddSearchClass (customDataClass, false);
            // Selecting all properties means each returned instance carries its full data, not
            // just its identity.
            query.SelectClause.SelectAllProperties = true;

            var expressionAppId = new PropertyExpression (RelationalOperator.EQ, ecPropertyAppId, applicationIdAsString);
            query.WhereClause.Add (expressionAppId);

            var expressionDataId = new PropertyExpression (RelationalOperator.EQ, ecPropertyDataId, dataId);
            query.WhereClause.Add (expressionDataId);

            ecQueryList.Add (query);
            return ecQueryList;
            }

        /// <summary>
        /// Uses the same class lookup and select clause as GetQuery but adds no where clause, so it
        /// asks for every IsmCustomData instance regardless of application or data id.
        /// </summary>
        public static IList<ECQuery> GetQueryForAll
            (
            IECSchema ismSchema
            )
            {
            IList<ECQuery> ecQueryList = new List<ECQuery>();
            var customDataClass = ismSchema["IsmCustomData"];
            if (customDataClass == null)
                return ecQueryList;

            var query = new ECQuery ();
            query.AddSearchClass (customDataClass, false);
            query.SelectClause.SelectAllProperties = true;

            ecQueryList.Add (query);
            return ecQueryList;
            }
        }
    }
