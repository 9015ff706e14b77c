#pragma warning disable 1591

using System;



namespace ZensaTia
{
	/// <summary>
	/// Most inherited members are implemented explicitly, so they can be reached only through a
	/// reference typed as the interface that declares them, such as IIsmParallelRebar, IIsmRebar,
	/// IIsmObject or IIsmPropertyHolder. Those interfaces must come in through the two listed here.
	/// ComVisible(false) keeps the class out of COM type export.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)] public class CIIsmRectangleParallelRebar : ITypeCast, IIsmRectangleParallelRebar 
	{
		/// <summary>
		/// The single API object that every member reads from and writes to. It is set once in the
		/// constructor and never reassigned, and the adapter fields below are built from the same
		/// reference.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mIIsmRectangleParallelRebar;
		/// <summary>
		/// Each field from here down holds one property adapter, created in the constructor around
		/// the wrapped API object. The public getters return these fields as nullable interface
		/// types, so repeated reads of the same property return the same adapter instance.
		/// </summary>
		private CIIsmRectangleParallelRebar_Depth             mDepth;
		private CIIsmRectangleParallelRebar_Width             mWidth;
		private CIIsmRectangleParallelRebar_CornerBarCount    mCornerBarCount;
		private CIIsmRectangleParallelRebar_LeftBarCount      mLeftBarCount;
		private CIIsmRectangleParallelRebar_RightBarCount     mRightBarCount;
		private CIIsmRectangleParallelRebar_TopBarCount       mTopBarCount;
		private CIIsmRectangleParallelRebar_BottomBarCount    mBottomBarCount;
		private CIIsmRectangleParallelRebar_BarCount          mBarCount;
		private CIIsmRectangleParallelRebar_AutoBarCount      mAutoBarCount;
		private CIIsmRectangleParallelRebar_AutoDetailedLength mAutoDetailedLength;
		private CIIsmRectangleParallelRebar_AutoLayoutLength  mAutoLayoutLength;
		private CIIsmRectangleParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
		private CIIsmRectangleParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
		private CIIsmRectangleParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
		private CIIsmRectangleParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
		private CIIsmRectangleParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
		/// <summary>
		/// Use, StartHook and EndHook are surfaced through INullableIsmRebarUse and
		/// INullableIsmRebarHook rather than through the numeric nullable interfaces used by the
		/// fields above.
		/// </summary>
		private CIIsmRectangleParallelRebar_Use       mUse;
		private CIIsmRectangleParallelRebar_StartHook mStartHook;
		private CIIsmRectangleParallelRebar_EndHook   mEndHook;
		
		
		/// <summary>
		/// Builds all nineteen property adapters at once from the argument, so the adapter getters
		/// only return a stored field and never allocate. The argument is stored without a null
		/// test, and every adapter and forwarded member then depends on it.
		/// </summary>
		public CIIsmRectangleParallelRebar ( Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar IIsmRectangleParallelRebar )
		{
			mIIsmRectangleParallelRebar = IIsmRectangleParallelRebar;
			
			// Every adapter receives the same API object reference that was stored just above, so
			// no adapter works on a different object from the rest of this class.
			mDepth                = new CIIsmRectangleParallelRebar_Depth                ( IIsmRectangleParallelRebar );
			mWidth                = new CIIsmRectangleParallelRebar_Width                ( IIsmRectangleParallelRebar );
			mCornerBarCount       = new CIIsmRectangleParallelRebar_CornerBarCount       ( IIsmRectangleParallelRebar );
			mLeftBarCount         = new CIIsmRectangleParallelRebar_LeftBarCount         ( IIsmRectangleParallelRebar );
			mRightBarCount        = new CIIsmRectangleParallelRebar_RightBarCount        ( IIsmRectangleParallelRebar );
			mTopBarCount          = new CIIsmRectangleParallelRebar_TopBarCount          ( IIsmRectangleParallelRebar );
			mBottomBarCount       = new CIIsmRectangleParallelRebar_BottomBarCount       ( IIsmRectangleParallelRebar );
			mBarCount             = new CIIsmRectangleParallelRebar_BarCount             ( IIsmRectangleParallelRebar );
			mAutoBarCount         = new CIIsmRectangleParallelRebar_AutoBarCount         ( IIsmRectangleParallelRebar );
			mAutoDetailedLength   = new CIIsmRectangleParallelRebar_AutoDetailedLength   ( IIsmRectangleParallelRebar );
			mAutoLayoutLength     = new CIIsmRectangleParallelRebar_AutoLayoutLength     ( IIsmRectangleParallelRebar );
			mAutoGroupBarWeight   = new CIIsmRectangleParallelRebar_AutoGroupBarWeight   ( IIsmRectangleParallelRebar );
			mCustomStartHookRadius      = new CIIsmRectangleParallelRebar_CustomStartHookRadius( IIsmRectangleParallelRebar );
			mCustomEndHookRadius      = new CIIsmRectangleParallelRebar_CustomEndHookRadius( IIsmRectangleParallelRebar );
			mCustomStartHookExtension      = new CIIsmRectangleParallelRebar_CustomStartHookExtension( IIsmRectangleParallelRebar );
			mCustomEndHookExtension      = new CIIsmRectangleParallelRebar_CustomEndHookExtension( IIsmRectangleParallelRebar );
			mUse                  = new CIIsmRectangleParallelRebar_Use                  ( IIsmRectangleParallelRebar );
			mStartHook            = new CIIsmRectangleParallelRebar_StartHook            ( IIsmRectangleParallelRebar );
			mEndHook              = new CIIsmRectangleParallelRebar_EndHook              ( IIsmRectangleParallelRebar );
		}

		/// <summary>
		/// These getters hand out the stored adapter itself. A caller reads or changes the value
		/// through the INullableDouble or INullableInt interface, because this class declares no
		/// setter for these properties.
		/// </summary>
		public WellaNor.INullableDouble Depth { get { return mDepth; } }
		public WellaNor.INullableDouble Width { get { return mWidth; } }
		public WellaNor.INullableInt    CornerBarCount { get { return mCornerBarCount; } }
		public WellaNor.INullableInt    LeftBarCount { get { return mLeftBarCount; } }
		public WellaNor.INullableInt    RightBarCount { get { return mRightBarCount; } }
		public WellaNor.INullableInt    TopBarCount { get { return mTopBarCount; } }
		public WellaNor.INullableInt    BottomBarCount { get { return mBottomBarCount; } }

		/// <summary>
		/// Object-valued getters test the API value for null first. Null passes through as null;
		/// otherwise a new local wrapper is built around the value on every read, so two reads give
		/// distinct wrapper objects over the same API value. BarPositions has no setter here.
		/// </summary>
		IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions { get { return mIIsmRectangleParallelRebar.BarPositions == null          ? null : new CIList_IIsmPoint2D_( mIIsmRectangleParallelRebar.BarPositions ); } }
		/// <summary>
		/// The setter unwraps the given curve with GetInterface and assigns the resulting API
		/// curve. The value is dereferenced, so it must not be null; TAxis below follows the same
		/// pattern with a point.
		/// </summary>
		IIsmCurve3D        IIsmParallelRebar.LayoutPath { get { return mIIsmRectangleParallelRebar.LayoutPath == null ? null : new CIIsmCurve3D ( mIIsmRectangleParallelRebar.LayoutPath ); }  set { mIIsmRectangleParallelRebar.LayoutPath = value.GetInterface(); } }
		IIsmPoint3D        IIsmParallelRebar.TAxis { get { return mIIsmRectangleParallelRebar.TAxis == null ? null :        new CIIsmPoint3D  ( mIIsmRectangleParallelRebar.TAxis ); }      set { mIIsmRectangleParallelRebar.TAxis = value.GetInterface(); } }
		public WellaNor.INullableInt    BarCount { get { return mBarCount; } }
		/// <summary>
		/// Hook directions are exchanged as lists of doubles. Reads wrap the API list in a new
		/// CIList_double_, and writes pass on the API list taken from the given wrapper, which
		/// therefore must be non-null.
		/// </summary>
		WellaNor.IList_double_ IIsmParallelRebar.StartHookDirections { get { return mIIsmRectangleParallelRebar.StartHookDirections == null ? null : new WellaNor.CIList_double_(                  mIIsmRectangleParallelRebar.StartHookDirections ); }      set { mIIsmRectangleParallelRebar.StartHookDirections = value.GetInterface(); } }
		WellaNor.IList_double_ IIsmParallelRebar.EndHookDirections { get { return mIIsmRectangleParallelRebar.EndHookDirections == null ? null : new WellaNor.CIList_double_(                  mIIsmRectangleParallelRebar.EndHookDirections ); }      set { mIIsmRectangleParallelRebar.EndHookDirections = value.GetInterface(); } }
		/// <summary>
		/// The four hook-axes properties are read-only. Each returns a new CIIsmRebarHookAxes
		/// around the API axes, or null when the API has none.
		/// </summary>
		IIsmRebarHookAxes  IIsmParallelRebar.StartHookLocalAxes { get { return mIIsmRectangleParallelRebar.StartHookLocalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmRectangleParallelRebar.StartHookLocalAxes ); } }
		IIsmRebarHookAxes  IIsmParallelRebar.EndHookLocalAxes { get { return mIIsmRectangleParallelRebar.EndHookLocalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmRectangleParallelRebar.EndHookLocalAxes ); } }
		IIsmRebarHookAxes  IIsmParallelRebar.StartHookGlobalAxes { get { return mIIsmRectangleParallelRebar.StartHookGlobalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmRectangleParallelRebar.StartHookGlobalAxes ); } }
		IIsmRebarHookAxes  IIsmParallelRebar.EndHookGlobalAxes { get { return mIIsmRectangleParallelRebar.EndHookGlobalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmRectangleParallelRebar.EndHookGlobalAxes ); } }
		/// <summary>
		/// The Auto values come from the stored adapters. The Calculate methods further down are
		/// separate: they call the API each time and wrap the result anew.
		/// </summary>
		public WellaNor.INullableInt    AutoBarCount { get { return mAutoBarCount; } }
		public WellaNor.INullableDouble AutoDetailedLength { get { return mAutoDetailedLength; } }
		public WellaNor.INullableDouble AutoLayoutLength { get { return mAutoLayoutLength; } }
		public WellaNor.INullableDouble AutoGroupBarWeight { get { return mAutoGroupBarWeight; } }
		/// <summary>
		/// CustomBendRadii belongs to IIsmRebar and follows the same pattern as the hook
		/// directions: the list is wrapped on read and unwrapped on write.
		/// </summary>
		WellaNor.IList_double_ IIsmRebar.CustomBendRadii { get { return mIIsmRectangleParallelRebar.CustomBendRadii == null ? null : new WellaNor.CIList_double_( mIIsmRectangleParallelRebar.CustomBendRadii ); } set { mIIsmRectangleParallelRebar.CustomBendRadii = value.GetInterface(); } }
		public WellaNor.INullableDouble CustomStartHookRadius { get { return mCustomStartHookRadius; } }
		public WellaNor.INullableDouble CustomEndHookRadius { get { return mCustomEndHookRadius; } }
		public WellaNor.INullableDouble CustomStartHookExtension { get { return mCustomStartHookExtension; } }
		public WellaNor.INullableDouble CustomEndHookExtension { get { return mCustomEndHookExtension; } }
		/// <summary>
		/// Material and Cage are the settable object references of IIsmRebar. Both are wrapped on
		/// read and unwrapped through GetInterface on write.
		/// </summary>
		IIsmRebarMaterial                                                IIsmRebar.Material               { get { return mIIsmRectangleParallelRebar.Material == null                    ? null : new CIIsmRebarMaterial ( mIIsmRectangleParallelRebar.Material ); }                    set { mIIsmRectangleParallelRebar.Material               = value.GetInterface(); } }
		public INullableIsmRebarUse                                      Use               { get { return mUse; } }
		IIsmRebarCage                                                    IIsmRebar.Cage                   { get { return mIIsmRectangleParallelRebar.Cage == null                       ? null : new CIIsmRebarCage ( mIIsmRectangleParallelRebar.Cage ); }                       set { mIIsmRectangleParallelRebar.Cage                   = value.GetInterface(); } }
		/// <summary>
		/// Members is read-only here; membership changes go through AddMember and RemoveMember
		/// further down.
		/// </summary>
		IList_IIsmSpanningMember_                                        IIsmRebar.Members                { get { return mIIsmRectangleParallelRebar.Members == null                     ? null : new CIList_IIsmSpanningMember_                  ( mIIsmRectangleParallelRebar.Members ); } }
		public INullableIsmRebarHook StartHook { get { return mStartHook; } }
		public INullableIsmRebarHook EndHook { get { return mEndHook; } }

		/// <summary>
		/// Plain strings and booleans pass straight through, with no wrapping and no null test.
		/// </summary>
		public System.String                                      Id                       { get { return mIIsmRectangleParallelRebar.Id; } }
		public System.String                                      ShortId                  { get { return mIIsmRectangleParallelRebar.ShortId; } }
		public System.Boolean                                     IsValid                  { get { return mIIsmRectangleParallelRebar.IsValid; } }
		/// <summary>
		/// Model, and ShadowObject further down, return a new wrapper on each read, or null when
		/// the API value is null.
		/// </summary>
		IIsmModel                                                 IIsmObject.Model         { get { return mIIsmRectangleParallelRebar.Model == null                ? null : new CIIsmModel                 ( mIIsmRectangleParallelRebar.Model ); } }
		/// <summary>
		/// The API type value is converted by an explicit enum cast, which maps by numeric value.
		/// Each IsmObjectType member must therefore carry the same number as the API member it
		/// stands for: an API value numbered 5, for example, becomes whichever IsmObjectType member
		/// is numbered 5.
		/// </summary>
		IsmObjectType                                             IIsmObject.IsmType       { get { return (IsmObjectType) mIIsmRectangleParallelRebar.IsmType; } }
		/// <summary>
		/// Name is the only one of these identity members with a setter. The assigned string goes
		/// to the API object unchanged.
		/// </summary>
		public System.String                                      Name                     { get { return mIIsmRectangleParallelRebar.Name; }                     set { mIIsmRectangleParallelRebar.Name = value; } }
		public System.Boolean                                     IsSubObject              { get { return mIIsmRectangleParallelRebar.IsSubObject; } }
		IIsmObject                                                IIsmObject.ShadowObject { get { return mIIsmRectangleParallelRebar.ShadowObject == null ? null : new CIIsmObject              ( mIIsmRectangleParallelRebar.ShadowObject ); } }
		/// <summary>
		/// AssignedToSubStructures is read-only. Sub-structure membership is changed with
		/// AssignToSubStructure and RemoveFromSubStructure further down.
		/// </summary>
		IList_IIsmSubStructure_                                   IIsmObject.AssignedToSubStructures  { get { return mIIsmRectangleParallelRebar.AssignedToSubStructures == null      ? null : new CIList_IIsmSubStructure_           ( mIIsmRectangleParallelRebar.AssignedToSubStructures ); } }

		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		public     Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar               GetInterface() { return mIIsmRectangleParallelRebar; }

		/// <summary>
		/// The action methods forward their arguments and results unchanged. Any boolean result is
		/// whatever the API reports for that operation.
		/// </summary>
		void                                                      IIsmParallelRebar.PutInStandardForm() { mIIsmRectangleParallelRebar.PutInStandardForm(); }
		/// <summary>
		/// FlipLayoutPath and FlipTAxis return the API's boolean result directly; this class keeps
		/// no state of its own that would need updating after a flip.
		/// </summary>
		System.Boolean                                            IIsmParallelRebar.FlipLayoutPath() { return mIIsmRectangleParallelRebar.FlipLayoutPath(); }
		System.Boolean                                            IIsmParallelRebar.FlipTAxis() { return mIIsmRectangleParallelRebar.FlipTAxis(); }
		/// <summary>
		/// The four inward and outward hook-direction calls take no arguments and work entirely on
		/// the API side; they do not touch the local adapters.
		/// </summary>
		void                                                      IIsmParallelRebar.SetStartHookDirectionsInward() { mIIsmRectangleParallelRebar.SetStartHookDirectionsInward(); }
		void                                                      IIsmParallelRebar.SetStartHookDirectionsOutward() { mIIsmRectangleParallelRebar.SetStartHookDirectionsOutward(); }
		void                                                      IIsmParallelRebar.SetEndHookDirectionsInward() { mIIsmRectangleParallelRebar.SetEndHookDirectionsInward(); }
		void                                                      IIsmParallelRebar.SetEndHookDirectionsOutward() { mIIsmRectangleParallelRebar.SetEndHookDirectionsOutward(); }
		/// <summary>
		/// The direction value is passed on as given, with no range check in this class.
		/// </summary>
		void                                                      IIsmParallelRebar.SetUniformStartHookDirection ( System.Double    direction ) { mIIsmRectangleParallelRebar.SetUniformStartHookDirection ( direction ); }
		void                                                      IIsmParallelRebar.SetUniformEndHookDirection ( System.Double    direction ) { mIIsmRectangleParallelRebar.SetUniformEndHookDirection ( direction ); }
		/// <summary>
		/// The API returns a nullable integer, which is turned into this library's nullable type:
		/// no value gives null, and a value such as 12 gives a new CINullableInt holding 12. The
		/// count is requested from the API on each call instead of being read through the
		/// AutoBarCount adapter.
		/// </summary>
		WellaNor.INullableInt IIsmParallelRebar.CalculateBarCount() { System.Nullable<System.Int32 > result = mIIsmRectangleParallelRebar.CalculateBarCount(); return ( result == null ? null : new WellaNor.CINullableInt ( result ) ); }
		/// <summary>
		/// This method and the next two use the same null-or-wrap pattern with CINullableDouble.
		/// For example, a detailed length of 3.5 comes back as a new CINullableDouble holding 3.5.
		/// </summary>
		WellaNor.INullableDouble IIsmParallelRebar.CalculateDetailedLength() { System.Nullable<System.Double> result = mIIsmRectangleParallelRebar.CalculateDetailedLength(); return ( result == null ? null : new WellaNor.CINullableDouble ( result ) ); }
		WellaNor.INullableDouble IIsmParallelRebar.CalculateLayoutLength() { System.Nullable<System.Double> result = mIIsmRectangleParallelRebar.CalculateLayoutLength(); return ( result == null ? null : new WellaNor.CINullableDouble ( result ) ); }
		WellaNor.INullableDouble IIsmParallelRebar.CalculateGroupBarWeight() { System.Nullable<System.Double> result = mIIsmRectangleParallelRebar.CalculateGroupBarWeight(); return ( result == null ? null : new WellaNor.CINullableDouble ( result ) ); }
		/// <summary>
		/// The three tolerances are forwarded in the order r, s, t. This class neither checks nor
		/// reorders them.
		/// </summary>
		System.Boolean                                            IIsmParallelRebar.CopyShadowLayoutPath ( System.Double    rTolerance, System.Double    sTolerance, System.Double    tTolerance ) { return mIIsmRectangleParallelRebar.CopyShadowLayoutPath ( rTolerance, sTolerance, tTolerance ); }
		System.Boolean                                            IIsmParallelRebar.CopyShadowDimensions ( System.Double    tolerance ) { return mIIsmRectangleParallelRebar.CopyShadowDimensions ( tolerance ); }
		/// <summary>
		/// The local member wrapper is unwrapped with GetInterface so the API receives its own
		/// member object. The argument is dereferenced and must not be null; RemoveMember below
		/// follows the same rule.
		/// </summary>
		System.Boolean                                            IIsmRebar.AddMember    ( IIsmSpanningMember member ) { return mIIsmRectangleParallelRebar.AddMember ( member.GetInterface() ); }
		System.Boolean                                            IIsmRebar.RemoveMember ( IIsmSpanningMember member ) { return mIIsmRectangleParallelRebar.RemoveMember ( member.GetInterface() ); }
		/// <summary>
		/// RemoveFromModel acts on the API object only. This wrapper and its adapters keep their
		/// references to it afterwards.
		/// </summary>
		void                                                      IIsmObject.RemoveFromModel() { mIIsmRectangleParallelRebar.RemoveFromModel(); }
		/// <summary>
		/// The tag string and its short or long form are decided by the API; longTag is passed
		/// through unchanged.
		/// </summary>
		System.String                                             IIsmObject.ErrorReportingTag ( System.Boolean    longTag ) { return mIIsmRectangleParallelRebar.ErrorReportingTag ( longTag ); }
		System.Boolean                                            IIsmObject.CopyShadowProperty ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.CopyShadowProperty ( propertyName ); }
		System.Boolean                                            IIsmObject.CopyAllShadowProperties() { return mIIsmRectangleParallelRebar.CopyAllShadowProperties(); }
		System.Boolean                                            IIsmObject.SupportsCommand ( System.String    command ) { return mIIsmRectangleParallelRebar.SupportsCommand ( command ); }
		/// <summary>
		/// The parameter array is unwrapped to its API form before the call. The returned Object is
		/// passed back untouched, without any wrapping.
		/// </summary>
		System.Object                     IIsmObject.Command ( System.String    command, WellaNor.Object_Array parameters ) { return mIIsmRectangleParallelRebar.Command ( command, parameters.GetInterface() ); }
		/// <summary>
		/// Comparison and difference calls unwrap the other object with GetInterface, so
		/// otherObject must be non-null and able to supply its API object.
		/// </summary>
		System.Boolean                                            IIsmObject.EquivalentTo ( IIsmObject otherObject ) { return mIIsmRectangleParallelRebar.EquivalentTo ( otherObject.GetInterface() ); }
		System.String                                             IIsmObject.DifferencesFrom ( IIsmObject otherObject ) { return mIIsmRectangleParallelRebar.DifferencesFrom ( otherObject.GetInterface() ); }
		/// <summary>
		/// The skip list is unwrapped, and the returned error list is wrapped in a new
		/// CIList_IIsmStandardsError_ without the null test that the property getters use.
		/// </summary>
		IList_IIsmStandardsError_              IIsmObject.StandardsCheck ( WellaNor.IEnumerable_string_    skipChecks ) { return new CIList_IIsmStandardsError_ ( mIIsmRectangleParallelRebar.StandardsCheck ( skipChecks.GetInterface() ) ); }
		/// <summary>
		/// Sub-structure assignment and removal unwrap the given sub-structure, so it must be
		/// non-null.
		/// </summary>
		void                                                      IIsmObject.AssignToSubStructure ( IIsmSubStructure subStructure ) { mIIsmRectangleParallelRebar.AssignToSubStructure ( subStructure.GetInterface() ); }
		void                                                      IIsmObject.RemoveFromSubStructure ( IIsmSubStructure subStructure ) { mIIsmRectangleParallelRebar.RemoveFromSubStructure ( subStructure.GetInterface() ); }
		/// <summary>
		/// The property-holder calls forward names and values unchanged. The values are raw Objects
		/// and are not wrapped.
		/// </summary>
		System.Object                                               IIsmPropertyHolder.GetProperty ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.GetProperty ( propertyName ); }
		System.Object                                               IIsmPropertyHolder.GetPropertyOrDefault ( System.String    propertyName, System.Object    defaultValue ) { return mIIsmRectangleParallelRebar.GetPropertyOrDefault ( propertyName, defaultValue ); }
		void                                                      IIsmPropertyHolder.SetProperty ( System.String    propertyName, System.Object    value ) { mIIsmRectangleParallelRebar.SetProperty ( propertyName, value ); }
		System.Boolean                                            IIsmPropertyHolder.IsPropertySupported ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.IsPropertySupported ( propertyName ); }
		System.Boolean                                            IIsmPropertyHolder.IsPropertyDefined ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.IsPropertyDefined ( propertyName ); }
		void                                                      IIsmPropertyHolder.ClearProperty ( System.String    propertyName ) { mIIsmRectangleParallelRebar.ClearProperty ( propertyName ); }
		/// <summary>
		/// Among the property-holder calls, GetPropertyInfo alone tests its result for null. It
		/// returns null, or a new CIIsmPropertyInfo around the API result.
		/// </summary>
		IIsmPropertyInfo                                                                    IIsmPropertyHolder.GetPropertyInfo ( System.String    propertyName ) { Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmRectangleParallelRebar.GetPropertyInfo ( propertyName ); return ( result == null ? null : new CIIsmPropertyInfo ( result ) ); }
		/// <summary>
		/// Each name list from the API is wrapped in a new CIList_string_ on every call, without a
		/// null test.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() { return new WellaNor.CIList_string_ ( mIIsmRectangleParallelRebar.SupportedProperties() ); }
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() { return new WellaNor.CIList_string_ ( mIIsmRectangleParallelRebar.DefinedProperties() ); }
		System.String                                             IIsmPropertyHolder.GetUserValueString ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.GetUserValueString ( propertyName ); }
		void                                                      IIsmPropertyHolder.SetUserValueString ( System.String    propertyName, System.String    userValue ) { mIIsmRectangleParallelRebar.SetUserValueString ( propertyName, userValue ); }
		System.String                                             IIsmPropertyHolder.GetCustomProperty ( System.String    propertyName ) { return mIIsmRectangleParallelRebar.GetCustomProperty ( propertyName ); }
		void                                                      IIsmPropertyHolder.SetCustomProperty ( System.String    propertyName, System.String    value ) { mIIsmRectangleParallelRebar.SetCustomProperty ( propertyName, value ); }
		void                                                      IIsmPropertyHolder.ClearCustomProperty ( System.String    propertyName ) { mIIsmRectangleParallelRebar.ClearCustomProperty ( propertyName ); }
		void                                                      IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmRectangleParallelRebar.ClearAllCustomProperties(); }
		WellaNor.IList_string_      IIsmPropertyHolder.DefinedCustomProperties() { return new WellaNor.CIList_string_ ( mIIsmRectangleParallelRebar.DefinedCustomProperties() ); }
		/// <summary>
		/// The keep list is unwrapped before it is forwarded, so it must be non-null.
		/// </summary>
		void                                                      IIsmPropertyHolder.ClearCustomPropertiesExcept ( WellaNor.IList_string_    propertiesToKeep ) { mIIsmRectangleParallelRebar.ClearCustomPropertiesExcept ( propertiesToKeep.GetInterface() ); }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar                         IIsmParallelRebar.GetInterface() { return mIIsmRectangleParallelRebar; }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		Bentley.Structural.Ism.Api_5_0.IIsmRebar                                 IIsmRebar.GetInterface() { return mIIsmRectangleParallelRebar; }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject                             IIsmSubObject.GetInterface() { return mIIsmRectangleParallelRebar; }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		Bentley.Structural.Ism.Api_5_0.IIsmObject                                IIsmObject.GetInterface() { return mIIsmRectangleParallelRebar; }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder                        IIsmPropertyHolder.GetInterface() { return mIIsmRectangleParallelRebar; }
		///<exclude/>
		[System.Runtime.InteropServices.ComVisible(false)] 
		public System.Object                                           GetOriginalObject() { return mIIsmRectangleParallelRebar; }
	}
}
