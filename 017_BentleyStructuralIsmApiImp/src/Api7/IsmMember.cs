using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmMember : Api_7_0.IIsmMember
    {
        IList<Api_7_0.IIsmNode> Api_7_0.IIsmMember.Nodes
        {
            get { return ((Api_5_0.IIsmMember)this).Nodes == null ? null : (IList<Api_7_0.IIsmNode>)((Api_5_0.IIsmMember)this).Nodes.Cast<Api_7_0.IIsmNode>().ToList(); }
        }
        IList<Api_7_0.IIsmMember> Api_7_0.IIsmMember.NodeConnectedMembers
        {
            get { return ((Api_5_0.IIsmMember)this).NodeConnectedMembers == null ? null : (IList<Api_7_0.IIsmMember>)((Api_5_0.IIsmMember)this).NodeConnectedMembers.Cast<Api_7_0.IIsmMember>().ToList(); }
        }
        IList<Api_7_0.IIsmMemberLoad> Api_7_0.IIsmMember.Loads
        {
            get { throw new NotSupportedException("ISM 7.0: IIsmMember.Loads is not implemented"); }
        }
        Api_7_0.IsmLoadResistance? Api_7_0.IIsmMember.LoadResistance
        {
            get { throw new NotSupportedException("ISM 7.0: IIsmMember.LoadResistance is not implemented"); }
            set { throw new NotSupportedException("ISM 7.0: IIsmMember.LoadResistance cannot be set"); }
        }
        Api_7_0.IIsmStory Api_7_0.IIsmMember.Story
        {
            get { return (Api_7_0.IIsmStory)((Api_5_0.IIsmMember)this).Story; }
            set { ((Api_5_0.IIsmMember)this).Story = (Api_5_0.IIsmStory)value; }
        }
        bool Api_7_0.IIsmMember.IsNodeConnectedTo(Api_7_0.IIsmMember member) { var r = ((Api_5_0.IIsmMember)this).IsNodeConnectedTo((Api_5_0.IIsmMember)member); return r; }
        bool Api_7_0.IIsmMember.TouchesStory(Api_7_0.IIsmStory story) { var r = ((Api_5_0.IIsmMember)this).TouchesStory((Api_5_0.IIsmStory)story); return r; }
        bool Api_7_0.IIsmMember.TouchesOrOnStory(Api_7_0.IIsmStory story) { var r = ((Api_5_0.IIsmMember)this).TouchesOrOnStory((Api_5_0.IIsmStory)story); return r; }
        IList<Api_7_0.IIsmStory> Api_7_0.IIsmMember.StoriesTouched() { var r = ((Api_5_0.IIsmMember)this).StoriesTouched(); return r == null ? null : (IList<Api_7_0.IIsmStory>)r.Cast<Api_7_0.IIsmStory>().ToList(); }
        IList<Api_7_0.IIsmStory> Api_7_0.IIsmMember.StoriesTouchedOrOn() { var r = ((Api_5_0.IIsmMember)this).StoriesTouchedOrOn(); return r == null ? null : (IList<Api_7_0.IIsmStory>)r.Cast<Api_7_0.IIsmStory>().ToList(); }
    }
}
