using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Member
	/// </summary>
	[ComVisible(true)]
	[Guid("1E5B28E9-B1B4-4080-8210-53E77684A52A")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmMember :IIsmObject {

		/// <summary>
		/// The nodes at this member's endpoints
		/// </summary>
		[ComVisible(true)]
		IList_IIsmNode_ Nodes {
			// The endpoint nodes of this member; any member sharing one of them counts as
			// node-connected.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Other members connected to this one by their nodes
		/// </summary>
		[ComVisible(true)]
		IList_IIsmMember_ NodeConnectedMembers {
			// Derived from shared nodes, so it changes whenever the Nodes of this member or of
			// other members change.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Member loads that are applied to this member
		/// </summary>
		[ComVisible(true)]
		IList_IIsmMemberLoad_ Loads {
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Member loads that offset this member
		/// </summary>
		[ComVisible(true)]
		INullableIsmLoadResistance LoadResistance {
			// Nullable, so a member may have no load resistance at all.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// The story on which this member exists. Owning story is used for drafting organizational
		/// purposes, but not for engineering decisions. Members that do not belong to a story 
		/// (All - no owning story) will all be shown regardless of which story is current.
		/// </summary>
		[ComVisible(true)]
		IIsmStory Story {
			[ComVisible(true)]
			get;
			// Story is used for drafting organisation only, so reassigning it does not change the
			// engineering results. A null story means the member shows on every story.
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember GetInterface();
		[ComVisible(true)]
		bool IsNodeConnectedTo(IIsmMember member);
		/// <summary>
		/// The touches form leaves out members lying on the story plane, and the TouchesOrOn form
		/// counts them, in line with the split described on IIsmNode.TouchesStory.
		/// </summary>
		[ComVisible(true)]
		bool TouchesStory(IIsmStory story);
		[ComVisible(true)]
		bool TouchesOrOnStory(IIsmStory story);
		/// <summary>
		/// Return lists of stories in matching touched and touched-or-on pairs.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmStory_ StoriesTouched();
		[ComVisible(true)]
		IList_IIsmStory_ StoriesTouchedOrOn();
	}
}
