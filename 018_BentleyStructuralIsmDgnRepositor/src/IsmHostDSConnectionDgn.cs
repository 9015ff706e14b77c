using System;

using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;

using Common = Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.DgnRepository
    {
    /// <summary>
    /// Supplies the working directory, user name and ISM property comparer for the DesignSync connection.
    /// </summary>
    class IsmHostDSConnectionDgn : IHostAppDesignSyncConnection
        {
        private string m_workingDirectory;
        private Common.IsmPropertyComparer m_propertyComparer;
        private InstanceComparer m_ismInstanceComparer;
        private bool m_createTransactionLogEntries;


        public IsmHostDSConnectionDgn()
            {
            // The path is random and only generated here; the directory is created when it is
            // first needed, in ValidateWorkingDirectory.
            m_workingDirectory = Common.IsmUtilities.GenerateRandomTempPath();
            m_createTransactionLogEntries = true;
            UserName = Common.IsmApiImplementation.ApplicationName + " " + Environment.UserName;

            m_ismInstanceComparer = new InstanceComparer();
            m_propertyComparer = new Common.IsmPropertyComparer(Common.IsmPropertyComparer.ComparerMode.Standard);
            // All property comparisons by the instance comparer go through the ISM comparer, so
            // changing ComparerMode changes how instances are compared.
            m_ismInstanceComparer.PropertyCompare += m_propertyComparer.HandlePropertyCompare;
            }

        private void ValidateWorkingDirectory()
            {
            if (System.IO.Directory.Exists(m_workingDirectory) == false)
                {
                try
                    {
                    System.IO.Directory.CreateDirectory(m_workingDirectory);
                    }
                catch
                    {
                    // Working directory is bogus, so use a proven good location
                    m_workingDirectory = System.IO.Path.GetTempPath();
                    }
                }
            }


        #region Public Property

        public Common.IsmPropertyComparer.ComparerMode ComparerMode
            {
            get { return m_propertyComparer.Mode; }
            set { m_propertyComparer.Mode = value; }
            }

        /// <summary>
        /// Creates the temp directory if it doesn't exist (or falls back to %TEMP%).
        /// </summary>
        public string WorkingDirectory
            {
            get
                {
                ValidateWorkingDirectory();
                return m_workingDirectory;
                }
            }

        /// <summary>
        /// User name reported to DesignSync for this connection.
        /// </summary>
        public string UserName { get; set; }

        private string m_applicationModelId;
        /// <summary>
        /// Free form string to be associated with transactions. Null is stored as an empty string.
        /// </summary>
        public string ApplicationModelId
            {
            get { return m_applicationModelId; }
            // A null value is stored as an empty string, so the getter returns null only if the
            // setter was never called.
            set { m_applicationModelId = value == null ? string.Empty : value; }
            }
        #endregion // Public Property

        /// <summary>
        /// Set whether transaction log entries are created for the repository that uses this object.
        /// </summary>
        /// <param name="value">Log entries will be created if true</param>
        public void SetCreateTransactionLogEntries(bool value)
            {
            m_createTransactionLogEntries = value;
            }


        #region Abstract Implementaion

        public override string GetWorkingDirectory()
            {
            return WorkingDirectory;
            }
        /// <summary>
        /// Instance comparer that uses the ISM property comparer
        /// </summary>
        /// <returns></returns>
        public override InstanceComparer GetInstanceComparer()
            {
            return m_ismInstanceComparer;
            }

        public override string GetApplicationNameForAlwaysRejected()
            {
            return ApplicationModelId;
            }

        public override String GetUserName() { return UserName; }
        public override bool CreateTransactionLogEntries { get { return m_createTransactionLogEntries; } }
        public override bool MandateCommitMessages { get { return false; } }

        #endregion // Abstract Implementaion

        }//End Class
    }
