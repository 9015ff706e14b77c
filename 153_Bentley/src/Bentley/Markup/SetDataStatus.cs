namespace Bentley.Markup
{
    /// <summary>
    /// Whether or not SetData succeeded and if not why
    /// </summary>
    public enum SetDataStatus
    {
        /// <summary>
        /// Success is zero. The other values give the reason SetData failed.
        /// </summary>
        Success                         = 0,
        InvalidArgument,
        InvalidUrl,
        ReadOnly,
        NonEditablePropertySet,
        Error,
    }
}
