/*
 * Wraps a Bentley ISM shear stud zone so it can be handled through the ZensaTia object, sub-object
 * and property-holder interfaces. The constructor stores the inner zone and builds five helper
 * objects over it for the nullable stud and zone values. Those helpers are created once, and the
 * same instances are returned on every read. All other members forward to the inner zone, casting
 * it to its Bentley IIsmObject or IIsmPropertyHolder view to reach those members. ZensaTia
 * arguments are unwrapped through GetInterface, and returned Bentley objects are wrapped in new
 * ZensaTia wrappers, with null kept as null for most single objects.
 */
using ZensaTia;
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmShearStudZone: ITypeCast, IIsmShearStudZone, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This is the one inner reference shared by this wrapper and all five helpers. It is
        /// assigned only in the constructor, so the class and its helpers are bound to the same
        /// zone for the wrapper's lifetime.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mIIsmShearStudZone;
        private CIIsmShearStudZone_StudCount mStudCount;
        private CIIsmShearStudZone_StudDiameter mStudDiameter;
        private CIIsmShearStudZone_StudLength mStudLength;
        private CIIsmShearStudZone_StudTensileStrength mStudTensileStrength;
        private CIIsmShearStudZone_ZoneLength mZoneLength;
        /// <summary>
        /// Each helper is given the constructor argument itself, so all five are bound to the same
        /// zone as mIIsmShearStudZone. No null check is made here.
        /// </summary>
        public CIIsmShearStudZone(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone IIsmShearStudZone)
        {
            mIIsmShearStudZone = IIsmShearStudZone;
            mStudCount = new CIIsmShearStudZone_StudCount(IIsmShearStudZone);
            mStudDiameter = new CIIsmShearStudZone_StudDiameter(IIsmShearStudZone);
            mStudLength = new CIIsmShearStudZone_StudLength(IIsmShearStudZone);
            mStudTensileStrength = new CIIsmShearStudZone_StudTensileStrength(IIsmShearStudZone);
            mZoneLength = new CIIsmShearStudZone_ZoneLength(IIsmShearStudZone);
        }

        public int Index
        {
            get { return this.mIIsmShearStudZone.Index; }
        }

        /// <summary>
        /// The inner Member is read twice, once for the null test and once to wrap it. A new
        /// CIIsmCurveMember is built on every access, so two reads compared by reference are not
        /// equal.
        /// </summary>
        IIsmCurveMember IIsmShearStudZone.Member
        {
            get { return (this.mIIsmShearStudZone.Member == null ? null : new CIIsmCurveMember(this.mIIsmShearStudZone.Member)); }
        }

        /// <summary>
        /// Returns the helper built in the constructor rather than a fresh wrapper, so repeated
        /// reads give the same INullableInt instance. The four double properties below follow the
        /// same rule.
        /// </summary>
        public WellaNor.INullableInt StudCount
        {
            get { return this.mStudCount; }
        }

        public WellaNor.INullableDouble StudDiameter
        {
            get { return this.mStudDiameter; }
        }

        public WellaNor.INullableDouble StudLength
        {
            get { return this.mStudLength; }
        }

        public WellaNor.INullableDouble StudTensileStrength
        {
            get { return this.mStudTensileStrength; }
        }

        public WellaNor.INullableDouble ZoneLength
        {
            get { return this.mZoneLength; }
        }

        /// <summary>
        /// Id, ShortId, IsValid and IsSubObject are read straight from the Bentley IIsmObject view
        /// with no caching, so each read reflects the inner object as it is at that moment.
        /// </summary>
        public string Id
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Id; }
        }

        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).ShortId; }
        }

        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).IsValid; }
        }

        /// <summary>
        /// Model, ShadowObject and AssignedToSubStructures each read the inner value twice. They
        /// wrap the result only when it is non-null and return null otherwise.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Model)); }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).IsmType; }
        }

        /// <summary>
        /// The setter writes through to the inner zone. This wrapper keeps no copy of the name, so
        /// a later get returns whatever the inner object then holds.
        /// </summary>
        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Name; }
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Name = value; }
        }

        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).IsSubObject; }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).ShadowObject == null ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).ShadowObject)); }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).AssignedToSubStructures)); }
        }

        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone GetInterface()
        {
            return this.mIIsmShearStudZone;
        }

        /// <summary>
        /// Forwards the removal to the inner zone only; this wrapper and its helpers still hold
        /// their references afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).SupportsCommand(command);
        }

        /// <summary>
        /// parameters is unwrapped to its Bentley form before the call, so a null parameters throws
        /// NullReferenceException at GetInterface. The returned object is passed back as is,
        /// without wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// otherObject is unwrapped through its own GetInterface, so any ZensaTia IIsmObject
        /// wrapper can be compared. DifferencesFrom below does the same.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks is unwrapped and then cast to IEnumerable&lt;string&gt;, and the cast throws
        /// InvalidCastException if the unwrapped object is not one. The returned list is wrapped in
        /// a new CIList_IIsmStandardsError_ with no null test.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmShearStudZone).RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property values pass through as plain objects in both directions: GetProperty,
        /// GetPropertyOrDefault and SetProperty neither wrap nor unwrap them, unlike the typed
        /// members above.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).ClearProperty(propertyName);
        }

        /// <summary>
        /// Of the property-holder members, this is the only one that wraps a returned ISM object,
        /// and it keeps null as null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo var_Ret_Val = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).GetPropertyInfo(propertyName);
            return (var_Ret_Val == null ? null : new CIIsmPropertyInfo(var_Ret_Val));
        }

        /// <summary>
        /// The string lists from SupportedProperties, DefinedProperties and DefinedCustomProperties
        /// are each wrapped in a new CIList_string_ without a null test.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).SupportedProperties());
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).ClearAllCustomProperties();
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).DefinedCustomProperties());
        }

        /// <summary>
        /// propertiesToKeep is unwrapped to its Bentley list before the call, so a null list throws
        /// NullReferenceException at GetInterface.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmShearStudZone).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// The three explicit GetInterface methods and the public one all return the same
        /// mIIsmShearStudZone reference, typed as the interface the caller goes through.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return this.mIIsmShearStudZone;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return this.mIIsmShearStudZone;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmShearStudZone;
        }

        /// <summary>
        /// Returns the inner zone typed as object; this is the same reference that GetInterface
        /// gives.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmShearStudZone;
        }
    }
}
