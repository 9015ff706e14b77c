using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// The status code returns by a handler during a create or change of a dependent element.
    /// </summary>
    public enum DependencyErrorStatus
        {
        /// <summary>
        /// These codes sit in the -1006 to -1001 range, so any negative value here is a
        /// dependency-manager condition and not a handler failure.
        /// </summary>
        ErrorRecursive = -1006,             //!< The handler attempted to recursively create or change the dependent element.
        /// <summary>
        /// A handler that gets this should return Success at once and not treat it as an error.
        /// </summary>
        ErrorSuspended = -1005,             //!< Dependencies are suspended. The handler should just return success right now. 
        ErrorDisabled = -1004,              //!< This app's dependency handling is disabled, so the dependency handler should just return. 
        ErrorReferenceToTentative = -1003,  //!< A tentative point was found where only an actual point is appropriate for a relationship
        ErrorMissingCallback = -1002,       //!< The dependency manager tried to call your handler, but you must have unloaded the app that registered it.
        ErrorMaxIterations = -1001,         //!< The dependency manager has already called this destination handler too many times during this operation.

        /// <summary>
        /// The unchecked cast gives the positive value 32768, so a check for "less than zero" will
        /// not catch this error; compare against Success instead.
        /// </summary>
        ErrorCallbackError = unchecked((int)0x8000),   //!< There was an error in applying the change. Dependency handlers should return this for errors.
        /// <summary>
        /// Zero is the only value that means the change was applied.
        /// </summary>
        Success  = 0,                       //!< The handler was able to create and apply the correct change to the dependent.
        }
    }
