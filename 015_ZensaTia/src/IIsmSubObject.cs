using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Base interface for objects that exist inside a parent object, such as shear stud zones on a
    /// member.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F18F3EA1-7498-4E05-A0C1-332D59760DD9")]
    public interface IIsmSubObject : IIsmObject
    {
        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject GetInterface();

        #endregion Methods
    }
}
