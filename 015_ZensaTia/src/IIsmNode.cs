/*
 * Declares the node contract: a settable 3D location and member list, single and bulk member
 * calls, story queries, and a shadow id copy driven by a tolerance. AddMember and RemoveMember
 * each return a bool, while AddMembers returns nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("9E67764F-D004-4A9A-A9F4-05DB3B4028AF")]
    public interface IIsmNode : IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D Location { get; set; }
        IList_IIsmMember_ Members { get; set; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmNode GetInterface();
        bool CopyShadowId(double tolerance);
        bool AddMember(IIsmMember member);
        void AddMembers(IList_IIsmMember_ members);
        bool RemoveMember(IIsmMember member);
        bool TouchesStory(IIsmStory story);
        IList_IIsmStory_ StoriesTouched();
    }
}
