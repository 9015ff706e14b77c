namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Fixed COM interface ID for this material interface.
    /// </summary>
    [Guid("43ADE6B0-125B-4652-8986-5A989A6308A8")]
    public interface IIsmCurveMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveMemberMaterial GetInterface();
        /// <summary>
        /// Read-only list of the curve members that use this material.
        /// </summary>
        IList_IIsmCurveMember_ UsedByCurveMembers { get; }
    }
}
