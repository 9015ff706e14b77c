namespace Bentley.DesignLinks
{
    /// <summary>
    /// Defines valid reasons why the designer may call your implemented instance of ILinkFollowHandler.OnLinkFollow.
    /// This indicates where, with respect to the actual "following" of the target, the designer called out to your extension.
    /// </summary>
    public enum FollowState
    {
        /// <summary>
        /// The designer calls OnLinkFollow /before/ the action is performed. So an implementation may, if it wishes, signal for abortion of the action by returning LinkFollowHandlerResult.AbortFollow.
        /// When OnLinkFollow is called with this value, it is the time for all ILinkFollowHandler objects to potentially abort
        /// </summary>
        PreFollow = 1,

        /// <summary>
        /// The designer calls OnLinkFollow once the designer has completed it's "following" behavior. OnLinkFollow is given an opportunity to "cleanup" when this state value is provided.
        /// When OnLinkFollow is called with this value, it is NOT the time for an implementation to return LinkFollowHandlerResult.AbortFollow. Such will, of course, be ignored.
        /// </summary>
        PostFollow = 2,

        /// <summary>
        /// The designer never calls OnLinkFollow with this value.
        /// </summary>
        Invalid = 0
    }
}
