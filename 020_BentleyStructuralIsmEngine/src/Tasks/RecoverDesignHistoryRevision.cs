using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
	/// <summary>
	/// This ISM task recovers back to the revision that has the specified version numbers.
	/// </summary>
	public class RecoverDesignHistoryRevision : UndoDesignHistoryRevisionsBackTo
		{
		/// <summary>
		/// The description for the new recovered revision.
		/// </summary>
        public string Description
            {
            get;
            set;
            }

        /// <summary>
        /// Needs a different licence feature from the base undo task, although the version
        /// parameters and their validation are inherited unchanged.
        /// </summary>
        internal override IsmLicensingManager.IsmFeatures GetTaskFeature ()
            {
            return IsmLicensingManager.IsmFeatures.DesignHistoryRecover;
            }

        protected override void ExecuteInternal()
            {
            // Recover history revision
            IsmDgnRepositoryHistory.RecoverRevision (DgnRepositoryPath, MajorVersion, MinorVersion, Description);
            }
        }
     }
