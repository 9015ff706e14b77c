/*
 * Holds an optional ISM enum value behind Value, HasValue and Clear, one class per enum type.
 * Reading Value while empty throws a plain Exception rather than InvalidOperationException, so
 * callers should check HasValue first. Setting Value always stores a value; only Clear or the
 * parameterless constructor leaves the wrapper empty.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;
namespace ValleDor {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CINullableIsmSurfaceMemberUse : INullableIsmSurfaceMemberUse {
		private Nullable<IsmSurfaceMemberUse> mValue;

		public CINullableIsmSurfaceMemberUse() {
			this.mValue = null;
		}

		public CINullableIsmSurfaceMemberUse(Nullable<IsmSurfaceMemberUse> Value) {
			this.mValue = Value;
		}

		public IsmSurfaceMemberUse Value {
			get {
				if (this.mValue.HasValue) {
					return this.mValue.Value;
				}
				throw new Exception("Don't has value");
			}
			set {
				this.mValue = value;
			}
		}

		public bool HasValue {
			get {
				return this.mValue.HasValue;
			}
		}

		public void Clear() {
			this.mValue = null;
		}

	}

	/// <summary>
	/// Behaves the same as CINullableIsmSurfaceMemberUse, with IsmTransition as the stored type.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CINullableIsmTransition : INullableIsmTransition {
		private Nullable<IsmTransition> mValue;

		public CINullableIsmTransition() {
			this.mValue = null;
		}

		public CINullableIsmTransition(Nullable<IsmTransition> Value) {
			this.mValue = Value;
		}

		public IsmTransition Value {
			get {
				if (this.mValue.HasValue) {
					return this.mValue.Value;
				}
				throw new Exception("Don't has value");
			}
			set {
				this.mValue = value;
			}
		}

		public bool HasValue {
			get {
				return this.mValue.HasValue;
			}
		}

		public void Clear() {
			this.mValue = null;
		}

	}

}
