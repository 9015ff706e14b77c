/*
 * Declares the COM-exposed load case contract. It exposes the cause, the analysis kind, a
 * self-weight flag and read-only lists of loads and reactions. It also offers factory calls that
 * each take a member and a string id. The point and curve force calls take a spanning member, the
 * surface force call takes a surface member, and the point reaction call takes any member.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("6FFABFD1-EBA3-4CD5-9FFF-1F030673E81F")]
    public interface IIsmLoadCase : IIsmObject, IIsmPropertyHolder
    {
        INullableIsmLoadCause LoadCause { get; }
        INullableIsmAnalysisKind AnalysisKind { get; }
        WellaNor.INullableBool IncludesSelfWeightLoads { get; }
        IList_IIsmLoad_ Loads { get; }
        IList_IIsmReaction_ Reactions { get; }
        IList_IIsmPointReaction_ PointReactions { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmLoadCase GetInterface();
        /// <summary>
        /// The two flags are separate parameters, so loads and reactions can be chosen
        /// independently in one assignment call.
        /// </summary>
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions);
        IIsmPointForceMemberLoad AddPointForce(IIsmSpanningMember member, string id);
        IIsmCurveForceMemberLoad AddCurveForce(IIsmSpanningMember member, string id);
        IIsmSurfaceForceMemberLoad AddSurfaceForce(IIsmSurfaceMember member, string id);
        IIsmPointReaction AddPointReaction(IIsmMember member, string id);
        bool CopyCompatibleShadowLoadCause();
    }
}
