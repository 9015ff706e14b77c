using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Single bar rebar. A hook direction is an angle in radians from the longitudinal direction,
    /// and null means that end has no hook.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("6C6A3806-8EF4-40CE-8ACD-5574AD535E47")]
    public interface IIsmSingleRebar : IIsmParallelRebar
    {
        /// <summary>
        /// Gets the direction of the start hook from the longitudinal direction or NULL if none.
        /// </summary>
        /// <remarks>
        /// Unit: Radian
        /// </remarks>
        INullableDouble StartHookDirection { get; }

        /// <summary>
        /// Gets the direction of the end hook from the longitudinal direction or NULL if none.
        /// </summary>
        /// <remarks>
        /// Unit: Radian
        /// </remarks>
        INullableDouble EndHookDirection { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar GetInterface();

        #endregion Methods
    }
}
