/*
 * Adapts a parametric steel deck object from the Api_5_0 interface set to this namespace's
 * matching interfaces, so callers work with local types rather than the API's. The constructor
 * stores the wrapped object and builds six helper objects over it, and the dimension and kind
 * properties hand those helpers back unchanged. Every other member forwards to the wrapped object
 * through a cast to the API interface that declares it. Reference results are wrapped in new local
 * wrappers, and local wrapper arguments are unwrapped with GetInterface before forwarding. The
 * GetInterface family and GetOriginalObject return the raw wrapped object for code that must reach
 * the API directly.
 */
using System;

namespace ZensaTia {
    /// <summary>
    /// Marking the class ComVisible(false) keeps it out of COM type export, so it is reached only
    /// from .NET code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmParametricSteelDeck : ITypeCast, IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {
        /// <summary>
        /// This is the only link to real data: no member keeps a copy of any deck value, so every
        /// read and write goes to this object. In this class it is assigned only in the
        /// constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mIIsmParametricSteelDeck;
        /// <summary>
        /// These six helpers are built once per wrapper, each over the same underlying deck
        /// reference, and are never replaced afterwards.
        /// </summary>
        private CIIsmParametricSteelDeck_CoverageWidth mCoverageWidth;
        private CIIsmParametricSteelDeck_OverlapWidth mOverlapWidth;
        private CIIsmParametricSteelDeck_SheetWidth mSheetWidth;
        private CIIsmParametricSteelDeck_DeckKind mDeckKind;
        private CIIsmParametricSteelDeck_Thickness mThickness;
        private CIIsmParametricSteelDeck_Depth mDepth;

        /// <summary>
        /// The same argument is passed to all six helper constructors, so the helpers and the
        /// forwarding members act on one underlying object.
        /// </summary>
        public CIIsmParametricSteelDeck(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck IIsmParametricSteelDeck) {
            mIIsmParametricSteelDeck = IIsmParametricSteelDeck;
            mCoverageWidth = new CIIsmParametricSteelDeck_CoverageWidth(IIsmParametricSteelDeck);
            mOverlapWidth = new CIIsmParametricSteelDeck_OverlapWidth(IIsmParametricSteelDeck);
            mSheetWidth = new CIIsmParametricSteelDeck_SheetWidth(IIsmParametricSteelDeck);
            mDeckKind = new CIIsmParametricSteelDeck_DeckKind(IIsmParametricSteelDeck);
            mThickness = new CIIsmParametricSteelDeck_Thickness(IIsmParametricSteelDeck);
            mDepth = new CIIsmParametricSteelDeck_Depth(IIsmParametricSteelDeck);
        }

        /// <summary>
        /// Each call returns the helper created in the constructor, so repeated reads give the same
        /// instance rather than a new wrapper.
        /// </summary>
        public WellaNor.INullableDouble CoverageWidth {
            get {
                return mCoverageWidth;
            }
        }

