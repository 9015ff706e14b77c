using Bentley.DesignSync.Support;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Logging;
using Bentley.Logging;
using System;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Store transaction log returned from service in memory
    /// </summary>
    class TransactionLog
    {
        #region Constructor
        /// <summary>
        /// Creates an empty instance of the TransactionLog class
        /// </summary>
        public TransactionLog()
        {
        }

        /// <summary>
        /// Creates an instance of the TransactionLog class that is derived from an ECInstance
        /// </summary>
        /// <param name="transcationLogInst">transaction log ECInstance of DesignSync ECSchema object class</param>
        public TransactionLog(IECInstance transcationLogInst)
        {
            s_logger.debug("In TransactionLog Constructor");

            // Each missing property falls back to a default (0, empty string or
            // DateTime.MinValue), so a partially filled log instance still loads without throwing.
            InternalRevisionNumber = Utility.GetECPropertyValueAsInt(transcationLogInst, "InternalRevisionNumber", 0);
            RevisionNumber = Utility.GetECPropertyValueAsString(transcationLogInst, "RevisionNumber", "");
            UserName = Utility.GetECPropertyValueAsString(transcationLogInst, "UserName", "");
            dateTime = Utility.GetECPropertyValueAsDateTime(transcationLogInst, "DateTime", DateTime.MinValue);
            Activity = Utility.GetECPropertyValueAsString(transcationLogInst, "Activity", "");
            Description = Utility.GetECPropertyValueAsString(transcationLogInst, "Description", "");
            ChangeSet = Utility.GetECPropertyValueAsString(transcationLogInst, "ChangeSet", "");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Sequentially increasing revision number similar to version number of a dgn document
        /// </summary>
        public int InternalRevisionNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Sequentially increasing revision number with a prefix e.g. Revision-0005
        /// </summary>
        public string RevisionNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the user who made the synchonization
        /// </summary>
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// The time when the synchronization was completed
        /// </summary>
        public DateTime dateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Activity has no documented meaning here; it is copied to and from the "Activity"
        /// property unchanged.
        /// </summary>
        public string Activity
        {
            get;
            set;
        }

        /// <summary>
        /// Description put in when completing the synchronization
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// ID of IModelClientChangeSet ChangeSet that this revision represents
        /// </summary>
        public string ChangeSet
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets an instance of an ECClass this class represents.
        /// </summary>
        /// <returns>An IECInstance that represents this instance.</returns>
        public IECInstance GetInstance()
        {
            IECSchema designSyncSchema = Utility.GetDesignSyncSchema();
            if (designSyncSchema == null)
            {
                string message = "DesignSync schema could not be found";
                s_logger.error(message);
                throw new InvalidOperationException(message);
            }

            // The revision number string becomes the instance id, so two logs with the same
            // RevisionNumber would share one id.
            IECInstance transcationLogInst = designSyncSchema.GetClass("TransactionLog").CreateInstance();

            //Assigning instances new ECInstanceID
            transcationLogInst.InstanceId = RevisionNumber;

            Utility.SetECPropertyValueAsString(transcationLogInst, "RevisionNumber", RevisionNumber);
            Utility.SetECPropertyValueAsString(transcationLogInst, "UserName", UserName);
            Utility.SetECPropertyValueAsString(transcationLogInst, "Description", Description);
            Utility.SetECPropertyValueAsString(transcationLogInst, "Activity", Activity);
            Utility.SetECPropertyValueAsInt(transcationLogInst, "InternalRevisionNumber", InternalRevisionNumber);
            Utility.SetECPropertyValueAsDateTime(transcationLogInst, "DateTime", dateTime);
            // An empty or null ChangeSet is written as an EC null rather than an empty string, so
            // readers can tell a missing changeset from a blank one.
            if (string.IsNullOrEmpty(ChangeSet))
            {
                transcationLogInst["ChangeSet"].SetToNull();
            }
            else
            {
                Utility.SetECPropertyValueAsString(transcationLogInst, "ChangeSet", ChangeSet);
            }
            
            return transcationLogInst;
        }
        #endregion

        #region Member Variables
        static ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.TransactionLog");
        #endregion
    }
}
