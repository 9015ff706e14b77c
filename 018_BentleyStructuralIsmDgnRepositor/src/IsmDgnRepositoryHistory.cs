#region Using directives
using System;
using System.Linq;

using Bentley.DgnPlatformNET;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository.Support;
#endregion

namespace Bentley.Structural.Ism.DgnRepository
{
    /// <summary>
    /// Provides static methods for managing the design history (Design Sync) associated with IsmDgnRepository instances.
    /// </summary>
    public static class IsmDgnRepositoryHistory
    {
    #region Design History

    /// <summary>
    /// Checks for uncommitted changes (modifications to the database since the tip revision).
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <param name="force">True to force a check of changes by actually inspecting the database.</param>
    /// <returns>True if there are uncommitted changes; false if there are no uncommitted changes or design history has not been initialized.</returns>
    public static bool CheckUncommittedChanges(IsmDgnRepository repository, bool force)
        {
        // Throws for a null repository. A closed repository or a file without design history
        // reports no changes instead of throwing.
        IsmExceptionHelper.CheckForNullArgument(repository, "repository");

        // make sure connection is open before any converting info.
        if (!repository.IsOpen)
            return false;

        if (!DesignHistory.ContainsHistory(repository.DgnFile))
            return false;

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        return designHistory.CheckUncommittedChanges(force);
        }

    /// <summary>
    /// Rolls back uncommitted changes (modifications to the database since the tip revision).
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <returns>True if there were any uncommitted changes; false if there were no uncommitted changes or design history has not been initialized.</returns>
    public static bool RollbackUncommittedChanges(IsmDgnRepository repository)
        {
        // Null, closed and no-history cases all return false here before the file is touched.
        if (!CheckUncommittedChanges(repository, false))
            return false; // no uncommitted changes

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        // Restoring to the tip discards everything since the last commit.
        if (StatusInt.Success != DesignHistoryRestore.Restore(repository.DgnFile, designHistory.GetTip()))
            return false; // rollback failed

        // Without this, open views keep showing the discarded elements.
        repository.DgnFile.ProcessChanges(DgnSaveReason.ExternalEdit); // tell modelref views to update
        return true;
        }

    /// <summary>
    /// Commits uncommitted changes then publishes.
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <param name="commitMessage">The commit message.</param>
    /// <returns>True if there were any uncommitted changes; false if there were no uncommitted changes or design history has not been initialized.</returns>
    public static bool CommitUncommittedChanges(IsmDgnRepository repository, string commitMessage)
        {
        // Nothing is committed unless a quick, non-forced check sees pending changes.
        if (!CheckUncommittedChanges(repository, false))
            return false; // no uncommitted changes

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        RevisionInformation cpiWrapper = new RevisionInformation();
        CommitDescription info = new CommitDescription(commitMessage);
        // The commit's result is not checked; true only means that changes were pending.
        designHistory.Commit(cpiWrapper, info, false);

        // tell modelref views to update, this might not be necessary
        repository.DgnFile.ProcessChanges(DgnSaveReason.ExternalEdit);
        return true;
        }

    /// <summary>
    /// Gets version information about design history changes.
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <param name="majorVersions">An output int array of design history version majors.</param>
    /// <param name="minorVersions">An output int array of design history version minors.</param>
    /// <param name="authors">An output string array containing the name corresponding to the revision major/minor.</param>
    /// <param name="descriptions">An output string array containing the description corresponding to the revision major/minor.</param>
    /// <returns>True if there were any committed changes; false if there no committed changes or design history has not been initialized.</returns>
    public static bool GetDesignHistoryRevisionInfos(IsmDgnRepository repository, out int[] majorVersions, out int[] minorVersions, out string[] authors, out string[] descriptions)
        {
        // Unlike CheckUncommittedChanges, this throws if the connection is not open. The outputs
        // stay null whenever false is returned.
        IsmExceptionHelper.CheckForNullArgument(repository, "repository");
        repository.VerifyConnectionOpen(false);

        majorVersions = null;
        minorVersions = null;
        authors = null;
        descriptions = null;

        if (!DesignHistory.ContainsHistory(repository.DgnFile))
            return false; // no committed changes

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        // Revisions come from earliest to tip, so index 0 is the oldest and the last entry is the
        // tip.
        RevisionInformation[] revisions = designHistory.GetRevisions(designHistory.GetEarliest(), designHistory.GetTip());
        int count = revisions.Length;

        if (0 == count)
            return false;

        majorVersions = new int[count];
        minorVersions = new int[count];
        authors = new string[count];
        descriptions = new string[count];

        for (int i = 0; i < count; i++)
            {
            RevisionInformation revision = revisions[i];
            string revisionString = revision.GetRevisionNumber().Format();

            int majorVersion, minorVersion;
            if (!GetVersionNumbersFromRevisionString(revisionString, out majorVersion, out minorVersion))
                IsmExceptionHelper.ThrowInternalError(String.Format(Resources.ERROR_InternalRevisionNumberInvalid, revisionString));

            majorVersions[i] = majorVersion;
            minorVersions[i] = minorVersion;

            authors[i] = revision.User;
            descriptions[i] = revision.Description;
            }

        return true;
        }

