using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    Possible hilited state of agenda
    @ingroup RangesGroup
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Possible hilited state of agenda
    /// </summary>
    public enum AgendaHilitedState
        {
        /// <summary>
        /// Zero means the state has not been determined.
        /// </summary>
        Unknown = 0,
        Yes = 1,
        No = 2,
        }
    }
