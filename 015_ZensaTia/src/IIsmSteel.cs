using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Steel material that can be used for curve members, surface members and features. Strengths
    /// and modulus are in megapascals, and every value is nullable.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FCA14D06-10DB-44E1-85B6-40C587FB3E72")]
    public interface IIsmSteel : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial
    {
        /// <summary>
        /// Gets the yield stress.
        /// </summary>
        /// <remarks>
        /// Unit: MegaPascal
        /// </remarks>
        INullableDouble YieldStress { get; }

        /// <summary>
        /// Gets the ultimate tensile strength.
        /// </summary>
        /// <remarks>
        /// Unit: MegaPascal
        /// </remarks>
        INullableDouble TensileStrength { get; }

        /// <summary>
        /// Gets the Modulus of Elasticity for steel.
        /// </summary>
        /// <remarks>
        /// Unit: MegaPascal
        /// </remarks>
        INullableDouble ElasticModulus { get; }

        /// <summary>
        /// Gets the poisson ratio.
        /// </summary>
        /// <remarks>
        /// Unit: Number
        /// </remarks>
        INullableDouble PoissonsRatio { get; }

        /// <summary>
        /// Gets the coefficient of thermal expansion for steel.
        /// </summary>
        /// <remarks>
        /// Unit: Celsius
        /// </remarks>
        INullableDouble ThermalExpansionCoefficient { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteel GetInterface();

        #endregion Methods
    }
}