        /// <summary>
        /// The underlying Profile is read twice, once for the null test and once to wrap it. A
        /// non-null result gets a new CIIsmCurve2D on every access, so two reads never give the
        /// same reference.
        /// </summary>
        IIsmCurve2D IIsmSteelDeck.Profile {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmParametricSteelDeck).Profile == null) {
                    return null;
                }
                return new CIIsmCurve2D(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmParametricSteelDeck).Profile);
            }
        }

        public WellaNor.INullableDouble OverlapWidth {
            get {
                return mOverlapWidth;
            }
        }

        public WellaNor.INullableDouble SheetWidth {
            get {
                return mSheetWidth;
            }
        }

        /// <summary>
        /// The deck kind is exposed through the helper's nullable kind interface rather than as a
        /// bare enum value, and the same helper instance is returned each time.
        /// </summary>
        public INullableIsmSteelDeckKind DeckKind {
            get {
                return mDeckKind;
            }
        }

        public WellaNor.INullableDouble Thickness {
            get {
                return mThickness;
            }
        }

        public WellaNor.INullableDouble Depth {
            get {
                return mDepth;
            }
        }

        /// <summary>
        /// A null list from the API comes back as null rather than as an empty list; otherwise a
        /// new CIList_IIsmCompositeDeck_ wraps the API list on each access.
        /// </summary>
        IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmParametricSteelDeck).UsedByCompositeDecks != null) {
                    return new CIList_IIsmCompositeDeck_(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmParametricSteelDeck).UsedByCompositeDecks);
                }
                return null;
            }
        }

        /// <summary>
        /// The cast picks the API interface that declares UsedBySurfaceMembers. The cast always
        /// succeeds, because the field's type converts implicitly to that interface, as the
        /// GetInterface overloads below show.
        /// </summary>
        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmParametricSteelDeck).UsedBySurfaceMembers != null) {
                    return new CIList_IIsmSurfaceMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmParametricSteelDeck).UsedBySurfaceMembers);
                }
                return null;
            }
        }

        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmParametricSteelDeck).UsedBySurfaceMemberModifiers != null) {
                    return new CIList_IIsmSurfaceMemberModifier_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmParametricSteelDeck).UsedBySurfaceMemberModifiers);
                }
                return null;
            }
        }

        /// <summary>
        /// This and the following boolean and string properties forward on every read with no
        /// caching, so they always reflect the wrapped object's current state.
        /// </summary>
        public bool IncludesThickness {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmParametricSteelDeck).IncludesThickness;
            }
        }

        public bool IsCurveMemberMaterial {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmParametricSteelDeck).IsCurveMemberMaterial;
            }
        }

        public bool IsSurfaceMemberMaterial {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmParametricSteelDeck).IsSurfaceMemberMaterial;
            }
        }

        public bool IsFeatureMaterial {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmParametricSteelDeck).IsFeatureMaterial;
            }
        }

        public string Id {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Id;
            }
        }

        public string ShortId {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).ShortId;
            }
        }

        public bool IsValid {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).IsValid;
            }
        }

        /// <summary>
        /// A null model maps to null. Otherwise a fresh CIIsmModel is made per access, so comparing
        /// two results by reference yields false even for the same model.
        /// </summary>
        IIsmModel IIsmObject.Model {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Model == null) {
                    return null;
                }
                return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Model);
            }
        }

        /// <summary>
        /// The object type is returned exactly as the API reports it, with no translation.
        /// </summary>
        IsmObjectType IIsmObject.IsmType {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).IsmType;
            }
        }

        /// <summary>
        /// The setter writes straight through to the wrapped object, so a later read of Name on any
        /// wrapper of the same object sees the new value.
        /// </summary>
        public string Name {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Name;
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Name = value;
            }
        }

        public bool IsSubObject {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).IsSubObject;
            }
        }

        /// <summary>
        /// The shadow object is always wrapped as a plain CIIsmObject, whatever kind of object it
        /// is, and null maps to null.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).ShadowObject == null) {
                    return null;
                }
                return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).ShadowObject);
            }
        }

        /// <summary>
        /// As with the other list properties, null is passed through and a non-null list is wrapped
        /// anew on every read.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).AssignedToSubStructures != null) {
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).AssignedToSubStructures);
                }
                return null;
            }
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        /// <summary>
        /// All four out parameters and the boolean result come directly from the wrapped object;
        /// this method neither checks nor changes them.
        /// </summary>
        bool IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth) {
            return mIIsmParametricSteelDeck.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
        }

        /// <summary>
        /// This forwards like GetStandardDeckDimensions, filling depth and waveLength from the
        /// wrapped object and returning its result unchanged.
        /// </summary>
        bool IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength) {
            return mIIsmParametricSteelDeck.GetSineWaveDeckDimensions(out depth, out waveLength);
        }

        /// <summary>
        /// Reached only through an IIsmMaterial reference, because it is implemented explicitly.
        /// </summary>
        bool IIsmMaterial.CopyShadowIdByName() {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmParametricSteelDeck).CopyShadowIdByName();
        }

        void IIsmObject.RemoveFromModel() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties() {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).SupportsCommand(command);
        }

        /// <summary>
        /// parameters must not be null, since GetInterface is called on it to get the raw array
        /// passed to the API. The result object is returned as the API gives it, without wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// otherObject is unwrapped through its own GetInterface, so it must be non-null; the
        /// comparison itself happens entirely in the API.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks is unwrapped and then cast explicitly to IEnumerable&lt;string&gt;. If its
        /// GetInterface returns something that does not implement that interface, the cast throws
        /// InvalidCastException. The error list is wrapped in a new CIList_IIsmStandardsError_.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) {
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).StandardsCheck((System.Collections.Generic.IEnumerable<System.String>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// subStructure is unwrapped to its API object before forwarding, so a null argument throws
        /// before the API is reached.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSteelDeck).RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property values pass through as plain objects in both directions, with no conversion in
        /// this class.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).ClearProperty(propertyName);
        }

        /// <summary>
        /// The result is stored once, so the API is queried a single time. Null maps to null, and
        /// any other result is wrapped in a new CIIsmPropertyInfo.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).GetPropertyInfo(propertyName);
            if (propertyInfo == null) {
                return null;
            }
            return new CIIsmPropertyInfo(propertyInfo);
        }

        /// <summary>
        /// Each call wraps the API's returned list in a new WellaNor.CIList_string_;
        /// DefinedProperties and DefinedCustomProperties below do the same.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).SupportedProperties());
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).ClearAllCustomProperties();
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).DefinedCustomProperties());
        }

        /// <summary>
        /// The keep list is unwrapped through GetInterface before forwarding, so it must be
        /// non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSteelDeck).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck IIsmSteelDeck.GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            return mIIsmParametricSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            return mIIsmParametricSteelDeck;
        }
    }
}
