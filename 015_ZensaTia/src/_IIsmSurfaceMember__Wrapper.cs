/*
 * Adapts the optional properties of an ISM surface member to the WellaNor nullable interfaces,
 * with one forwarding class per property. The automatic area, volume and weight are read-only, so
 * their setters and Clear throw, while bending behavior and load resistance can be written or
 * cleared. Each Value getter throws a plain Exception when the ISM property is unset, so callers
 * check HasValue first.
 */
using System;
using ISM = Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia {
	/// <summary>
	/// Read-only AutoArea wrapper. The getter reads the property directly on IIsmSurfaceMember and
	/// throws when it is null rather than returning 0.
	/// </summary>
	internal class CIIsmSurfaceMember_AutoArea : INullableDouble {
		private ISM.IIsmSurfaceMember mOriginal;
		public CIIsmSurfaceMember_AutoArea(ISM.IIsmSurfaceMember Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmSurfaceMember tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoArea;
				if(tempRes.HasValue) {
					return mOriginal.AutoArea.Value;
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
				return mOriginal.AutoArea.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Read-only AutoVolume wrapper. The getter throws when the volume is unset, and the setter and
	/// Clear also throw.
	/// </summary>
	internal class CIIsmSurfaceMember_AutoVolume : INullableDouble {
		private ISM.IIsmSurfaceMember mOriginal;
		public CIIsmSurfaceMember_AutoVolume(ISM.IIsmSurfaceMember Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmSurfaceMember tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoVolume;
				if(tempRes.HasValue) {
					return mOriginal.AutoVolume.Value;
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
				return mOriginal.AutoVolume.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Read-only AutoWeight wrapper. Assigning Value or calling Clear always throws.
	/// </summary>
	internal class CIIsmSurfaceMember_AutoWeight : INullableDouble {
		private ISM.IIsmSurfaceMember mOriginal;
		public CIIsmSurfaceMember_AutoWeight(ISM.IIsmSurfaceMember Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmSurfaceMember tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.AutoWeight;
				if(tempRes.HasValue) {
					return mOriginal.AutoWeight.Value;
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
				return mOriginal.AutoWeight.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
	/// <summary>
	/// Writable wrapper for BendingBehavior. The getter reaches it through the
	/// IIsmSurfaceMemberRegion view, to which the surface member converts implicitly.
	/// </summary>
	internal class CIIsmSurfaceMember_BendingBehavior : INullableIsmSurfaceMemberBendingBehavior {
		private ISM.IIsmSurfaceMember mOriginal;
		public CIIsmSurfaceMember_BendingBehavior(ISM.IIsmSurfaceMember Original) {
			mOriginal = Original;
		}
		public IsmSurfaceMemberBendingBehavior Value
		{
			get
			{
				ISM.IIsmSurfaceMemberRegion tempOriginal = mOriginal;
				Nullable<ISM.IsmSurfaceMemberBendingBehavior> tempRes;
				tempRes = tempOriginal.BendingBehavior;
				if(tempRes.HasValue) {
					return mOriginal.BendingBehavior.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				mOriginal.BendingBehavior = value;
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.BendingBehavior.HasValue;
			}
		}
		public void Clear() {
			// Assigns null to the ISM property; this is how bending behavior is returned to unset
			// through the wrapper.
			mOriginal.BendingBehavior = null;
		}
	}
	/// <summary>
	/// Writable wrapper for LoadResistance, read through the IIsmSpanningMember view. The setter
	/// and Clear write straight to the surface member.
	/// </summary>
	internal class CIIsmSurfaceMember_LoadResistance : INullableIsmLoadResistance {
		private ISM.IIsmSurfaceMember mOriginal;
		public CIIsmSurfaceMember_LoadResistance(ISM.IIsmSurfaceMember Original) {
			mOriginal = Original;
		}
		public IsmLoadResistance Value
		{
			get
			{
				ISM.IIsmSpanningMember tempOriginal = mOriginal;
				Nullable<ISM.IsmLoadResistance> tempRes;
				tempRes = tempOriginal.LoadResistance;
				if(tempRes.HasValue) {
					return mOriginal.LoadResistance.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				mOriginal.LoadResistance = value;
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.LoadResistance.HasValue;
			}
		}
		public void Clear() {
			mOriginal.LoadResistance = null;
		}
	}
}
