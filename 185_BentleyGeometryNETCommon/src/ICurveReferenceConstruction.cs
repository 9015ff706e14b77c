/*
 * Sets the parent curve and the reversed flag of a curve reference, then validates the reference.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface ICurveReferenceConstruction : ICurveReference , ICurve , IGeometry , IExtendable
	{
		bool SetReversed (bool reversed);
		bool SetParentCurve (ICurve parentCurve);
		bool ValidateConstruction ();
	}
}
