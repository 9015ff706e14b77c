/*
 * Defines abstract base classes for loads in the ISM model. IsmLoad ties a load to a load case,
 * and IsmMemberLoad adds a spanning member as a second reference. Each class registers its
 * reference properties in a static InitializePropertyHolderInfo that first calls its parent's
 * version, so the registered properties build up down the hierarchy. The properties are read back
 * with GetProperty, using the same names that were registered. The explicit interface members for
 * API versions 3.0, 4.0 and 5.0 all delegate to one shared class implementation.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Logging;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Abstract base for every load, holding a reference to the load case it belongs to.
    /// </summary>
    public abstract class IsmLoad : IsmSubObject,
        Api_3_0.IIsmLoad,
        Api_4_0.IIsmLoad,
        Api_5_0.IIsmLoad
    {
        #region InitializePropertyHolderInfo

        /// <summary>
        /// Hides the base static method with new. It calls the base first so that the sub-object
        /// properties are registered before LoadCase is added.
        /// </summary>
        new protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSubObject.InitializePropertyHolderInfo(info);

            // Registers LoadCase as a readable, required reference to an IsmLoadCase. The
            // "LoadCase" string must match the name read by the LoadCase getter, or that getter
            // will not find the value.
            info.AddForwardReferenceProperty("Load", "LoadCase", Api.V1, Api.V5,
                typeof(IsmLoadCase), PropertyEditability.Readable, ReferenceRequirement.Required);
        }

        #endregion InitializePropertyHolderInfo

        //______________________________________________________________________
        #region Constructor

        public IsmLoad(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        #endregion Constructor

        //______________________________________________________________________
        #region StandardsCheck

        /// <summary>
        /// Additional standards checks for this object.
        /// </summary>
        /// <param name="checkResults"></param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Rather than leave it blank we will just explicitly call the base class one,
            // this will stop people from accidetally removing the base checks
            // when implementing more tests.
            base.StandardsCheck(checkResults);
        }

        #endregion StandardsCheck

        //______________________________________________________________________
        #region AssignToSubStructure

        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            // Call the base so that this object gets placed in the passed in
            // substructure.
            base.AssignToSubStructure(ismSubStructure);

            // Assign the forward related objects.
            AssignToSubStructure(ismSubStructure, LoadCase);
        }

        #endregion AssignToSubStructure

        //______________________________________________________________________
        #region LoadCase

        public IsmLoadCase LoadCase
        {
            // The cast lets a null value pass through, which is how a missing load case shows up
            // to callers such as HasRequiredRelationships. A stored value of another type throws
            // InvalidCastException.
            get { return (IsmLoadCase)GetProperty("LoadCase"); }
        }

        #endregion LoadCase

        //______________________________________________________________________
        #region IsStaticLoad

        /// <summary>
        /// A load is static unless a derived load type states otherwise.
        /// </summary>
        public virtual bool IsStaticLoad()
        {
            // Derived load types override this to report a non-static load. Every API version's
            // explicit member calls this virtual method.
            return true;
        }
        //______________________________________________________________________
        #region IIsmLoad Implementation

        bool Api_3_0.IIsmLoad.IsStaticLoad()
        {
            // Delegates to the virtual method so that an override in a derived class is also seen
            // through the 3.0 interface.
            return IsStaticLoad();
        }

        Api_3_0.IIsmLoadCase Api_3_0.IIsmLoad.LoadCase
        {
            // Returns the class-typed property; this compiles only because IsmLoadCase implements
            // the 3.0 load case interface.
            get { return LoadCase; }
        }

        #endregion IIsmLoad Implementation

        bool Api_4_0.IIsmLoad.IsStaticLoad()
        {
            // Same delegation as the 3.0 version, so all three interface versions give the same
            // answer.
            return IsStaticLoad();
        }

        Api_4_0.IIsmLoadCase Api_4_0.IIsmLoad.LoadCase
        {
            get { return LoadCase; }
        }

        //______________________________________________________________________
        #region Api_5_0.IIsmLoad Implementation

        bool Api_5_0.IIsmLoad.IsStaticLoad()
        {
            // Same delegation for 5.0, keeping derived overrides visible through this interface
            // too.
            return IsStaticLoad();
        }

        Api_5_0.IIsmLoadCase Api_5_0.IIsmLoad.LoadCase
        {
            get { return LoadCase; }
        }
        #endregion Api_5_0.IIsmLoad Implementation

        #endregion IsStaticLoad
    }

    //______________________________________________________________________
    public abstract class IsmMemberLoad : IsmLoad,
        Api_3_0.IIsmMemberLoad,
        Api_4_0.IIsmMemberLoad,
        Api_5_0.IIsmMemberLoad
    {
        //______________________________________________________________________
        #region InitializePropertyHolderInfo

        new protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Chains through IsmLoad, which chains to IsmSubObject, so a member load's info holds
            // the sub-object properties, LoadCase, and then Member.
            IsmLoad.InitializePropertyHolderInfo(info);

            // Adds Member as a readable, required reference to an IsmSpanningMember. Its name
            // matches the one used by the Member getter and InitializeReferences.
            info.AddForwardReferenceProperty("MemberLoad", "Member", Api.V1, Api.V5,
                typeof(IsmSpanningMember), PropertyEditability.Readable, ReferenceRequirement.Required);
        }

        #endregion InitializePropertyHolderInfo

        //______________________________________________________________________
        #region Constructor

        public IsmMemberLoad(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        #endregion Constructor

        //______________________________________________________________________
        #region StandardsCheck

        /// <summary>
        /// Additional standards checks for this object.
        /// </summary>
        /// <param name="checkResults"></param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Rather than leave it blank we will just explicitly call the base class one,
            // this will stop people from accidetally removing the base checks
            // when implementing more tests.
            base.StandardsCheck(checkResults);
        }

        #endregion StandardsCheck

        //______________________________________________________________________
        #region Relationships

        public override bool HasRequiredRelationships
        {
            // A member load is complete only when both references are set; if either getter
            // returns null, the result is false.
            get { return (LoadCase != null) && (Member != null); }
        }

        #endregion Relationships

        //______________________________________________________________________
        #region ChangeManagement

        public override string ChangeManagementUiTag(UiTagLength tagLength)
        {
            List<string> tagParts = new List<string>();
            // Name goes in first, so the tag parts are ordered name, load case, member.
            tagParts.Add(Name);

            IsmSpanningMember member = Member;
            IsmLoadCase loadCase = LoadCase;
            if ((member == null) || (loadCase == null))
            {
                // If either reference is missing the method returns an empty string, and the Name
                // already added to the list is discarded.
                return "";
            }

            // The load case and member tags are always built short, whatever tagLength is;
            // tagLength affects only the final combined tag.
            string loadCaseUiTag = loadCase.ChangeManagementUiTagOrUserTypeName(UiTagLength.Short);
            string memberUiTag = member.ChangeManagementUiTagOrUserTypeName(UiTagLength.Short);

            tagParts.Add(loadCaseUiTag);
            tagParts.Add(memberUiTag);

            // For example, a load named "L1" in a complete load gives three parts, which
            // BuildUiTagFromTagList joins at the requested length.
            return BuildUiTagFromTagList(tagParts, tagLength);
        }

        #endregion ChangeManagement

        //______________________________________________________________________
        #region Associated Stories

        /// <summary>
        /// Returns a list of Stories that are associated with this MemberLoad.
        /// </summary>
        /// <returns></returns>
        public override List<IsmStory> AssociatedStories()
        {
            // The result holds at most one story, that of the member, and is empty when there is
            // no member or the member has no story.
            List<IsmStory> result = new List<IsmStory>();

            IsmSpanningMember member = Member;
            if (member != null)
            {
                // The story comes from the member only; a member load has no story of its own.
                IsmStory story = member.Story;
                if (story != null)
                {
                    result.Add(story);
                }
            }

            return result;
        }

        #endregion Associated Stories

        //______________________________________________________________________
        public override void InitializeReferences(object[] references)
        {
            // The array is read as [property name, load case, member]. An array shorter than three
            // elements throws IndexOutOfRangeException, and a wrong element type throws
            // InvalidCastException.
            String propertyName = (String)references[0];
            IsmLoadCase loadCase = (IsmLoadCase)references[1];
            IsmSpanningMember member = (IsmSpanningMember)references[2];

            // Both references are set directly, and null elements cast without error, so a null
            // stored here later makes HasRequiredRelationships return false.
            ForceSetProperty("LoadCase", loadCase);
            ForceSetProperty("Member", member);
        }

        //______________________________________________________________________
        #region Member

        public IsmSpanningMember Member
        {
            // Reads the reference registered as "Member"; it returns null when the member is not
            // set.
            get { return (IsmSpanningMember)GetProperty("Member"); }
        }

        #endregion Member

        //______________________________________________________________________
        #region IIsmMemberLoad Implementation

        Api_3_0.IIsmSpanningMember Api_3_0.IIsmMemberLoad.Member
        {
            // Delegates to the class property, so all API versions see the same member instance.
            get { return Member; }
        }

        #endregion IIsmMemberLoad Implementation

        Api_4_0.IIsmSpanningMember Api_4_0.IIsmMemberLoad.Member
        {
            // The 4.0 view of the same member reference.
            get { return Member; }
        }

        //______________________________________________________________________
        #region Api_5_0.IIsmMemberLoad Implementation

        Api_5_0.IIsmSpanningMember Api_5_0.IIsmMemberLoad.Member
        {
            // The 5.0 view of the same member reference.
            get { return Member; }
        }
        #endregion Api_5_0.IIsmMemberLoad Implementation
    }
}
