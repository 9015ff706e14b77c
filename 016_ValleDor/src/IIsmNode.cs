using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Node
	/// </summary>
	[ComVisible(true)]
	[Guid("63857D3C-0663-4663-B9E6-9095DECCB047")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmNode :IIsmObject, IIsmPropertyHolder {

		/// <summary>
		/// (UNIT: M)
		/// The location of this node in Cartesian 3D space. Nodes may be shared by
		/// any number of members that are joined at their endpoints.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D Location {
			// Moving a node moves the ends of every member that shares it.
			[ComVisible(true)]
			get;
			// Setting the location moves this node only, and the members sharing it follow.
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// All member objects that share this node
		/// </summary>
		[ComVisible(true)]
		IList_IIsmMember_ Members {
			// Setting this replaces the whole member list; AddMember and RemoveMember change
			// single entries.
			[ComVisible(true)]
			get;
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmNode GetInterface();

		/// <summary>
		/// (UNIT: M)
		/// Copies the shadow id for this node from the first node within a specified tolerance 
		/// distance of this node's location on the parent model 
		/// (or shadow model if the parent also has a shadow model). Returns True if an Id was set.
		/// </summary>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		[ComVisible(true)]
		bool CopyShadowId(double tolerance);

		/// <summary>
		/// Adds a specified member to the current node collection.
		/// </summary>
		/// <param name="member">The member in which to add.</param>
		/// <returns>Returns true if the specified maember doesn't already exist in the 
		/// collection and successfully added, otherwise returns false.</returns>
		[ComVisible(true)]
		bool AddMember(IIsmMember member);

		/// <summary>
		/// Adds a specified member collection to the current node collection.
		/// </summary>
		/// <param name="members">The members in which to add.</param>
		[ComVisible(true)]
		void AddMembers(IList_IIsmMember_ members);

		/// <summary>
		/// Removes the specified member from the current node collection.
		/// </summary>
		/// <param name="member">The member to remove.</param>
		/// <returns>Returns true if the specified member exists in the collection and successfully 
		/// removed, otherwise returns false.</returns>
		[ComVisible(true)]
		bool RemoveMember(IIsmMember member);

		/// <summary>
		/// Returns true if one or more member connections at this node are aligned with the 
		/// recieved story. This method is different from method touchesStory(ILIM_IModelObject) 
		/// in that members directly on the recieved story (with their endpints at the story plane) 
		/// are not taken into account.
		/// </summary>
		/// <param name="story">The story to check alignment against.</param>
		/// <returns>Returns true if one or more member connections at this node are 
		/// aligned with a story.</returns>
		[ComVisible(true)]
		bool TouchesStory(IIsmStory story);

		/// <summary>
		/// Returns a copy of the list of stories that are touched by this node; a story is 
		/// touched, when one or more member connections at this node are attached to it.
		/// This list can be empty if the node has no connections at all.
		/// This method is different from method StoriesTouchedOrOn() in that members directly 
		/// on the recieved story (with their endpoints at the story plane) are not taken into account.
		/// </summary>
		/// <returns>Returns a copy of the list of stories that are touched by this node. 
		/// This list can be empty if the node has no connections at all.</returns>
		[ComVisible(true)]
		IList_IIsmStory_ StoriesTouched();
	}
}
