using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
/// <summary>
/// Base for classes which implement the <see cref="IIsmMember"/> interface.
/// </summary>
public abstract partial class IsmMember : IsmObject, IIsmMember, Api4.IIsmMember, Api5.IIsmMember
{
    /// <summary>
    /// Returns the axes orientation of the member. All members must provide this orientation.
    /// The orientation is expressed in units of the global coordinate system.
    /// This function is needed by many algorithms, including IsmNodePostProcessor,
    /// IsmMemberLoadController, IsmMemberPointLoadPostProcessor and IsmMemberDistributedLoadPostProcessor.
    /// </summary>
    ///
    public abstract IsmAxesOrientation3D AxesOrientation();

    /// <summary>
    /// Returns true if the the member spans between two supports, false otherwise.
    /// </summary>
    public abstract bool IsSpanningMember();

    /// <summary>
    /// Returns true if the member is a support and can have a reaction
    /// </summary>
    public abstract bool IsSupportMember();

    /// <summary>
    /// Initializes process containing member properties.
    /// </summary>
    ///
    /// <param name="info">
    /// Create the member properties in this <see cref="IsmPropertyHolderInfo"/>
    /// </param>
    ///
    protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
        // Inherited object properties are registered before the member-specific ones.
        IsmObject.InitializePropertyHolderInfo(info);

        // Story is optional, so every method below that reads it allows for null.
        info.AddForwardReferenceProperty("Member", "Story", Api.V1, Api.V5,
            typeof(IsmStory), PropertyEditability.Editable, ReferenceRequirement.Optional);

