using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // abstract, use the Wrapper classes instead
    public abstract class IsmFeature : IsmSubObject, Api_3_0.IIsmFeature, Api_4_0.IIsmFeature, Api_5_0.IIsmFeature
    {
        public abstract void UpdateForChangedCoordinateSystem(IsmCoordinateSystem3D oldCoordinateSystem, IsmCoordinateSystem3D newCoordinateSystem);

        static protected new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // The base properties are registered before this type's own.
            IsmSubObject.InitializePropertyHolderInfo(info);            
            // Member is registered as read-only, which is why InitializeReferences has to
            // force-set it. It is also marked required, matching HasRequiredRelationships.
            info.AddForwardReferenceProperty("Feature", "Member", Api.V3, Api.V5, typeof(IsmSpanningMember), PropertyEditability.Readable, ReferenceRequirement.Required);
            info.AddEcIntProperty("Priority", Api.V3, Api.V5, PropertyEditability.Editable);
        }

        public IsmFeature(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

        public override void InitializeReferences(Object[] references)
        {
            // references must hold a string at index 0 and an IsmSpanningMember at index 1; other
            // types make the casts throw InvalidCastException.
            string featureName          = (string)references[0];
            IsmSpanningMember member    = (IsmSpanningMember)references[1];

            // SetProperty doesn't let us set the members of the associated spanning member; that's how other 
            // feature relationships are established.  However, in the case of the Features array which is 
            // not to be modified after load, we just do a forced set:

            ForceSetProperty("Member", member);
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }

        // Create a set of associated stories from all associated members
        public override List<IsmStory> AssociatedStories()
        {
            // A null Member throws here, so check HasRequiredRelationships first.
            return this.Member.AssociatedStories();
        }
        
        // for IsmSubObject:
        public override bool HasRequiredRelationships { get { return Member != null; } }
        public IsmSpanningMember Member
        {
            get { return (IsmSpanningMember)GetProperty("Member"); }
            set { SetProperty("Member", (Object)value); }
        }

        public int? Priority
        {
            // An unset value comes back as null rather than throwing.
            get { return (int?)GetProperty("Priority"); }
            set { SetProperty("Priority", (Object)value); }
        }

        /// <summary>
        /// All three interface versions share one stored value. Member is get-only through each of
        /// them.
        /// </summary>
        Api_3_0.IIsmSpanningMember Api_3_0.IIsmFeature.Member { get { return this.Member; } }
        Nullable<int> Api_3_0.IIsmFeature.Priority { get { return this.Priority; } set { this.Priority = value; } }
        Api_4_0.IIsmSpanningMember Api_4_0.IIsmFeature.Member { get { return this.Member; } }
        Nullable<int> Api_4_0.IIsmFeature.Priority { get { return this.Priority; } set { this.Priority = value; } }
        Api_5_0.IIsmSpanningMember Api_5_0.IIsmFeature.Member { get { return this.Member; } }
        Nullable<int> Api_5_0.IIsmFeature.Priority { get { return this.Priority; } set { this.Priority = value; } }
    }
}
