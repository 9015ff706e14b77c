/*
 * Adapts the optional properties of an ISM straight perpendicular rebar to the WellaNor nullable
 * interfaces, with one small class per property. Each class holds the rebar it was built with and
 * forwards every call to it without caching, so reads reflect later changes to the rebar. Each
 * Value getter throws a plain Exception when the ISM property is null, so callers check HasValue
 * first. The actual spacing, the bar and space counts and the automatic lengths and weight are
 * read-only: their setter and Clear always throw. Hook settings, Length, Spacing and Use are
 * writable, and Clear on them assigns null to the ISM property.
 */
using System;
using ISM = Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia {
	/// <summary>
	/// Read-only view of ActualSpacing. The getter reaches it through IIsmPerpendicularRebar, an
	/// interface the straight rebar converts to implicitly.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_ActualSpacing : INullableDouble {
		/// <summary>
		/// The rebar whose property is forwarded. It is stored without a null check, so a null
		/// Original fails only on the first member access, with NullReferenceException.
		/// </summary>
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_ActualSpacing(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				// The upcast only selects the interface through which the property is reached. The
				// check below and the returned value are two separate reads of the same ISM
				// property.
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.ActualSpacing;
				if(tempRes.HasValue) {
					return mOriginal.ActualSpacing.Value;
				} else {
					// An unset spacing surfaces here as a plain Exception rather than as a default
					// such as 0, so read HasValue first.
					throw new Exception("Doesn't have value");
				}
			}
			set {
				// Writes are refused outright rather than ignored, so a caller that assigns Value
				// gets an exception; the Spacing wrapper further down is the writable one.
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				// Never throws for an unset value, which makes it the guard to test before reading
				// Value.
				return mOriginal.ActualSpacing.HasValue;
			}
		}
		public void Clear() {
			// Clear is refused like the setter, so this property cannot be reset to unset through
			// the wrapper.
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Same read-only pattern as ActualSpacing, applied to the integer AutoBarCount. An unset count
	/// throws instead of reading as 0.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_AutoBarCount : INullableInt {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_AutoBarCount(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Int32 Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Int32> tempRes;
				tempRes = tempOriginal.AutoBarCount;
				if(tempRes.HasValue) {
					return mOriginal.AutoBarCount.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set {
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.AutoBarCount.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Read-only wrapper for AutoDetailedLength, reached through the IIsmPerpendicularRebar view
	/// like the other automatic quantities in this file.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_AutoDetailedLength : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_AutoDetailedLength(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoDetailedLength;
				if(tempRes.HasValue) {
					return mOriginal.AutoDetailedLength.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set {
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.AutoDetailedLength.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Read-only wrapper for AutoGroupBarWeight. Both the setter and Clear throw, so the weight can
	/// be neither overwritten nor reset.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_AutoGroupBarWeight : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_AutoGroupBarWeight(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoGroupBarWeight;
				if(tempRes.HasValue) {
					return mOriginal.AutoGroupBarWeight.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set {
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.AutoGroupBarWeight.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Read-only wrapper for AutoLayoutLength, following the same pattern: the getter throws when
	/// unset, and any write throws.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_AutoLayoutLength : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_AutoLayoutLength(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoLayoutLength;
				if(tempRes.HasValue) {
					return mOriginal.AutoLayoutLength.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set {
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.AutoLayoutLength.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Writable wrapper for CustomEndHookExtension. It is reached through the more general
	/// IIsmRebar view rather than the perpendicular-rebar view.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_CustomEndHookExtension : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_CustomEndHookExtension(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.CustomEndHookExtension;
				if(tempRes.HasValue) {
					return mOriginal.CustomEndHookExtension.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				// The double converts implicitly to the nullable ISM property, so any value,
				// including 0 or NaN, is written as a set value; nothing here checks the range.
				mOriginal.CustomEndHookExtension = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.CustomEndHookExtension.HasValue;
			}
		}
		public void Clear() {
			// Assigns null rather than zero, because the setter can only write real numbers; this
			// is how a caller returns the property to unset.
			mOriginal.CustomEndHookExtension = null;
		}
	}
	/// <summary>
	/// Writable wrapper for CustomEndHookRadius through IIsmRebar. The setter writes the value
	/// through, and Clear writes null.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_CustomEndHookRadius : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_CustomEndHookRadius(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.CustomEndHookRadius;
				if(tempRes.HasValue) {
					return mOriginal.CustomEndHookRadius.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.CustomEndHookRadius = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.CustomEndHookRadius.HasValue;
			}
		}
		public void Clear() {
			mOriginal.CustomEndHookRadius = null;
		}
	}
	/// <summary>
	/// Start-side counterpart of CustomEndHookExtension, with the same write-through setter and the
	/// same null-assigning Clear.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_CustomStartHookExtension : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_CustomStartHookExtension(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.CustomStartHookExtension;
				if(tempRes.HasValue) {
					return mOriginal.CustomStartHookExtension.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.CustomStartHookExtension = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.CustomStartHookExtension.HasValue;
			}
		}
		public void Clear() {
			mOriginal.CustomStartHookExtension = null;
		}
	}
	/// <summary>
	/// Start-side counterpart of CustomEndHookRadius. Every member forwards to
	/// CustomStartHookRadius on the ISM rebar.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_CustomStartHookRadius : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_CustomStartHookRadius(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.CustomStartHookRadius;
				if(tempRes.HasValue) {
					return mOriginal.CustomStartHookRadius.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.CustomStartHookRadius = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.CustomStartHookRadius.HasValue;
			}
		}
		public void Clear() {
			mOriginal.CustomStartHookRadius = null;
		}
	}
	/// <summary>
	/// Wraps the optional EndHook enumeration. The getter returns the ISM value as the interface's
	/// IsmRebarHook type, and the setter passes an IsmRebarHook back into the ISM property.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_EndHook : INullableIsmRebarHook {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_EndHook(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public IsmRebarHook Value
		{
			get
			{
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<ISM.IsmRebarHook> tempRes;
				tempRes = tempOriginal.EndHook;
				if(tempRes.HasValue) {
					return mOriginal.EndHook.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				mOriginal.EndHook = value;
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.EndHook.HasValue;
			}
		}
		public void Clear() {
			mOriginal.EndHook = null;
		}
	}
	/// <summary>
	/// Writable wrapper for EndHookDirection. This double is reached through the
	/// IIsmPerpendicularRebar view, whereas the hook extension and radius go through IIsmRebar.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_EndHookDirection : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_EndHookDirection(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.EndHookDirection;
				if(tempRes.HasValue) {
					return mOriginal.EndHookDirection.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.EndHookDirection = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.EndHookDirection.HasValue;
			}
		}
		public void Clear() {
			mOriginal.EndHookDirection = null;
		}
	}
	/// <summary>
	/// Length is the only property in this file that the getter reads through
	/// IIsmStraightPerpendicularRebar itself rather than through a base view. It is writable and
	/// clearable.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_Length : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_Length(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmStraightPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.Length;
				if(tempRes.HasValue) {
					return mOriginal.Length.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.Length = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.Length.HasValue;
			}
		}
		public void Clear() {
			mOriginal.Length = null;
		}
	}
	/// <summary>
	/// Read-only integer wrapper for SpaceCount, unlike the writable Spacing wrapper that follows.
	/// An unset count throws rather than reading as 0.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_SpaceCount : INullableInt {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_SpaceCount(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Int32 Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Int32> tempRes;
				tempRes = tempOriginal.SpaceCount;
				if(tempRes.HasValue) {
					return mOriginal.SpaceCount.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set {
				throw new Exception("It's readonly");
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.SpaceCount.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Writable wrapper for Spacing. The getter checks and reads it through IIsmPerpendicularRebar,
	/// while the setter and Clear assign it through the straight rebar reference.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_Spacing : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_Spacing(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.Spacing;
				if(tempRes.HasValue) {
					return mOriginal.Spacing.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.Spacing = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.Spacing.HasValue;
			}
		}
		public void Clear() {
			mOriginal.Spacing = null;
		}
	}
	/// <summary>
	/// Start-side counterpart of EndHook. It forwards StartHook through the IIsmRebar view, and its
	/// getter likewise throws when the hook is unset.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_StartHook : INullableIsmRebarHook {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_StartHook(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public IsmRebarHook Value
		{
			get
			{
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<ISM.IsmRebarHook> tempRes;
				tempRes = tempOriginal.StartHook;
				if(tempRes.HasValue) {
					return mOriginal.StartHook.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				mOriginal.StartHook = value;
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.StartHook.HasValue;
			}
		}
		public void Clear() {
			mOriginal.StartHook = null;
		}
	}
	/// <summary>
	/// Start-side counterpart of EndHookDirection. Writes go straight to StartHookDirection on the
	/// rebar.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_StartHookDirection : INullableDouble {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_StartHookDirection(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmPerpendicularRebar tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.StartHookDirection;
				if(tempRes.HasValue) {
					return mOriginal.StartHookDirection.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.StartHookDirection = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.StartHookDirection.HasValue;
			}
		}
		public void Clear() {
			mOriginal.StartHookDirection = null;
		}
	}
	/// <summary>
	/// Wraps the optional Use enumeration from IIsmRebar. The setter and Clear write straight to
	/// Use, and HasValue is the check to make before reading Value.
	/// </summary>
	internal class CIIsmStraightPerpendicularRebar_Use : INullableIsmRebarUse {
		private ISM.IIsmStraightPerpendicularRebar mOriginal;
		public CIIsmStraightPerpendicularRebar_Use(ISM.IIsmStraightPerpendicularRebar Original) {
			mOriginal = Original;
		}
		public IsmRebarUse Value
		{
			get
			{
				ISM.IIsmRebar tempOriginal = mOriginal;
				Nullable<ISM.IsmRebarUse> tempRes;
				tempRes = tempOriginal.Use;
				if(tempRes.HasValue) {
					return mOriginal.Use.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				mOriginal.Use = value;
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.Use.HasValue;
			}
		}
		public void Clear() {
			mOriginal.Use = null;
		}
	}
}
