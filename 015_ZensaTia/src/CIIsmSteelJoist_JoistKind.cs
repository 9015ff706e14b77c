/*
 * Wraps an ISM steel joist so its optional JoistKind can be read through the WellaNor nullable
 * interface. Value throws when JoistKind is unset, and both the setter and Clear always throw, so
 * the wrapper supports only reads.
 */
using System;
using ISM = Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia {
	internal class CIIsmSteelJoist_JoistKind : INullableIsmSteelJoistKind {
		private ISM.IIsmSteelJoist mOriginal;
		public CIIsmSteelJoist_JoistKind(ISM.IIsmSteelJoist Original) {
			mOriginal = Original;
		}
		public IsmSteelJoistKind Value
		{
			get
			{
				ISM.IIsmSteelJoist tempOriginal = mOriginal;
				Nullable<ISM.IsmSteelJoistKind> tempRes;
				tempRes = tempOriginal.JoistKind;
				if(tempRes.HasValue) {
					return mOriginal.JoistKind.Value;
				} else {
					throw new Exception("Doesn't have value");
				}
			}
			set
			{
				throw new Exception("It's readonly");
			}
		}
		public Boolean HasValue
		{
			get
			{
				return mOriginal.JoistKind.HasValue;
			}
		}
		public void Clear() {
			throw new Exception("It's readonly");
		}
	}
}
