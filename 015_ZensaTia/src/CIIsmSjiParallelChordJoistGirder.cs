/*
 * Wraps one underlying ISM SJI parallel-chord joist girder object and exposes it through this
 * namespace's interfaces, forwarding nearly every member to that object. The constructor stores
 * the reference and builds six nullable-value helpers from it, and the typed property getters hand
 * those helpers out unchanged. Results from the underlying API are translated at the boundary:
 * objects and lists come back inside new wrapper instances, and arguments that are wrappers are
 * unwrapped with GetInterface before being passed on. The wrapper keeps no state beyond these
 * references, so every read and write goes to the underlying object.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmSjiParallelChordJoistGirder : ITypeCast, IIsmSjiParallelChordJoistGirder, IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
          /// <summary>
          /// The wrapped API object. Every forwarding member reads it, and the helpers below are
          /// given this same reference, so they and this class work on one underlying object.
          /// </summary>
          private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mIIsmSjiParallelChordJoistGirder = null;
          /// <summary>
          /// The helpers are created once per wrapper. The getters return these same instances on
          /// every call rather than building new ones.
          /// </summary>
          private CIIsmSjiParallelChordJoistGirder_Depth mDepth;
          private CIIsmSjiParallelChordJoistGirder_Spaces mSpaces;
          private CIIsmSjiParallelChordJoistGirder_PointLoad mPointLoad;
          private CIIsmSjiParallelChordJoistGirder_LoadKind mLoadKind;
          private CIIsmSjiParallelChordJoistGirder_Bearing mBearing;
          private CIIsmSjiParallelChordJoistGirder_JoistKind mJoistKind;
        /// <summary>
        /// The argument is stored without a null check. If it is null, any later member that calls
        /// through the field throws NullReferenceException.
        /// </summary>
        public CIIsmSjiParallelChordJoistGirder(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder IIsmSjiParallelChordJoistGirder)
        {
            mIIsmSjiParallelChordJoistGirder = IIsmSjiParallelChordJoistGirder;
            // Each helper receives only the underlying reference and none of the other helpers, so
            // the order of these six constructions does not matter.
            mDepth = new CIIsmSjiParallelChordJoistGirder_Depth(IIsmSjiParallelChordJoistGirder);
            mSpaces = new CIIsmSjiParallelChordJoistGirder_Spaces(IIsmSjiParallelChordJoistGirder);
            mPointLoad = new CIIsmSjiParallelChordJoistGirder_PointLoad(IIsmSjiParallelChordJoistGirder);
            mLoadKind = new CIIsmSjiParallelChordJoistGirder_LoadKind(IIsmSjiParallelChordJoistGirder);
            mBearing = new CIIsmSjiParallelChordJoistGirder_Bearing(IIsmSjiParallelChordJoistGirder);
            mJoistKind = new CIIsmSjiParallelChordJoistGirder_JoistKind(IIsmSjiParallelChordJoistGirder);
        }
        /// <summary>
        /// The getter returns the helper built in the constructor and never replaces it, so callers
        /// get the same object on each read and can keep the reference.
        /// </summary>
        public WellaNor.INullableDouble Depth
        {
        get
        {
            return mDepth;
        }
        }
        public WellaNor.INullableInt Spaces
        {
        get
        {
            return mSpaces;
        }
        }
        public WellaNor.INullableDouble PointLoad
        {
        get
        {
            return mPointLoad;
        }
        }
        public INullableIsmLimitState LoadKind
        {
        get
        {
            return mLoadKind;
        }
        }
        public INullableIsmSteelJoistBearing Bearing
        {
        get
        {
            return mBearing;
        }
        }
        public INullableIsmSteelJoistKind JoistKind
        {
        get
        {
            return mJoistKind;
        }
        }
        /// <summary>
        /// This explicit implementation is reachable only through an IIsmSection reference. The
        /// underlying list is read twice, once to test for null and once to wrap it. A null list
        /// comes back as null rather than an empty wrapper, so callers must check for null.
        /// </summary>
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
        get
        {
            if (mIIsmSjiParallelChordJoistGirder.UsedByCurveMembers != null) return new CIList_IIsmCurveMember_(mIIsmSjiParallelChordJoistGirder.UsedByCurveMembers);
            else return null;
        }
        }
        public bool IncludesMaterial
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.IncludesMaterial;
        }
        }
        public string Id
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.Id;
        }
        }
        public string ShortId
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.ShortId;
        }
        }
        public bool IsValid
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.IsValid;
        }
        }
        /// <summary>
        /// Model is read twice. A null model stays null; otherwise a new CIIsmModel wrapper is
        /// created on every access, so two reads return distinct wrapper objects for the same
        /// model.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
        get
        {
            if (mIIsmSjiParallelChordJoistGirder.Model == null) return null;
            else return new CIIsmModel(mIIsmSjiParallelChordJoistGirder.Model);
        }
        }
        IsmObjectType IIsmObject.IsmType
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.IsmType;
        }
        }
        /// <summary>
        /// Name is the only settable member here. The setter passes the value straight through
        /// without validation, so any rules on names belong to the underlying object.
        /// </summary>
        public string Name
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.Name;
        }
        set
        {
            mIIsmSjiParallelChordJoistGirder.Name = value;
        }
        }
        public bool IsSubObject
        {
        get
        {
            return mIIsmSjiParallelChordJoistGirder.IsSubObject;
        }
        }
        /// <summary>
        /// This follows the same null-preserving pattern as Model. The shadow object is always
        /// exposed through the general CIIsmObject wrapper, whatever its concrete type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
        get
        {
            if (mIIsmSjiParallelChordJoistGirder.ShadowObject == null) return null;
            else return new CIIsmObject(mIIsmSjiParallelChordJoistGirder.ShadowObject);
        }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
        get
        {
            if (mIIsmSjiParallelChordJoistGirder.AssignedToSubStructures != null) return new CIList_IIsmSubStructure_(mIIsmSjiParallelChordJoistGirder.AssignedToSubStructures);
            else return null;
        }
        }
        /// <summary>
        /// Returns the wrapped reference itself, so changes made through it are seen by this
        /// wrapper too.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        bool IIsmSjiParallelChordJoistGirder.SetStandardSjiName()
        {
            return mIIsmSjiParallelChordJoistGirder.SetStandardSjiName();
        }
        bool IIsmSjiParallelChordJoistGirder.CopyShadowId(double depthTolerance, double loadTolerance)
        {
            return mIIsmSjiParallelChordJoistGirder.CopyShadowId(depthTolerance, loadTolerance);
        }
        /// <summary>
        /// An out argument must have exactly its parameter's type. The bearing is therefore
        /// received into a local of the API's own bearing type and then assigned to the caller's
        /// out parameter. The boolean result is returned unchanged.
        /// </summary>
        bool IIsmParametricSteelJoist.GetParallelChord(out double depth, out IsmSteelJoistBearing bearing)
        {
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Bearing;
            bool retVal = mIIsmSjiParallelChordJoistGirder.GetParallelChord(out depth, out Bearing);
            bearing = Bearing;
            return retVal;
        }
        /// <summary>
        /// Depth, spaces and pointLoad are passed straight through because their types already
        /// match. Only the limit state and the bearing need the receive-then-assign step used in
        /// GetParallelChord.
        /// </summary>
        bool IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing)
        {
            Bentley.Structural.Ism.Api_5_0.IsmLimitState LoadKind;
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Bearing;
            bool retVal = mIIsmSjiParallelChordJoistGirder.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out LoadKind, out Bearing);
            loadKind = LoadKind;
            bearing = Bearing;
            return retVal;
        }
        /// <summary>
        /// All three out values are wrapped after the call whatever retVal is. The caller therefore
        /// receives wrapper objects even when the call reports false, and should test the returned
        /// boolean before using them.
        /// </summary>
        bool IIsmSteelJoist.GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D TopChord;
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D BottomChord;
            IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> Web;
            bool retVal = mIIsmSjiParallelChordJoistGirder.GetProfile(spanLength, out TopChord, out BottomChord, out Web);
            topChord = new CIIsmCurve2D(TopChord);
            bottomChord = new CIIsmCurve2D(BottomChord);
            web = new CIList_IIsmLineSegment2D_(Web);
            return retVal;
        }
        void IIsmObject.RemoveFromModel()
        {
            mIIsmSjiParallelChordJoistGirder.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmSjiParallelChordJoistGirder.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmSjiParallelChordJoistGirder.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmSjiParallelChordJoistGirder.SupportsCommand(command);
        }
        /// <summary>
        /// The parameter array is unwrapped with GetInterface before forwarding, so a null
        /// parameters argument throws NullReferenceException here and never reaches the underlying
        /// call. The result object is returned without wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmSjiParallelChordJoistGirder.Command(command, parameters.GetInterface());
        }
        /// <summary>
        /// otherObject is unwrapped to its API object, so the comparison is made between the
        /// underlying objects. A null argument throws before the call.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmSjiParallelChordJoistGirder.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmSjiParallelChordJoistGirder.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// skipChecks is unwrapped first, so it must not be null. The returned error list is
        /// wrapped without a null check, unlike the one in UsedByCurveMembers.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmSjiParallelChordJoistGirder.StandardsCheck(skipChecks.GetInterface()));
        }
        /// <summary>
        /// The sub-structure wrapper is unwrapped so that the underlying object receives its own
        /// API type. The same step is used in RemoveFromSubStructure.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmSjiParallelChordJoistGirder.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmSjiParallelChordJoistGirder.RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmSjiParallelChordJoistGirder.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmSjiParallelChordJoistGirder.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmSjiParallelChordJoistGirder.ClearProperty(propertyName);
        }
        /// <summary>
        /// A missing property info comes back as null rather than as a wrapper around null.
        /// Otherwise a new CIIsmPropertyInfo is made on each call.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmSjiParallelChordJoistGirder.GetPropertyInfo(propertyName);
            if (propertyInfo == null) return null;
            else return new CIIsmPropertyInfo(propertyInfo);
        }
        /// <summary>
        /// Each call wraps the list returned by the underlying object in a new WellaNor string-list
        /// wrapper, so results from separate calls are separate wrapper objects.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmSjiParallelChordJoistGirder.SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmSjiParallelChordJoistGirder.DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmSjiParallelChordJoistGirder.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmSjiParallelChordJoistGirder.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmSjiParallelChordJoistGirder.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmSjiParallelChordJoistGirder.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmSjiParallelChordJoistGirder.ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmSjiParallelChordJoistGirder.DefinedCustomProperties());
        }
        /// <summary>
        /// The keep list is unwrapped first, so a null list throws NullReferenceException before
        /// any custom property is cleared.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmSjiParallelChordJoistGirder.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        /// <summary>
        /// Each interface's GetInterface returns the same field. This compiles because the
        /// underlying girder interface converts implicitly to each of these API interfaces, so one
        /// object serves every role.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist IIsmParametricSteelJoist.GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist IIsmSteelJoist.GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
        /// <summary>
        /// Returns the wrapped object typed as a plain object, for code that needs the underlying
        /// instance without knowing its interface. It is the same reference that GetInterface
        /// returns.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmSjiParallelChordJoistGirder;
        }
    }
}
