/*
 * Adapts one ISM API parallel-chord steel joist to the facade interfaces, forwarding each call to
 * the held API object after casting it to the API interface that declares the member. Depth,
 * Bearing and JoistKind hand back helper objects that the constructor builds once from the same
 * API joist and then reuses on every read. Methods with out parameters call the API with locals of
 * API types, then copy or wrap those values into the caller's out parameters. Lists and objects
 * returned by the API get new facade wrappers per read. Facade arguments are unwrapped through
 * their GetInterface before forwarding.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Hidden from COM type export. The four fields are assigned only in the constructor and never
    /// reassigned.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmParallelChordSteelJoist : ITypeCast, IIsmParallelChordSteelJoist
    {
        /// <summary>
        /// The wrapped API joist. All forwarding members, every GetInterface variant and
        /// GetOriginalObject use this one reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist mIIsmParallelChordSteelJoist;
        /// <summary>
        /// Helper built from the same API joist and exposed through Depth as INullableDouble.
        /// </summary>
        private CIIsmParallelChordSteelJoist_Depth mDepth;
        /// <summary>
        /// Helper built from the same API joist and exposed through Bearing.
        /// </summary>
        private CIIsmParallelChordSteelJoist_Bearing mBearing;
        /// <summary>
        /// Helper built from the same API joist and exposed through JoistKind.
        /// </summary>
        private CIIsmParallelChordSteelJoist_JoistKind mJoistKind;

        /// <summary>
        /// All three helpers are created from the argument before any member can be used. Neither
        /// the field nor the helpers get a null check here.
        /// </summary>
        public CIIsmParallelChordSteelJoist(Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist IIsmParallelChordSteelJoist)
        {
            this.mIIsmParallelChordSteelJoist = IIsmParallelChordSteelJoist;
            mDepth = new CIIsmParallelChordSteelJoist_Depth(IIsmParallelChordSteelJoist);
            mBearing = new CIIsmParallelChordSteelJoist_Bearing(IIsmParallelChordSteelJoist);
            mJoistKind = new CIIsmParallelChordSteelJoist_JoistKind(IIsmParallelChordSteelJoist);
        }

        #region IIsmParallelChordSteelJoist Members

        public INullableDouble Depth
        {
            // Returns the cached helper rather than a fresh wrapper, so repeated reads give the
            // same object. This differs from the model and list properties, which build a new
            // wrapper each time.
            get { return mDepth; }
        }

        public INullableIsmSteelJoistBearing Bearing
        {
            // Same cached-helper behaviour as Depth.
            get { return mBearing; }
        }

        public INullableIsmSteelJoistKind JoistKind
        {
            // Same cached-helper behaviour as Depth.
            get { return mJoistKind; }
        }

        #endregion

        #region IIsmSection Members

        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
            get
            {
                // A null list stays null. Otherwise a new list wrapper is created per read, and
                // the API getter is evaluated twice.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSection)this.mIIsmParallelChordSteelJoist).UsedByCurveMembers != null) { return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection)this.mIIsmParallelChordSteelJoist).UsedByCurveMembers); }
                else return null;
            }
        }

        public bool IncludesMaterial
        {
            // Read from the API object on each call.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSection)this.mIIsmParallelChordSteelJoist).IncludesMaterial; }
        }

        #endregion

        #region IIsmObject Members

        public string Id
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Id; }
        }

        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).ShortId; }
        }

        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).IsValid; }
        }

        IIsmModel IIsmObject.Model
        {
            get
            {
                // A new CIIsmModel is created on each read, so reference comparison of two
                // returned models is false.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Model == null) return null;
                else return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Model);
            }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).IsmType; }
        }

        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Name; }
            // Writes through to the API object; no validation happens in this wrapper.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Name = value; }
        }

        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).IsSubObject; }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                // The shadow is wrapped as a CIIsmObject whatever its API type. Null stays null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).ShadowObject == null) return null;
                else return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Same null-or-new-wrapper pattern as the other list properties.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).AssignedToSubStructures); }
                else return null;
            }
        }

        #endregion

        #region IIsmParallelChordSteelJoist Members

        /// <summary>
        /// Returns the API joist typed as its most specific interface, for callers holding the
        /// concrete wrapper.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        /// <summary>
        /// Declared directly on the joist interface, so no cast is needed. depthTolerance is
        /// forwarded unchanged and the API's bool is returned.
        /// </summary>
        bool IIsmParallelChordSteelJoist.CopyShadowId(double depthTolerance)
        {
            return mIIsmParallelChordSteelJoist.CopyShadowId(depthTolerance);
        }

        #endregion

        #region IIsmParametricSteelJoist Members

        /// <summary>
        /// depth goes straight into the API call. bearing is received into a local of the Bentley
        /// enum type and assigned to the caller's out parameter after the call. The copy happens
        /// whatever the returned bool is, and nothing is assigned if the API call throws.
        /// </summary>
        bool IIsmParametricSteelJoist.GetParallelChord(out double depth, out IsmSteelJoistBearing bearing)
        {
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing
                value2;
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist)this.mIIsmParallelChordSteelJoist).GetParallelChord(out depth, out value2);
            bearing = value2;
            return returnValue;
        }

        /// <summary>
        /// depth, spaces and pointLoad pass straight through. loadKind and bearing arrive in the
        /// locals value2 and value3 and are copied out after the call, in that order, regardless of
        /// the returned bool.
        /// </summary>
        bool IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing)
        {
            Bentley.Structural.Ism.Api_5_0.IsmLimitState
                value2;
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing
                value3;
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist)this.mIIsmParallelChordSteelJoist).GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out value2, out value3);
            loadKind = value2;
            bearing = value3;
            return returnValue;
        }

        #endregion

        #region IIsmSteelJoist Members

        /// <summary>
        /// All three outputs are wrapped unconditionally: with no null test and even when the API
        /// returns false, the caller always receives wrapper objects around whatever the API wrote.
        /// </summary>
        bool IIsmSteelJoist.GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D
                value1;
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D
                value2;
            System.Collections.Generic.IList<
                Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> value3;
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)this.mIIsmParallelChordSteelJoist).GetProfile(spanLength, out value1, out value2, out value3);
            // New wrappers are created on every call, so repeated calls with the same spanLength
            // return distinct wrapper instances.
            topChord = new CIIsmCurve2D(value1);
            bottomChord = new CIIsmCurve2D(value2);
            web = new CIList_IIsmLineSegment2D_(value3);
            return returnValue;
        }

        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Removes the API object only. This wrapper and its three helpers keep their references.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).SupportsCommand(command);
        }

        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // parameters is unwrapped, so a null array throws NullReferenceException before the
            // API is reached. The result is not converted to facade types.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // Equivalence is decided by the API on the two unwrapped API objects. A null
            // otherObject throws here.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).DifferencesFrom(otherObject.GetInterface());
        }

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // skipChecks is unwrapped and cast to IEnumerable<string> for the API. The returned
            // list is wrapped with no null test.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// The sub-structure argument is unwrapped first, so null throws in this method.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmParallelChordSteelJoist).RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members

        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Values come back exactly as the API returns them, unwrapped.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).GetPropertyInfo(propertyName);

            // A null info from the API stays null. Otherwise it is wrapped in a new
            // CIIsmPropertyInfo.
            if (propertyInfo == null) return null; else return new CIIsmPropertyInfo(propertyInfo);
        }

        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // Wrapped with no null test; DefinedProperties and DefinedCustomProperties behave the
            // same way.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).SupportedProperties());
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).DefinedCustomProperties());
        }

        /// <summary>
        /// The keep-list is unwrapped via GetInterface, so a null list throws before the API call.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmParallelChordSteelJoist).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion

        #region Methods (custom)

        /// <summary>
        /// Each explicit variant returns the same field as one base API interface. The implicit
        /// conversion compiles only because the API joist interface derives from it.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist IIsmParametricSteelJoist.GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist IIsmSteelJoist.GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        /// <summary>
        /// Returns the same wrapped reference, typed as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmParallelChordSteelJoist;
        }

        #endregion
    }
}
