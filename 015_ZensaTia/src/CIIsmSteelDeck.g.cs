namespace ZensaTia {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmSteelDeck :
		ITypeCast, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck mIIsmSteelDeck;

		private CIIsmSteelDeck_CoverageWidth mCoverageWidth;

		private CIIsmSteelDeck_OverlapWidth mOverlapWidth;

		private CIIsmSteelDeck_SheetWidth mSheetWidth;

		private CIIsmSteelDeck_DeckKind mDeckKind;

		private CIIsmSteelDeck_Thickness mThickness;

		private CIIsmSteelDeck_Depth mDepth;

		public CIIsmSteelDeck(Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck IIsmSteelDeck) {
			mIIsmSteelDeck = IIsmSteelDeck;
			mCoverageWidth = new CIIsmSteelDeck_CoverageWidth(IIsmSteelDeck);
			mOverlapWidth = new CIIsmSteelDeck_OverlapWidth(IIsmSteelDeck);
			mSheetWidth = new CIIsmSteelDeck_SheetWidth(IIsmSteelDeck);
			mDeckKind = new CIIsmSteelDeck_DeckKind(IIsmSteelDeck);
			mThickness = new CIIsmSteelDeck_Thickness(IIsmSteelDeck);
			mDepth = new CIIsmSteelDeck_Depth(IIsmSteelDeck);
		}
		public WellaNor.INullableDouble CoverageWidth { get { return mCoverageWidth; } }
		IIsmCurve2D IIsmSteelDeck.Profile { get { return mIIsmSteelDeck.Profile == null ? null : new CIIsmCurve2D(mIIsmSteelDeck.Profile); } }
		public WellaNor.INullableDouble OverlapWidth { get { return mOverlapWidth; } }
		public WellaNor.INullableDouble SheetWidth { get { return mSheetWidth; } }
		public INullableIsmSteelDeckKind DeckKind { get { return mDeckKind; } }
		public WellaNor.INullableDouble Thickness { get { return mThickness; } }
		public WellaNor.INullableDouble Depth { get { return mDepth; } }
		IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks { get { return mIIsmSteelDeck.UsedByCompositeDecks != null ? new CIList_IIsmCompositeDeck_(mIIsmSteelDeck.UsedByCompositeDecks) : null; } }
		IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers { get { return mIIsmSteelDeck.UsedBySurfaceMembers != null ? new CIList_IIsmSurfaceMember_(mIIsmSteelDeck.UsedBySurfaceMembers) : null; } }
		IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers { get { return mIIsmSteelDeck.UsedBySurfaceMemberModifiers != null ? new CIList_IIsmSurfaceMemberModifier_(mIIsmSteelDeck.UsedBySurfaceMemberModifiers) : null; } }
		public bool IncludesThickness { get { return mIIsmSteelDeck.IncludesThickness; } }
		public bool IsCurveMemberMaterial { get { return mIIsmSteelDeck.IsCurveMemberMaterial; } }
		public bool IsSurfaceMemberMaterial { get { return mIIsmSteelDeck.IsSurfaceMemberMaterial; } }
		public bool IsFeatureMaterial { get { return mIIsmSteelDeck.IsFeatureMaterial; } }
		public string Id { get { return mIIsmSteelDeck.Id; } }
		public string ShortId { get { return mIIsmSteelDeck.ShortId; } }
		public bool IsValid { get { return mIIsmSteelDeck.IsValid; } }
		IIsmModel IIsmObject.Model { get { return mIIsmSteelDeck.Model == null ? null : new CIIsmModel(mIIsmSteelDeck.Model); } }
		IsmObjectType IIsmObject.IsmType { get { return mIIsmSteelDeck.IsmType; } }
		public string Name { get { return mIIsmSteelDeck.Name; } set { mIIsmSteelDeck.Name = value; } }
		public bool IsSubObject { get { return mIIsmSteelDeck.IsSubObject; } }
		IIsmObject IIsmObject.ShadowObject { get { return mIIsmSteelDeck.ShadowObject == null ? null : new CIIsmObject(mIIsmSteelDeck.ShadowObject); } }
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return mIIsmSteelDeck.AssignedToSubStructures != null ? new CIList_IIsmSubStructure_(mIIsmSteelDeck.AssignedToSubStructures) : null; } }
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck GetInterface() { return mIIsmSteelDeck; }
		bool IIsmMaterial.CopyShadowIdByName() { return mIIsmSteelDeck.CopyShadowIdByName(); }
		void IIsmObject.RemoveFromModel() { mIIsmSteelDeck.RemoveFromModel(); }
		string IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmSteelDeck.ErrorReportingTag(longTag); }
		bool IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmSteelDeck.CopyShadowProperty(propertyName); }
		bool IIsmObject.CopyAllShadowProperties() { return mIIsmSteelDeck.CopyAllShadowProperties(); }
		bool IIsmObject.SupportsCommand(string command) { return mIIsmSteelDeck.SupportsCommand(command); }
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters) { return mIIsmSteelDeck.Command(command, parameters.GetInterface()); }
		bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return mIIsmSteelDeck.EquivalentTo(otherObject.GetInterface()); }
		string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return mIIsmSteelDeck.DifferencesFrom(otherObject.GetInterface()); }
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(mIIsmSteelDeck.StandardsCheck(skipChecks.GetInterface())); }
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { mIIsmSteelDeck.AssignToSubStructure(subStructure.GetInterface()); }
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { mIIsmSteelDeck.RemoveFromSubStructure(subStructure.GetInterface()); }
		object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmSteelDeck.GetProperty(propertyName); }
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmSteelDeck.GetPropertyOrDefault(propertyName, defaultValue); }
		void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmSteelDeck.SetProperty(propertyName, value); }
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmSteelDeck.IsPropertySupported(propertyName); }
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmSteelDeck.IsPropertyDefined(propertyName); }
		void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmSteelDeck.ClearProperty(propertyName); }
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmSteelDeck.GetPropertyInfo(propertyName); return result == null ? null : new CIIsmPropertyInfo(result); }
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() { return new WellaNor.CIList_string_(mIIsmSteelDeck.SupportedProperties()); }
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() { return new WellaNor.CIList_string_(mIIsmSteelDeck.DefinedProperties()); }
		string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmSteelDeck.GetUserValueString(propertyName); }
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmSteelDeck.SetUserValueString(propertyName, userValue); }
		string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmSteelDeck.GetCustomProperty(propertyName); }
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmSteelDeck.SetCustomProperty(propertyName, value); }
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmSteelDeck.ClearCustomProperty(propertyName); }
		void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmSteelDeck.ClearAllCustomProperties(); }
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new WellaNor.CIList_string_(mIIsmSteelDeck.DefinedCustomProperties()); }
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) { mIIsmSteelDeck.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface() { return mIIsmSteelDeck; }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface() { return mIIsmSteelDeck; }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmSteelDeck; }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmSteelDeck; }

		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject() { return mIIsmSteelDeck; }
	}
}