    /// <summary>
    /// Gets the design history revision strings.
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <param name="revisionStrings">An output string array of major/minor string pairs (e.g., "3.4").</param>
    /// <returns>True if there were any committed changes; false if there no committed changes or design history has not been initialized.</returns>
    public static bool GetDesignHistoryRevisionStrings(IsmDgnRepository repository, out string[] revisionStrings)
        {
        // Derived from the parsed numbers, so each string has the "major.minor" form even if the
        // stored revision had more parts.
        revisionStrings = null;

        int[] majorVersions, minorVersions;
        string[] authors, descriptions;

        if (!GetDesignHistoryRevisionInfos(repository, out majorVersions, out minorVersions, out authors, out descriptions))
            return false;

        int count = majorVersions.Length;
        revisionStrings = new string[count];

        for (int i = 0; i < count; ++i)
            {
            revisionStrings[i] = GetRevisionStringFromVersionNumbers(majorVersions[i], minorVersions[i]);
            }

        return true;
        }

    /// <summary>
    /// Gets the tip (most recent) design history revision from the file.
    /// </summary>
    /// <param name="repository">The IsmDgnRepository instance.</param>
    /// <param name="majorVersion">An output int for the design history version major.</param>
    /// <param name="minorVersion">An output int for the design history version minor.</param>
    /// <returns>True if there any committed design history changes; false if there are no committed design history changes or design history has not been initialized.</returns>
    public static bool GetDesignHistoryTipRevision(IsmDgnRepository repository, out int majorVersion, out int minorVersion)
        {
        IsmExceptionHelper.CheckForNullArgument(repository, "repository");
        repository.VerifyConnectionOpen(false);

        // The outputs stay -1 whenever false is returned.
        majorVersion = -1;
        minorVersion = -1;

        if (!DesignHistory.ContainsHistory(repository.DgnFile))
            return false; // no committed changes

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        string tipRevision = designHistory.GetTip().Format();

        // The tip formats as ".." when the history holds no commits.
        if (tipRevision == "..")
            return false; // no committed changes

        return GetVersionNumbersFromRevisionString(tipRevision, out majorVersion, out minorVersion);
        }

    /// <summary>
    /// Opens its own repository on the path, checks that both revisions exist, and merges them
    /// through the design sync connection. Throws for a file without history, an unknown revision,
    /// or a failed merge.
    /// </summary>
    public static void MergeDesignHistoryRevisions(string repositoryPath, int majorVersionFirst, int minorVersionFirst, int majorVersionSecond, int minorVersionSecond, string logMessage)
        {
        using (IsmDgnRepository repository = new IsmDgnRepository(repositoryPath))
            {
            repository.OpenConnection(false);

            // validate both revisions
            string[] revisionStrings;
            if (!GetDesignHistoryRevisionStrings(repository, out revisionStrings))
                IsmExceptionHelper.ThrowInternalError(String.Format(Resources.ERROR_DHNotInitialized, repositoryPath));

            string revisionFirst = GetRevisionStringFromVersionNumbers(majorVersionFirst, minorVersionFirst);
            // Compares against "major.minor" strings, so the revisions must match in that
            // normalized form.
            if (!revisionStrings.Contains(revisionFirst))
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToFindRevision, revisionFirst));

