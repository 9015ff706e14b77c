using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Set custom data of a specified type.
    /// </summary>
    public class SetCustomData : IsmEngineTask
    {
        /// <summary>
        /// Repository path.
        /// </summary>
        public string RepositoryPath { get; set; }

        /// <summary>
        /// Application GUID associated with the custom data.
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// Name of the application associated with the custom data.
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Application data ID.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// Name of the application data.
        /// </summary>
        public string DataName { get; set; }

        /// <summary>
        /// Key/value pairs for custom data to associate.
        /// </summary>
        public Dictionary<string, string> Data { get; set; }

        /// <summary>
        /// Validate task parameters.
        /// </summary>
        protected override void ValidateParameters()
        {
            // Validate repository path parameter
            IsmExceptionHelper.CheckForNullArgument(this.RepositoryPath, "RepositoryPath");

            // Validate ApplicationId parameter
            IsmExceptionHelper.CheckForNullArgument(this.ApplicationId, "ApplicationId");

            // Validate ApplicationName parameter
            IsmExceptionHelper.CheckForNullArgument(this.ApplicationName, "ApplicationName");

            // Validate DataId parameter
            IsmExceptionHelper.CheckForNullArgument(this.DataId, "DataId");

            // Validate DataName parameter
            IsmExceptionHelper.CheckForNullArgument(this.DataName, "DataName");
        }

        /// <summary>
        /// Perform task work.
        /// </summary>
        protected override void ExecuteInternal()
        {
            // Upgrade the schema to current
            IsmDgnRepositoryUpgrader.Upgrade(this.RepositoryPath, false);

            // Opened read/write, because the change set below is committed to this repository.
            using (IsmDgnRepository repository = new IsmDgnRepository(this.RepositoryPath))
            {
                repository.OpenConnection(false);

                bool addingData = false;
                // A null Data means delete: existing entries are removed and nothing is added.
                if (this.Data != null)
                {
                    addingData = true;
                }

                using (ChangeSet changeSet = new ChangeSet())
                {
                    IECSchema schema = repository.ConnectionSchema;

                    if (addingData == true)
                    {
                        // Create an instance of the IsmCustomData ECClass
                        IECClass ecClass = schema["IsmCustomData"];
                        IECInstance instance = ecClass.CreateInstance();
                        // Each write creates a new instance with a new id; the old instances are
                        // deleted rather than edited in place.
                        instance.InstanceId = Guid.NewGuid().ToString();

                        // Set the instance properties
                        instance["ApplicationId"].StringValue = this.ApplicationId.ToString("D");
                        instance["ApplicationName"].StringValue = this.ApplicationName;
                        instance["DataId"].StringValue = this.DataId;
                        instance["DataName"].StringValue = this.DataName;

                        IECStructArrayValue structArray = (IECStructArrayValue)(instance["Data"]);

                        foreach (string key in this.Data.Keys)
                        {
                            string value = this.Data[key];

                            IECStructValue kvPair = structArray.Add("IsmCustomKeyValuePair");
                            // Null keys and values are stored as "", so GetCustomData reads them
                            // back as empty strings, not null.
                            kvPair["Key"].StringValue = (key != null) ? key : "";
                            kvPair["Value"].StringValue = (value != null) ? value : "";
                        }

                        // Add the instance to the change set as a new add
                        changeSet.Add(instance);
                        // The new instance is added before the query, so the query below is run
                        // against the stored data, which does not yet include it.
                        changeSet.MarkNew(instance);
                    }

                    // Query for existing data
                    IEnumerable<ECQuery> queries = CustomDataUtilities.GetQuery(schema, this.ApplicationId, this.DataId);
                    // Every stored instance with this ApplicationId and DataId is deleted, so at
                    // most one remains after the commit.
                    IList<IECInstance> existingInstances = repository.RunQueries(queries, false);
                    bool foundExistingData = (existingInstances.Count > 0);

                    foreach (IECInstance existingInstance in existingInstances)
                    {
                        // Delete all existing instances
                        changeSet.Add(existingInstance);
                        changeSet.MarkDeleted(existingInstance);
                    }

                    string historyMessage;
                    // A null Data with no existing data still commits an empty change set,
                    // labelled as a removal.
                    if (addingData == true && foundExistingData == true)
                    {
                        // We replaced existing data
                        historyMessage = Resources.Message_ModifiedCustomData;
                    }
                    else if (addingData == true && foundExistingData == false)
                    {
                        // We added new data
                        historyMessage = Resources.Message_AddedCustomData;
                    }
                    else
                    {
                        // We removed data
                        historyMessage = Resources.Message_RemovedCustomData;
                    }

                    // Commit the change set
                    repository.CommitChangeSet(changeSet, true, historyMessage, false);
                }
            }
        }
    }
}
