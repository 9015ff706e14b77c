using System;

namespace Bentley.ClashDetection
{
#region ReadStatus

    //----------------------------------------------------------------------------+
    //! \brief Describes the compatibility between project file and tool.
    //----------------------------------------------------------------------------+
    public enum ReadStatus
    {
        /// <summary>
        /// The version of the file is incompatible with the software's current version.
        /// </summary>
        IncompatibleVersion = 1,
        /// <summary>
        /// The job was successfully read into memory.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Unable to read the specified job from disk.
        /// </summary>
        Error = 32768,
    }
#endregion

#region InterferenceStatus

    //----------------------------------------------------------------------------+
    //! \brief The value describing the status of an InterferenceResult.
    //!
    //! \remarks
    //! Typically the big distinctions are 'unfinished' work represented by Unknown, Invalid or New,
    //! and the other status' represented work in which someone had to make a decision.
    //----------------------------------------------------------------------------+
    public enum InterferenceStatus
    {
        /// <summary>
        /// An error has occured calculating the status possibly because the InterferenceResult contains
        /// incorrect persistent paths.
        /// </summary>
        Unknown = -1, 
        /// <summary>
        /// The intersecting objects no longer exist. 
        /// This is a non-decision status because the user is not involved.
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// A clash has been found for the observation.
        /// This is a non-decision status because the user is not involved.
        /// </summary>
        New = 6,
        /// <summary>
        /// The clash was suppressed because the ProximityFilter, MinimumClashClearance or TouchingTolerance highlighted it.
        /// This is not a decision status because the user is not involved.
        /// </summary>
        Suppressed = 5,
        /// <summary>
        /// The clash has been resolved after the clashes were manually assigned a status.
        /// This is a terminal state.
        /// </summary>
        Resolved = 4,
        /// <summary>
        /// The clash has been manually accepted as valid, in the sense that the clashing references
        /// will remain clashing, and that no strict different actions may be taken as a result.
        /// </summary>
        Accepted = 3,
        /// <summary>
        /// Clash has been manually assigned a status.
        /// </summary>
        Assigned = 2,
        /// <summary>
        /// The observation has been updated since the assignment was made and has not been evaluated.
        /// </summary>
        Old = 1,
        /// <summary>
        /// The clash has been manually identified as a clash that must be corrected in one of the models.
        /// </summary>
        FollowUp = 7,
        /// <summary>The name another version gives Assigned.</summary>
        Approved = Assigned,
    };

#endregion

#region InterferenceGroupingOptions

    //----------------------------------------------------------------------------+
    //! \brief Describes how the results should be grouped together.
    //!
    //! \remarks typically one might want to group results by element IDs in order
    //!          to easily resolve multiple clashes. Use bit flags to perform operations,
    //!          i.e. GroupingOptions.ByElementA | GroupingOptions.ByElementB
    //----------------------------------------------------------------------------+
    [Flags]
    public enum InterferenceGroupingOptions
    {
        /// <summary>
        /// The interferences are not grouped by interference sets.
        /// Instances of the InterferenceResultGroup class are used to group them.
        /// </summary>
        None = 0,
        /// <summary>
        /// The interferences are grouped by interference set A.
        /// </summary>
        ByElementA = 1,
        /// <summary>
        /// The interferences are grouped by interference set B.
        /// </summary>
        ByElementB = 1 << 1,
        /// <summary>
        /// The interferences are grouped by interference set A or B.
        /// </summary>
        ByElementAB = ByElementA | ByElementB,
        /// <summary>The names other versions give ByElementA and ByElementB.</summary>
        BySourceElement = ByElementA, ByInterferingElement = ByElementB, GroupA = ByElementA, GroupB = ByElementB,
        ElementA = ByElementA, ElementB = ByElementB, ElementBoth = ByElementAB,
    }

#endregion

#region InterferenceType

        //----------------------------------------------------------------------------+
        //! \brief The value selecting the type of detection to process.
        //----------------------------------------------------------------------------+
        public enum InterferenceType
	    {
		    /// <summary>
		    /// Error occured during generating of the interference object
		    /// </summary>
		    Error = 1 << 15,
		    /// <summary>
		    /// The types are used instead of boolean to make it possible later also add the singular soft/hard
		    /// handling
		    /// </summary>
		    Hard = 2,
		    /// <summary>
		    /// The interfering objects come within the perscribed tolerance limit.
		    /// </summary>
		    Clearance = 3,
		    HardClash = Hard,
	    };

#endregion

#region InterferenceReportProperty

