/*
 * Presents a model-side perpendicular rebar through the ZensaTia rebar, object and property-holder
 * interfaces by passing calls to one stored model reference. Arguments that are ZensaTia wrappers
 * are unwrapped through their GetInterface before the call. Model objects that come back are
 * wrapped in new ZensaTia wrappers, usually after a null check. Scalar values such as spacing,
 * hook radii and auto lengths are exposed through adapter objects created once in the constructor
 * and handed out on every read. The several GetInterface implementations and GetOriginalObject all
 * return that same model reference, typed for whichever interface the caller holds.
 */
using System.Collections.Generic;
using System.Collections;
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
/// <summary>
/// Wraps a model perpendicular rebar so it can be used through the ZensaTia interfaces. Every
/// member forwards to the wrapped model object, and wrapper state is limited to the nullable-value
/// adapters built in the constructor.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmPerpendicularRebar : ITypeCast, IIsmPerpendicularRebar
{
	/// <summary>
	/// The model rebar that every member reads and writes. It is assigned only in the constructor,
	/// so a wrapper stays bound to one model object for its whole lifetime.
	/// </summary>
	Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar		mIIsmPerpendicularRebar;

	/// <summary>
	/// Adapter fields for the nullable scalar properties. Each one is replaced in the constructor,
	/// so the public getters below return the same adapter instance on every read, never null.
	/// </summary>
	CIIsmPerpendicularRebar_Spacing		mSpacing			= null;
	CIIsmPerpendicularRebar_ActualSpacing		mActualSpacing			= null;
	CIIsmPerpendicularRebar_SpaceCount		mSpaceCount			= null;
	CIIsmPerpendicularRebar_StartHookDirection		mStartHookDirection			= null;
	CIIsmPerpendicularRebar_EndHookDirection		mEndHookDirection			= null;
	CIIsmPerpendicularRebar_AutoBarCount		mAutoBarCount			= null;
	CIIsmPerpendicularRebar_AutoDetailedLength		mAutoDetailedLength			= null;
	CIIsmPerpendicularRebar_AutoLayoutLength		mAutoLayoutLength			= null;
	CIIsmPerpendicularRebar_AutoGroupBarWeight		mAutoGroupBarWeight			= null;
	CIIsmPerpendicularRebar_CustomStartHookRadius		mCustomStartHookRadius			= null;
	CIIsmPerpendicularRebar_CustomEndHookRadius		mCustomEndHookRadius			= null;
	CIIsmPerpendicularRebar_CustomStartHookExtension		mCustomStartHookExtension			= null;
	CIIsmPerpendicularRebar_CustomEndHookExtension		mCustomEndHookExtension			= null;
	CIIsmPerpendicularRebar_Use		mUse			= null;
	CIIsmPerpendicularRebar_StartHook		mStartHook			= null;
	CIIsmPerpendicularRebar_EndHook		mEndHook			= null;

	/// <summary>
	/// Builds all sixteen adapters up front, each handed the same model object this wrapper keeps.
	/// </summary>
	public CIIsmPerpendicularRebar(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar)
	{
		mIIsmPerpendicularRebar = IIsmPerpendicularRebar;
		mSpacing							= new CIIsmPerpendicularRebar_Spacing(IIsmPerpendicularRebar);
		mActualSpacing							= new CIIsmPerpendicularRebar_ActualSpacing(IIsmPerpendicularRebar);
		mSpaceCount							= new CIIsmPerpendicularRebar_SpaceCount(IIsmPerpendicularRebar);
		mStartHookDirection							= new CIIsmPerpendicularRebar_StartHookDirection(IIsmPerpendicularRebar);
		mEndHookDirection							= new CIIsmPerpendicularRebar_EndHookDirection(IIsmPerpendicularRebar);
		mAutoBarCount							= new CIIsmPerpendicularRebar_AutoBarCount(IIsmPerpendicularRebar);
		mAutoDetailedLength							= new CIIsmPerpendicularRebar_AutoDetailedLength(IIsmPerpendicularRebar);
		mAutoLayoutLength							= new CIIsmPerpendicularRebar_AutoLayoutLength(IIsmPerpendicularRebar);
		mAutoGroupBarWeight							= new CIIsmPerpendicularRebar_AutoGroupBarWeight(IIsmPerpendicularRebar);
		mCustomStartHookRadius							= new CIIsmPerpendicularRebar_CustomStartHookRadius(IIsmPerpendicularRebar);
		mCustomEndHookRadius							= new CIIsmPerpendicularRebar_CustomEndHookRadius(IIsmPerpendicularRebar);
		mCustomStartHookExtension							= new CIIsmPerpendicularRebar_CustomStartHookExtension(IIsmPerpendicularRebar);
		mCustomEndHookExtension							= new CIIsmPerpendicularRebar_CustomEndHookExtension(IIsmPerpendicularRebar);
		mUse							= new CIIsmPerpendicularRebar_Use(IIsmPerpendicularRebar);
		mStartHook							= new CIIsmPerpendicularRebar_StartHook(IIsmPerpendicularRebar);
		mEndHook							= new CIIsmPerpendicularRebar_EndHook(IIsmPerpendicularRebar);
	}

	/// <summary>
	/// Reads the model property twice, once to test for null and once to wrap it, and builds a
	/// fresh CIIsmCurve3D each time. Two reads therefore never yield the same wrapper instance, and
	/// a reference comparison between them fails.
	/// </summary>
	IIsmCurve3D IIsmPerpendicularRebar.BarShape
	{
		get
		{
			return ((mIIsmPerpendicularRebar.BarShape == null) ? null : new CIIsmCurve3D(mIIsmPerpendicularRebar.BarShape));
		}
	}

	/// <summary>
	/// Same pattern as BarShape, but with a two-dimensional curve wrapper.
	/// </summary>
	IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
	{
		get
		{
			return ((mIIsmPerpendicularRebar.PlanarBarShape == null) ? null : new CIIsmCurve2D(mIIsmPerpendicularRebar.PlanarBarShape));
		}
	}

	/// <summary>
	/// The s and t axes are read-only here. They can only be changed together, through
	/// SetSAxisTAxis.
	/// </summary>
	IIsmPoint3D IIsmPerpendicularRebar.SAxis
	{
		get
		{
			return ((mIIsmPerpendicularRebar.SAxis == null) ? null : new CIIsmPoint3D(mIIsmPerpendicularRebar.SAxis));
		}
	}

	IIsmPoint3D IIsmPerpendicularRebar.TAxis
	{
		get
		{
			return ((mIIsmPerpendicularRebar.TAxis == null) ? null : new CIIsmPoint3D(mIIsmPerpendicularRebar.TAxis));
		}
	}

	/// <summary>
	/// The getter wraps the curve as BarShape does. The setter stores the model-side curve taken
	/// from the value's GetInterface, so the model receives its own object and never the wrapper.
	/// </summary>
	IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
	{
		get
		{
			return ((mIIsmPerpendicularRebar.LayoutPath == null) ? null : new CIIsmCurve3D(mIIsmPerpendicularRebar.LayoutPath));
		}
		set
		{
			mIIsmPerpendicularRebar.LayoutPath = value.GetInterface();
		}
	}

	/// <summary>
	/// Public, unlike the explicitly implemented geometry members, so it can be read on the class
	/// type itself as well as through the interface.
	/// </summary>
	public INullableDouble Spacing
	{
		get { return mSpacing; }
	}

	public INullableDouble ActualSpacing
	{
		get { return mActualSpacing; }
	}

	/// <summary>
	/// Integer adapter, while the spacing and direction values beside it use double adapters.
	/// </summary>
	public INullableInt SpaceCount
	{
		get { return mSpaceCount; }
	}

	public INullableDouble StartHookDirection
	{
		get { return mStartHookDirection; }
	}

	public INullableDouble EndHookDirection
	{
		get { return mEndHookDirection; }
	}

	/// <summary>
	/// Each of the four hook-axes getters wraps its own model property in a new CIIsmRebarHookAxes,
	/// or returns null when the model has none.
	/// </summary>
	IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
	{
		get
		{
			return ((mIIsmPerpendicularRebar.StartHookLocalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmPerpendicularRebar.StartHookLocalAxes));
		}
	}

	IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
	{
		get
		{
			return ((mIIsmPerpendicularRebar.StartHookGlobalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmPerpendicularRebar.StartHookGlobalAxes));
		}
	}

	IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
	{
		get
		{
			return ((mIIsmPerpendicularRebar.EndHookLocalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmPerpendicularRebar.EndHookLocalAxes));
		}
	}

	IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
	{
		get
		{
			return ((mIIsmPerpendicularRebar.EndHookGlobalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmPerpendicularRebar.EndHookGlobalAxes));
		}
	}

	/// <summary>
	/// The auto values come from adapters, which are never null themselves. Compare the Calculate
	/// methods below, which return null outright when the model yields no value.
	/// </summary>
	public INullableInt AutoBarCount
	{
		get { return mAutoBarCount; }
	}

	public INullableDouble AutoDetailedLength
	{
		get { return mAutoDetailedLength; }
	}

	public INullableDouble AutoLayoutLength
	{
		get { return mAutoLayoutLength; }
	}

	public INullableDouble AutoGroupBarWeight
	{
		get { return mAutoGroupBarWeight; }
	}

	/// <summary>
	/// Members inherited from IIsmRebar reach the model through an explicit cast to the model-side
	/// IIsmRebar, so each call binds to that interface's member. The list is wrapped in a new
	/// CIList_double_ when present, and assignment unwraps the given list first.
	/// </summary>
	IList_double_ IIsmRebar.CustomBendRadii
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).CustomBendRadii == null) ? null : new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).CustomBendRadii));
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).CustomBendRadii = value.GetInterface();
		}
	}

	public INullableDouble CustomStartHookRadius
	{
		get { return mCustomStartHookRadius; }
	}

	public INullableDouble CustomEndHookRadius
	{
		get { return mCustomEndHookRadius; }
	}

	public INullableDouble CustomStartHookExtension
	{
		get { return mCustomStartHookExtension; }
	}

	public INullableDouble CustomEndHookExtension
	{
		get { return mCustomEndHookExtension; }
	}

	IIsmRebarMaterial IIsmRebar.Material
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Material == null) ? null : new CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Material));
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Material = value.GetInterface();
		}
	}

	/// <summary>
	/// Rebar use has its own nullable adapter type, built in the constructor like the numeric ones.
	/// </summary>
	public INullableIsmRebarUse Use
	{
		get { return mUse; }
	}

	IIsmRebarCage IIsmRebar.Cage
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Cage == null) ? null : new CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Cage));
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Cage = value.GetInterface();
		}
	}

	/// <summary>
	/// Read-only here; membership changes go through AddMember and RemoveMember. Each read wraps
	/// whatever list the model currently returns.
	/// </summary>
	IList_IIsmSpanningMember_ IIsmRebar.Members
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Members == null) ? null : new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).Members));
		}
	}

	/// <summary>
	/// Each hook has its own nullable hook adapter, separate from the direction, radius and
	/// extension adapters for the same end.
	/// </summary>
	public INullableIsmRebarHook StartHook
	{
		get { return mStartHook; }
	}

	public INullableIsmRebarHook EndHook
	{
		get { return mEndHook; }
	}

	/// <summary>
	/// Id, ShortId, IsValid and Name are plain values passed through unchanged, with no wrapping.
	/// </summary>
	public string Id
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Id;
		}
	}

	public string ShortId
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).ShortId;
		}
	}

	public bool IsValid
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).IsValid;
		}
	}

	/// <summary>
	/// Wraps the owning model in a new CIIsmModel on each read, or returns null when there is none.
	/// </summary>
	IIsmModel IIsmObject.Model
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Model == null) ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Model));
		}
	}

	/// <summary>
	/// The model's enum value is returned directly, with no conversion step.
	/// </summary>
	IsmObjectType IIsmObject.IsmType
	{
		get
		{
			// The cast is to the model-side IIsmObject, as in the other casts.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).IsmType;
		}
	}

	public string Name
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Name;
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Name = value;
		}
	}

	public bool IsSubObject
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).IsSubObject;
		}
	}

	/// <summary>
	/// The shadow comes back as a plain CIIsmObject, so callers reach only IIsmObject members on
	/// it, not the rebar ones.
	/// </summary>
	IIsmObject IIsmObject.ShadowObject
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).ShadowObject == null) ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).ShadowObject));
		}
	}

	/// <summary>
	/// The list of substructures is wrapped afresh on each read; changes go through
	/// AssignToSubStructure and RemoveFromSubStructure.
	/// </summary>
	IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
	{
		get
		{
			return ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).AssignedToSubStructures == null) ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).AssignedToSubStructures));
		}
	}

	/// <summary>
	/// Public unwrapper that returns the model rebar typed as the perpendicular-rebar model
	/// interface. The explicit GetInterface overloads near the end return the same reference under
	/// other interface types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar GetInterface()
	{
		return mIIsmPerpendicularRebar;
	}

	/// <summary>
	/// Both points are unwrapped and passed in a single call, so the model receives the two axes
	/// together rather than one at a time.
	/// </summary>
	void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis)
	{
		mIIsmPerpendicularRebar.SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
	}

	/// <summary>
	/// The two layout tests return the model's answer unchanged; the wrapper adds no logic of its
	/// own.
	/// </summary>
	bool IIsmPerpendicularRebar.HasSkewLayout()
	{
		bool retVal = mIIsmPerpendicularRebar.HasSkewLayout(  );
		return retVal;
	}

	bool IIsmPerpendicularRebar.HasPerpendicularLayout()
	{
		bool retVal = mIIsmPerpendicularRebar.HasPerpendicularLayout(  );
		return retVal;
	}

	/// <summary>
	/// Returns null rather than an empty adapter when the model gives no count. For example, a
	/// model result of 12 is returned as new CINullableInt(12), while a model null comes back to
	/// the caller as null.
	/// </summary>
	INullableInt IIsmPerpendicularRebar.CalculateBarCount()
	{
		int? retVal = mIIsmPerpendicularRebar.CalculateBarCount(  );
		return ((retVal.HasValue) ? new CINullableInt(retVal) : null);
	}

	/// <summary>
	/// Same null handling as CalculateBarCount, with a double adapter. For example, a model result
	/// of 4.5 becomes new CINullableDouble(4.5).
	/// </summary>
	INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
	{
		double? retVal = mIIsmPerpendicularRebar.CalculateDetailedLength(  );
		return ((retVal.HasValue) ? new CINullableDouble(retVal) : null);
	}

	INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
	{
		double? retVal = mIIsmPerpendicularRebar.CalculateLayoutLength(  );
		return ((retVal.HasValue) ? new CINullableDouble(retVal) : null);
	}

	INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
	{
		double? retVal = mIIsmPerpendicularRebar.CalculateGroupBarWeight(  );
		return ((retVal.HasValue) ? new CINullableDouble(retVal) : null);
	}

	void IIsmPerpendicularRebar.PutInStandardForm()
	{
		mIIsmPerpendicularRebar.PutInStandardForm(  );
	}

	/// <summary>
	/// The flip methods report the model's boolean result unchanged. Because the getters query the
	/// model on every read, a later LayoutPath or SAxis read reflects the flip.
	/// </summary>
	bool IIsmPerpendicularRebar.FlipLayoutPath()
	{
		bool retVal = mIIsmPerpendicularRebar.FlipLayoutPath(  );
		return retVal;
	}

	bool IIsmPerpendicularRebar.FlipSAxis()
	{
		bool retVal = mIIsmPerpendicularRebar.FlipSAxis(  );
		return retVal;
	}

	/// <summary>
	/// The three tolerances go to the model unchanged, in the same r, s, t order.
	/// </summary>
	bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
	{
		bool retVal = mIIsmPerpendicularRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
		return retVal;
	}

	bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
	{
		bool retVal = mIIsmPerpendicularRebar.CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
		return retVal;
	}

	/// <summary>
	/// The member is unwrapped to its model object before it is added. The next Members read
	/// queries the model again and so shows the change.
	/// </summary>
	bool IIsmRebar.AddMember(IIsmSpanningMember member)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).AddMember(member.GetInterface());
		return retVal;
	}

	bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmPerpendicularRebar).RemoveMember(member.GetInterface());
		return retVal;
	}

	/// <summary>
	/// After removal, this wrapper still holds the model reference; IsValid reads the model's own
	/// state.
	/// </summary>
	void IIsmObject.RemoveFromModel()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).RemoveFromModel(  );
	}

	string IIsmObject.ErrorReportingTag(bool longTag)
	{
		string retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).ErrorReportingTag(longTag);
		return retVal;
	}

	bool IIsmObject.CopyShadowProperty(string propertyName)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).CopyShadowProperty(propertyName);
		return retVal;
	}

	bool IIsmObject.CopyAllShadowProperties()
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).CopyAllShadowProperties(  );
		return retVal;
	}

	bool IIsmObject.SupportsCommand(string command)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).SupportsCommand(command);
		return retVal;
	}

	/// <summary>
	/// The parameter array is unwrapped through its GetInterface. The model's result object is
	/// returned as is, with no ZensaTia wrapper, unlike the typed getters.
	/// </summary>
	object IIsmObject.Command(string command, Object_Array parameters)
	{
		object retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).Command(command, parameters.GetInterface());
		return retVal;
	}

	/// <summary>
	/// The other object is unwrapped, so the comparison runs between two model objects rather than
	/// between wrappers. DifferencesFrom below unwraps its argument the same way.
	/// </summary>
	bool IIsmObject.EquivalentTo(IIsmObject otherObject)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).EquivalentTo(otherObject.GetInterface());
		return retVal;
	}

	string IIsmObject.DifferencesFrom(IIsmObject otherObject)
	{
		string retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).DifferencesFrom(otherObject.GetInterface());
		return retVal;
	}

	/// <summary>
	/// Unlike the getters, the model's result is wrapped without a null check. The explicit cast of
	/// the unwrapped skip list to IEnumerable&lt;string&gt; throws InvalidCastException if that
	/// object does not implement it.
	/// </summary>
	IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
	{
		IList_IIsmStandardsError_ retVal = new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		return retVal;
	}

	void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).AssignToSubStructure(subStructure.GetInterface());
	}

	void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPerpendicularRebar).RemoveFromSubStructure(subStructure.GetInterface());
	}

	/// <summary>
	/// Property values are returned as the model's raw objects, with no wrapping applied.
	/// </summary>
	object IIsmPropertyHolder.GetProperty(string propertyName)
	{
		object retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).GetProperty(propertyName);
		return retVal;
	}

	object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
	{
		object retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).GetPropertyOrDefault(propertyName, defaultValue);
		return retVal;
	}

	/// <summary>
	/// The value is passed as given, without unwrapping, so a ZensaTia wrapper passed here reaches
	/// the model as the wrapper itself.
	/// </summary>
	void IIsmPropertyHolder.SetProperty(string propertyName, object value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).SetProperty(propertyName, value);
	}

	bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).IsPropertySupported(propertyName);
		return retVal;
	}

	bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).IsPropertyDefined(propertyName);
		return retVal;
	}

	void IIsmPropertyHolder.ClearProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).ClearProperty(propertyName);
	}

	/// <summary>
	/// Property info is wrapped only when the model returns some; otherwise null is passed back.
	/// </summary>
	IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).GetPropertyInfo(propertyName);
		IIsmPropertyInfo retVal = ((propertyInfo == null) ? null : new CIIsmPropertyInfo(propertyInfo));
		return retVal;
	}

	/// <summary>
	/// The name lists are wrapped without a null check, as in StandardsCheck.
	/// </summary>
	IList_string_ IIsmPropertyHolder.SupportedProperties()
	{
		IList_string_ retVal = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).SupportedProperties());
		return retVal;
	}

	IList_string_ IIsmPropertyHolder.DefinedProperties()
	{
		IList_string_ retVal = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).DefinedProperties());
		return retVal;
	}

	string IIsmPropertyHolder.GetUserValueString(string propertyName)
	{
		string retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).GetUserValueString(propertyName);
		return retVal;
	}

	void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).SetUserValueString(propertyName, userValue);
	}

	string IIsmPropertyHolder.GetCustomProperty(string propertyName)
	{
		string retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).GetCustomProperty(propertyName);
		return retVal;
	}

	void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).SetCustomProperty(propertyName, value);
	}

	void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).ClearCustomProperty(propertyName);
	}

	void IIsmPropertyHolder.ClearAllCustomProperties()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).ClearAllCustomProperties(  );
	}

	IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
	{
		IList_string_ retVal = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).DefinedCustomProperties());
		return retVal;
	}

	/// <summary>
	/// The keep-list is unwrapped to its model list before the model clears the other custom
	/// properties.
	/// </summary>
	void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPerpendicularRebar).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
	}

	/// <summary>
	/// Each explicit GetInterface returns the same model reference, typed as the interface being
	/// unwrapped, so every ZensaTia view of this object unwraps to this one model rebar.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
	{
		return mIIsmPerpendicularRebar;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
	{
		return mIIsmPerpendicularRebar;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
	{
		return mIIsmPerpendicularRebar;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
	{
		return mIIsmPerpendicularRebar;
	}

	/// <summary>
	/// Returns the same model reference, typed only as object.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public object GetOriginalObject()
	{
		return (object)mIIsmPerpendicularRebar;
	}
}
}
