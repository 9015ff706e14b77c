namespace Bentley.EC.Controls {
    /// <summary>
    /// This interface represents any Tool Bar Item that can be registered with an ECToolBarManager.
    /// You may see this in other places where the term Tool Bar may not be spelled out very explicitly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It makes no sense to register a Well Known command with an Editor and vice/versa.  To that end,
    /// we want to represent a type that can be registered but doesn't force details about the implementations.
    /// This interface allows the user to grab the AUICommandItem representation of what was registered and
    /// do whatever they need.
    /// </para>
    /// </remarks>
    public interface IToolBarCommandItem {
        #region Properties

        /// <summary>
        /// Gets the AUICommandItem that this instance represents
        /// </summary>
        Bentley.EC.AbstractUI.AUICommandItem CommandItem { get; }
        #endregion
    }
}
