namespace Bentley.DgnPlatformNET {
	
	/// <summary>
    /// Defines the available project status values.
    /// </summary>
        public enum ProjectStatus
            {
            /// <summary>
            /// Zero means success; every error code sits in a row starting at 200705, so the
            /// numbers must not be shifted.
            /// </summary>
            Success                 = 0,
            Error                   = 200705,
            InvalidProject          = 200706,
            NameRequired            = 200707,
            PropertyNotFound        = 200708,
            FailedToWriteData       = 200709,
            FileIsReadOnly          = 200710
		    }
	}

namespace Bentley.DgnPlatformNET.DgnEC
		{
		/// <summary>
		/// The ChangeNotificationInterest enumerates the categories of instances whose changes are of interest.
		/// </summary>
	public enum ChangeNotificationInterest {
		/// <summary>
		/// None is 1, not 0, so it takes up a bit of its own and is not the empty mask.
		/// </summary>
		None                      = 1,   //!< No interest mask. For cases where no further information is available (e.g. nested types).
		ExtrinsicInstances        = 2,   //!< Notify me when changes are made to extrinsic-bearing instances.
		IntrinsicInstances        = 4,   //!< Notify me when changes are made to intrinsic-bearing instances.
		RelationshipInstances     = 8,   //!< Notify me when changes are made to relationship-bearing instances.
		/// <summary>
		/// Equals ExtrinsicInstances | RelationshipInstances, that is 2 + 8.
		/// </summary>
		ExtrinsicInstancesAndRelationshipInstances = 10,
		/// <summary>
		/// Equals ExtrinsicInstances | IntrinsicInstances, that is 2 + 4.
		/// </summary>
		ECInstances               = 6,   //!< Notify me when changes are made to ECInstances.
		/// <summary>
		/// Equals 2 + 4 + 8, all three instance kinds; it leaves out the None bit.
		/// </summary>
		AllInstances              = 14,  //!< Notify me when all changes are made.
		}; // ChangeNotificationInterest
		}
