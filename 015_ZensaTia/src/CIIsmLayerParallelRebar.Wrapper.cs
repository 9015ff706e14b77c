/*
 * Wraps one Api.IIsmLayerParallelRebar object and presents it through this namespace's own
 * interfaces, so callers use local types instead of Api types. Most members forward to that one
 * wrapped object. Scalar values pass straight through. Api objects returned by getters are wrapped
 * in a new local wrapper on each read, and null stays null. Local arguments are turned back into
 * Api objects with GetInterface before they are passed in. Nullable numbers, the use and the hooks
 * are exposed instead through helper objects built once in the constructor. Every GetInterface
 * variant and GetOriginalObject returns the same wrapped reference.
 */
using Api = Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;

#pragma warning disable 1591 // suppress missing comments

namespace ZensaTia
{
	/// <summary>
	/// Marked not visible to COM, so this class is reached only from .NET code.
	/// </summary>
	[ComVisible( false )]
	public class CIIsmLayerParallelRebar : ITypeCast, IIsmLayerParallelRebar
	{
		/// <summary>
		/// The wrapped Api object. It is assigned only in the constructor, and every forwarding
		/// member reads it.
		/// </summary>
		Api.IIsmLayerParallelRebar mIIsmLayerParallelRebar;
		/// <summary>
		/// This field and the twelve below are helper objects, one for each nullable-valued
		/// property. Each is built once in the constructor from the same Api object and returned by
		/// its property, so repeated reads give back the same helper instance.
		/// </summary>
		CIIsmLayerParallelRebar_BarCount mBarCount;
		CIIsmLayerParallelRebar_Width mWidth;
		CIIsmLayerParallelRebar_AutoBarCount mAutoBarCount;
		CIIsmLayerParallelRebar_AutoDetailedLength mAutoDetailedLength;
		CIIsmLayerParallelRebar_AutoLayoutLength mAutoLayoutLength;
		CIIsmLayerParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
		CIIsmLayerParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
		CIIsmLayerParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
		CIIsmLayerParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
		CIIsmLayerParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
		CIIsmLayerParallelRebar_Use mUse;
		CIIsmLayerParallelRebar_StartHook mStartHook;
		CIIsmLayerParallelRebar_EndHook mEndHook;

		/// <summary>
		/// Stores the Api object and builds every helper from it. The helpers receive the Api
		/// object itself, not this wrapper, so they reach it without going through this class.
		/// </summary>
		public CIIsmLayerParallelRebar( Api.IIsmLayerParallelRebar IIsmLayerParallelRebar )
		{
			mIIsmLayerParallelRebar = IIsmLayerParallelRebar;
			mBarCount = new CIIsmLayerParallelRebar_BarCount( IIsmLayerParallelRebar );
			mWidth = new CIIsmLayerParallelRebar_Width( IIsmLayerParallelRebar );
			mAutoBarCount = new CIIsmLayerParallelRebar_AutoBarCount( IIsmLayerParallelRebar );
			mAutoDetailedLength = new CIIsmLayerParallelRebar_AutoDetailedLength( IIsmLayerParallelRebar );
			mAutoLayoutLength = new CIIsmLayerParallelRebar_AutoLayoutLength( IIsmLayerParallelRebar );
			mAutoGroupBarWeight = new CIIsmLayerParallelRebar_AutoGroupBarWeight( IIsmLayerParallelRebar );
			mCustomStartHookRadius = new CIIsmLayerParallelRebar_CustomStartHookRadius( IIsmLayerParallelRebar );
			mCustomEndHookRadius = new CIIsmLayerParallelRebar_CustomEndHookRadius( IIsmLayerParallelRebar );
			mCustomStartHookExtension = new CIIsmLayerParallelRebar_CustomStartHookExtension( IIsmLayerParallelRebar );
			mCustomEndHookExtension = new CIIsmLayerParallelRebar_CustomEndHookExtension( IIsmLayerParallelRebar );
			mUse = new CIIsmLayerParallelRebar_Use( IIsmLayerParallelRebar );
			mStartHook = new CIIsmLayerParallelRebar_StartHook( IIsmLayerParallelRebar );
			mEndHook = new CIIsmLayerParallelRebar_EndHook( IIsmLayerParallelRebar );
		}

		/// <summary>
		/// Returns the helper object instead of a plain int?, so the property has no setter of its
		/// own.
		/// </summary>
		public WellaNor.INullableInt BarCount
		{
			get { return mBarCount; }
		}

