/*
 * Describes a member load applied along a 3D curve, given by Location. Force and moment are set
 * separately at the 0 and 1 ends, and there is also a uniform form that covers both. GetInterface
 * hands out the wrapped library interface and is kept off the COM surface.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("4B28E597-0FC8-4ED8-A90F-9DCF28E9E3C7")]
    public interface IIsmCurveForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveForceMemberLoad GetInterface();
        bool IsUniformForceAndMoment();
        /// <summary>
        /// Takes one force and one moment instead of separate 0 and 1 values;
        /// IsUniformForceAndMoment is the matching query.
        /// </summary>
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
    }
}
