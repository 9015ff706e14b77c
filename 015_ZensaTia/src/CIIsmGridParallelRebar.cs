/*
 * Adapts one Bentley ISM API 5.0 grid parallel rebar object to this library's own interface set,
 * so callers only handle local wrapper types. Object-valued properties wrap the underlying value
 * in a new local wrapper on each read, or return null when it is null. Setters unwrap their
 * argument through its GetInterface method and assign the result. Nullable scalar properties are
 * served by helper objects built once in the constructor over the same underlying object. Methods
 * forward straight to the underlying object, and every GetInterface variant and GetOriginalObject
 * hand back the one stored reference.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Hidden from COM by the attribute. Most members that take or return other wrapped types are
	/// implemented explicitly, so callers reach them only through a reference of that interface
	/// type; Id, Name, IsValid and the nullable scalars are public.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmGridParallelRebar : ITypeCast, IIsmGridParallelRebar, IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The one underlying object that every member reads, writes or forwards to; it is assigned
		/// only in the constructor.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mIIsmGridParallelRebar;
		/// <summary>
		/// Like the fifteen fields after it, this helper is created once in the constructor from
		/// the same underlying object, and its getter returns that same instance on every read.
		/// </summary>
		private CIIsmGridParallelRebar_Depth mDepth;
		private CIIsmGridParallelRebar_Width mWidth;
		private CIIsmGridParallelRebar_LayerCount mLayerCount;
		private CIIsmGridParallelRebar_BarsPerLayer mBarsPerLayer;
		private CIIsmGridParallelRebar_BarCount mBarCount;
		private CIIsmGridParallelRebar_AutoBarCount mAutoBarCount;
		private CIIsmGridParallelRebar_AutoDetailedLength mAutoDetailedLength;
		private CIIsmGridParallelRebar_AutoLayoutLength mAutoLayoutLength;
		private CIIsmGridParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
		private CIIsmGridParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
		private CIIsmGridParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
		private CIIsmGridParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
		private CIIsmGridParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
		private CIIsmGridParallelRebar_Use mUse;
		private CIIsmGridParallelRebar_StartHook mStartHook;
		private CIIsmGridParallelRebar_EndHook mEndHook;

		/// <summary>
		/// Returns the helper object rather than a raw double, so the result is never null after
		/// construction; what it reports when the depth has no value depends on the helper's own
		/// code.
		/// </summary>
		public INullableDouble Depth
		{
			get
			{
				return mDepth;
			}
		}

		public INullableDouble Width
		{
			get
			{
				return mWidth;
			}
		}

		public INullableInt LayerCount
		{
			get
			{
				return mLayerCount;
			}
		}

		public INullableInt BarsPerLayer
		{
			get
			{
				return mBarsPerLayer;
			}
		}

		/// <summary>
		/// Each read builds a new list wrapper around whatever the underlying object returns, so
		/// two reads give different wrapper instances; a null list comes back as null.
		/// </summary>
		IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions
		{
			get
			{
				if (mIIsmGridParallelRebar.BarPositions != null)
				{
					return new CIList_IIsmPoint2D_(mIIsmGridParallelRebar.BarPositions);
				}
				return null;
			}
		}

		IIsmCurve3D IIsmParallelRebar.LayoutPath
		{
			get
			{
				// The null check comes before wrapping so that a missing layout path reads as
				// null, not as a wrapper around null.
				if (mIIsmGridParallelRebar.LayoutPath == null)
				{
					return null;
				}
				return new CIIsmCurve3D(mIIsmGridParallelRebar.LayoutPath);
			}
			set
			{
				// The value is unwrapped with no null check, so assigning null makes the
				// GetInterface call fail before the underlying object is touched.
				mIIsmGridParallelRebar.LayoutPath = value.GetInterface();
			}
		}

		IIsmPoint3D IIsmParallelRebar.TAxis
		{
			get
			{
				if (mIIsmGridParallelRebar.TAxis == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmGridParallelRebar.TAxis);
			}
			set
			{
				mIIsmGridParallelRebar.TAxis = value.GetInterface();
			}
		}

		public INullableInt BarCount
		{
			get
			{
				return mBarCount;
			}
		}

		/// <summary>
		/// Gets and sets the per-bar start hook directions as a list of doubles; the getter wraps
		/// and the setter unwraps, as with the layout path.
		/// </summary>
		IList_double_ IIsmParallelRebar.StartHookDirections
		{
			get
			{
				if (mIIsmGridParallelRebar.StartHookDirections != null)
				{
					return new CIList_double_(mIIsmGridParallelRebar.StartHookDirections);
				}
				return null;
			}
			set
			{
				mIIsmGridParallelRebar.StartHookDirections = value.GetInterface();
			}
		}

		IList_double_ IIsmParallelRebar.EndHookDirections
		{
			get
			{
				if (mIIsmGridParallelRebar.EndHookDirections != null)
				{
					return new CIList_double_(mIIsmGridParallelRebar.EndHookDirections);
				}
				return null;
			}
			set
			{
				mIIsmGridParallelRebar.EndHookDirections = value.GetInterface();
			}
		}

		/// <summary>
		/// This and the next three hook axis properties are read-only here; each read returns a new
		/// axes wrapper, or null.
		/// </summary>
		IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes
		{
			get
			{
				if (mIIsmGridParallelRebar.StartHookLocalAxes == null)
				{
					return null;
				}
				return new CIIsmRebarHookAxes(mIIsmGridParallelRebar.StartHookLocalAxes);
			}
		}

		IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes
		{
			get
			{
				if (mIIsmGridParallelRebar.EndHookLocalAxes == null)
				{
					return null;
				}
				return new CIIsmRebarHookAxes(mIIsmGridParallelRebar.EndHookLocalAxes);
			}
		}

		IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes
		{
			get
			{
				if (mIIsmGridParallelRebar.StartHookGlobalAxes == null)
				{
					return null;
				}
				return new CIIsmRebarHookAxes(mIIsmGridParallelRebar.StartHookGlobalAxes);
			}
		}

		IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes
		{
			get
			{
				if (mIIsmGridParallelRebar.EndHookGlobalAxes == null)
				{
					return null;
				}
				return new CIIsmRebarHookAxes(mIIsmGridParallelRebar.EndHookGlobalAxes);
			}
		}

		public INullableInt AutoBarCount
		{
			get
			{
				return mAutoBarCount;
			}
		}

		public INullableDouble AutoDetailedLength
		{
			get
			{
				return mAutoDetailedLength;
			}
		}

		public INullableDouble AutoLayoutLength
		{
			get
			{
				return mAutoLayoutLength;
			}
		}

		public INullableDouble AutoGroupBarWeight
		{
			get
			{
				return mAutoGroupBarWeight;
			}
		}

		/// <summary>
		/// Bend radii are exchanged as a list of doubles, wrapped on read and unwrapped on write.
		/// </summary>
		IList_double_ IIsmRebar.CustomBendRadii
		{
			get
			{
				if (mIIsmGridParallelRebar.CustomBendRadii != null)
				{
					return new CIList_double_(mIIsmGridParallelRebar.CustomBendRadii);
				}
				return null;
			}
			set
			{
				mIIsmGridParallelRebar.CustomBendRadii = value.GetInterface();
			}
		}

		public INullableDouble CustomStartHookRadius
		{
			get
			{
				return mCustomStartHookRadius;
			}
		}

		public INullableDouble CustomEndHookRadius
		{
			get
			{
				return mCustomEndHookRadius;
			}
		}

		public INullableDouble CustomStartHookExtension
		{
			get
			{
				return mCustomStartHookExtension;
			}
		}

		public INullableDouble CustomEndHookExtension
		{
			get
			{
				return mCustomEndHookExtension;
			}
		}

		/// <summary>
		/// Getter and setter follow the same pattern as LayoutPath: null passes through on read,
		/// and write needs a non-null material wrapper.
		/// </summary>
		IIsmRebarMaterial IIsmRebar.Material
		{
			get
			{
				if (mIIsmGridParallelRebar.Material == null)
				{
					return null;
				}
				return new CIIsmRebarMaterial(mIIsmGridParallelRebar.Material);
			}
			set
			{
				mIIsmGridParallelRebar.Material = value.GetInterface();
			}
		}

		public INullableIsmRebarUse Use
		{
			get
			{
				return mUse;
			}
		}

		IIsmRebarCage IIsmRebar.Cage
		{
			get
			{
				if (mIIsmGridParallelRebar.Cage == null)
				{
					return null;
				}
				return new CIIsmRebarCage(mIIsmGridParallelRebar.Cage);
			}
			set
			{
				mIIsmGridParallelRebar.Cage = value.GetInterface();
			}
		}

		/// <summary>
		/// Read-only list; members are changed through AddMember and RemoveMember rather than by
		/// assigning a list.
		/// </summary>
		IList_IIsmSpanningMember_ IIsmRebar.Members
		{
			get
			{
				if (mIIsmGridParallelRebar.Members != null)
				{
					return new CIList_IIsmSpanningMember_(mIIsmGridParallelRebar.Members);
				}
				return null;
			}
		}

		public INullableIsmRebarHook StartHook
		{
			get
			{
				return mStartHook;
			}
		}

		public INullableIsmRebarHook EndHook
		{
			get
			{
				return mEndHook;
			}
		}

		/// <summary>
		/// Id, ShortId and IsValid pass the underlying values through unchanged, with no caching.
		/// </summary>
		public string Id
		{
			get
			{
				return mIIsmGridParallelRebar.Id;
			}
		}

		public string ShortId
		{
			get
			{
				return mIIsmGridParallelRebar.ShortId;
			}
		}

		public bool IsValid
		{
			get
			{
				return mIIsmGridParallelRebar.IsValid;
			}
		}

		/// <summary>
		/// Returns a new model wrapper on each read, so wrappers from separate reads are not
		/// reference-equal.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (mIIsmGridParallelRebar.Model == null)
				{
					return null;
				}
				return new CIIsmModel(mIIsmGridParallelRebar.Model);
			}
		}

		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmGridParallelRebar.IsmType;
			}
		}

		public string Name
		{
			get
			{
				return mIIsmGridParallelRebar.Name;
			}
			set
			{
				mIIsmGridParallelRebar.Name = value;
			}
		}

		public bool IsSubObject
		{
			get
			{
				return mIIsmGridParallelRebar.IsSubObject;
			}
		}

		/// <summary>
		/// The shadow object is wrapped in the general CIIsmObject type whatever its concrete kind,
		/// so callers get only the object-level interface from it.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (mIIsmGridParallelRebar.ShadowObject == null)
				{
					return null;
				}
				return new CIIsmObject(mIIsmGridParallelRebar.ShadowObject);
			}
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmGridParallelRebar.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmGridParallelRebar.AssignedToSubStructures);
				}
				return null;
			}
		}

		/// <summary>
		/// Stores the reference and builds every nullable scalar helper from the same argument. The
		/// argument is not null-checked here.
		/// </summary>
		public CIIsmGridParallelRebar(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar IIsmGridParallelRebar)
		{
			mIIsmGridParallelRebar = IIsmGridParallelRebar;
			mDepth = new CIIsmGridParallelRebar_Depth(IIsmGridParallelRebar);
			mWidth = new CIIsmGridParallelRebar_Width(IIsmGridParallelRebar);
			mLayerCount = new CIIsmGridParallelRebar_LayerCount(IIsmGridParallelRebar);
			mBarsPerLayer = new CIIsmGridParallelRebar_BarsPerLayer(IIsmGridParallelRebar);
			mBarCount = new CIIsmGridParallelRebar_BarCount(IIsmGridParallelRebar);
			mAutoBarCount = new CIIsmGridParallelRebar_AutoBarCount(IIsmGridParallelRebar);
			mAutoDetailedLength = new CIIsmGridParallelRebar_AutoDetailedLength(IIsmGridParallelRebar);
			mAutoLayoutLength = new CIIsmGridParallelRebar_AutoLayoutLength(IIsmGridParallelRebar);
			mAutoGroupBarWeight = new CIIsmGridParallelRebar_AutoGroupBarWeight(IIsmGridParallelRebar);
			mCustomStartHookRadius = new CIIsmGridParallelRebar_CustomStartHookRadius(IIsmGridParallelRebar);
			mCustomEndHookRadius = new CIIsmGridParallelRebar_CustomEndHookRadius(IIsmGridParallelRebar);
			mCustomStartHookExtension = new CIIsmGridParallelRebar_CustomStartHookExtension(IIsmGridParallelRebar);
			mCustomEndHookExtension = new CIIsmGridParallelRebar_CustomEndHookExtension(IIsmGridParallelRebar);
			mUse = new CIIsmGridParallelRebar_Use(IIsmGridParallelRebar);
			mStartHook = new CIIsmGridParallelRebar_StartHook(IIsmGridParallelRebar);
			mEndHook = new CIIsmGridParallelRebar_EndHook(IIsmGridParallelRebar);
		}

		/// <summary>
		/// Typed as the grid parallel rebar interface; the explicit GetInterface members further
		/// down return the same reference under narrower types.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		/// <summary>
		/// Forwards with no local state to update, since every property here reads from the
		/// underlying object on demand.
		/// </summary>
		void IIsmParallelRebar.PutInStandardForm()
		{
			mIIsmGridParallelRebar.PutInStandardForm();
		}

		/// <summary>
		/// The flip result is passed back unchanged; this layer does not interpret what true or
		/// false means.
		/// </summary>
		bool IIsmParallelRebar.FlipLayoutPath()
		{
			return mIIsmGridParallelRebar.FlipLayoutPath();
		}

		bool IIsmParallelRebar.FlipTAxis()
		{
			return mIIsmGridParallelRebar.FlipTAxis();
		}

		void IIsmParallelRebar.SetStartHookDirectionsInward()
		{
			mIIsmGridParallelRebar.SetStartHookDirectionsInward();
		}

		void IIsmParallelRebar.SetStartHookDirectionsOutward()
		{
			mIIsmGridParallelRebar.SetStartHookDirectionsOutward();
		}

		void IIsmParallelRebar.SetEndHookDirectionsInward()
		{
			mIIsmGridParallelRebar.SetEndHookDirectionsInward();
		}

		void IIsmParallelRebar.SetEndHookDirectionsOutward()
		{
			mIIsmGridParallelRebar.SetEndHookDirectionsOutward();
		}

		/// <summary>
		/// The direction value goes to the underlying object exactly as given; no unit conversion
		/// or range check happens here.
		/// </summary>
		void IIsmParallelRebar.SetUniformStartHookDirection(double direction)
		{
			mIIsmGridParallelRebar.SetUniformStartHookDirection(direction);
		}

		void IIsmParallelRebar.SetUniformEndHookDirection(double direction)
		{
			mIIsmGridParallelRebar.SetUniformEndHookDirection(direction);
		}

		/// <summary>
		/// Turns the int? into the nullable wrapper only when it has a value: a result of 12
		/// becomes a CINullableInt holding 12, while no value gives a null reference. This differs
		/// from the BarCount property, which always returns its helper object.
		/// </summary>
		INullableInt IIsmParallelRebar.CalculateBarCount()
		{
			int? num = mIIsmGridParallelRebar.CalculateBarCount();
			return (!num.HasValue) ? null : new CINullableInt(num);
		}

		/// <summary>
		/// Same pattern with doubles: 3.5 becomes a CINullableDouble holding 3.5, and no value
		/// gives null.
		/// </summary>
		INullableDouble IIsmParallelRebar.CalculateDetailedLength()
		{
			double? num = mIIsmGridParallelRebar.CalculateDetailedLength();
			return (!num.HasValue) ? null : new CINullableDouble(num);
		}

		INullableDouble IIsmParallelRebar.CalculateLayoutLength()
		{
			double? num = mIIsmGridParallelRebar.CalculateLayoutLength();
			return (!num.HasValue) ? null : new CINullableDouble(num);
		}

		INullableDouble IIsmParallelRebar.CalculateGroupBarWeight()
		{
			double? num = mIIsmGridParallelRebar.CalculateGroupBarWeight();
			return (!num.HasValue) ? null : new CINullableDouble(num);
		}

		/// <summary>
		/// The three tolerances are forwarded in r, s, t order with no checks.
		/// </summary>
		bool IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
		{
			return mIIsmGridParallelRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
		}

		bool IIsmParallelRebar.CopyShadowDimensions(double tolerance)
		{
			return mIIsmGridParallelRebar.CopyShadowDimensions(tolerance);
		}

		/// <summary>
		/// The member is unwrapped before the call, so the underlying object receives the API-level
		/// member, not the local wrapper.
		/// </summary>
		bool IIsmRebar.AddMember(IIsmSpanningMember member)
		{
			return mIIsmGridParallelRebar.AddMember(member.GetInterface());
		}

		bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
		{
			return mIIsmGridParallelRebar.RemoveMember(member.GetInterface());
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmGridParallelRebar.RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmGridParallelRebar.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmGridParallelRebar.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmGridParallelRebar.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmGridParallelRebar.SupportsCommand(command);
		}

		/// <summary>
		/// Only the parameters are unwrapped; the result comes back as the raw object from the
		/// underlying API and is not wrapped.
		/// </summary>
		object IIsmObject.Command(string command, Object_Array parameters)
		{
			return mIIsmGridParallelRebar.Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// Compares against the other wrapper's underlying object, so two different wrappers over
		/// the same or equivalent objects can compare equal.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmGridParallelRebar.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmGridParallelRebar.DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// The unwrapped skip list is cast to IEnumerable&lt;string&gt;, and that cast throws
		/// InvalidCastException if the unwrapped object is not one. The result is always wrapped,
		/// with no null check, unlike the property getters.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(mIIsmGridParallelRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmGridParallelRebar.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmGridParallelRebar.RemoveFromSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// Returns the raw property value as an object; values are not wrapped in local types.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmGridParallelRebar.GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmGridParallelRebar.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmGridParallelRebar.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmGridParallelRebar.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmGridParallelRebar.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmGridParallelRebar.ClearProperty(propertyName);
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// Checked for null first so that an unknown or missing property info reads as null
			// rather than as an empty wrapper.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmGridParallelRebar.GetPropertyInfo(propertyName);
			if (propertyInfo == null)
			{
				return null;
			}
			return new CIIsmPropertyInfo(propertyInfo);
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// Wrapped without a null check, as are DefinedProperties and DefinedCustomProperties.
			return new CIList_string_(mIIsmGridParallelRebar.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmGridParallelRebar.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmGridParallelRebar.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmGridParallelRebar.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmGridParallelRebar.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmGridParallelRebar.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmGridParallelRebar.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmGridParallelRebar.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmGridParallelRebar.DefinedCustomProperties());
		}

		/// <summary>
		/// The keep-list is unwrapped first; a null list fails in GetInterface before reaching the
		/// underlying object.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			mIIsmGridParallelRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// This and the next four interface-specific GetInterface members all return the same
		/// stored reference, typed for the interface being asked for.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar IIsmParallelRebar.GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmGridParallelRebar;
		}

		/// <summary>
		/// Returns the stored underlying reference typed as object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmGridParallelRebar;
		}
	}
}
