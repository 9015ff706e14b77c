/*
 * Rebar objects are stored as EC instances in an IsmModel. Every property is registered by name
 * once in InitializePropertyHolderInfo and then read and written through GetProperty and
 * SetProperty with that same name. The Members list is the one required relationship.
 * InitializeReferences seeds it with a single spanning member, and AddMember refuses to work until
 * that has happened. AddMember, RemoveMember and FlipBarStartAndEnd read a list or value, change
 * it, and write it back. The Api_3_0, Api_4_0 and Api_5_0 interface members all forward to the
 * same public members, converting argument and return types on the way.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.Geometry;
using System;

#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning disable CA1724 // Type names should not match namespaces

/// <summary>
/// Provides abstract base classes for IsmRebar types.
/// </summary>
namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Abstract base for rebar kinds, built on IsmSubObject. Subclasses register their own
    /// properties on top of the ones added here and may override FlipBarStartAndEnd.
    /// </summary>
    public abstract class IsmRebar : IsmSubObject, Api_3_0.IIsmRebar, Api_4_0.IIsmRebar, Api_5_0.IIsmRebar
    {
        /// <summary>
        /// Calls the IsmSubObject registration first so inherited properties are registered before
        /// the rebar ones. Each registration here passes the range Api.V2 to Api.V5. The string
        /// names are the ones the accessors below pass to GetProperty and SetProperty, so renaming
        /// a property means changing both places.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {            
            IsmSubObject.InitializePropertyHolderInfo(info);

            // EC->IsmObject relationships
            info.AddForwardReferenceProperty("Rebar", "Cage", Api.V2, Api.V5, typeof(IsmRebarCage), PropertyEditability.Editable, ReferenceRequirement.Optional);
            info.AddForwardReferenceProperty("Rebar", "Material", Api.V2, Api.V5, typeof(IsmRebarMaterial), PropertyEditability.Editable, ReferenceRequirement.Optional);

            // Members (relationship instances are of class IsmRebar_Members)
            info.AddForwardReferenceListPropertyWithEcClass("Members", Api.V2, Api.V5, "IsmRebar_Members", PropertyEditability.Readable, ReferenceRequirement.Required, typeof(IsmSpanningMember));

            // properties
            info.AddEcEnumProperty("EndHook", Api.V2, Api.V5, typeof(Api_5_0.IsmRebarHook), PropertyEditability.Editable);
            info.AddEcEnumProperty("StartHook", Api.V2, Api.V5, typeof(Api_5_0.IsmRebarHook), PropertyEditability.Editable);
            info.AddEcEnumProperty("Use", Api.V2, Api.V5, typeof(Api_5_0.IsmRebarUse), PropertyEditability.Editable);

            // The four hook doubles and the CustomBendRadii array all pass the same "L" argument,
            // so they are registered alike.
            info.AddEcDoubleProperty("CustomEndHookExtension", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("CustomStartHookExtension", Api.V2, Api.V5, PropertyEditability.Editable, "L");

            info.AddEcDoubleProperty("CustomEndHookRadius", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("CustomStartHookRadius", Api.V2, Api.V5, PropertyEditability.Editable, "L");

            info.AddEcDoubleArrayProperty("CustomBendRadii", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        /// <summary>
        /// Minimal constructor.
        /// </summary>
        /// <param name="ecInstance"></param>
        /// <param name="ismModel"></param>
        public IsmRebar(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Forwards to the base lookup and returns its value unchanged. It adds no rebar-specific
        /// behavior.
        /// </summary>
        protected override object GetProperty(Api apiVersion, string propertyName)
        {
            object value = base.GetProperty(apiVersion, propertyName);
            return value;
        }

        /// <summary>
        /// Forwards straight to the base setter with no extra checks.
        /// </summary>
        protected override void SetProperty(Api apiVersion, string propertyName, object value)
        {
            base.SetProperty(apiVersion, propertyName, value);
        }

        // Standard for creation -- allows sloppy code to blast down InstantiateReferences() and Connect() code to simpler calls as follows:
        // models.CreateElement("MyIsmSubObject", referent1);
        public override void InitializeReferences(object[] references)
        {
            // The array needs at least two elements, and the second must be an IsmSpanningMember,
            // otherwise indexing or the cast throws. The first element is cast to string but not
            // used. A null first element passes the cast.
            string ignore = (string)references[0];
            IsmSpanningMember spanningMember = (IsmSpanningMember)references[1];

            List<IsmSpanningMember> members = new List<IsmSpanningMember>();
            members.Add(spanningMember);

            // Replaces any existing Members with a one-element list. This leaves Count at 1, so
            // HasRequiredRelationships is true and AddMember no longer throws.
            ForceSetProperty("Members", members);
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // The base check runs first, so its results come before the two rebar checks in
            // checkResults.
            base.StandardsCheck(checkResults); // at the very least call IsmNamedObject.StandardsCheck()...

            // The string keys "Material.Required" and "Use.Required" identify each check in the
            // results.
            checkResults.CheckNonNull("Material.Required", this, Material, "Material must be set.");
            checkResults.CheckNonNull("Use.Required", this, Use, "Use should be set (if possible).");
        }

        /// <summary>
        /// Builds the union of the member stories in first-seen order, removing duplicates with a
        /// linear Contains. For example, member A with stories [S1, S2] and member B with [S2, S3]
        /// gives [S1, S2, S3]. With no members the result is an empty list.
        /// </summary>
        public override List<IsmStory> AssociatedStories()
        {
            // Rebar is associated with all of its Members' stories:
            List<IsmStory> stories = new List<IsmStory>();

            List<IsmSpanningMember> members = this.Members;
            foreach (IsmSpanningMember member in members)
            {
                List<IsmStory> memberStories = member.AssociatedStories();
                foreach (IsmStory story in memberStories)
                {
                    if (false == stories.Contains(story))
                    {
                        stories.Add(story);
                    }
                }
            }
            return stories;
        }

        public override bool HasRequiredRelationships
        {
            get
            {
                // True only while at least one member is attached. RemoveMember can drop the count
                // back to zero and make this false again.
                return this.Members.Count > 0;
            }
        }

        /// <summary>
        /// The rebar itself is assigned through the base first, then its Material and Cage through
        /// the static IsmObject helper. Either of those may be unset, and how null is handled is
        /// left to IsmObject.AssignToSubStructure.
        /// </summary>
        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            base.AssignToSubStructure(ismSubStructure);
            IsmObject.AssignToSubStructure(ismSubStructure, this.Material);
            IsmObject.AssignToSubStructure(ismSubStructure, this.Cage);
        }

        public static bool HookNeedsDirection(Api_5_0.IsmRebarHook? hookType)
        {
            // A null hookType is treated as None, so it returns false.
            switch (hookType ?? Api_5_0.IsmRebarHook.None)
            {
                case Api_5_0.IsmRebarHook.None:
                case Api_5_0.IsmRebarHook.Seismic135:
                case Api_5_0.IsmRebarHook.Seismic90:
                case Api_5_0.IsmRebarHook.Standard135:
                case Api_5_0.IsmRebarHook.Standard90:
                    return false;
                case Api_5_0.IsmRebarHook.OneEighty:
                case Api_5_0.IsmRebarHook.Minimum:
                case Api_5_0.IsmRebarHook.Custom:
                case Api_5_0.IsmRebarHook.Square:
                    return true;
                // Only reached for a value outside the nine named cases, for example an integer
                // cast to the enum. It is logged and treated as needing no direction.
                default:
                    IsmLogger.error("Program error in IsmRebar.HookNeedsDirection - unknown hookType \"" + hookType.ToString() + "\"");
                    return false;
            }
        }

        /// <summary>
        /// Each Start/End pair is swapped through a temporary, because assigning EndHook first
        /// would otherwise lose the old EndHook value. Nulls are swapped like any other value.
        /// </summary>
        protected virtual void FlipBarStartAndEnd()
        {
            // By default, this just reverses hooks and bends and exchanges CustomHookRadius/Extension for Start/End.

            // subclasses may override if this is inappropriate... although that shouldn't be required... in theory these settings completely define the rebar...    
            Api_5_0.IsmRebarHook? savedHook = this.EndHook;
            this.EndHook = this.StartHook;
            this.StartHook = savedHook;

            double? saved = this.CustomEndHookExtension;
            this.CustomEndHookExtension = this.CustomStartHookExtension;
            this.CustomStartHookExtension = saved;

            saved = this.CustomEndHookRadius;
            this.CustomEndHookRadius = this.CustomStartHookRadius;
            this.CustomStartHookRadius = saved;

            // Reverses the list returned by the getter in place and then stores it back through
            // the setter, so the stored property holds the new order. For example, radii [1, 2, 3]
            // become [3, 2, 1]. When no radii are set the value stays null.
            List<double> bends = this.CustomBendRadii;
            if (bends != null)
            {
                bends.Reverse();
                this.CustomBendRadii = bends;
            }
        }

        /// <summary>
        /// Returns true if the member was added and false if it was already present. A duplicate
        /// causes no write back.
        /// </summary>
        public bool AddMember(IsmSpanningMember member)
        {
            List<IsmSpanningMember> members = this.Members;
            // An empty list means InitializeReferences has not seeded the rebar, so this raises
            // InvalidOperation instead of creating a list from scratch.
            if (members.Count == 0)
                IsmExceptionHelper.ThrowInvalidOperation("Cannot AddMember() to !IsValid IIsmRebar");

            if (members.Contains(member))
                return false;

            members.Add(member);
            // The whole list is written back through ForceSetProperty, because Members is
            // registered as Readable.
            ForceSetProperty("Members", members);
            return true;
        }

        /// <summary>
        /// Each accessor below casts the GetProperty result to the type its name was registered
        /// with. A stored value of another type makes the cast throw.
        /// </summary>
        public IsmRebarCage Cage
        {
            get { return (IsmRebarCage)GetProperty("Cage"); }
            set { SetProperty("Cage", value); }
        }

        public List<double> CustomBendRadii
        {
            get { return (List<double>)GetProperty("CustomBendRadii"); }
            set { SetProperty("CustomBendRadii", value); }
        }

        public double? CustomEndHookExtension
        {
            get { return (double?)GetProperty("CustomEndHookExtension"); }
            set { SetProperty("CustomEndHookExtension", value); }
        }

        public double? CustomEndHookRadius
        {
            get { return (double?)GetProperty("CustomEndHookRadius"); }
            set { SetProperty("CustomEndHookRadius", value); }
        }

        public double? CustomStartHookExtension
        {
            get { return (double?)GetProperty("CustomStartHookExtension"); }
            set { SetProperty("CustomStartHookExtension", value); }
        }

        public double? CustomStartHookRadius
        {
            get { return (double?)GetProperty("CustomStartHookRadius"); }
            set { SetProperty("CustomStartHookRadius", value); }
        }

        public Api_5_0.IsmRebarHook? EndHook
        {
            get { return (Api_5_0.IsmRebarHook?)GetProperty("EndHook"); }
            set { SetProperty("EndHook", value); }
        }

        public IsmRebarMaterial Material
        {
            get { return (IsmRebarMaterial)GetProperty("Material"); }
            set { SetProperty("Material", value); }
        }

        public List<IsmSpanningMember> Members
        {
            // Uses the never-null list helper, so callers can read Count and call Contains without
            // a null check.
            get { return base.GetNeverNullListProperty<IsmSpanningMember>("Members"); }
        }

        /// <summary>
        /// Returns false without writing when the member is absent. Removing the last member is
        /// allowed and leaves the list empty, after which AddMember throws until
        /// InitializeReferences runs again.
        /// </summary>
        public bool RemoveMember(IsmSpanningMember member)
        {
            List<IsmSpanningMember> members = this.Members;
            if (false == members.Contains(member))
                return false;

            members.Remove(member);
            ForceSetProperty("Members", members);
            return true;
        }

        public Api_5_0.IsmRebarHook? StartHook
        {
            get { return (Api_5_0.IsmRebarHook?)GetProperty("StartHook"); }
            set { SetProperty("StartHook", value); }
        }

        public Api_5_0.IsmRebarUse? Use
        {
            get { return (Api_5_0.IsmRebarUse?)GetProperty("Use"); }
            set { SetProperty("Use", value); }
        }

        #region implementation of ../Api_3_0/IIsmRebar
        /// <summary>
        /// Api_3_0 members forward to the public members above. Arguments pass through SC.Cast, and
        /// enum and list results come back through SC.Cast3.
        /// </summary>
        bool Api_3_0.IIsmRebar.AddMember(Api_3_0.IIsmSpanningMember member) { return this.AddMember(SC.Cast(member)); }

        Api_3_0.IIsmRebarCage Api_3_0.IIsmRebar.Cage { get { return this.Cage; } set { this.Cage = SC.Cast(value); } }

        IList<double> Api_3_0.IIsmRebar.CustomBendRadii { get { return this.CustomBendRadii; } set { this.CustomBendRadii = SC.Cast(value); } }

        double? Api_3_0.IIsmRebar.CustomEndHookExtension { get { return this.CustomEndHookExtension; } set { this.CustomEndHookExtension = value; } }

        double? Api_3_0.IIsmRebar.CustomEndHookRadius { get { return this.CustomEndHookRadius; } set { this.CustomEndHookRadius = value; } }

        double? Api_3_0.IIsmRebar.CustomStartHookExtension { get { return this.CustomStartHookExtension; } set { this.CustomStartHookExtension = value; } }

        double? Api_3_0.IIsmRebar.CustomStartHookRadius { get { return this.CustomStartHookRadius; } set { this.CustomStartHookRadius = value; } }

        Api_3_0.IsmRebarHook? Api_3_0.IIsmRebar.EndHook { get { return SC.Cast3(this.EndHook); } set { this.EndHook = SC.Cast(value); } }

        Api_3_0.IIsmRebarMaterial Api_3_0.IIsmRebar.Material { get { return this.Material; } set { this.Material = SC.Cast(value); } }

        /// <summary>
        /// There is no setter at this level either, so interface callers change membership only
        /// through AddMember and RemoveMember.
        /// </summary>
        IList<Api_3_0.IIsmSpanningMember> Api_3_0.IIsmRebar.Members { get { return SC.Cast3(this.Members); } }

        bool Api_3_0.IIsmRebar.RemoveMember(Api_3_0.IIsmSpanningMember member) { return this.RemoveMember(SC.Cast(member)); }

        Api_3_0.IsmRebarHook? Api_3_0.IIsmRebar.StartHook { get { return SC.Cast3(this.StartHook); } set { this.StartHook = SC.Cast(value); } }

        Api_3_0.IsmRebarUse? Api_3_0.IIsmRebar.Use { get { return SC.Cast3(this.Use); } set { this.Use = SC.Cast(value); } }
        #endregion implementation of ../Api_3_0/IIsmRebar
        #region implementation of ../Api_4_0/IIsmRebar
        /// <summary>
        /// The Api_4_0 implementation has the same shape as Api_3_0, with SC.Cast4 on returned
        /// enums and lists.
        /// </summary>
        bool Api_4_0.IIsmRebar.AddMember(Api_4_0.IIsmSpanningMember member) { return this.AddMember(SC.Cast(member)); }

        Api_4_0.IIsmRebarCage Api_4_0.IIsmRebar.Cage { get { return this.Cage; } set { this.Cage = SC.Cast(value); } }

        IList<double> Api_4_0.IIsmRebar.CustomBendRadii { get { return this.CustomBendRadii; } set { this.CustomBendRadii = SC.Cast(value); } }

        double? Api_4_0.IIsmRebar.CustomEndHookExtension { get { return this.CustomEndHookExtension; } set { this.CustomEndHookExtension = value; } }

        double? Api_4_0.IIsmRebar.CustomEndHookRadius { get { return this.CustomEndHookRadius; } set { this.CustomEndHookRadius = value; } }

        double? Api_4_0.IIsmRebar.CustomStartHookExtension { get { return this.CustomStartHookExtension; } set { this.CustomStartHookExtension = value; } }

        double? Api_4_0.IIsmRebar.CustomStartHookRadius { get { return this.CustomStartHookRadius; } set { this.CustomStartHookRadius = value; } }

        Api_4_0.IsmRebarHook? Api_4_0.IIsmRebar.EndHook { get { return SC.Cast4(this.EndHook); } set { this.EndHook = SC.Cast(value); } }

        Api_4_0.IIsmRebarMaterial Api_4_0.IIsmRebar.Material { get { return this.Material; } set { this.Material = SC.Cast(value); } }

        /// <summary>
        /// The result comes from SC.Cast4 applied to the list from the Members getter.
        /// </summary>
        IList<Api_4_0.IIsmSpanningMember> Api_4_0.IIsmRebar.Members { get { return SC.Cast4(this.Members); } }

        bool Api_4_0.IIsmRebar.RemoveMember(Api_4_0.IIsmSpanningMember member) { return this.RemoveMember(SC.Cast(member)); }

        Api_4_0.IsmRebarHook? Api_4_0.IIsmRebar.StartHook { get { return SC.Cast4(this.StartHook); } set { this.StartHook = SC.Cast(value); } }

        Api_4_0.IsmRebarUse? Api_4_0.IIsmRebar.Use { get { return SC.Cast4(this.Use); } set { this.Use = SC.Cast(value); } }
        #endregion implementation of ../Api_4_0/IIsmRebar
        #region implementation of ../Api_5_0/IIsmRebar
        /// <summary>
        /// The Api_5_0 implementation repeats the pattern with SC.Cast5 on returned enums and
        /// lists, even though the public hook and use properties already use Api_5_0 enum types.
        /// </summary>
        bool Api_5_0.IIsmRebar.AddMember(Api_5_0.IIsmSpanningMember member) { return this.AddMember(SC.Cast(member)); }

        Api_5_0.IIsmRebarCage Api_5_0.IIsmRebar.Cage { get { return this.Cage; } set { this.Cage = SC.Cast(value); } }

        IList<double> Api_5_0.IIsmRebar.CustomBendRadii { get { return this.CustomBendRadii; } set { this.CustomBendRadii = SC.Cast(value); } }

        double? Api_5_0.IIsmRebar.CustomEndHookExtension { get { return this.CustomEndHookExtension; } set { this.CustomEndHookExtension = value; } }

        double? Api_5_0.IIsmRebar.CustomEndHookRadius { get { return this.CustomEndHookRadius; } set { this.CustomEndHookRadius = value; } }

        double? Api_5_0.IIsmRebar.CustomStartHookExtension { get { return this.CustomStartHookExtension; } set { this.CustomStartHookExtension = value; } }

        double? Api_5_0.IIsmRebar.CustomStartHookRadius { get { return this.CustomStartHookRadius; } set { this.CustomStartHookRadius = value; } }

        Api_5_0.IsmRebarHook? Api_5_0.IIsmRebar.EndHook { get { return SC.Cast5(this.EndHook); } set { this.EndHook = SC.Cast(value); } }

        Api_5_0.IIsmRebarMaterial Api_5_0.IIsmRebar.Material { get { return this.Material; } set { this.Material = SC.Cast(value); } }

        IList<Api_5_0.IIsmSpanningMember> Api_5_0.IIsmRebar.Members { get { return SC.Cast5(this.Members); } }

        bool Api_5_0.IIsmRebar.RemoveMember(Api_5_0.IIsmSpanningMember member) { return this.RemoveMember(SC.Cast(member)); }

        Api_5_0.IsmRebarHook? Api_5_0.IIsmRebar.StartHook { get { return SC.Cast5(this.StartHook); } set { this.StartHook = SC.Cast(value); } }

        /// <summary>
        /// Use goes through SC.Cast on the way in and SC.Cast5 on the way out, like StartHook and
        /// EndHook.
        /// </summary>
        Api_5_0.IsmRebarUse? Api_5_0.IIsmRebar.Use { get { return SC.Cast5(this.Use); } set { this.Use = SC.Cast(value); } }
        #endregion implementation of ../Api_5_0/IIsmRebar
    }
}
