/*
 * Wraps a custom steel deck object from the Bentley ISM 5.0 API behind this namespace's own
 * interfaces, and forwards every member to that one wrapped reference. Reads that return other API
 * objects are wrapped again in new adapter instances, and a null result comes back as null.
 * Arguments that are adapters are unwrapped with GetInterface before they are forwarded. The six
 * nullable numeric and kind properties are served by adapter objects built once in the constructor
 * from the same wrapped reference. The class holds no other state.
 */
namespace ZensaTia
{
    using WellaNor;
    /// <summary>
    /// Keeps the class out of COM type information, as do the GetInterface and GetOriginalObject
    /// members that hand out the raw API object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)] 
    public class CIIsmCustomSteelDeck : ITypeCast, IIsmCustomSteelDeck
    {
        /// <summary>
        /// The one wrapped API object; every member reads or writes through it, and it is assigned
        /// only in the constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mIIsmCustomSteelDeck;

        /// <summary>
        /// The argument is stored without a null test and passed as it is to each of the six
        /// adapter constructors.
        /// </summary>
        public CIIsmCustomSteelDeck(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck IIsmCustomSteelDeck)
        {
            this.mIIsmCustomSteelDeck = IIsmCustomSteelDeck;
            // Each adapter is created once here and kept, so OverlapWidth and its siblings return
            // the same instance on every read, unlike Profile, which builds a new wrapper per
            // read.
            this.mOverlapWidth = new CIIsmCustomSteelDeck_OverlapWidth(IIsmCustomSteelDeck);
            this.mThickness = new CIIsmCustomSteelDeck_Thickness(IIsmCustomSteelDeck);
            this.mCoverageWidth = new CIIsmCustomSteelDeck_CoverageWidth(IIsmCustomSteelDeck);
            this.mSheetWidth = new CIIsmCustomSteelDeck_SheetWidth(IIsmCustomSteelDeck);
            this.mDeckKind = new CIIsmCustomSteelDeck_DeckKind(IIsmCustomSteelDeck);
            this.mDepth = new CIIsmCustomSteelDeck_Depth(IIsmCustomSteelDeck);
        }

        #region IIsmCustomSteelDeck Members


        /// <summary>
        /// Profile is implemented explicitly for both IIsmCustomSteelDeck and IIsmSteelDeck, so it
        /// can be reached only through one of those interface types, and only this version has a
        /// setter.
        /// </summary>
        IIsmCurve2D IIsmCustomSteelDeck.Profile
        {
            get 
            {
                // The null test and the wrapped value come from two separate reads of the wrapped
                // Profile, and each non-null read yields a fresh CIIsmCurve2D, so two reads never
                // return the same reference.
                return mIIsmCustomSteelDeck.Profile == null ? null : new CIIsmCurve2D(mIIsmCustomSteelDeck.Profile);
            }
            set
            {
                // The value is unwrapped by calling GetInterface on it with no null test, so it
                // must not be null.
                mIIsmCustomSteelDeck.Profile = value.GetInterface();
            }
        }

        private CIIsmCustomSteelDeck_OverlapWidth mOverlapWidth;
        public WellaNor.INullableDouble OverlapWidth
        {
            get { return this.mOverlapWidth; }
        }

        private CIIsmCustomSteelDeck_Thickness mThickness;
        public WellaNor.INullableDouble Thickness
        {
            get { return this.mThickness; }
        }

        private CIIsmCustomSteelDeck_CoverageWidth mCoverageWidth;
        public WellaNor.INullableDouble CoverageWidth
        {
            get { return this.mCoverageWidth; }
        }


        #endregion

        #region IIsmSteelDeck Members

        /// <summary>
        /// Read-only view for the base interface; setting the profile needs the IIsmCustomSteelDeck
        /// view.
        /// </summary>
        IIsmCurve2D IIsmSteelDeck.Profile
        {
            get 
            {
                // The value passed to CIIsmCurve2D is read through the IIsmSteelDeck view of the
                // same wrapped object that the null test reads.
                return mIIsmCustomSteelDeck.Profile == null ? null : new CIIsmCurve2D(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmCustomSteelDeck).Profile);
            }
        }

        private CIIsmCustomSteelDeck_SheetWidth mSheetWidth;
        public WellaNor.INullableDouble SheetWidth
        {
            get { return this.mSheetWidth; }
        }

        private CIIsmCustomSteelDeck_DeckKind mDeckKind;
        public INullableIsmSteelDeckKind DeckKind
        {
            get { return this.mDeckKind; }
        }