    //----------------------------------------------------------------------------+
    //! \brief Defines properties of the interference report that have settable values.
    //----------------------------------------------------------------------------+
    [Flags]
    public enum InterferenceReportProperty
    {
        /// <summary>
        /// No values will be set.
        /// </summary>
        None = 0,
        /// <summary>
        /// Reports will have their interferences set.
        /// </summary>
        Interferences = 1 << 1,
        /// <summary>
        /// Reports will have their status set.
        /// </summary>
        Status = 1 << 3,
        /// <summary>
        /// Reports will have their StartedAt time set.
        /// </summary>
        StartedAt = 1 << 4,
        /// <summary>
        /// Reports will have their EndedAt time set.
        /// </summary>
        EndedAt = 1 << 5,
        /// <summary>
        /// Reports will have their result views set.
        /// </summary>
        ResultViews = 1 << 6,
        /// <summary>
        /// Reports will have their iModelTimeStamp set.
        /// </summary>
        IModelTimeStamp = 1 << 7,
        /// <summary>
        /// All values are set.
        /// </summary>
        All = 0xFFFF,
    };

#endregion

#region InterferenceJobProperty

    //----------------------------------------------------------------------------+
    //! \brief Defines properties of the interference job that have settable values.
    //----------------------------------------------------------------------------+
    [Flags]
    public enum InterferenceJobProperty
    {
        /// <summary>
        /// Property not set.
        /// </summary>
        None = 0,
        /// <summary>
        /// The Name.
        /// </summary>
        Name = 1 << 0,
        /// <summary>
        /// Element set A of the loaded job will be set.
        /// </summary>
        ElementSetA = 1 << 8,
        /// <summary>
        /// Element set B of the loaded job will be set.
        /// </summary>
        ElementSetB = 1 << 9,
        /// <summary>
        /// ElementSets A and B of the loaded job will be set.
        /// </summary>
        ElementSets = ElementSetA | ElementSetB,
        /// <summary>
        /// Rule Sets A and B of the loaded job will be set.
        /// </summary>
        RuleSets = 1 << 10,
        /// <summary>
        /// Self Check criterion for set A will be set.
        /// </summary>
        SelfCheckA = 1 << 4,
        /// <summary>
        /// Self Check criterion for set B will be set.
        /// </summary>
        SelfCheckB = 1 << 5,
        /// <summary>
        /// Clearance value for set A will be set.
        /// </summary>
        ClearanceA = 1 << 6,
        /// <summary>
        /// Clearance value for set B will be set.
        /// </summary>
        ClearanceB = 1 << 7,
        /// <summary>
        /// Every InterferenceReportProperty value will be set.
        /// </summary>
        Report = 1 << 11,
        /// <summary>
        /// The touching tolerance.
        /// </summary>
        TouchingTolerance = 1 << 12,
        /// <summary>
        /// Whether or not to suppress/auto-accept data that was found to be within the TouchingTolerance.
        /// </summary>
        SuppressTouching = 1 << 13,
        /// <summary>
        /// Whether to use the value in the element clearance parameter.
        /// </summary>
        UseElementClearance = 1 << 14,
        /// <summary>
        /// The property to get the element clearance from.
        /// </summary>
        ElementClearanceProperty = 1 << 15,
        /// <summary>
        /// Discovery Limit is different from SuppressedLimit
        /// </summary>
        DiscoveryLimit = 1 << 17,
        /// <summary>
        /// If and how to group results.
        /// </summary>
        GroupingOptions = 1 << 18,
        /// <summary>
        /// Unique Instance ID for the interference job.
        /// </summary>
        InstanceId = 1 << 19,
        /// <summary>
        /// The Clustering Tolerance.
        /// </summary>
        ClusteringTolerance = 1 << 20,
        /// <summary>
        /// The MaxClashPerPair limit.
        /// </summary>
        PointDiscoveryLimit = 1 << 21,
        /// <summary>
        /// The properties that make up the job settings.
        /// </summary>
        JobSettings = SelfCheckA | SelfCheckB | ClearanceA | ClearanceB 
            | TouchingTolerance | SuppressTouching | UseElementClearance | ElementClearanceProperty 
            | DiscoveryLimit | GroupingOptions | ClusteringTolerance | PointDiscoveryLimit,
        /// <summary>
        /// The properties that apply in the advanced settings node.
        /// </summary>
        AdvancedSettings = TouchingTolerance | SuppressTouching | UseElementClearance | ElementClearanceProperty
            | DiscoveryLimit | ClusteringTolerance | PointDiscoveryLimit,
        /// <summary>
        /// Update all of the properties which will in affect reset the interference job. 
        /// </summary>
        All = 0xFFFFF | ClusteringTolerance | PointDiscoveryLimit,
    };

#endregion
}
