/*
 * Wraps an ISM API table steel deck object so it can be used through this namespace's own
 * interfaces. The wrapped object is stored once and every call goes to it. Plain values such as
 * strings, bools and doubles are passed through as they are. Object and list results are wrapped
 * in this namespace's C-prefixed classes, and a null from the API is passed back as null where the
 * code checks for it. Wrapper arguments are unwrapped with GetInterface before being handed to the
 * API. Six nullable-value properties are served by helper objects built in the constructor around
 * the same API object.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// Many interface members are implemented explicitly, so those members can only be reached
    /// through a reference typed as that interface, not through a CIIsmTableSteelDeck variable.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmTableSteelDeck : ITypeCast, IIsmTableSteelDeck, IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The wrapped API object that every member reads from or calls. It is assigned only in the
        /// constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mIIsmTableSteelDeck;
        /// <summary>
        /// Each of these six helpers is built in the constructor around the same API object. The
        /// matching property hands back the stored helper instance, so repeated reads return the
        /// same object rather than a new one.
        /// </summary>
        private CIIsmTableSteelDeck_CoverageWidth mCoverageWidth;
        private CIIsmTableSteelDeck_OverlapWidth mOverlapWidth;
        private CIIsmTableSteelDeck_SheetWidth mSheetWidth;
        private CIIsmTableSteelDeck_DeckKind mDeckKind;
        private CIIsmTableSteelDeck_Thickness mThickness;
        private CIIsmTableSteelDeck_Depth mDepth;
        /// <summary>
        /// The API object is stored first and then passed to each helper. All seven fields
        /// therefore refer to one underlying deck.
        /// </summary>
        public CIIsmTableSteelDeck(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck IIsmTableSteelDeck)
        { 
            mIIsmTableSteelDeck = IIsmTableSteelDeck; 
            mCoverageWidth = new CIIsmTableSteelDeck_CoverageWidth(IIsmTableSteelDeck);
            mOverlapWidth = new CIIsmTableSteelDeck_OverlapWidth(IIsmTableSteelDeck);
            mSheetWidth = new CIIsmTableSteelDeck_SheetWidth(IIsmTableSteelDeck);
            mDeckKind = new CIIsmTableSteelDeck_DeckKind(IIsmTableSteelDeck);
            mThickness = new CIIsmTableSteelDeck_Thickness(IIsmTableSteelDeck);
            mDepth = new CIIsmTableSteelDeck_Depth(IIsmTableSteelDeck);
        }
        /// <summary>
        /// Plain getters like this one read the API object on every access. Nothing is cached here,
        /// so a value changed in the model shows up on the next read.
        /// </summary>
        public bool IsProxyDeck
        {
            get { return mIIsmTableSteelDeck.IsProxyDeck; }
        }
        public string Organization
        {
            get { return mIIsmTableSteelDeck.Organization; }
        }
        public string Revision
        {
            get { return mIIsmTableSteelDeck.Revision; }
        }
        public string ProfileName
        {
            get { return mIIsmTableSteelDeck.ProfileName; }
        }
        /// <summary>
        /// Returns the helper object rather than a double. Callers go through the INullableDouble
        /// interface to find out whether a value is present and to read it.
        /// </summary>
        public WellaNor.INullableDouble CoverageWidth
        {
            get { return mCoverageWidth; }
        }
        /// <summary>
        /// The API Profile is read twice, once for the null test and once to wrap it. A new
        /// CIIsmCurve2D is created on each access, so two reads give two distinct wrapper
        /// instances.
        /// </summary>
        IIsmCurve2D IIsmSteelDeck.Profile
        {
            get { if (mIIsmTableSteelDeck.Profile==null) return null; return new CIIsmCurve2D(mIIsmTableSteelDeck.Profile); }
        }
        public WellaNor.INullableDouble OverlapWidth
        {
            get { return mOverlapWidth; }
        }
        public WellaNor.INullableDouble SheetWidth
        {
            get { return mSheetWidth; }
        }
        /// <summary>
        /// Like the double-valued helpers, the deck kind comes back as a cached nullable wrapper
        /// rather than a bare enum value.
        /// </summary>
        public INullableIsmSteelDeckKind DeckKind
        {
            get { return mDeckKind; }
        }
        public WellaNor.INullableDouble Thickness
        {
            get { return mThickness; }
        }
        public WellaNor.INullableDouble Depth
        {
            get { return mDepth; }
        }
        /// <summary>
        /// A fresh list wrapper is built on every access around the API list. A null API list gives
        /// null, not an empty list.
        /// </summary>
        IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks
        {
            get { if (mIIsmTableSteelDeck.UsedByCompositeDecks!=null) return new CIList_IIsmCompositeDeck_(mIIsmTableSteelDeck.UsedByCompositeDecks); else return null; }
        }
        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { if (mIIsmTableSteelDeck.UsedBySurfaceMembers!=null) return new CIList_IIsmSurfaceMember_(mIIsmTableSteelDeck.UsedBySurfaceMembers); else return null; }
        }
        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { if (mIIsmTableSteelDeck.UsedBySurfaceMemberModifiers!=null) return new CIList_IIsmSurfaceMemberModifier_(mIIsmTableSteelDeck.UsedBySurfaceMemberModifiers); else return null; }
        }
        public bool IncludesThickness
        {
            get { return mIIsmTableSteelDeck.IncludesThickness; }
        }
        public bool IsCurveMemberMaterial
        {
            get { return mIIsmTableSteelDeck.IsCurveMemberMaterial; }
        }
        public bool IsSurfaceMemberMaterial
        {
            get { return mIIsmTableSteelDeck.IsSurfaceMemberMaterial; }
        }
        public bool IsFeatureMaterial
        {
            get { return mIIsmTableSteelDeck.IsFeatureMaterial; }
        }
        public string Id
        {
            get { return mIIsmTableSteelDeck.Id; }
        }
        public string ShortId
        {
            get { return mIIsmTableSteelDeck.ShortId; }
        }
        public bool IsValid
        {
            get { return mIIsmTableSteelDeck.IsValid; }
        }
        /// <summary>
        /// The owning model is wrapped anew on each read, and null is kept as null.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get { if (mIIsmTableSteelDeck.Model==null) return null; return new CIIsmModel(mIIsmTableSteelDeck.Model); }
        }
        IsmObjectType IIsmObject.IsmType
        {
            get { return mIIsmTableSteelDeck.IsmType; }
        }
        /// <summary>
        /// Name is the only property with a setter in this class. Assignments go straight to the
        /// API object.
        /// </summary>
        public string Name
        {
            get { return mIIsmTableSteelDeck.Name; }
            set { mIIsmTableSteelDeck.Name = value; }
        }
        public bool IsSubObject
        {
            get { return mIIsmTableSteelDeck.IsSubObject; }
        }
        /// <summary>
        /// The shadow object is always wrapped as a generic CIIsmObject, whatever its concrete
        /// type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get { if (mIIsmTableSteelDeck.ShadowObject==null) return null; return new CIIsmObject(mIIsmTableSteelDeck.ShadowObject); }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get { if (mIIsmTableSteelDeck.AssignedToSubStructures!=null) return new CIList_IIsmSubStructure_(mIIsmTableSteelDeck.AssignedToSubStructures); else return null; }
        }
        /// <summary>
        /// Exposes the raw API object typed as a table steel deck. This is the same instance that
        /// the explicit GetInterface overloads further down return under narrower types.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        /// <summary>
        /// The out parameters are filled by the API call and passed back unchanged. The bool result
        /// is also passed through as the API returns it.
        /// </summary>
        bool IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
        {
            return mIIsmTableSteelDeck.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
        }
        bool IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength)
        {
            return mIIsmTableSteelDeck.GetSineWaveDeckDimensions(out depth, out waveLength);
        }
        bool IIsmMaterial.CopyShadowIdByName()
        {
            return mIIsmTableSteelDeck.CopyShadowIdByName();
        }
        /// <summary>
        /// Removal is carried out on the underlying API object. This wrapper and its helpers still
        /// hold the reference afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmTableSteelDeck.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmTableSteelDeck.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmTableSteelDeck.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmTableSteelDeck.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmTableSteelDeck.SupportsCommand(command);
        }
        /// <summary>
        /// parameters must be non-null, because GetInterface is called on it to get the API array
        /// before the command runs. The result is returned unwrapped as a plain object.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmTableSteelDeck.Command(command, parameters.GetInterface());
        }
        /// <summary>
        /// The comparison runs on the two underlying API objects, reached through otherObject's
        /// GetInterface. Wrapper identity plays no part, and otherObject must be non-null.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmTableSteelDeck.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmTableSteelDeck.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt; for the API. The returned
        /// error list is wrapped without a null check, unlike the list properties above.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmTableSteelDeck.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }
        /// <summary>
        /// The substructure argument is unwrapped before the call, so it must be a non-null
        /// wrapper.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmTableSteelDeck.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmTableSteelDeck.RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmTableSteelDeck.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmTableSteelDeck.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmTableSteelDeck.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmTableSteelDeck.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmTableSteelDeck.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmTableSteelDeck.ClearProperty(propertyName);
        }
        /// <summary>
        /// The API is called only once and its result is held in a local. That local is then tested
        /// for null and wrapped.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _tmp0_gen;
            _tmp0_gen = mIIsmTableSteelDeck.GetPropertyInfo(propertyName);
            if (_tmp0_gen==null) return null;
            return new CIIsmPropertyInfo(_tmp0_gen);
        }
        /// <summary>
        /// The API's string list is wrapped directly, with no null check. The same holds for
        /// DefinedProperties and DefinedCustomProperties.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmTableSteelDeck.SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmTableSteelDeck.DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmTableSteelDeck.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmTableSteelDeck.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmTableSteelDeck.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmTableSteelDeck.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmTableSteelDeck.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmTableSteelDeck.ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmTableSteelDeck.DefinedCustomProperties());
        }
        /// <summary>
        /// Custom properties not named in propertiesToKeep are cleared on the underlying object.
        /// The keep list is passed in its unwrapped API form.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmTableSteelDeck.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        /// <summary>
        /// This overload and the others after it return the same stored field under a different API
        /// interface type. That compiles only because the API table steel deck type implements each
        /// of those interfaces.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck IIsmParametricSteelDeck.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck IIsmSteelDeck.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmTableSteelDeck;
        }
        /// <summary>
        /// Returns the same wrapped API object typed as object, for callers that need the
        /// underlying instance without knowing its interface type.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmTableSteelDeck;
        }
    }
}
