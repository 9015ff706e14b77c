namespace Bentley.DesignLinks
{

    /// <summary>
    /// Describes whether passed action data in a ILinkTreeChangeHandler.HandleChange call is of type action, redo, or undo.
    /// This is often useful information in the pre-action phase if you need to extract "old state", versus the post-action
    /// phase where you can extract the "new state."
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Passed ILinkChangeAction object was created by an action.
        /// </summary>
        Action = 1,

        /// <summary>
        /// Passed ILinkChangeAction object was created by an undo.
        /// </summary>
        Undo = 2,

        /// <summary>
        /// Passed ILinkChangeAction object was created by a redo.
        /// </summary>
        Redo = 3,

        /// <summary>
        /// The designer never calls HandleChange with this value.
        /// </summary>
        Invalid = 0
    };
}