		public WellaNor.INullableDouble Width
		{
			get { return mWidth; }
		}

		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IIsmParallelRebar
		/// reference. The Api property is read twice, once for the null test and once to wrap it.
		/// Each read builds a new CIList_IIsmPoint2D_, so two reads never give the same wrapper
		/// reference.
		/// </summary>
		IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions
		{
			get { return mIIsmLayerParallelRebar.BarPositions == null ? null : new CIList_IIsmPoint2D_( mIIsmLayerParallelRebar.BarPositions ); }
		}

		IIsmCurve3D IIsmParallelRebar.LayoutPath
		{
			get { return mIIsmLayerParallelRebar.LayoutPath == null ? null : new CIIsmCurve3D( mIIsmLayerParallelRebar.LayoutPath ); }
			// The setter unwraps the incoming local curve with GetInterface and stores the Api
			// object. This means value must be a non-null wrapper, because GetInterface is called
			// on it.
			set { mIIsmLayerParallelRebar.LayoutPath = value.GetInterface(); }
		}

		IIsmPoint3D IIsmParallelRebar.TAxis
		{
			// Wrapped in a fresh CIIsmPoint3D on each read, and unwrapped again on write.
			get { return mIIsmLayerParallelRebar.TAxis == null ? null : new CIIsmPoint3D( mIIsmLayerParallelRebar.TAxis ); }
			set { mIIsmLayerParallelRebar.TAxis = value.GetInterface(); }
		}

		/// <summary>
		/// The list of doubles crosses the boundary in both directions: it is wrapped in
		/// WellaNor.CIList_double_ on read and unwrapped with GetInterface on write.
		/// </summary>
		WellaNor.IList_double_ IIsmParallelRebar.StartHookDirections
		{
			get { return mIIsmLayerParallelRebar.StartHookDirections == null ? null : new WellaNor.CIList_double_( mIIsmLayerParallelRebar.StartHookDirections ); }
			set { mIIsmLayerParallelRebar.StartHookDirections = value.GetInterface(); }
		}

		WellaNor.IList_double_ IIsmParallelRebar.EndHookDirections
		{
			get { return mIIsmLayerParallelRebar.EndHookDirections == null ? null : new WellaNor.CIList_double_( mIIsmLayerParallelRebar.EndHookDirections ); }
			set { mIIsmLayerParallelRebar.EndHookDirections = value.GetInterface(); }
		}

		/// <summary>
		/// The local and global hook axes below are read-only here, and each read returns a new
		/// CIIsmRebarHookAxes or null.
		/// </summary>
		IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes
		{
			get { return mIIsmLayerParallelRebar.StartHookLocalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmLayerParallelRebar.StartHookLocalAxes ); }
		}

		IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes
		{
			get { return mIIsmLayerParallelRebar.EndHookLocalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmLayerParallelRebar.EndHookLocalAxes ); }
		}

		IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes
		{
			get { return mIIsmLayerParallelRebar.StartHookGlobalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmLayerParallelRebar.StartHookGlobalAxes ); }
		}

		IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes
		{
			get { return mIIsmLayerParallelRebar.EndHookGlobalAxes == null ? null : new CIIsmRebarHookAxes( mIIsmLayerParallelRebar.EndHookGlobalAxes ); }
		}

		/// <summary>
		/// Like BarCount, the automatic values are exposed only through helper objects built in the
		/// constructor.
		/// </summary>
		public WellaNor.INullableInt AutoBarCount
		{
			get { return mAutoBarCount; }
		}

		public WellaNor.INullableDouble AutoDetailedLength
		{
			get { return mAutoDetailedLength; }
		}

		public WellaNor.INullableDouble AutoLayoutLength
		{
			get { return mAutoLayoutLength; }
		}

		public WellaNor.INullableDouble AutoGroupBarWeight
		{
			get { return mAutoGroupBarWeight; }
		}

		/// <summary>
		/// Comes from IIsmRebar rather than IIsmParallelRebar, so it needs an IIsmRebar reference
		/// to reach it.
		/// </summary>
		WellaNor.IList_double_ IIsmRebar.CustomBendRadii
		{
			get { return mIIsmLayerParallelRebar.CustomBendRadii == null ? null : new WellaNor.CIList_double_( mIIsmLayerParallelRebar.CustomBendRadii ); }
			set { mIIsmLayerParallelRebar.CustomBendRadii = value.GetInterface(); }
		}

		public WellaNor.INullableDouble CustomStartHookRadius
		{
			get { return mCustomStartHookRadius; }
		}

		public WellaNor.INullableDouble CustomEndHookRadius
		{
			get { return mCustomEndHookRadius; }
		}

		public WellaNor.INullableDouble CustomStartHookExtension
		{
			get { return mCustomStartHookExtension; }
		}

		public WellaNor.INullableDouble CustomEndHookExtension
		{
			get { return mCustomEndHookExtension; }
		}

		IIsmRebarMaterial IIsmRebar.Material
		{
			// Read wraps the Api material in a new CIIsmRebarMaterial. Write stores the Api object
			// taken from the local wrapper.
			get { return mIIsmLayerParallelRebar.Material == null ? null : new CIIsmRebarMaterial( mIIsmLayerParallelRebar.Material ); }
			set { mIIsmLayerParallelRebar.Material = value.GetInterface(); }
		}

		/// <summary>
		/// Uses a helper typed INullableIsmRebarUse rather than a numeric nullable.
		/// </summary>
		public INullableIsmRebarUse Use
		{
			get { return mUse; }
		}

		IIsmRebarCage IIsmRebar.Cage
		{
			get { return mIIsmLayerParallelRebar.Cage == null ? null : new CIIsmRebarCage( mIIsmLayerParallelRebar.Cage ); }
			set { mIIsmLayerParallelRebar.Cage = value.GetInterface(); }
		}

		IList_IIsmSpanningMember_ IIsmRebar.Members
		{
			// Read-only; members are changed through AddMember and RemoveMember further down.
			get { return mIIsmLayerParallelRebar.Members == null ? null : new CIList_IIsmSpanningMember_( mIIsmLayerParallelRebar.Members ); }
		}

		public INullableIsmRebarHook StartHook
		{
			get { return mStartHook; }
		}

		public INullableIsmRebarHook EndHook
		{
			get { return mEndHook; }
		}

		/// <summary>
		/// Id, ShortId and IsValid are plain values passed through unchanged.
		/// </summary>
		public string Id
		{
			get { return mIIsmLayerParallelRebar.Id; }
		}

		public string ShortId
		{
			get { return mIIsmLayerParallelRebar.ShortId; }
		}

		public bool IsValid
		{
			get { return mIIsmLayerParallelRebar.IsValid; }
		}

		IIsmModel IIsmObject.Model
		{
			// Wrapped in a new CIIsmModel on each read; null when the Api object reports no model.
			get { return mIIsmLayerParallelRebar.Model == null ? null : new CIIsmModel( mIIsmLayerParallelRebar.Model ); }
		}

		IsmObjectType IIsmObject.IsmType
		{
			// The enum value comes straight from the Api object, with no wrapping.
			get { return mIIsmLayerParallelRebar.IsmType; }
		}

		public string Name
		{
			get { return mIIsmLayerParallelRebar.Name; }
			// The only public string property with a setter; the value is passed through
			// unchanged.
			set { mIIsmLayerParallelRebar.Name = value; }
		}

		public bool IsSubObject
		{
			get { return mIIsmLayerParallelRebar.IsSubObject; }
		}

		IIsmObject IIsmObject.ShadowObject
		{
			// The shadow is wrapped in the general CIIsmObject wrapper, whatever concrete Api type
			// it has.
			get { return mIIsmLayerParallelRebar.ShadowObject == null ? null : new CIIsmObject( mIIsmLayerParallelRebar.ShadowObject ); }
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get { return mIIsmLayerParallelRebar.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_( mIIsmLayerParallelRebar.AssignedToSubStructures ); }
		}

		/// <summary>
		/// The public, strongly typed unwrap. Other wrappers call GetInterface like this one to
		/// recover Api objects before passing them to the Api.
		/// </summary>
		[ComVisible( false ) ]
		public Api.IIsmLayerParallelRebar GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		/// <summary>
		/// The hook-direction and flip methods below are plain forwards. The bool results of the
		/// flips come from the Api object unchanged.
		/// </summary>
		void IIsmParallelRebar.PutInStandardForm()
		{
			mIIsmLayerParallelRebar.PutInStandardForm();
		}

		bool IIsmParallelRebar.FlipLayoutPath()
		{
			return mIIsmLayerParallelRebar.FlipLayoutPath();
		}

		bool IIsmParallelRebar.FlipTAxis()
		{
			return mIIsmLayerParallelRebar.FlipTAxis();
		}

		void IIsmParallelRebar.SetStartHookDirectionsInward()
		{
			mIIsmLayerParallelRebar.SetStartHookDirectionsInward();
		}

		void IIsmParallelRebar.SetStartHookDirectionsOutward()
		{
			mIIsmLayerParallelRebar.SetStartHookDirectionsOutward();
		}

		void IIsmParallelRebar.SetEndHookDirectionsInward()
		{
			mIIsmLayerParallelRebar.SetEndHookDirectionsInward();
		}

		void IIsmParallelRebar.SetEndHookDirectionsOutward()
		{
			mIIsmLayerParallelRebar.SetEndHookDirectionsOutward();
		}

		void IIsmParallelRebar.SetUniformStartHookDirection( double direction )
		{
			mIIsmLayerParallelRebar.SetUniformStartHookDirection( direction );
		}

		void IIsmParallelRebar.SetUniformEndHookDirection( double direction )
		{
			mIIsmLayerParallelRebar.SetUniformEndHookDirection( direction );
		}

		/// <summary>
		/// Maps the Api int? to the local nullable type. A result of 12 becomes a new CINullableInt
		/// built from 12, and an Api null becomes a null reference rather than an empty wrapper.
		/// </summary>
		WellaNor.INullableInt IIsmParallelRebar.CalculateBarCount()
		{
			int? Value = mIIsmLayerParallelRebar.CalculateBarCount();
			return Value == null ? null : new WellaNor.CINullableInt( Value );
		}

		WellaNor.INullableDouble IIsmParallelRebar.CalculateDetailedLength()
		{
			// Same mapping for double?: a computed value gets a fresh CINullableDouble, and no
			// value gives null.
			double? Value = mIIsmLayerParallelRebar.CalculateDetailedLength();
			return Value == null ? null : new WellaNor.CINullableDouble( Value );
		}

		WellaNor.INullableDouble IIsmParallelRebar.CalculateLayoutLength()
		{
			double? Value = mIIsmLayerParallelRebar.CalculateLayoutLength();
			return Value == null ? null : new WellaNor.CINullableDouble( Value );
		}

		WellaNor.INullableDouble IIsmParallelRebar.CalculateGroupBarWeight()
		{
			double? Value = mIIsmLayerParallelRebar.CalculateGroupBarWeight();
			return Value == null ? null : new WellaNor.CINullableDouble( Value );
		}

		/// <summary>
		/// The three tolerances are forwarded unchanged. Only the Api object decides how they are
		/// used and what the bool result means.
		/// </summary>
		bool IIsmParallelRebar.CopyShadowLayoutPath( double rTolerance, double sTolerance, double tTolerance )
		{
			return mIIsmLayerParallelRebar.CopyShadowLayoutPath( rTolerance, sTolerance, tTolerance );
		}

		bool IIsmParallelRebar.CopyShadowDimensions( double tolerance )
		{
			return mIIsmLayerParallelRebar.CopyShadowDimensions( tolerance );
		}

		/// <summary>
		/// The member is unwrapped with GetInterface, so it must be a non-null local wrapper.
		/// </summary>
		bool IIsmRebar.AddMember( IIsmSpanningMember member )
		{
			return mIIsmLayerParallelRebar.AddMember( member.GetInterface() );
		}

		bool IIsmRebar.RemoveMember( IIsmSpanningMember member )
		{
			return mIIsmLayerParallelRebar.RemoveMember( member.GetInterface() );
		}

		void IIsmObject.RemoveFromModel()
		{
			// Forwards removal to the Api object. This wrapper keeps its reference afterwards, and
			// IsValid reports whatever the Api object then says.
			mIIsmLayerParallelRebar.RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag( bool longTag )
		{
			return mIIsmLayerParallelRebar.ErrorReportingTag( longTag );
		}

		bool IIsmObject.CopyShadowProperty( string propertyName )
		{
			return mIIsmLayerParallelRebar.CopyShadowProperty( propertyName );
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmLayerParallelRebar.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand( string command )
		{
			return mIIsmLayerParallelRebar.SupportsCommand( command );
		}

		/// <summary>
		/// The parameters are unwrapped on the way in, but the returned object is passed back as
		/// is, without wrapping.
		/// </summary>
		object IIsmObject.Command( string command, WellaNor.Object_Array parameters )
		{
			return mIIsmLayerParallelRebar.Command( command, parameters.GetInterface() );
		}

		bool IIsmObject.EquivalentTo( IIsmObject otherObject )
		{
			// Both sides are compared as Api objects, so the comparison is made by the Api object
			// and not on these wrappers.
			return mIIsmLayerParallelRebar.EquivalentTo( otherObject.GetInterface() );
		}

		string IIsmObject.DifferencesFrom( IIsmObject otherObject )
		{
			return mIIsmLayerParallelRebar.DifferencesFrom( otherObject.GetInterface() );
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck( WellaNor.IEnumerable_string_ skipChecks )
		{
			// The result is always wrapped in a new CIList_IIsmStandardsError_. The skip list is
			// unwrapped on the way in.
			return new CIList_IIsmStandardsError_( mIIsmLayerParallelRebar.StandardsCheck( skipChecks.GetInterface() ) );
		}

		void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure )
		{
			mIIsmLayerParallelRebar.AssignToSubStructure( subStructure.GetInterface() );
		}

		void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure )
		{
			mIIsmLayerParallelRebar.RemoveFromSubStructure( subStructure.GetInterface() );
		}

		/// <summary>
		/// Property values come back as raw objects, with no conversion into local wrapper types.
		/// </summary>
		object IIsmPropertyHolder.GetProperty( string propertyName )
		{
			return mIIsmLayerParallelRebar.GetProperty( propertyName );
		}

		object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
		{
			return mIIsmLayerParallelRebar.GetPropertyOrDefault( propertyName, defaultValue );
		}

		void IIsmPropertyHolder.SetProperty( string propertyName, object value )
		{
			mIIsmLayerParallelRebar.SetProperty( propertyName, value );
		}

		bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
		{
			return mIIsmLayerParallelRebar.IsPropertySupported( propertyName );
		}

		bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
		{
			return mIIsmLayerParallelRebar.IsPropertyDefined( propertyName );
		}

		void IIsmPropertyHolder.ClearProperty( string propertyName )
		{
			mIIsmLayerParallelRebar.ClearProperty( propertyName );
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
		{
			// The Api result is kept in a local variable, so the Api call is made once, unlike the
			// property getters above, which read twice.
			Api.IIsmPropertyInfo OriginalObject = mIIsmLayerParallelRebar.GetPropertyInfo( propertyName );
			return OriginalObject == null ? null : new CIIsmPropertyInfo( OriginalObject );
		}

		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// The name lists from SupportedProperties, DefinedProperties and
			// DefinedCustomProperties are each wrapped in a new WellaNor.CIList_string_ on every
			// call.
			return new WellaNor.CIList_string_( mIIsmLayerParallelRebar.SupportedProperties() );
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new WellaNor.CIList_string_( mIIsmLayerParallelRebar.DefinedProperties() );
		}

		string IIsmPropertyHolder.GetUserValueString( string propertyName )
		{
			return mIIsmLayerParallelRebar.GetUserValueString( propertyName );
		}

		void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
		{
			// User value strings and custom properties are plain strings, passed through unchanged
			// in both directions.
			mIIsmLayerParallelRebar.SetUserValueString( propertyName, userValue );
		}

		string IIsmPropertyHolder.GetCustomProperty( string propertyName )
		{
			return mIIsmLayerParallelRebar.GetCustomProperty( propertyName );
		}

		void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
		{
			mIIsmLayerParallelRebar.SetCustomProperty( propertyName, value );
		}

		void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
		{
			mIIsmLayerParallelRebar.ClearCustomProperty( propertyName );
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmLayerParallelRebar.ClearAllCustomProperties();
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new WellaNor.CIList_string_( mIIsmLayerParallelRebar.DefinedCustomProperties() );
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept( WellaNor.IList_string_ propertiesToKeep )
		{
			// The list of names to keep is unwrapped before the call, so it must be a non-null
			// local list wrapper.
			mIIsmLayerParallelRebar.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
		}

		/// <summary>
		/// Each interface's GetInterface returns the same Api reference, typed to fit that
		/// interface. Which one runs depends on the static type of the caller's reference.
		/// </summary>
		[ComVisible( false ) ]
		Api.IIsmParallelRebar IIsmParallelRebar.GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		[ComVisible( false ) ]
		Api.IIsmRebar IIsmRebar.GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		[ComVisible( false ) ]
		Api.IIsmSubObject IIsmSubObject.GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		[ComVisible( false ) ]
		Api.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		[ComVisible( false ) ]
		Api.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmLayerParallelRebar;
		}

		/// <summary>
		/// Returns the wrapped Api object typed as object, for callers that do not know its
		/// concrete interface.
		/// </summary>
		[ComVisible( false ) ]
		public object GetOriginalObject()
		{
			return mIIsmLayerParallelRebar;
		}
	}
}
