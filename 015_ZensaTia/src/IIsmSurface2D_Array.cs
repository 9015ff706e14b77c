using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM wrapper for an array of 2D surfaces.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("35A575C6-87F9-45A6-B6E2-4F517AB55606")]
    public interface IIsmSurface2D_Array
    {
        /// <summary>
        /// Valid indices run from 0 to Length minus 1.
        /// </summary>
        IIsmSurface2D this[int Index] { get; set; }

        /// <summary>
        /// Gets the number of elements contained in this list.
        /// </summary>
        int Length { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurface2D[] GetInterface();

        #endregion Methods
    }
}
