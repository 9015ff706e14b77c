/*
 * Declares the contract shared by members. It offers read-only lists of nodes, node-connected
 * members and reactions, plus queries against another member or a story. Every list comes back
 * through the generated IList wrapper types rather than a .NET list.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("6D6B48FB-572C-41CE-AB9F-DAF72F9A1D45")]
    public interface IIsmMember : IIsmObject, IIsmPropertyHolder
    {
        IList_IIsmNode_ Nodes { get; }
        IList_IIsmMember_ NodeConnectedMembers { get; }
        IList_IIsmReaction_ Reactions { get; }
        IList_IIsmPointReaction_ PointReactions { get; }
        /// <summary>
        /// Story is the only settable property on this interface; every other property is
        /// read-only.
        /// </summary>
        IIsmStory Story { get; set; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMember GetInterface();
        bool IsNodeConnectedTo(IIsmMember member);
        bool TouchesStory(IIsmStory story);
        bool TouchesOrOnStory(IIsmStory story);
        IList_IIsmStory_ StoriesTouched();
        IList_IIsmStory_ StoriesTouchedOrOn();
        bool IsSpanningMember();
        bool IsSupportMember();
    }
}
