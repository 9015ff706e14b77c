using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Get custom application data.
    /// </summary>
    public class GetCustomData : IsmEngineTask
    {
        /// <summary>
        /// Default constructor to make setting some of the properties optional.
        /// </summary>
        public GetCustomData()
        {
            // Guid.Empty marks "not set", so ValidateParameters rejects a task run without an
            // explicit ApplicationId.
            this.ApplicationId = Guid.Empty;
        }

        /// <summary>
        /// Repository path.
        /// </summary>
        public string RepositoryPath { get; set; }

        /// <summary>
        /// Application GUID the custom data is associated with.
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// Application data ID.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// Name of the application the custom data is associated with.
        /// </summary>
        public string ApplicationName { get; protected set; }

        /// <summary>
        /// Name that identifies the custom data.
        /// </summary>
        public string DataName { get; protected set; }

        /// <summary>
        /// Key/value pairs for custom data.
        /// </summary>
        public Dictionary<string, string> Data { get; protected set; }

        /// <summary>
        /// Validate task parameters.
        /// </summary>
        protected override void ValidateParameters()
        {
            // Validate repository path parameter
            IsmExceptionHelper.CheckForNullArgument(this.RepositoryPath, "RepositoryPath");

            // Validate DataId
            IsmExceptionHelper.CheckForNullArgument(this.DataId, "DataId");

            // Validate ApplicationId
            if (Guid.Empty == this.ApplicationId)
            {
                // Guid is a value type and can never be null, so the empty GUID is the only unset
                // value that can be caught here.
                IsmExceptionHelper.ThrowArgumentInvalid("ApplicationId", "must be set");
            }
        }

        /// <summary>
        /// Perform task work.
        /// </summary>
        protected override void ExecuteInternal()
        {
            using (IsmDgnRepository repository = new IsmDgnRepository(this.RepositoryPath))
            {
                // Opened read-only, because this task only queries custom data.
                repository.OpenConnection(true);
                IEnumerable<ECQuery> queries = CustomDataUtilities.GetQuery(repository.ConnectionSchema, this.ApplicationId, this.DataId);
                IList<IECInstance> instances = repository.RunQueries(queries, true);

                // No match leaves empty names and a null Data, so callers must check Data for null
                // before using it.
                if (instances.Count == 0)
                {
                    // If there is no data available, return null values
                    this.ApplicationName = "";
                    this.DataName = "";
                    this.Data = null;
                    return;
                }

                // There will only be one instance, return the first
                foreach (IECInstance instance in instances)
                {
                    // Set the returned values
                    this.ApplicationName = instance["ApplicationName"].StringValue;
                    // Only the first instance returned is read; any other instance with the same
                    // ApplicationId and DataId is ignored.
                    this.DataName = instance["DataName"].StringValue;

                    IECPropertyValue propValue = instance["Data"];
                    // The Data property is a struct array of Key/Value pairs, the layout
                    // SetCustomData writes.
                    IECStructArrayValue structArray = (IECStructArrayValue)(propValue);
                    int numItems = structArray.Count;

                    this.Data = new Dictionary<string, string>(numItems);

                    for (int i = 0; i < numItems; i++)
                    {
                        IECStructValue kvPair = (IECStructValue)structArray[i];
                        string key = kvPair["Key"].StringValue;
                        string value = kvPair["Value"].StringValue;
                        // The indexer is used, so a duplicate key keeps the last value instead of
                        // throwing as Add would.
                        this.Data[key] = value;
                    }
                    return;
                }

                // Reached only if the loop does not run, which the Count check above rules out; it
                // leaves null names where the empty case leaves "".
                this.ApplicationName = null;
                this.DataName = null;
                this.Data = null;
            }
        }
    }
}
