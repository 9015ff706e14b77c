namespace ZensaTia {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmSteelJoist :
		ITypeCast, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist mIIsmSteelJoist;

		private CIIsmSteelJoist_Bearing mBearing;

		private CIIsmSteelJoist_JoistKind mJoistKind;

		public CIIsmSteelJoist(Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist IIsmSteelJoist) {
			mIIsmSteelJoist = IIsmSteelJoist;
			mBearing = new CIIsmSteelJoist_Bearing(IIsmSteelJoist);
			mJoistKind = new CIIsmSteelJoist_JoistKind(IIsmSteelJoist);
		}
		public INullableIsmSteelJoistBearing Bearing { get { return mBearing; } }
		public INullableIsmSteelJoistKind JoistKind { get { return mJoistKind; } }
		IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers { get { return mIIsmSteelJoist.UsedByCurveMembers != null ? new CIList_IIsmCurveMember_(mIIsmSteelJoist.UsedByCurveMembers) : null; } }
		public bool IncludesMaterial { get { return mIIsmSteelJoist.IncludesMaterial; } }
		public string Id { get { return mIIsmSteelJoist.Id; } }
		public string ShortId { get { return mIIsmSteelJoist.ShortId; } }
		public bool IsValid { get { return mIIsmSteelJoist.IsValid; } }
		IIsmModel IIsmObject.Model { get { return mIIsmSteelJoist.Model == null ? null : new CIIsmModel(mIIsmSteelJoist.Model); } }
		IsmObjectType IIsmObject.IsmType { get { return mIIsmSteelJoist.IsmType; } }
		public string Name { get { return mIIsmSteelJoist.Name; } set { mIIsmSteelJoist.Name = value; } }
		public bool IsSubObject { get { return mIIsmSteelJoist.IsSubObject; } }
		IIsmObject IIsmObject.ShadowObject { get { return mIIsmSteelJoist.ShadowObject == null ? null : new CIIsmObject(mIIsmSteelJoist.ShadowObject); } }
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return mIIsmSteelJoist.AssignedToSubStructures != null ? new CIList_IIsmSubStructure_(mIIsmSteelJoist.AssignedToSubStructures) : null; } }
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist GetInterface() { return mIIsmSteelJoist; }
		bool IIsmSteelJoist.GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web) { Bentley.Structural.Ism.Api_5_0.IIsmCurve2D __pout0; Bentley.Structural.Ism.Api_5_0.IIsmCurve2D __pout1; System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> __pout2; bool __ret = mIIsmSteelJoist.GetProfile(spanLength, out __pout0, out __pout1, out __pout2); topChord = new CIIsmCurve2D(__pout0); bottomChord = new CIIsmCurve2D(__pout1); web = new CIList_IIsmLineSegment2D_(__pout2); return __ret; }
		void IIsmObject.RemoveFromModel() { mIIsmSteelJoist.RemoveFromModel(); }
		string IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmSteelJoist.ErrorReportingTag(longTag); }
		bool IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmSteelJoist.CopyShadowProperty(propertyName); }
		bool IIsmObject.CopyAllShadowProperties() { return mIIsmSteelJoist.CopyAllShadowProperties(); }
		bool IIsmObject.SupportsCommand(string command) { return mIIsmSteelJoist.SupportsCommand(command); }
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters) { return mIIsmSteelJoist.Command(command, parameters.GetInterface()); }
		bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return mIIsmSteelJoist.EquivalentTo(otherObject.GetInterface()); }
		string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return mIIsmSteelJoist.DifferencesFrom(otherObject.GetInterface()); }
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(mIIsmSteelJoist.StandardsCheck(skipChecks.GetInterface())); }
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { mIIsmSteelJoist.AssignToSubStructure(subStructure.GetInterface()); }
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { mIIsmSteelJoist.RemoveFromSubStructure(subStructure.GetInterface()); }
		object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmSteelJoist.GetProperty(propertyName); }
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmSteelJoist.GetPropertyOrDefault(propertyName, defaultValue); }
		void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmSteelJoist.SetProperty(propertyName, value); }
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmSteelJoist.IsPropertySupported(propertyName); }
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmSteelJoist.IsPropertyDefined(propertyName); }
		void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmSteelJoist.ClearProperty(propertyName); }
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmSteelJoist.GetPropertyInfo(propertyName); return result == null ? null : new CIIsmPropertyInfo(result); }
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() { return new WellaNor.CIList_string_(mIIsmSteelJoist.SupportedProperties()); }
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() { return new WellaNor.CIList_string_(mIIsmSteelJoist.DefinedProperties()); }
		string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmSteelJoist.GetUserValueString(propertyName); }
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmSteelJoist.SetUserValueString(propertyName, userValue); }
		string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmSteelJoist.GetCustomProperty(propertyName); }
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmSteelJoist.SetCustomProperty(propertyName, value); }
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmSteelJoist.ClearCustomProperty(propertyName); }
		void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmSteelJoist.ClearAllCustomProperties(); }
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new WellaNor.CIList_string_(mIIsmSteelJoist.DefinedCustomProperties()); }
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) { mIIsmSteelJoist.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface() { return mIIsmSteelJoist; }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmSteelJoist; }
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmSteelJoist; }

		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject() { return mIIsmSteelJoist; }
	}
}