        private CIIsmCustomSteelDeck_Depth mDepth;
        public WellaNor.INullableDouble Depth
        {
            get { return this.mDepth; }
        }

        /// <summary>
        /// Explicit member: callers holding a CIIsmCustomSteelDeck must cast to IIsmSteelDeck to
        /// reach it.
        /// </summary>
        IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks
        {
            // A null list from the API becomes null; otherwise a new list wrapper is created on
            // every read.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmCustomSteelDeck).UsedByCompositeDecks == null ? null : new CIList_IIsmCompositeDeck_(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mIIsmCustomSteelDeck).UsedByCompositeDecks); }
        }

        #endregion

        #region IIsmSurfaceMemberMaterial Members

        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCustomSteelDeck).UsedBySurfaceMembers == null ? null : new CIList_IIsmSurfaceMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCustomSteelDeck).UsedBySurfaceMembers); }
        }

        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCustomSteelDeck).UsedBySurfaceMemberModifiers == null ? null : new CIList_IIsmSurfaceMemberModifier_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCustomSteelDeck).UsedBySurfaceMemberModifiers); }
        }

        /// <summary>
        /// Value-type results like this one are returned straight from the wrapped object with no
        /// conversion or wrapping.
        /// </summary>
        public bool IncludesThickness
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCustomSteelDeck).IncludesThickness; }
        }

        #endregion

        #region IIsmMaterial Members

        public bool IsCurveMemberMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCustomSteelDeck).IsCurveMemberMaterial; }
        }

        public bool IsSurfaceMemberMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCustomSteelDeck).IsSurfaceMemberMaterial; }
        }

        public bool IsFeatureMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCustomSteelDeck).IsFeatureMaterial; }
        }

        bool IIsmMaterial.CopyShadowIdByName()
        {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCustomSteelDeck).CopyShadowIdByName();
        }

        #endregion

        #region IIsmObject Members

        public string Id
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Id; }
        }

        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).ShortId; }
        }

        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).IsValid; }
        }

        /// <summary>
        /// Model and ShadowObject follow the same pattern as Profile: null stays null, and anything
        /// else gets a new wrapper on each read.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Model); }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).IsmType; }
        }

        /// <summary>
        /// One of the few members with a setter; the value, null included, goes straight to the
        /// wrapped object.
        /// </summary>
        public string Name
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Name;
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Name = value;
            }
        }

        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).IsSubObject; }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get 
            {
                // The shadow is wrapped in the general CIIsmObject type rather than a
                // deck-specific wrapper.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).ShadowObject == null? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get 
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).AssignedToSubStructures == null? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).AssignedToSubStructures); 
            }
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        public Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        /// <summary>
        /// This wrapper keeps its reference after the object is removed, so later calls still reach
        /// the removed API object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).SupportsCommand(command);
        }

        /// <summary>
        /// parameters is unwrapped with GetInterface without a null test, so it must not be null.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // Any IIsmObject wrapper is accepted, because the comparison runs on the raw API
            // objects taken from both sides, not on the wrappers; DifferencesFrom below works the
            // same way.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).DifferencesFrom(otherObject.GetInterface());
        }

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
                // Unlike the list properties, the result is wrapped without a null test;
                // skipChecks is unwrapped and must not be null.
                return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).StandardsCheck(skipChecks.GetInterface()));
        }

        /// <summary>
        /// subStructure is unwrapped before forwarding, so a null argument throws in this method,
        /// as in RemoveFromSubStructure.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomSteelDeck).RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members

        /// <summary>
        /// The property-holder methods pass names and object values through untouched; only results
        /// that are API objects or lists get wrapped.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The result is held in a local so the API is called once, and a null result is then
            // returned as null.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).GetPropertyInfo(propertyName);
            return result == null? null : new CIIsmPropertyInfo(result);
        }

        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // A new list wrapper is built on each call with no null test, and the same holds for
            // DefinedProperties and DefinedCustomProperties.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).SupportedProperties());
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).ClearAllCustomProperties();
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).DefinedCustomProperties());
        }

        /// <summary>
        /// propertiesToKeep is unwrapped to the API list, so it must be non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomSteelDeck).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck IIsmSteelDeck.GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmCustomSteelDeck;
        }

        #endregion

        #region ITypeCast Members

        [System.Runtime.InteropServices.ComVisible(false)] 
        public object GetOriginalObject()
        {
            return this.mIIsmCustomSteelDeck;
        }

        #endregion
    }
}
