namespace Bentley.ClashDetection
{

#region EngineStatus

//----------------------------------------------------------------------------+
//! \brief Value indicating if the Detection Engine is busy or the reason it stopped execution       |
//----------------------------------------------------------------------------+
public enum EngineStatus
    {
    /// <summary>
    /// The Detection Engine has completed execution successfully.
    /// </summary>
    Success = 0,
    /// <summary>
    /// The Detection Engine encountered an error during execution an was aborted.
    /// </summary>
    Error = 1 << 15,
    /// <summary>
    /// The Detection Engine is not yet started.
    /// </summary>
    NotStarted = 1 << 2,
    /// <summary>
    /// The Detection Engine exceeded the address space limit allocated to it.
    /// </summary>
    OutOfMemory = 3,
    /// <summary>
    /// The Detection Engine exceeded the Discover Limit which indicates it encountered a large number of clashes.
    /// </summary>
    TooManyInterferences = 1 << 1,
    /// <summary>
    /// The Detection Engine was aborted at the request of the user.
    /// </summary>
    Aborted = 1 << 0
    }

#endregion
}
