namespace Bentley.DesignLinks
{
    /// <summary>
    /// Defines valid reasons why the designer may call your implemented instance of ILinkTreeChangeHandler.HandleChange.
    /// This indicates where, with respect to the actual doing of the action, the designer called out to your extension.
    /// </summary>
    public enum ActionProgress
    {
        /// <summary>
        /// The designer calls HandleChange before the action is performed. So an implementation may, if it wishes, signal for abortion of the action by returning ChangeHandlerResult.AbortAction.
        /// When HandleChange is called with this value, it is the time for all ILinkTreeChangeHandler objects to potentially abort
        /// </summary>
        PreChange = 1,

        /// <summary>
        /// The designer calls HandleChange once the designer has completed its own activities regarding the described action. HandleChange is given an opportunity to "cleanup" or act upon the action since its occurrence.
        /// When HandleChange is called with this value, it is the time for some ILinkTreeChangeHandler the opportunity to "vote Abort".
        /// If any ILinkTreeChangeHandler returns ChangeHandlerResult.AbortAction once, this signals the rollback of the change.
        /// </summary>
        PostChange = 2,

        /// <summary>
        /// The designer never calls HandleChange with this value.
        /// </summary>
        Invalid = 0
    };
}
