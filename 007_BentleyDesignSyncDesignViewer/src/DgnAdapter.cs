namespace Bentley.DesignSync.DesignViewer
{
    using Bentley.Collections;
    using Bentley.DgnECPlugin;
    using System;

    using Bentley.DgnPlatformNET;

    /// <summary>
    /// Dgn adapter to retrieve the more information about the Dgn File
    /// </summary>
    internal class DgnAdapter
    {
        // Dgn Repository and DgnFile related members
        DgnRepositoryConnection m_dgnRepositoryConnection;

        public DgnAdapter(DesignSyncConnection designSyncConnection)
        {
            // Construction fails unless the connection's extended data carries a
            // DgnRepositoryConnection, so every method below may assume it is set.
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(designSyncConnection.Connection.ExtendedData, out m_dgnRepositoryConnection))
                   throw new InvalidOperationException("Unable to get consensus dgn DgnRepositoryConnection object");

        }

        /// <summary>
        /// Method to rollback any uncommitted changes.
        /// </summary>
        public bool RollbackUncommittedChanges()
        {
            // Is the dgn file has any history
            if (!DesignHistory.ContainsHistory(m_dgnRepositoryConnection.DgnFile))
                return false;

            // Returning false above means there was no history to roll back to, which the caller
            // sees the same as a failed restore.
            DesignHistory dh = new DesignHistory(m_dgnRepositoryConnection.DgnFile);

            // Is there any uncommitted changes
            if (!dh.CheckUncommittedChanges(false))
                return true;

            // Rollback to the latest committed changes.
            if (DesignHistoryRestore.Restore(m_dgnRepositoryConnection.DgnFile, dh.GetTip()) != StatusInt.Success)
                return false;
            // Changes are processed only after a successful restore, so the file reflects the
            // committed tip.
            ProcessChanges();
            return true;
        }

        /// <summary>
        /// Method to check is there any uncomitted changes
        /// </summary>
        public bool HasUncomittedChanges(bool force)
        {
            // Is the dgn file has any history
            if (!DesignHistory.ContainsHistory(m_dgnRepositoryConnection.DgnFile))
                return false;

            // Files without history report no uncommitted changes.
            DesignHistory dh = new DesignHistory(m_dgnRepositoryConnection.DgnFile);
            return dh.CheckUncommittedChanges(force);
        }

        /// <summary>
        /// Method to commit the changes
        /// </summary>
        public void CommitChanges(string commitMessage)
        {
            // Is the dgn file has any history
            if (!DesignHistory.ContainsHistory(m_dgnRepositoryConnection.DgnFile))
                return ;

            // Commit is skipped silently for files without history, so the caller gets no sign
            // that nothing was recorded.
            DesignHistory dh = new DesignHistory(m_dgnRepositoryConnection.DgnFile);
            RevisionInformation ri = new RevisionInformation();
            var desc = new CommitDescription(commitMessage);
            dh.Commit(ri, desc, false);
           
        }

        /// <summary>
        /// Gets the complete file name
        /// </summary>
        public string GetFileName()
        {
            return m_dgnRepositoryConnection.DgnFile.GetFileName();
        }

        public void ProcessChanges()
        {
            // The reason passed marks the save as application-initiated rather than
            // user-initiated.
            m_dgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.ApplInitiated);
        }
    }
}
