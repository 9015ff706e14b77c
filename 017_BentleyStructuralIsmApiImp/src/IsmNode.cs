/*
 * Represents a structural node: a point location plus a list of connected members, both kept as
 * named properties read and written through GetProperty and SetProperty. The static constructor
 * registers the property metadata once, and PropertyHolderInfo hands it to the base class. Member
 * edits read the list, change it and assign it back. CopyShadowId finds the nearest node in a
 * shadow model and takes over its id. The explicit interface members for three API versions pass
 * their arguments and results through SC helpers and delegate to the public members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Api = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
	public partial class IsmNode : IsmObject, IIsmNode, Api_3_0.IIsmNode, Api_4_0.IIsmNode
	{
		/// <summary>
		/// Metadata shared by every IsmNode instance. The static constructor fills it before first
		/// use.
		/// </summary>
		protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.Node, "IsmNode");

		static IsmNode()
		{
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		/// <summary>
		/// The body is empty. Calling it still makes C# run the static constructor first, so the
		/// node properties are registered before any instance is built.
		/// </summary>
		public static void InitializeClass()
		{
		}

		/// <summary>
		/// Registers the inherited properties first. It then adds Location as an editable global 3D
		/// point and Members as an optional, editable forward-reference list of IsmMember.
		/// </summary>
		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			IsmObject.InitializePropertyHolderInfo(info);
			info.AddEcGeometryProperty("Location", Api.V2, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
			info.AddForwardReferenceListProperty("Members", Api.V2, Api.V5, PropertyEditability.Editable, ReferenceRequirement.Optional, typeof(IsmMember));
		}

		public IsmNode(IECInstance ecInstance, IsmModel ismModel) : 
				base(ecInstance, ismModel)
		{
		}

		protected override IsmPropertyHolderInfo PropertyHolderInfo()
		{
			return s_propertyHolderInfo;
		}

        /// <summary>
        /// Adds the base results first. Members is registered as optional, but here an empty list
        /// is still reported as a standards failure, as is a null Location.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
            checkResults.CheckNonEmpty("Members.Required", this, Members, "At least one member is required.");
        }

        /// <summary>
        /// Collects distinct, non-null member stories in member order. The Contains check is
        /// linear, so the cost grows with members times stories.
        /// </summary>
        public override List<IsmStory> AssociatedStories()
        {
            List<IsmStory> stories = new List<IsmStory>();
            foreach (IsmMember member in Members)
            {
                IsmStory story = member.Story;
                if (story != null && !stories.Contains(story))
                {
                    stories.Add(story);
                }
            }
            return stories;
        }

        /// <summary>
        /// A node counts as used only while its Members list holds at least one entry.
        /// </summary>
        public override bool IsUsed()
        {
            return (Members.Count > 0);
        }

        public IsmPoint3D Location
        {
            get { return (IsmPoint3D)GetProperty("Location"); }
            set { SetProperty("Location", value); }
        }

        /// <summary>
        /// AddMember, AddMembers and RemoveMember always assign the changed list back, so each
        /// change goes through SetProperty whether or not the getter returns a shared list.
        /// </summary>
        public List<IsmMember> Members
        {
            get { return GetNeverNullListProperty<IsmMember>("Members"); }
            set { SetProperty("Members", value); }
        }

        /// <summary>
        /// Returns false and writes nothing if the member is already present.
        /// </summary>
        public bool AddMember(IsmMember member)
        {
            List<IsmMember> members = Members;
            if (members.Contains(member))
            {
                return false;
            }
            members.Add(member);
            Members = members;
            return true;
        }

        /// <summary>
        /// Skips duplicates, including repeats inside the input, because currMembers grows as it
        /// goes. For example, current [A] and input [A, B, B] gives [A, B]. The list is written
        /// back even when nothing was added.
        /// </summary>
        public void AddMembers(List<IsmMember> members)
        {
            List<IsmMember> currMembers = Members;
            foreach (IsmMember member in members)
            {
                if (!currMembers.Contains(member))
                {
                    currMembers.Add(member);
                }
            }
            Members = currMembers;
        }

        /// <summary>
        /// Returns false when there is no location or shadow model, no shadow node lies within
        /// tolerance, or the chosen id is already taken in this model. Any exception also gives
        /// false.
        /// </summary>
        public bool CopyShadowId(double tolerance)
        {
            try
            {
                IsmPoint3D location = Location;
                IsmModel shadowModel = ShadowModel();
                if (location == null || shadowModel == null)
                {
                    return false;
                }
                List<IsmNode> nodesInShadow = shadowModel.GetNodes();
                string closestShadowId = null;
                // Starting at MaxValue lets the first shadow node within tolerance win until a
                // closer one appears.
                double closestShadowDist = double.MaxValue;
                foreach (IsmNode shadowNode in nodesInShadow)
                {
                    IsmPoint3D shadowLocation = shadowNode.Location;
                    if (shadowLocation != null)
                    {
                        double dist = shadowLocation.Distance(location);
                        // The tolerance bound is inclusive, and strict less-than keeps the earlier
                        // node on a tie. With tolerance 0.5 and shadow distances 0.6, 0.3 and 0.2,
                        // the node at 0.2 is chosen and 0.6 is never a candidate.
                        if (dist < closestShadowDist && dist <= tolerance)
                        {
                            closestShadowId = shadowNode.Id;
                            closestShadowDist = dist;
                        }
                    }
                }
                if (closestShadowId == null)
                {
                    return false;
                }
                // This also finds this node itself if it already carries the shadow id, so that
                // case returns false too.
                IsmObject probe = Model.FindObject(closestShadowId);
                if (probe != null)
                {
                    // Already used by somebody else.
                    return false;
                }
                // Renames this node's id in the model to the matched shadow node's id.
                Model.ChangeObjectIds(this, Id, closestShadowId);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false if the member is absent. List.Remove drops only the first matching entry.
        /// </summary>
        public bool RemoveMember(IsmMember member)
        {
            List<IsmMember> members = Members;
            if (!members.Contains(member))
            {
                return false;
            }
            members.Remove(member);
            Members = members;
            return true;
        }

        /// <summary>
        /// The dictionary acts as a set of non-null stories. Unlike AssociatedStories, the result
        /// follows Dictionary key enumeration, whose order .NET does not specify.
        /// </summary>
        public List<IsmStory> StoriesTouched()
        {
            Dictionary<IsmStory, int> dictionary = new Dictionary<IsmStory, int>();
            List<IsmMember> members = this.Members;
            foreach (IsmMember member in members)
            {
                if (member.Story != null)
                {
                    dictionary[member.Story] = 0;
                }
            }
            List<IsmStory> stories = new List<IsmStory>();
            stories.AddRange(dictionary.Keys);
            return stories;
        }
        /// <summary>
        /// A null story returns false even if some member has no story.
        /// </summary>
        public bool TouchesStory(IsmStory story)
        {
            if (story == null)
            {
                return false;
            }
            List<IsmMember> members = Members;
            foreach (IsmMember member in members)
            {
                // Casting both sides to object forces a reference comparison and bypasses any
                // overloaded == on IsmStory.
                if ((object)member.Story == (object)story)
                {
                    return true;
                }
            }
            return false;
        }

        #region Version2.0-basedinterfaces
        /// <summary>
        /// Version 3.0 interface: every member passes its argument through SC.Cast and delegates to
        /// the matching public member.
        /// </summary>
        bool Api_3_0.IIsmNode.AddMember(Api_3_0.IIsmMember member)
        {
            return AddMember(SC.Cast(member));
        }

        void Api_3_0.IIsmNode.AddMembers(IList<Api_3_0.IIsmMember> members)
        {
            AddMembers(SC.Cast(members));
        }

        bool Api_3_0.IIsmNode.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmNode.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }

        IList<Api_3_0.IIsmMember> Api_3_0.IIsmNode.Members
        {
            get
            {
                // The getter wraps the result with SC.Cast3. The setter passes the incoming list
                // through SC.Cast before assigning Members.
                return SC.Cast3(Members);
            }
            set
            {
                Members = SC.Cast(value);
            }
        }

        bool Api_3_0.IIsmNode.RemoveMember(Api_3_0.IIsmMember member)
        {
            return RemoveMember(SC.Cast(member));
        }

        IList<Api_3_0.IIsmStory> Api_3_0.IIsmNode.StoriesTouched()
        {
            return SC.Cast3(StoriesTouched());
        }

        bool Api_3_0.IIsmNode.TouchesStory(Api_3_0.IIsmStory story)
        {
            return TouchesStory(SC.Cast(story));
        }
        #endregion

        #region Version3.0-basedinterfaces
        /// <summary>
        /// Version 4.0 interface: same delegation pattern as the 3.0 block.
        /// </summary>
        bool Api_4_0.IIsmNode.AddMember(Api_4_0.IIsmMember member)
        {
            return AddMember(SC.Cast(member));
        }

        void Api_4_0.IIsmNode.AddMembers(IList<Api_4_0.IIsmMember> members)
        {
            AddMembers(SC.Cast(members));
        }

        bool Api_4_0.IIsmNode.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmNode.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }

        IList<Api_4_0.IIsmMember> Api_4_0.IIsmNode.Members
        {
            get
            {
                // Uses SC.Cast4 here, where the 3.0 block uses SC.Cast3.
                return SC.Cast4(Members);
            }
            set
            {
                Members = SC.Cast(value);
            }
        }

        bool Api_4_0.IIsmNode.RemoveMember(Api_4_0.IIsmMember member)
        {
            return RemoveMember(SC.Cast(member));
        }

        IList<Api_4_0.IIsmStory> Api_4_0.IIsmNode.StoriesTouched()
        {
            return SC.Cast4(StoriesTouched());
        }

        bool Api_4_0.IIsmNode.TouchesStory(Api_4_0.IIsmStory story)
        {
            return TouchesStory(SC.Cast(story));
        }
        #endregion

        #region Version4.0-basedinterfaces
        /// <summary>
        /// Version 5.0 interface: same delegation pattern as the earlier blocks.
        /// </summary>
        bool Api_5_0.IIsmNode.AddMember(Api_5_0.IIsmMember member)
        {
            return AddMember(SC.Cast(member));
        }

        void Api_5_0.IIsmNode.AddMembers(IList<Api_5_0.IIsmMember> members)
        {
            AddMembers(SC.Cast(members));
        }

        bool Api_5_0.IIsmNode.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmNode.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }

        IList<Api_5_0.IIsmMember> Api_5_0.IIsmNode.Members
        {
            get
            {
                // Uses SC.Cast5 here, matching the Cast5 call in StoriesTouched below.
                return SC.Cast5(Members);
            }
            set
            {
                Members = SC.Cast(value);
            }
        }

        bool Api_5_0.IIsmNode.RemoveMember(Api_5_0.IIsmMember member)
        {
            return RemoveMember(SC.Cast(member));
        }

        IList<Api_5_0.IIsmStory> Api_5_0.IIsmNode.StoriesTouched()
        {
            return SC.Cast5(StoriesTouched());
        }

        bool Api_5_0.IIsmNode.TouchesStory(Api_5_0.IIsmStory story)
        {
            return TouchesStory(SC.Cast(story));
        }
        #endregion
	}
}
