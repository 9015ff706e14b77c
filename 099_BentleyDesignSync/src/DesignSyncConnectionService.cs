using System;
using System.Runtime.Serialization;
using Bentley.DesignSync.Interfaces;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Carries no data; its type alone signals that a repository change set was committed.
    /// </summary>
    public class UpdateRepositoryChangeSetCommittedEventArgs : EventArgs
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public UpdateRepositoryChangeSetCommittedEventArgs() { }

    }

    /// <summary>
    /// The exception that is thrown when ApplicationApiType specified is NOT valid.
    /// </summary>
    [Serializable]
    public class ApplicationApiTypeNotFoundException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ApplicationApiTypeNotFoundException() { }

        /// <summary>
        /// Constructor with error message
        /// </summary>
        /// <param name="message">Error Message</param>
        public ApplicationApiTypeNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Constructor with error message and exception
        /// </summary>
        /// <param name="message">Error Message.</param>
        /// <param name="ex">Exception</param>
        public ApplicationApiTypeNotFoundException(string message, Exception ex)
            : base(message, ex) { }

        /// <summary>
        /// Constructor with SerializationInfo and StreamingContext
        /// </summary>
        /// <param name="info">Serialization Info</param>
        /// <param name="context">Streaming Context</param>
        protected ApplicationApiTypeNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Factory Class to expose possible DesignSyncConnection instances
    /// </summary>
    public sealed class DesignSyncConnectionServiceFactory
    {
        /// <summary>
        /// These IDs must match the repository's ECPluginID exactly; they are compile-time
        /// constants so they can serve as case labels in CreateInstance.
        /// </summary>
        internal const string FSR_PROVIDERID = "Bentley.FsrECPlugin";

        internal const string DGNECPLUGIN3_ID = "Bentley.DgnECPlugin3";

        internal const string SQLECPLUGIN_ID = "Bentley.SQLECPlugin";

        internal const string AUTOPLANT_SQLECPLUGIN_ID = "Bentley.AutoPlantDBSQLECPlugin";

        /// <summary>
        /// Adding a new plugin needs both a constant here and a case label in CreateInstance, or
        /// its repositories are rejected.
        /// </summary>
        internal const string OWLPLUGIN_ID = "Bentley.EC.OwlFileECPlugin";
        
        #region constructors

        //Avoid Object creation
        private DesignSyncConnectionServiceFactory() { }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates the connection instance based on the RepositoryConnection's plugin
        /// </summary>
        /// <param name="hostManager">Implementation of IHostAppDesignSyncConnection</param>
        /// <param name="connection">ECSystem Repository Connection.</param>
        public static DesignSyncConnection CreateInstance(IHostAppDesignSyncConnection hostManager, RepositoryConnection connection)
        {
            //Throw if it is null
            if (connection == null)
            {
                // Checked before the switch because the switch dereferences
                // connection.RepositoryIdentifier. The hostManager argument is not checked here
                // and is passed through to the connection unchanged.
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            //Create type of connection based on the repository's plugin
            switch (connection.RepositoryIdentifier.ECPluginID)
            {
                // Matching is an exact, case-sensitive string comparison on the plugin ID, so an
                // ID that differs only in case falls through to the default branch and throws.
                case DesignSyncConnectionServiceFactory.DGNECPLUGIN3_ID:
                    return new DGNDesignSyncConnection(hostManager, connection);
                case DesignSyncConnectionServiceFactory.FSR_PROVIDERID:
                    return new FSRDesignSyncConnection(hostManager, connection);
                case DesignSyncConnectionServiceFactory.SQLECPLUGIN_ID:
                // Both SQL plugin IDs share one case label, so repositories from either plugin get
                // the same SQL connection type.
                case DesignSyncConnectionServiceFactory.AUTOPLANT_SQLECPLUGIN_ID:
                    return new SQLDesignSyncConnection(hostManager, connection);
                case DesignSyncConnectionServiceFactory.OWLPLUGIN_ID:
                    return new OWLDesignSyncConnection(hostManager, connection);
                default:
                    // The message carries the unmatched plugin ID so the caller can see which
                    // plugin was rejected. A null ECPluginID also reaches this branch, since no
                    // case label is null.
                    throw ThrowingPolicy.Apply(new ApplicationApiTypeNotFoundException("Application API type " + connection.RepositoryIdentifier.ECPluginID + " is not a valid ApplicationApiType."));
            }

        }
        #endregion
    }

}