            string revisionSecond = GetRevisionStringFromVersionNumbers(majorVersionSecond, minorVersionSecond);
            if (!revisionStrings.Contains(revisionSecond))
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToFindRevision, revisionSecond));

            // merge revisions
            if (!repository.DSConnection.MergeRevisions(revisionFirst, revisionSecond, logMessage))
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToMergeRevisions, revisionFirst, revisionSecond));

            // repository is now actually committed
            }
        }

    #endregion
    #region File Manipulation

    /// <summary>
    /// Recovers the changes made in a specified revision to the repository. In doing so, changes after the revision are reverted back to the revision that is recovered.
    /// </summary>
    /// <param name="repositoryPath">The database path.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    /// <param name="description">The commit description.</param>
    public static void RecoverRevision(string repositoryPath, int majorVersion, int minorVersion, string description)
        {
        // The recovery runs on a temporary copy; the original file is replaced only when the
        // action returns true.
        ExecuteOnTempRepository(repositoryPath, delegate(IsmDgnRepository rep) {
            return RecoverRevisionImplWithDS(rep, majorVersion, minorVersion, description);
            });
        }

    /// <summary>
    /// Reverts all modifications to the repository (discarding modifications since the revision).
    /// </summary>
    /// <param name="repositoryPath">The database path.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    public static void RevertToRevision(string repositoryPath, int majorVersion, int minorVersion)
        {
        // Same pattern as RecoverRevision, but the revision is reverted to instead of recovered.
        ExecuteOnTempRepository(repositoryPath, delegate(IsmDgnRepository rep) {
            return RevertRevisionImplWithDS(rep, majorVersion, minorVersion);
            });
        }

    #endregion
    #region Private helper methods

    /// <summary>
    /// Recovers the changes made in a specified revision to the repository. In doing so, changes after the revision are reverted back to the revision that is recovered.
    /// </summary>
    /// <param name="repository">The open repository.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    /// <param name="commitMessage">The commit message.</param>
    /// <returns>True if successful.</returns>
    private static bool RecoverRevisionImpl(IsmDgnRepository repository, int majorVersion, int minorVersion, string commitMessage)
        {
        string document = GetRevisionStringFromVersionNumbers(majorVersion, minorVersion);

        // get any existing schema reference
        IECSchema connectionSchema = repository.ConnectionSchema;

        // get revision that we are recovering
        bool isTipRevision;
        RevisionNumber revisionNumber;
        CommitDescription revisionParam;
        if (!GetRevisionInfo(repository, document, out revisionNumber, out revisionParam, out isTipRevision))
            IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToRevertToRevision, document));

        if (isTipRevision) // rolling back to current revision
            return false;

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        DesignHistoryRestore.Restore(designHistory.GetDgnFile(), revisionNumber, true);
        designHistory.GetDgnFile().ProcessChanges(DgnSaveReason.ExternalEdit);
        // The connection is reopened so that the schema is read from the restored file and not
        // from the earlier state.
        repository.CloseConnection();

        repository.OpenConnection(false);

        // get current schema reference after maybe having been upgraded due to the revert
        IECSchema currentConnectionSchema = repository.ConnectionSchema;

        bool hasVersionChanged = (connectionSchema.VersionMajor != currentConnectionSchema.VersionMajor ||
                                  connectionSchema.VersionMinor != currentConnectionSchema.VersionMinor);

        // if the schema version has changed, update the locking of the file
        if (hasVersionChanged)
            {
            var status = (StatusInt) IsmDigitalRights.UpgradeDgnPassword(repository.DgnFile, currentConnectionSchema.VersionMajor, currentConnectionSchema.VersionMinor);

            if (StatusInt.Success != status)
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToUpgradePassword, status));
            }

        RevisionInformation cpiWrapper = new RevisionInformation();
        CommitDescription info = new CommitDescription(commitMessage);
        // The repository's user name is stored on the commit so that it is not left to a default.
        info.UserName = repository.UserName; // make sure correct user name is stored

        // commit changes
        designHistory = new DesignHistory(repository.DgnFile);
        designHistory.Commit(cpiWrapper, info, false);

        // process changes
        designHistory.GetDgnFile().ProcessChanges(DgnSaveReason.ExternalEdit);

        return true;
        }

    /// <summary>
    /// Reverts all modifications to the repository (discarding modifications since the revision).
    /// </summary>
    /// <param name="repository">The open repository.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    /// <returns>True if changes were reverted.</returns>
    private static bool RevertRevisionImpl(IsmDgnRepository repository, int majorVersion, int minorVersion)
        {
        string document = GetRevisionStringFromVersionNumbers(majorVersion, minorVersion);

        // get any existing schema reference
        IECSchema connectionSchema = repository.ConnectionSchema;

        // get revision that we are rolling back to
        bool isTipRevision;
        RevisionNumber revisionNumber;
        CommitDescription revisionParam;
        if (!GetRevisionInfo(repository, document, out revisionNumber, out revisionParam, out isTipRevision))
            IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToRevertToRevision, document));

        if (isTipRevision) // rolling back to current revision
            return false;

        // open design history
        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        DesignHistoryRestore.Restore(designHistory.GetDgnFile(), revisionNumber, true);
        designHistory.GetDgnFile().ProcessChanges(DgnSaveReason.ExternalEdit);
        repository.CloseConnection();

        repository.OpenConnection(false);

        // get current schema reference after maybe having been upgraded due to the revert
        IECSchema currentConnectionSchema = repository.ConnectionSchema;

        bool hasVersionChanged = (connectionSchema.VersionMajor != currentConnectionSchema.VersionMajor ||
                                  connectionSchema.VersionMinor != currentConnectionSchema.VersionMinor);

        // if the schema version has changed, update the locking of the file
        if (hasVersionChanged)
            {
            StatusInt status = (StatusInt) IsmDigitalRights.UpgradeDgnPassword(repository.DgnFile, currentConnectionSchema.VersionMajor, currentConnectionSchema.VersionMinor);

            if (StatusInt.Success != status)
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToUpgradePassword, status));
            }

        // open design history
        designHistory = new DesignHistory(repository.DgnFile);

        // do the actual rollback
        designHistory.CombineRevisions(revisionNumber, designHistory.GetTip(), revisionParam);

        // process changes
        designHistory.GetDgnFile().ProcessChanges(DgnSaveReason.ExternalEdit);

        return true;
        }

    /// <summary>
    /// Recovers the changes made in a specified revision to the repository. In doing so, changes after the revision are reverted back to the revision that is recovered.
    /// </summary>
    /// <param name="repository">The open repository.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    /// <param name="commitMessage">The commit message.</param>
    /// <returns>True if successful.</returns>
    private static bool RecoverRevisionImplWithDS(IsmDgnRepository repository, int majorVersion, int minorVersion, string commitMessage)
        {
        IECSchema connectionSchema = repository.ConnectionSchema;
        string document = GetRevisionStringFromVersionNumbers(majorVersion, minorVersion);

        // Schema versions are captured before this call and compared after reopening, since the
        // recovered content may carry an older or newer schema.
        if (!repository.DSConnection.RecoverRevision(document, commitMessage, true))
            return false;

        repository.CloseConnection();

        repository.OpenConnection(false);

        // get current schema reference after maybe having been upgraded due to the revert
        IECSchema currentConnectionSchema = repository.ConnectionSchema;

        bool hasVersionChanged = (connectionSchema.VersionMajor != currentConnectionSchema.VersionMajor ||
                                  connectionSchema.VersionMinor != currentConnectionSchema.VersionMinor);

        // if the schema version has changed, update the locking of the file
        if (hasVersionChanged)
            {
            var status = (StatusInt)IsmDigitalRights.UpgradeDgnPassword(repository.DgnFile, currentConnectionSchema.VersionMajor, currentConnectionSchema.VersionMinor);

            if (StatusInt.Success != status)
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToUpgradePassword, status));
            }

        // requery the design sync
        RollbackUncommittedChanges(repository);
        CheckUncommittedChanges(repository, true);

        return true;
        }

    /// <summary>
    /// Reverts all modifications to the repository (discarding modifications since the revision).
    /// </summary>
    /// <param name="repository">The open repository.</param>
    /// <param name="majorVersion">The document revision number major.</param>
    /// <param name="minorVersion">The document revision number minor.</param>
    /// <returns>True if changes were reverted.</returns>
    private static bool RevertRevisionImplWithDS(IsmDgnRepository repository, int majorVersion, int minorVersion)
        {
        string document = GetRevisionStringFromVersionNumbers(majorVersion, minorVersion);

        // get any existing schema reference
        IECSchema connectionSchema = repository.ConnectionSchema;

        if (!repository.DSConnection.RevertToRevisionNumber(document))
            IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToRevertToRevision, document));

        repository.CloseConnection();

        repository.OpenConnection(false);

        // get current schema reference after maybe having been upgraded due to the revert
        IECSchema currentConnectionSchema = repository.ConnectionSchema;

        bool hasVersionChanged = (connectionSchema.VersionMajor != currentConnectionSchema.VersionMajor ||
                                  connectionSchema.VersionMinor != currentConnectionSchema.VersionMinor);

        // if the schema version has changed, update the locking of the file
        if (hasVersionChanged)
            {
            var status = (StatusInt) IsmDigitalRights.UpgradeDgnPassword(repository.DgnFile, currentConnectionSchema.VersionMajor, currentConnectionSchema.VersionMinor);

            if (StatusInt.Success != status)
                IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToUpgradePassword, status));
            }

        // requery the design sync
        RollbackUncommittedChanges(repository);
        CheckUncommittedChanges(repository, true);

        return true;
        }

    /// <summary>
    /// Copies the file to a random temporary path, runs the action on the copy, and moves the copy
    /// over the original only if the action returns true. The original is kept open during the
    /// work, and the temporary file is deleted in every case.
    /// </summary>
    private static void ExecuteOnTempRepository(string repositoryPath, Func<IsmDgnRepository, bool> restoreAction)
        {
        string tempPath = null;
        try
            {
            // The original repository stays open until the copy is closed, so the move happens
            // only after both repositories are disposed.
            using (IsmDgnRepository repositoryCheckedIn = new IsmDgnRepository(repositoryPath))
                {
                repositoryCheckedIn.OpenConnection(false);
                tempPath = IsmUtilities.GenerateRandomTempDgnPath();
                IsmUtilities.CopyFileEnsureWritable(repositoryPath, tempPath);

                using (IsmDgnRepository tempRepository = new IsmDgnRepository(tempPath))
                    {
                    tempRepository.OpenConnection(false); // temp repository never has document in checked-in state

                    // An early return skips the move; the finally block still deletes the copy.
                    if (!restoreAction(tempRepository))
                        return;

                    } // implicitly close tempRepository
                }

            // Move tempRepository over to the original repository
            IsmUtilities.MoveFileEnsureWritable(tempPath, repositoryPath);
            }
        finally
            {
            // The temporary path is null when the failure happened before it was generated.
            IsmUtilities.RemoveFileIfExists(tempPath);
            }
        }

    /// <summary>
    /// Finds a revision by exact "major.minor" string. Reports whether it is the last, which is the
    /// tip, and returns a commit description copied from it. Returns false with null outputs when
    /// it is not found.
    /// </summary>
    private static bool GetRevisionInfo(IsmDgnRepository repository, string revision, out RevisionNumber revisionNumber, out CommitDescription revisionParam, out bool isTipRevision)
        {
        isTipRevision = false;
        revisionNumber = null;
        revisionParam = null;

        DesignHistory designHistory = new DesignHistory(repository.DgnFile);
        RevisionInformation[] revisions = designHistory.GetRevisions(designHistory.GetEarliest(), designHistory.GetTip());

        int count = revisions.Length;
        for (int i = 0; i < count; ++i)
            {
            RevisionInformation revisionInformation = revisions[i];
            RevisionNumber revisionNum = revisionInformation.GetRevisionNumber();

            // can't rely upon matching description since same describable code path used for each revision
            if (revisionNum.Format() != revision)
                continue;

            isTipRevision = (i == (count - 1));
            revisionNumber = revisionNum;
            revisionParam = new CommitDescription(revisionInformation.Description);
            revisionParam.UserName = revisionInformation.User;
            return true;
            }

        return false;
        }

    private static string GetRevisionStringFromVersionNumbers(int majorVersion, int minorVersion)
        {
        // For example, 3 and 4 give "3.4".
        return String.Format("{0}.{1}", majorVersion, minorVersion);
        }

    /// <summary>
    /// Only the first two dot-separated parts are parsed; for example, "3.4.1" gives 3 and 4. Fewer
    /// than two parts, or a non-numeric part, returns false.
    /// </summary>
    private static bool GetVersionNumbersFromRevisionString(string revision, out int majorVersion, out int minorVersion)
        {
        majorVersion = -1;
        minorVersion = -1;

        string[] parts = revision.Split('.');
        if (parts.Length < 2)
            return false;

        if (!int.TryParse(parts[0], out majorVersion))
            return false;

        if (!int.TryParse(parts[1], out minorVersion))
            return false;

        return true;
        }

    #endregion
    }
}
