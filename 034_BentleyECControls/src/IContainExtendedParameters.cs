namespace Bentley.EC.Controls {
    /// <summary>
    /// This interface is implemented by QuerControl.
    /// </summary>
    public interface IContainExtendedParameters {
        #region Properties

        /// <summary>
        /// Gives access to extended parameters held by the implementer.
        /// </summary>
        Bentley.Collections.IExtendedParameters ExtendedParameters { get; }
        #endregion
    }
}
