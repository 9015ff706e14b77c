/*
 * Wraps one Api_5_0.IIsmOpenUTieRebar object, given to the constructor and never replaced, so it
 * can be used through the ZensaTia-side interfaces listed on the class. Scalar settings such as
 * Depth or StartHook are served by helper objects. The constructor builds these once around the
 * same wrapped object, and each property returns the same helper on every read. Object-valued and
 * list-valued properties work differently: they read the wrapped value, return null when it is
 * null, and otherwise build a new wrapper on every read. Setters and methods that take wrapped
 * arguments unwrap them with GetInterface before passing them on. The class keeps no state beyond
 * the wrapped field and its helpers.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
/// <summary>
/// ComVisible(false) keeps this class from being exposed to COM, even where the surrounding
/// assembly is COM-visible.
/// </summary>
[ComVisible(false)]
public class CIIsmOpenUTieRebar : ITypeCast, IIsmOpenUTieRebar, IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
{
	/// <summary>
	/// The one wrapped object behind every member. It is set only in the constructor and is
	/// returned unchanged by all the GetInterface variants and by GetOriginalObject.
	/// </summary>
	private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mIIsmOpenUTieRebar;
	/// <summary>
	/// Each helper field from here down is built once in the constructor around the same wrapped
	/// object. Its property hands back that same instance, so two reads of Depth return
	/// reference-equal objects.
	/// </summary>
	private CIIsmOpenUTieRebar_Depth mDepth;
	private CIIsmOpenUTieRebar_Width mWidth;
	private CIIsmOpenUTieRebar_Spacing mSpacing;
	private CIIsmOpenUTieRebar_ActualSpacing mActualSpacing;
	private CIIsmOpenUTieRebar_SpaceCount mSpaceCount;
	private CIIsmOpenUTieRebar_StartHookDirection mStartHookDirection;
	private CIIsmOpenUTieRebar_EndHookDirection mEndHookDirection;
	private CIIsmOpenUTieRebar_AutoBarCount mAutoBarCount;
	private CIIsmOpenUTieRebar_AutoDetailedLength mAutoDetailedLength;
	private CIIsmOpenUTieRebar_AutoLayoutLength mAutoLayoutLength;
	private CIIsmOpenUTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
	private CIIsmOpenUTieRebar_CustomStartHookRadius mCustomStartHookRadius;
	private CIIsmOpenUTieRebar_CustomEndHookRadius mCustomEndHookRadius;
	private CIIsmOpenUTieRebar_CustomStartHookExtension mCustomStartHookExtension;
	private CIIsmOpenUTieRebar_CustomEndHookExtension mCustomEndHookExtension;
	private CIIsmOpenUTieRebar_Use mUse;
	private CIIsmOpenUTieRebar_StartHook mStartHook;
	private CIIsmOpenUTieRebar_EndHook mEndHook;

	/// <summary>
	/// The argument is stored without a check. If it is null, any member that dereferences the
	/// field throws NullReferenceException. Each helper is given the parameter itself, so the order
	/// of these assignments does not affect what the helpers receive.
	/// </summary>
	public CIIsmOpenUTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar IIsmOpenUTieRebar)
	{
		this.mIIsmOpenUTieRebar = IIsmOpenUTieRebar;
		this.mDepth = new CIIsmOpenUTieRebar_Depth(IIsmOpenUTieRebar);
		this.mWidth = new CIIsmOpenUTieRebar_Width(IIsmOpenUTieRebar);
		this.mSpacing = new CIIsmOpenUTieRebar_Spacing(IIsmOpenUTieRebar);
		this.mActualSpacing = new CIIsmOpenUTieRebar_ActualSpacing(IIsmOpenUTieRebar);
		this.mSpaceCount = new CIIsmOpenUTieRebar_SpaceCount(IIsmOpenUTieRebar);
		this.mStartHookDirection = new CIIsmOpenUTieRebar_StartHookDirection(IIsmOpenUTieRebar);
		this.mEndHookDirection = new CIIsmOpenUTieRebar_EndHookDirection(IIsmOpenUTieRebar);
		this.mAutoBarCount = new CIIsmOpenUTieRebar_AutoBarCount(IIsmOpenUTieRebar);
		this.mAutoDetailedLength = new CIIsmOpenUTieRebar_AutoDetailedLength(IIsmOpenUTieRebar);
		this.mAutoLayoutLength = new CIIsmOpenUTieRebar_AutoLayoutLength(IIsmOpenUTieRebar);
		this.mAutoGroupBarWeight = new CIIsmOpenUTieRebar_AutoGroupBarWeight(IIsmOpenUTieRebar);
		this.mCustomStartHookRadius = new CIIsmOpenUTieRebar_CustomStartHookRadius(IIsmOpenUTieRebar);
		this.mCustomEndHookRadius = new CIIsmOpenUTieRebar_CustomEndHookRadius(IIsmOpenUTieRebar);
		this.mCustomStartHookExtension = new CIIsmOpenUTieRebar_CustomStartHookExtension(IIsmOpenUTieRebar);
		this.mCustomEndHookExtension = new CIIsmOpenUTieRebar_CustomEndHookExtension(IIsmOpenUTieRebar);
		this.mUse = new CIIsmOpenUTieRebar_Use(IIsmOpenUTieRebar);
		this.mStartHook = new CIIsmOpenUTieRebar_StartHook(IIsmOpenUTieRebar);
		this.mEndHook = new CIIsmOpenUTieRebar_EndHook(IIsmOpenUTieRebar);
	}


	/// <summary>
	/// Public properties like this one can be reached straight from a CIIsmOpenUTieRebar reference.
	/// They return the prebuilt helper typed as the WellaNor interface.
	/// </summary>
	public WellaNor.INullableDouble Depth
	{ get { return this.mDepth; } }
	public WellaNor.INullableDouble Width
	{ get { return this.mWidth; } }
	/// <summary>
	/// This is an explicit interface implementation, so it can be reached only through an
	/// IIsmPerpendicularRebar reference. The wrapped BarShape getter runs twice per read, once for
	/// the null test and once to build the wrapper. Each read yields a new CIIsmCurve3D, so two
	/// reads are never reference-equal.
	/// </summary>
	IIsmCurve3D IIsmPerpendicularRebar.BarShape
	{
		get {
			// Casting to object forces a reference comparison with null, which bypasses any ==
			// operator the API type might overload.
			if ((object)this.mIIsmOpenUTieRebar.BarShape == null) {
				return null;
			}
			return new CIIsmCurve3D(this.mIIsmOpenUTieRebar.BarShape);
		}
	}
	/// <summary>
	/// Follows the same null-then-wrap pattern as BarShape, but builds a CIIsmCurve2D for the
	/// planar shape.
	/// </summary>
	IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.PlanarBarShape == null) {
				return null;
			}
			return new CIIsmCurve2D(this.mIIsmOpenUTieRebar.PlanarBarShape);
		}
	}
	/// <summary>
	/// SAxis and TAxis are read-only here. They can be changed only together, through SetSAxisTAxis
	/// further down.
	/// </summary>
	IIsmPoint3D IIsmPerpendicularRebar.SAxis
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.SAxis == null) {
				return null;
			}
			return new CIIsmPoint3D(this.mIIsmOpenUTieRebar.SAxis);
		}
	}
	IIsmPoint3D IIsmPerpendicularRebar.TAxis
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.TAxis == null) {
				return null;
			}
			return new CIIsmPoint3D(this.mIIsmOpenUTieRebar.TAxis);
		}
	}
	/// <summary>
	/// The setter unwraps the given curve with GetInterface and assigns the result to the wrapped
	/// object, so the value must be a wrapper that exposes the API curve.
	/// </summary>
	IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.LayoutPath == null) {
				return null;
			}
			return new CIIsmCurve3D(this.mIIsmOpenUTieRebar.LayoutPath);
		}
		set {
			this.mIIsmOpenUTieRebar.LayoutPath = value.GetInterface();
		}
	}
	/// <summary>
	/// Spacing and ActualSpacing are separate helpers; this class computes no link between them.
	/// </summary>
	public WellaNor.INullableDouble Spacing
	{ get { return this.mSpacing; } }
	public WellaNor.INullableDouble ActualSpacing
	{ get { return this.mActualSpacing; } }
	/// <summary>
	/// SpaceCount uses an INullableInt helper, where the neighbouring dimensions use
	/// INullableDouble.
	/// </summary>
	public WellaNor.INullableInt SpaceCount
	{ get { return this.mSpaceCount; } }
	public WellaNor.INullableDouble StartHookDirection
	{ get { return this.mStartHookDirection; } }
	public WellaNor.INullableDouble EndHookDirection
	{ get { return this.mEndHookDirection; } }
	/// <summary>
	/// The four hook-axes properties share one pattern: null stays null, and anything else becomes
	/// a new CIIsmRebarHookAxes on each read.
	/// </summary>
	IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.StartHookLocalAxes == null) {
				return null;
			}
			return new CIIsmRebarHookAxes(this.mIIsmOpenUTieRebar.StartHookLocalAxes);
		}
	}
	IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.StartHookGlobalAxes == null) {
				return null;
			}
			return new CIIsmRebarHookAxes(this.mIIsmOpenUTieRebar.StartHookGlobalAxes);
		}
	}
	IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.EndHookLocalAxes == null) {
				return null;
			}
			return new CIIsmRebarHookAxes(this.mIIsmOpenUTieRebar.EndHookLocalAxes);
		}
	}
	IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.EndHookGlobalAxes == null) {
				return null;
			}
			return new CIIsmRebarHookAxes(this.mIIsmOpenUTieRebar.EndHookGlobalAxes);
		}
	}
	/// <summary>
	/// The Auto* values come from prebuilt helpers. The Calculate* methods below instead call the
	/// wrapped object each time and wrap the result they get.
	/// </summary>
	public WellaNor.INullableInt AutoBarCount
	{ get { return this.mAutoBarCount; } }
	public WellaNor.INullableDouble AutoDetailedLength
	{ get { return this.mAutoDetailedLength; } }
	public WellaNor.INullableDouble AutoLayoutLength
	{ get { return this.mAutoLayoutLength; } }
	public WellaNor.INullableDouble AutoGroupBarWeight
	{ get { return this.mAutoGroupBarWeight; } }
	/// <summary>
	/// The null test here uses plain != rather than a cast to object. The setter replaces the
	/// wrapped list with whatever value.GetInterface() returns.
	/// </summary>
	WellaNor.IList_double_ IIsmRebar.CustomBendRadii
	{
		get {
			if (this.mIIsmOpenUTieRebar.CustomBendRadii != null) {
				return new CIList_double_(this.mIIsmOpenUTieRebar.CustomBendRadii);
			} else {
				return null;
			}
		}
		set {
			this.mIIsmOpenUTieRebar.CustomBendRadii = value.GetInterface();
		}
	}
	public WellaNor.INullableDouble CustomStartHookRadius
	{ get { return this.mCustomStartHookRadius; } }
	public WellaNor.INullableDouble CustomEndHookRadius
	{ get { return this.mCustomEndHookRadius; } }
	public WellaNor.INullableDouble CustomStartHookExtension
	{ get { return this.mCustomStartHookExtension; } }
	public WellaNor.INullableDouble CustomEndHookExtension
	{ get { return this.mCustomEndHookExtension; } }
	/// <summary>
	/// A non-null material is wrapped in a new CIIsmRebarMaterial on every read. Assigning unwraps
	/// the given wrapper with GetInterface first.
	/// </summary>
	IIsmRebarMaterial IIsmRebar.Material
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.Material == null) {
				return null;
			}
			return new CIIsmRebarMaterial(this.mIIsmOpenUTieRebar.Material);
		}
		set {
			this.mIIsmOpenUTieRebar.Material = value.GetInterface();
		}
	}
	public INullableIsmRebarUse Use
	{ get { return this.mUse; } }
	/// <summary>
	/// Cage has the same read and write pattern as Material, using CIIsmRebarCage.
	/// </summary>
	IIsmRebarCage IIsmRebar.Cage
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.Cage == null) {
				return null;
			}
			return new CIIsmRebarCage(this.mIIsmOpenUTieRebar.Cage);
		}
		set {
			this.mIIsmOpenUTieRebar.Cage = value.GetInterface();
		}
	}
	/// <summary>
	/// Members is read-only here. Membership changes go through AddMember and RemoveMember, which
	/// unwrap each member before forwarding.
	/// </summary>
	IList_IIsmSpanningMember_ IIsmRebar.Members
	{
		get {
			if (this.mIIsmOpenUTieRebar.Members != null) {
				return new CIList_IIsmSpanningMember_(this.mIIsmOpenUTieRebar.Members);
			} else {
				return null;
			}
		}
	}
	public INullableIsmRebarHook StartHook
	{ get { return this.mStartHook; } }
	public INullableIsmRebarHook EndHook
	{ get { return this.mEndHook; } }
	/// <summary>
	/// Id, ShortId and IsValid return plain values straight from the wrapped object, with no
	/// wrapping.
	/// </summary>
	public string Id
	{ get { return this.mIIsmOpenUTieRebar.Id; } }
	public string ShortId
	{ get { return this.mIIsmOpenUTieRebar.ShortId; } }
	public bool IsValid
	{ get { return this.mIIsmOpenUTieRebar.IsValid; } }
	/// <summary>
	/// The owning model is wrapped in a new CIIsmModel on each read, or null when the wrapped
	/// object reports none.
	/// </summary>
	IIsmModel IIsmObject.Model
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.Model == null) {
				return null;
			}
			return new CIIsmModel(this.mIIsmOpenUTieRebar.Model);
		}
	}
	IsmObjectType IIsmObject.IsmType
	{ get { return this.mIIsmOpenUTieRebar.IsmType; } }
	/// <summary>
	/// Name is the only plain string property with a setter, and it assigns the value to the
	/// wrapped object directly.
	/// </summary>
	public string Name
	{
		get { return this.mIIsmOpenUTieRebar.Name; }
		set { this.mIIsmOpenUTieRebar.Name = value; }
	}
	public bool IsSubObject
	{ get { return this.mIIsmOpenUTieRebar.IsSubObject; } }
	/// <summary>
	/// The shadow object is wrapped as a general CIIsmObject, whatever its concrete type.
	/// </summary>
	IIsmObject IIsmObject.ShadowObject
	{
		get {
			if ((object)this.mIIsmOpenUTieRebar.ShadowObject == null) {
				return null;
			}
			return new CIIsmObject(this.mIIsmOpenUTieRebar.ShadowObject);
		}
	}
	IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
	{
		get {
			if (this.mIIsmOpenUTieRebar.AssignedToSubStructures != null) {
				return new CIList_IIsmSubStructure_(this.mIIsmOpenUTieRebar.AssignedToSubStructures);
			} else {
				return null;
			}
		}
	}
	/// <summary>
	/// The public GetInterface returns the wrapped object as its most specific API type. The
	/// explicit variants at the end return the same reference typed as each base interface.
	/// </summary>
	[ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	/// <summary>
	/// Both points are unwrapped, sAxis before tAxis, before the single wrapped call. If either
	/// GetInterface throws, the axes are not set.
	/// </summary>
	void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis)
	{
		 this.mIIsmOpenUTieRebar.SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
	}
	bool IIsmPerpendicularRebar.HasSkewLayout()
	{
		return this.mIIsmOpenUTieRebar.HasSkewLayout();
	}
	bool IIsmPerpendicularRebar.HasPerpendicularLayout()
	{
		return this.mIIsmOpenUTieRebar.HasPerpendicularLayout();
	}
	/// <summary>
	/// A null result from the wrapped object comes back as a null reference, not as an empty
	/// wrapper, so callers must check for null. For example, a count of 5 returns a new
	/// CINullableInt built from 5.
	/// </summary>
	WellaNor.INullableInt IIsmPerpendicularRebar.CalculateBarCount()
	{
		int? retVal = this.mIIsmOpenUTieRebar.CalculateBarCount();
		if (retVal == null) {
			return null;
		}
		return new CINullableInt(retVal);
	}
	/// <summary>
	/// CalculateDetailedLength, CalculateLayoutLength and CalculateGroupBarWeight follow this same
	/// rule: null stays null, and any other value is wrapped in a new CINullableDouble.
	/// </summary>
	WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
	{
		double? retVal = this.mIIsmOpenUTieRebar.CalculateDetailedLength();
		if (retVal == null) {
			return null;
		}
		return new CINullableDouble(retVal);
	}
	WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
	{
		double? retVal = this.mIIsmOpenUTieRebar.CalculateLayoutLength();
		if (retVal == null) {
			return null;
		}
		return new CINullableDouble(retVal);
	}
	WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
	{
		double? retVal = this.mIIsmOpenUTieRebar.CalculateGroupBarWeight();
		if (retVal == null) {
			return null;
		}
		return new CINullableDouble(retVal);
	}
	void IIsmPerpendicularRebar.PutInStandardForm()
	{
		 this.mIIsmOpenUTieRebar.PutInStandardForm();
	}
	/// <summary>
	/// The bool returned by the wrapped flip is passed back unchanged, and this class does not
	/// check it.
	/// </summary>
	bool IIsmPerpendicularRebar.FlipLayoutPath()
	{
		return this.mIIsmOpenUTieRebar.FlipLayoutPath();
	}
	bool IIsmPerpendicularRebar.FlipSAxis()
	{
		return this.mIIsmOpenUTieRebar.FlipSAxis();
	}
	/// <summary>
	/// The three tolerances go through exactly as given, with no range check here.
	/// </summary>
	bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
	{
		return this.mIIsmOpenUTieRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
	}
	bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
	{
		return this.mIIsmOpenUTieRebar.CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
	}
	/// <summary>
	/// The member is unwrapped with GetInterface, and the wrapped object's bool result is returned
	/// as-is.
	/// </summary>
	bool IIsmRebar.AddMember(IIsmSpanningMember member)
	{
		return this.mIIsmOpenUTieRebar.AddMember(member.GetInterface());
	}
	bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
	{
		return this.mIIsmOpenUTieRebar.RemoveMember(member.GetInterface());
	}
	void IIsmObject.RemoveFromModel()
	{
		 this.mIIsmOpenUTieRebar.RemoveFromModel();
	}
	string IIsmObject.ErrorReportingTag(bool longTag)
	{
		return this.mIIsmOpenUTieRebar.ErrorReportingTag(longTag);
	}
	bool IIsmObject.CopyShadowProperty(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.CopyShadowProperty(propertyName);
	}
	bool IIsmObject.CopyAllShadowProperties()
	{
		return this.mIIsmOpenUTieRebar.CopyAllShadowProperties();
	}
	bool IIsmObject.SupportsCommand(string command)
	{
		return this.mIIsmOpenUTieRebar.SupportsCommand(command);
	}
	/// <summary>
	/// The parameters array is unwrapped before the call. The object returned is passed back raw
	/// and not converted to any wrapper type.
	/// </summary>
	object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
	{
		return this.mIIsmOpenUTieRebar.Command(command, parameters.GetInterface());
	}
	/// <summary>
	/// Equivalence is judged by the wrapped objects; the other object is unwrapped through its
	/// IIsmObject.GetInterface.
	/// </summary>
	bool IIsmObject.EquivalentTo(IIsmObject otherObject)
	{
		return this.mIIsmOpenUTieRebar.EquivalentTo(otherObject.GetInterface());
	}
	string IIsmObject.DifferencesFrom(IIsmObject otherObject)
	{
		return this.mIIsmOpenUTieRebar.DifferencesFrom(otherObject.GetInterface());
	}
	/// <summary>
	/// The explicit cast throws InvalidCastException if the unwrapped skipChecks is not an
	/// IEnumerable&lt;string&gt;. The result is wrapped without a null test.
	/// </summary>
	IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
	{
		return new CIList_IIsmStandardsError_(this.mIIsmOpenUTieRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
	}
	void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
	{
		 this.mIIsmOpenUTieRebar.AssignToSubStructure(subStructure.GetInterface());
	}
	void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
	{
		 this.mIIsmOpenUTieRebar.RemoveFromSubStructure(subStructure.GetInterface());
	}
	/// <summary>
	/// Property values pass through as raw objects, in both directions, with no wrapping.
	/// </summary>
	object IIsmPropertyHolder.GetProperty(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.GetProperty(propertyName);
	}
	object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
	{
		return this.mIIsmOpenUTieRebar.GetPropertyOrDefault(propertyName, defaultValue);
	}
	void IIsmPropertyHolder.SetProperty(string propertyName, object value)
	{
		 this.mIIsmOpenUTieRebar.SetProperty(propertyName, value);
	}
	bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.IsPropertySupported(propertyName);
	}
	bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.IsPropertyDefined(propertyName);
	}
	void IIsmPropertyHolder.ClearProperty(string propertyName)
	{
		 this.mIIsmOpenUTieRebar.ClearProperty(propertyName);
	}
	/// <summary>
	/// This is the only property-holder method that wraps an API object, and it returns null when
	/// the wrapped object finds no info.
	/// </summary>
	IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retVal = this.mIIsmOpenUTieRebar.GetPropertyInfo(propertyName);
		if ((object)retVal == null) {
			return null;
		}
		return new CIIsmPropertyInfo(retVal);
	}
	/// <summary>
	/// SupportedProperties, DefinedProperties and DefinedCustomProperties all wrap the returned
	/// list in a new CIList_string_ without a null test.
	/// </summary>
	WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
	{
		return new CIList_string_(this.mIIsmOpenUTieRebar.SupportedProperties());
	}
	WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
	{
		return new CIList_string_(this.mIIsmOpenUTieRebar.DefinedProperties());
	}
	string IIsmPropertyHolder.GetUserValueString(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.GetUserValueString(propertyName);
	}
	void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
	{
		 this.mIIsmOpenUTieRebar.SetUserValueString(propertyName, userValue);
	}
	string IIsmPropertyHolder.GetCustomProperty(string propertyName)
	{
		return this.mIIsmOpenUTieRebar.GetCustomProperty(propertyName);
	}
	void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
	{
		 this.mIIsmOpenUTieRebar.SetCustomProperty(propertyName, value);
	}
	void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
	{
		 this.mIIsmOpenUTieRebar.ClearCustomProperty(propertyName);
	}
	void IIsmPropertyHolder.ClearAllCustomProperties()
	{
		 this.mIIsmOpenUTieRebar.ClearAllCustomProperties();
	}
	WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
	{
		return new CIList_string_(this.mIIsmOpenUTieRebar.DefinedCustomProperties());
	}
	/// <summary>
	/// The list of names to keep is unwrapped with GetInterface before the wrapped call.
	/// </summary>
	void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
	{
		 this.mIIsmOpenUTieRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
	}
	/// <summary>
	/// These explicit GetInterface variants all return the same field. They compile because the
	/// wrapped type converts implicitly to each base API interface. Which variant runs depends on
	/// the static type of the caller's reference.
	/// </summary>
	[ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar.GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	[ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	[ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	[ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	[ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
	{
		return this.mIIsmOpenUTieRebar;
	}
	/// <summary>
	/// Returns the wrapped object typed only as object, for callers that do not know its API type.
	/// </summary>
	[ComVisible(false)]
	public object GetOriginalObject() {
		return this.mIIsmOpenUTieRebar;
	}
}
}
