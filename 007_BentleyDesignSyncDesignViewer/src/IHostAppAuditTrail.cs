/*
 * Abstract base for a host application's audit trail: subclasses supply the primary schema names
 * and a schema transform handler, and the virtual members gather commit details through a dialog,
 * format revision times and build a differencing source set for two revisions. GetSourceObjectSet
 * resolves each revision name to a connection and queries both with the subclass's schemas and
 * handler. A private helper then compares the two instance lists and wraps the result together
 * with any always-rejected results.
 */
namespace Bentley.DesignSync.DesignViewer
{
    using Bentley.DesignSync.Differencing;
    using Bentley.DesignSync.Interfaces;
    using Bentley.DesignSync.Support;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    public abstract class IHostAppAuditTrail
    {
        public abstract ITransformHandler GetSchemaTransformHandler();

        public abstract string[] GetPrimarySchemasName();

        /// <summary>
        /// Gets the commit message and MajorChange flag
        /// </summary>
        /// <param name="commitMessage">CommitMessage.</param>
        /// <param name="isMajorChange">IsMajorChange</param>
        /// <param name="applicationSettings">Host application settings</param>
        /// <param name="enableMajorRevisionCheckbox">If true, will enable showing the major checkbox</param>
        public virtual bool GetCommitInformation(ref string commitMessage, ref bool isMajorChange, IApplicationSettings<string, object> applicationSettings, bool enableMajorRevisionCheckbox = true)
        {           
            CommitMessage cm = new CommitMessage();

            // A null or empty incoming message leaves the dialog's default text in place.
            if(!string.IsNullOrEmpty(commitMessage))
                cm.CommitMessageText = commitMessage;

            if (null != applicationSettings.ImageService)
                cm.Icon = applicationSettings.ImageService.ApplicationIcon;

            // Passing false disables the major-change option, yet isMajorChange is still copied
            // back from the dialog afterwards.
            cm.IsMajorChangeEnabled = enableMajorRevisionCheckbox;
            var res = cm.ShowDialog();

            // Both outputs are overwritten whatever the dialog result, so callers must check the
            // return value before trusting them.
            commitMessage = cm.CommitMessageText;
            isMajorChange = cm.IsMajorChange;

            cm.Close();
            // Only OK yields true; a cancel or any other close gives false.
            if (res == DialogResult.OK) return true;
            else return false;
        }

        public virtual string GetRevisionDateTime(DateTime dateTime)
        {
            // A value whose Kind is Local is kept as is; other kinds are treated as UTC and
            // shifted by the local offset before culture-specific formatting as short date, comma,
            // long time.
            var localTime = dateTime.ToLocalTime();
            string tempString = localTime.ToShortDateString() + ", " + localTime.ToLongTimeString();
            return tempString;
        }

        /// <summary>
        /// Given two revisions(Past and Recent),gets the ISourceObjectSet for both of the revision.
        /// </summary>
        /// <param name="recentRevision">Recent revision</param>
        /// <param name="pastRevision">Past revision</param>
        /// <param name="designSyncConnection">The designsync connection for which we need to perform the operation</param>
        /// <param name="hostAppDifferencingControl">Host application differencing control</param>
        public virtual ISourceObjectSet GetSourceObjectSet(string recentRevision, string pastRevision, DesignSyncConnection designSyncConnection, IHostAppDifferencingControl hostAppDifferencingControl)
        {
            DesignSyncConnection sourceDesignSyncConnection = null;
            DesignSyncConnection targetDesignSyncConnection = null;

            // Only the control is checked here; a null designSyncConnection fails later when it is
            // used.
            if (hostAppDifferencingControl == null)
                throw new ArgumentNullException("hostAppDifferencingControl");
            
            // The literal "HEAD" uses the live connection directly instead of fetching a revision;
            // the match is case-sensitive, so "head" goes to GetRevision.
            if (recentRevision != "HEAD")
                sourceDesignSyncConnection = designSyncConnection.GetRevision(recentRevision);
            else
                sourceDesignSyncConnection = designSyncConnection;

            if (pastRevision != "HEAD")
                targetDesignSyncConnection = designSyncConnection.GetRevision(pastRevision);
            else
                targetDesignSyncConnection = designSyncConnection;

            
            // The recent revision is the source side and the past revision the target side of the
            // comparison, and the abstract members are called afresh for each query.
            var sourceList = sourceDesignSyncConnection.QueryAll(GetPrimarySchemasName(), GetSchemaTransformHandler());
            var targetList = targetDesignSyncConnection.QueryAll(GetPrimarySchemasName(), GetSchemaTransformHandler());

            var sourceObjectSet = CreateSourceObjectSetObjectAndSetProperties(designSyncConnection, sourceList, targetList, hostAppDifferencingControl);

            return sourceObjectSet;
        }

        private static ISourceObjectSet CreateSourceObjectSetObjectAndSetProperties (DesignSyncConnection dsConnection, IEnumerable<Bentley.ECObjects.Instance.IECInstance> sourceList,
                                                                                     IEnumerable<Bentley.ECObjects.Instance.IECInstance> targetList, IHostAppDifferencingControl hostAppDifferencingControl)
        {
            // The comparison runs on the original connection, not on either revision connection.
            var objectSetComparer = dsConnection.CompareModels(sourceList, targetList);
            IAlwaysRejectedResults alwaysRejectedResults = null;
            // Always-rejected results are fetched only when the host control enables that option;
            // otherwise the factory receives null.
            if (hostAppDifferencingControl.AlwaysRejectOptionEnabled())
                alwaysRejectedResults = dsConnection.GetAlwaysRejectedResults();

            var sourceObjectSet = Bentley.DesignSync.Differencing.DifferencingSourceServiceFactory.CreateInstance(objectSetComparer, alwaysRejectedResults);
            sourceObjectSet.SetGuidForNewInstanceIds = true;

            return sourceObjectSet;
        }
    }
}
