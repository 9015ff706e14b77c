using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmNode : Api_7_0.IIsmNode
    {
        Api_7_0.IIsmPoint3D Api_7_0.IIsmNode.Location
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmNode)this).Location; }
            set { ((Api_5_0.IIsmNode)this).Location = (Api_5_0.IIsmPoint3D)value; }
        }
        IList<Api_7_0.IIsmMember> Api_7_0.IIsmNode.Members
        {
            get { return ((Api_5_0.IIsmNode)this).Members == null ? null : (IList<Api_7_0.IIsmMember>)((Api_5_0.IIsmNode)this).Members.Cast<Api_7_0.IIsmMember>().ToList(); }
            set { ((Api_5_0.IIsmNode)this).Members = value == null ? null : (IList<Api_5_0.IIsmMember>)value.Cast<Api_5_0.IIsmMember>().ToList(); }
        }
        bool Api_7_0.IIsmNode.CopyShadowId(double tolerance) { var r = ((Api_5_0.IIsmNode)this).CopyShadowId(tolerance); return r; }
        bool Api_7_0.IIsmNode.AddMember(Api_7_0.IIsmMember member) { var r = ((Api_5_0.IIsmNode)this).AddMember((Api_5_0.IIsmMember)member); return r; }
        void Api_7_0.IIsmNode.AddMembers(IList<Api_7_0.IIsmMember> members) { ((Api_5_0.IIsmNode)this).AddMembers(members == null ? null : (IList<Api_5_0.IIsmMember>)members.Cast<Api_5_0.IIsmMember>().ToList()); }
        bool Api_7_0.IIsmNode.RemoveMember(Api_7_0.IIsmMember member) { var r = ((Api_5_0.IIsmNode)this).RemoveMember((Api_5_0.IIsmMember)member); return r; }
        bool Api_7_0.IIsmNode.TouchesStory(Api_7_0.IIsmStory story) { var r = ((Api_5_0.IIsmNode)this).TouchesStory((Api_5_0.IIsmStory)story); return r; }
        IList<Api_7_0.IIsmStory> Api_7_0.IIsmNode.StoriesTouched() { var r = ((Api_5_0.IIsmNode)this).StoriesTouched(); return r == null ? null : (IList<Api_7_0.IIsmStory>)r.Cast<Api_7_0.IIsmStory>().ToList(); }
    }
}
