/*
 * Declares a piping node carrying joint type, weld size, three offsets and three stress
 * intensification factors, all read-only and nullable.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("F0D92641-C31B-4577-B9FD-FBB826A817B7")]
    public interface IIsmPipingNode : ValleDor.IIsmNode
    {
        ValleDor.INullableIsmPipingJointType JointType { get; }


        CalteRio.INullableDouble WeldSize { get; }


        CalteRio.INullableDouble OffsetJoint { get; }


        CalteRio.INullableDouble OffsetAverage { get; }


        CalteRio.INullableDouble OffsetMaximum { get; }


        CalteRio.INullableDouble StressIntensificationFactor { get; }


        /// <summary>
        /// The in-plane and out-of-plane factors are separate from the general
        /// StressIntensificationFactor, so each must be read on its own.
        /// </summary>
        CalteRio.INullableDouble InPlaneStressIntensificationFactor { get; }


        CalteRio.INullableDouble OutPlaneStressIntensificationFactor { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingNode GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
