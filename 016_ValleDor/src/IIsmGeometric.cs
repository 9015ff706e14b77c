/*
 * Root of the geometry interfaces. It offers a tolerant comparison against another geometric
 * object using a proportional and an absolute tolerance together.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("38350DD1-1683-4164-97F2-14CA03246A18")]
    public interface IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmGeometric GetInterface();
        /// <summary>
        /// This three-argument Equals is a separate overload and does not replace
        /// object.Equals(object).
        /// </summary>
        bool Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance);
    }
}