        // Nodes is a read-only reverse list kept through the IsmNode_Members relationship and only
        // changes from the node side. It exists from API V2, and Reactions from V3.
        info.AddReverseReferenceListPropertyWithEcClass("Nodes", Api.V2, Api.V5,
            "IsmNode_Members", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmNode));

        info.AddReverseReferenceListPropertyWithEcClass("Reactions", Api.V3, Api.V5,
            "IsmReaction_Member", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmReaction));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IsmMember"/> class
    /// containing an <see cref="IECInstance"/> and a <see cref="IsmModel"/> in
    /// which it is contained.
    /// </summary>
    ///
    /// <param name="ecInstance">
    /// enterprise class instance that contains data needed to create this object.
    /// </param>
    ///
    /// <param name="ismModel">
    /// The  <see cref="IsmModel"/> that this object belongs to.
    /// </param>
    ///
    public IsmMember(IECInstance ecInstance, IsmModel ismModel)
        : base(ecInstance, ismModel)
    { }

    /// <summary>
    /// See <see cref="IsmObject.StandardsCheck"/>
    /// </summary>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
        // Call the base class
        base.StandardsCheck(checkResults);
    }

    #region Story State

    /// <summary>
    /// See <see cref="IsmObject.AssociatedStories"/>
    /// </summary>
    public override List<IsmStory> AssociatedStories() { return StoriesTouchedOrOn(); }

    #endregion // Story State

    /// <summary>
    /// See <see cref="IsmObject.AssignToSubStructure"/>
    /// </summary>
    public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
    {
        // Always call the base class implementation
        base.AssignToSubStructure(ismSubStructure);

        // Members are explicit in sub-structure. Make sure everything that
        // touches this member is in explicit sub-structures as well.
        IsmObject.AssignToSubStructure<IsmNode>(ismSubStructure, Nodes);
        // Reactions are pulled into the same sub-structure as the member, so a reaction never ends
        // up outside its member's sub-structure.
        IsmObject.AssignToSubStructure<IsmReaction>(ismSubStructure, Reactions);
        IsmObject.AssignToSubStructure(ismSubStructure, Story);
    }

    /// <summary>
    /// Returns true and only then if this <see cref="IsmMember"/> and specified member
    /// share a common <see cref="IsmNode"/>.
    /// </summary>
    public bool IsNodeConnectedTo(IsmMember member)
    {
        // A member with no nodes is never node-connected, and the result is false.
        foreach (IsmNode node in Nodes)
        {
            if (node.Members.Contains(member))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Efficiently retrieves the list of all members that have a common <see cref="IsmNode"/> with
    /// this <see cref="IsmMember"/>.
    /// </summary>
    public List<IsmMember> NodeConnectedMembers
    {
        get
        {
            // The dictionary acts as a set. For example, if this member and X both sit on nodes A
            // and B, X is found twice but listed once. The stored value is never read.
            Dictionary<IsmMember, int> memberList = new Dictionary<IsmMember, int>();
            foreach (IsmNode node in Nodes)
            {
                foreach (IsmMember member in node.Members)
                {
                    // This member is excluded, even though it appears in each of its own nodes'
                    // member lists.
                    if (member != this)
                        memberList[member] = 1;
                }
            }
            // The list is rebuilt on every access, and its order follows dictionary key
            // enumeration rather than node order. Callers that need it more than once should keep
            // the result.
            return new List<IsmMember>(memberList.Keys);
        }
    }

    /// <summary>
    /// Gets list of IsmNodes that this <see cref="IsmMember"/> is connected to.
    /// </summary>
    public List<IsmNode> Nodes
    {
        // Never null; the list is empty when no node references this member.
        get { return GetNeverNullListProperty<IsmNode>("Nodes"); }
    }

    /// <summary>
    /// Gets or Sets Story property. The story that owns this member.
    /// </summary>
    public IsmStory Story
    {
        get { return (IsmStory)GetProperty("Story"); }
        set { SetProperty("Story", value); }
    }

    /// <summary>
    /// Returns the list of all stories of the members that share a node with this member.
    /// </summary>
    public List<IsmStory> StoriesTouched()
    {
        // Only the stories of neighbouring members are collected. This member's own story shows up
        // only if a neighbour shares it; StoriesTouchedOrOn adds it.
        Dictionary<IsmStory, int> stories = new Dictionary<IsmStory, int>();
        foreach (IsmMember member in NodeConnectedMembers)
        {
            // Neighbours without a story are skipped, so null never appears in the result.
            if (member.Story != null)
            {
                stories[member.Story] = 0;
            }
        }
        var storyList = new List<IsmStory>();
        storyList.AddRange(stories.Keys);
        return storyList;
    }

    /// <summary>
    /// Returns the stories this member touches, together with the story of the member itself.
    /// </summary>
    ///
    /// <returns>
    /// List of story IsmObject(s), empty if none exists.
    /// </returns>
    ///
    public List<IsmStory> StoriesTouchedOrOn()
    {
        // The member's own story is appended after the neighbours' stories, and only if it is not
        // already present. With no neighbours and no story the result is empty.
        List<IsmStory> storyList = StoriesTouched();
        IsmStory story = Story;
        if (story != null && !storyList.Contains(story))
        {
            storyList.Add(story);
        }
        return storyList;
    }

    /// <summary>
    /// Returns true and only then if this member touches given story
    /// </summary>
    /// <param name="story">story to check if this member touches</param>
    /// <returns>true and only then if this member touches given story</returns>
    public bool TouchesStory(IsmStory story)
    {
        // A null story is rejected. Otherwise the comparison below would report a touch for any
        // neighbour that has no story.
        IsmExceptionHelper.CheckForNullArgument(story, "story");
        foreach (IsmMember member in NodeConnectedMembers)
        {
            if (member.Story == story)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true and only then if this member either belongs to the given story
    /// or touches the given story
    /// </summary>
    /// <param name="story">story to check if this member touches or is on</param>
    /// <returns>true and only then if this member either belongs to the given story or touches the given story</returns>
    public bool TouchesOrOnStory(IsmStory story)
    {
        IsmExceptionHelper.CheckForNullArgument(story, "story");
        // The member's own story is checked first because it avoids building the neighbour list.
        if (story == Story) return true;
        return TouchesStory(story);
    }

    /// <summary>
    /// Gets list of IsmReactions that belong to this member.
    /// </summary>
    public List<IsmReaction> Reactions
    {
        get { return GetNeverNullListProperty<IsmReaction>("Reactions"); }
    }

    /// <summary>
    /// Gets list of IsmPointReactions that belong to this member.
    /// </summary>
    public List<IsmPointReaction> PointReactions
    {
        // Derived from Reactions on every access, so it always reflects the current reaction list.
        get { return IsmUtilities.CastList<IsmReaction, IsmPointReaction>(Reactions); }
    }

    /// <summary>
    /// IIsmMember members
    /// </summary>

    bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
    {
        // Each API version converts its interface argument with SC.Cast and runs the same
        // implementation, so all versions give the same answers.
        return IsNodeConnectedTo(SC.Cast(member));
    }

    bool IIsmMember.IsSpanningMember() { return IsSpanningMember(); }

    bool IIsmMember.IsSupportMember() { return IsSupportMember(); }

    /// <summary>
    /// Cast3, Cast4 and Cast5 present the same lists with each version's interface element types.
    /// </summary>
    IList<IIsmNode> IIsmMember.Nodes { get { return SC.Cast3(Nodes); } }

    IList<IIsmMember> IIsmMember.NodeConnectedMembers { get { return SC.Cast3(NodeConnectedMembers); } }

    IList<IIsmPointReaction> IIsmMember.PointReactions { get { return SC.Cast3(PointReactions); } }

    IList<IIsmReaction> IIsmMember.Reactions { get { return SC.Cast3(Reactions); } }

    IList<IIsmStory> IIsmMember.StoriesTouched() { return SC.Cast3(StoriesTouched()); }

    IList<IIsmStory> IIsmMember.StoriesTouchedOrOn() { return SC.Cast3(StoriesTouchedOrOn()); }

    IIsmStory IIsmMember.Story
    {
        get { return Story; }
        set { Story = SC.Cast(value); }
    }

    bool IIsmMember.TouchesOrOnStory(IIsmStory story)
    {
        return TouchesOrOnStory(SC.Cast(story));
    }

    bool IIsmMember.TouchesStory(IIsmStory story)
    {
        return TouchesStory(SC.Cast(story));
    }

    bool Api4.IIsmMember.IsNodeConnectedTo(Api4.IIsmMember member)
    {
        return IsNodeConnectedTo(SC.Cast(member));
    }

    bool Api4.IIsmMember.IsSpanningMember() { return IsSpanningMember(); }

    bool Api4.IIsmMember.IsSupportMember() { return IsSupportMember(); }

    IList<Api4.IIsmNode> Api4.IIsmMember.Nodes { get { return SC.Cast4(Nodes); } }

    IList<Api4.IIsmMember> Api4.IIsmMember.NodeConnectedMembers { get { return SC.Cast4(NodeConnectedMembers); } }

    IList<Api4.IIsmPointReaction> Api4.IIsmMember.PointReactions { get { return SC.Cast4(PointReactions); } }

    IList<Api4.IIsmReaction> Api4.IIsmMember.Reactions { get { return SC.Cast4(Reactions); } }

    IList<Api4.IIsmStory> Api4.IIsmMember.StoriesTouched() { return SC.Cast4(StoriesTouched()); }

    IList<Api4.IIsmStory> Api4.IIsmMember.StoriesTouchedOrOn() { return SC.Cast4(StoriesTouchedOrOn()); }

    Api4.IIsmStory Api4.IIsmMember.Story
    {
        get { return Story; }
        set { Story = SC.Cast(value); }
    }

    bool Api4.IIsmMember.TouchesOrOnStory(Api4.IIsmStory story)
    {
        return TouchesOrOnStory(SC.Cast(story));
    }

    bool Api4.IIsmMember.TouchesStory(Api4.IIsmStory story)
    {
        return TouchesStory(SC.Cast(story));
    }

    bool Api5.IIsmMember.IsNodeConnectedTo(Api5.IIsmMember member)
    {
        return IsNodeConnectedTo(SC.Cast(member));
    }

    bool Api5.IIsmMember.IsSpanningMember() { return IsSpanningMember(); }

    bool Api5.IIsmMember.IsSupportMember() { return IsSupportMember(); }

    IList<Api5.IIsmNode> Api5.IIsmMember.Nodes { get { return SC.Cast5(Nodes); } }

    IList<Api5.IIsmMember> Api5.IIsmMember.NodeConnectedMembers { get { return SC.Cast5(NodeConnectedMembers); } }

    IList<Api5.IIsmPointReaction> Api5.IIsmMember.PointReactions { get { return SC.Cast5(PointReactions); } }

    IList<Api5.IIsmReaction> Api5.IIsmMember.Reactions { get { return SC.Cast5(Reactions); } }

    IList<Api5.IIsmStory> Api5.IIsmMember.StoriesTouched() { return SC.Cast5(StoriesTouched()); }

    IList<Api5.IIsmStory> Api5.IIsmMember.StoriesTouchedOrOn() { return SC.Cast5(StoriesTouchedOrOn()); }

    Api5.IIsmStory Api5.IIsmMember.Story
    {
        get { return Story; }
        set { Story = SC.Cast(value); }
    }

    bool Api5.IIsmMember.TouchesOrOnStory(Api5.IIsmStory story)
    {
        return TouchesOrOnStory(SC.Cast(story));
    }

    bool Api5.IIsmMember.TouchesStory(Api5.IIsmStory story)
    {
        return TouchesStory(SC.Cast(story));
    }
}
}
