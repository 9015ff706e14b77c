namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumerates the possible EditStatus values for IEditFieldDefinition classes.
    /// </summary>
    public enum EditStatus
    {
        /// <summary>
        /// Can be assigned to a collection of IEditFieldDefinition values to indicate that the current value for the specified field
        /// has been modified from the value that it had when BeginEdit was called.
        /// </summary>
        Modified = 1,

        /// <summary>
        /// Can be assigned to a collection of IEditFieldDefinition values to indicate that the current value for the specified field
        /// is the same as when BeginEdit was called.
        /// </summary>
        Unchanged = 2,
    }

}
