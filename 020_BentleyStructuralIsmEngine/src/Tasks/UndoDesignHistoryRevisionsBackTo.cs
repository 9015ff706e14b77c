using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
	/// <summary>
	/// This ISM task undoes back any unmerged revisions up to a given revision.
	/// </summary>
	public class UndoDesignHistoryRevisionsBackTo : IsmEngineTask
		{
		/// <summary>
		/// A fully qualified absolute path of the target DGN file.
		/// </summary>
		public string DgnRepositoryPath
			{
			get;
			set;
			}

		/// <summary>
		/// The major version number of the revision to recover.
		/// </summary>
        public int MajorVersion
			{
			get;
			set;
			}

		/// <summary>
		/// The minor version number of the revision to recover.
		/// </summary>
        public int MinorVersion
			{
			get;
			set;
			}

        public UndoDesignHistoryRevisionsBackTo()
            {
            // The default value for MajorVersion and MinorVersion is -1, not zero.  Zero is a valid version number.
            MajorVersion = -1;
            MinorVersion = -1;
            }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature ()
            {
            return IsmLicensingManager.IsmFeatures.DesignHistoryRollback;
            }

        protected override void ValidateParameters()
            {
            // Only the -1 sentinel is rejected; other negative numbers and an unset
            // DgnRepositoryPath pass validation here.
            if (-1 == MajorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("MajorVersion", "must be set");

            if (-1 == MinorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("MinorVersion", "must be set");
            }

        protected override void ExecuteInternal()
            {
            // Undo back to given revision.
            IsmDgnRepositoryHistory.RevertToRevision (DgnRepositoryPath, MajorVersion, MinorVersion);
            }
        }
     }
