using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of one standards check error, naming the object that caused it and giving its name,
    /// details and summary.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("8783ACFB-F6A2-4951-9C28-DBD0A98E5B8A")]
    public interface IIsmStandardsError
    {
        /// <summary>
        /// Gets the object that caused the error.
        /// </summary>
        IIsmObject ErrorObject { get; }

        /// <summary>
        /// Gets the error name.
        /// </summary>
        string ErrorName { get; }

        /// <summary>
        /// Gets the error details.
        /// </summary>
        string ErrorDetails { get; }

        /// <summary>
        /// Gets the error summary.
        /// </summary>
        string Summary { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmStandardsError GetInterface();

        #endregion Methods
    }
}
