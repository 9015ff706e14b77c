/*
 * Opens the DGN repository at RepositoryPath, runs the custom-data queries built from its
 * connection schema, and flattens each returned instance into four parallel arrays. Slot i of
 * ApplicationId, ApplicationName, DataId and DataName all describe the same i-th instance. A
 * missing or unreadable value is logged and replaced with Guid.Empty or an empty string, so the
 * arrays stay aligned and each slot is filled.
 */
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Get application custom data ids.
    /// </summary>
    public class GetCustomDataIds : IsmEngineTask
    {
        /// <summary>
        /// Repository path.
        /// </summary>
        public string RepositoryPath { get; set; }

        /// <summary>
        /// List of application ids having custom data.
        /// </summary>
        public Guid[] ApplicationId { get; protected set; }

        /// <summary>
        /// List of application names having application data.
        /// </summary>
        public string[] ApplicationName { get; protected set; }

        /// <summary>
        /// List of application data ids.
        /// </summary>
        public string[] DataId { get; protected set; }

        /// <summary>
        /// List of application data names.
        /// </summary>
        public string[] DataName { get; protected set; }

        /// <summary>
        /// Validate task parameters.
        /// </summary>
        protected override void ValidateParameters()
        {
            // Validate repository path parameter
            IsmExceptionHelper.CheckForNullArgument(this.RepositoryPath, "RepositoryPath");
        }

        /// <summary>
        /// Perform task work.
        /// </summary>
        protected override void ExecuteInternal()
        {
            using (IsmDgnRepository repository = new IsmDgnRepository(this.RepositoryPath))
            {
                // The true argument opens the connection read-only, matching the readOnly flag
                // passed to OpenConnection elsewhere; this task only reads.
                repository.OpenConnection(true);

                IList<ECQuery> queries = CustomDataUtilities.GetQueryForAll(repository.ConnectionSchema);
                // The results of every query come back in one list, and its count sizes all four
                // output arrays.
                IList<IECInstance> instances = repository.RunQueries(queries, true);

                int numItems = instances.Count;

                // All arrays are allocated to the same length, so each index lines up across them;
                // no results gives empty arrays rather than null.
                this.ApplicationId = new Guid[numItems];
                this.ApplicationName = new string[numItems];
                this.DataId = new string[numItems];
                this.DataName = new string[numItems];

                // Starting at -1 and incrementing first means the first instance writes slot 0,
                // and every branch below uses that same slot.
                int index = -1;
                foreach (IECInstance instance in instances)
                {
                    index++;

                    if (!instance["ApplicationId"].IsNull)
                    {
                        String sValue = instance["ApplicationId"].StringValue;
                        // The Guid constructor throws on a malformed string; catching it keeps one
                        // bad record from aborting the rest. For example, "abc" is logged and
                        // stored as Guid.Empty.
                        try
                        {
                            this.ApplicationId[index] = new Guid(sValue);
                        }
                        catch (Exception ex)
                        {
                            IsmLogger.error(ex, "Bad ApplicationId in IsmCustomDataUtilities.GetCustomDataIds()", null);
                            // If the GUID is invalid or unavailable, return an invalid GUID
                            this.ApplicationId[index] = Guid.Empty;
                        }
                    }
                    else
                    {
                        // A null ApplicationId also yields Guid.Empty, so callers can tell a
                        // missing id from a malformed one only through the log.
                        IsmLogger.error("Missing ApplicationId in IsmCustomDataUtilities.GetCustomDataIds()");
                        this.ApplicationId[index] = Guid.Empty;
                    }

                    if (!instance["ApplicationName"].IsNull)
                    {
                        this.ApplicationName[index] = instance["ApplicationName"].StringValue;
                    }
                    else
                    {
                        IsmLogger.error("Missing ApplicationName in IsmCustomDataUtilities.GetCustomDataIds()");
                        // An empty string is stored instead of null, so callers can read every
                        // entry without a null check; DataId and DataName below follow the same
                        // rule.
                        this.ApplicationName[index] = "";
                    }

                    if (!instance["DataId"].IsNull)
                    {
                        this.DataId[index] = instance["DataId"].StringValue;
                    }
                    else
                    {
                        IsmLogger.error("Missing DataId in IsmCustomDataUtilities.GetCustomDataIds()");
                        this.DataId[index] = "";
                    }

                    if (!instance["DataName"].IsNull)
                    {
                        this.DataName[index] = instance["DataName"].StringValue;
                    }
                    else
                    {
                        IsmLogger.error("Missing DataName in IsmCustomDataUtilities.GetCustomDataIds()");
                        this.DataName[index] = "";
                    }
                }
            }
        }
    }
}
