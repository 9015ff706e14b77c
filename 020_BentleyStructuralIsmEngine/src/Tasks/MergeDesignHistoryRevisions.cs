using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
	/// <summary>
	/// This ISM task merges a range of revisions in the Design History.
	/// </summary>
	public class MergeDesignHistoryRevisions : IsmEngineTask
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
		/// The major version number of the start of the range.
		/// </summary>
        public int StartMajorVersion
			{
			get;
			set;
			}

		/// <summary>
		/// The minor version number of the start of the range.
		/// </summary>
        public int StartMinorVersion
			{
			get;
			set;
			}

		/// <summary>
		/// The major version number of the end of the range.
		/// </summary>
        public int EndMajorVersion
			{
			get;
			set;
			}

		/// <summary>
		/// The minor version number of the end of the range.
		/// </summary>
        public int EndMinorVersion
			{
			get;
			set;
			}

		/// <summary>
		/// The description for the new merged revision.
		/// </summary>
        public string Description
            {
            get;
            set;
            }

        /// <summary>
        /// Setting every bound to -1 lets ValidateParameters tell an unset version from a real
        /// version 0.
        /// </summary>
        public MergeDesignHistoryRevisions()
            {
            // The default value for versions is -1, not zero.  Zero is a valid version number.
            StartMajorVersion = -1;
            StartMinorVersion = -1;
            EndMajorVersion = -1;
            EndMinorVersion = -1;
            }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature ()
            {
            return IsmLicensingManager.IsmFeatures.DesignHistoryMerge;
            }

        protected override void ValidateParameters()
            {
            // Validation checks only that all four numbers were set; the order of start and end is
            // not checked here, and an unset path or null Description is not rejected here.
            if (-1 == StartMajorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("StartMajorVersion", "must be set");

            if (-1 == StartMinorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("StartMinorVersion", "must be set");

            if (-1 == EndMajorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("EndMajorVersion", "must be set");

            if (-1 == EndMinorVersion)
                IsmExceptionHelper.ThrowArgumentInvalid ("EndMinorVersion", "must be set");
            }

        protected override void ExecuteInternal()
            {
            // Merge history revisions
            IsmDgnRepositoryHistory.MergeDesignHistoryRevisions
                (
                DgnRepositoryPath,
                StartMajorVersion,
                StartMinorVersion,
                EndMajorVersion,
                EndMinorVersion,
                Description
                );
            }
        }
     }
