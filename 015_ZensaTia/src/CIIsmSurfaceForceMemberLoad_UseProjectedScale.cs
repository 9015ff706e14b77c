/*
 * Exposes a surface force member load's optional UseProjectedScale flag as a WellaNor nullable
 * bool, forwarding every read and write to the ISM load. The getter reads the flag through
 * IIsmForceMemberLoad, which the surface load interface extends, and throws when the flag is
 * unset.
 */
using System;
using ISM = Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia {
	internal class CIIsmSurfaceForceMemberLoad_UseProjectedScale : INullableBool {
		private ISM.IIsmSurfaceForceMemberLoad mOriginal;
		public CIIsmSurfaceForceMemberLoad_UseProjectedScale(ISM.IIsmSurfaceForceMemberLoad Original) {
			mOriginal = Original;
		}
		public System.Boolean Value {
			get {
				ISM.IIsmForceMemberLoad tempOriginal = mOriginal;
				Nullable<Boolean> tempRes;
				tempRes = tempOriginal.UseProjectedScale;
				if(tempRes.HasValue) {
					return mOriginal.UseProjectedScale.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.UseProjectedScale = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.UseProjectedScale.HasValue;
			}
		}
		public void Clear() {
			mOriginal.UseProjectedScale = null;
		}
	}
}
