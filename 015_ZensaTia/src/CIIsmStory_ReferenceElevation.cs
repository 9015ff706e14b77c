/*
 * Exposes a story's optional ReferenceElevation through the WellaNor nullable-double interface,
 * reading and writing the ISM story on each call. Value throws when no elevation is set, and Clear
 * writes null back to the story.
 */
using System;
using ISM = Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia {
	internal class CIIsmStory_ReferenceElevation : INullableDouble {
		private ISM.IIsmStory mOriginal;
		public CIIsmStory_ReferenceElevation(ISM.IIsmStory Original) {
			mOriginal = Original;
		}
		public System.Double Value {
			get {
				ISM.IIsmStory tempOriginal = mOriginal;
				Nullable<Double> tempRes;
				tempRes = tempOriginal.ReferenceElevation;
				if(tempRes.HasValue) {
					return mOriginal.ReferenceElevation.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set  {
				mOriginal.ReferenceElevation = value;
			}
		}
		public System.Boolean HasValue {
			get {
				return mOriginal.ReferenceElevation.HasValue;
			}
		}
		public void Clear() {
			mOriginal.ReferenceElevation = null;
		}
	}
}
