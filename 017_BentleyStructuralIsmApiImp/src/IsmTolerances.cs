/*
 * Holds fixed tolerance values for geometric comparisons, together with the same tolerances
 * converted to API units each time they are read.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
{
	public static class IsmTolerances
	{
		public static Double ProportionalTolerance { get { return 0.001; } }
		public static Double LengthTolerance { get { return 0.001; } }
		/// <summary>
		/// Defined directly as 1 mm in API units through IsmUnits, not by converting
		/// LengthTolerance, so a change to LengthTolerance does not affect it.
		/// </summary>
		public static Double LengthToleranceInApiUnits { get { return 1 * IsmUnits.OneMmInApiUnits(); } }
		/// <summary>
		/// Loose tolerances are twice the strict ones: here 2 mm in API units, and likewise
		/// LoosePlanarTolerance is 2 × 0.01 = 0.02.
		/// </summary>
		public static Double LooseLengthToleranceInApiUnits { get { return 2 * LengthToleranceInApiUnits; } }
		public static Double ClosedCurveTolerance { get { return 0.001; } }
		/// <summary>
		/// Each InApiUnits form passes the internal value through
		/// IsmUnitConverter.InternalLengthToApi on every read; nothing is stored.
		/// </summary>
		public static Double ClosedCurveToleranceInApiUnits { get { return IsmUnitConverter.InternalLengthToApi(ClosedCurveTolerance); } }
		public static Double LooseClosedCurveTolerance { get { return 2 * ClosedCurveTolerance; } }
		public static Double LooseClosedCurveToleranceInApiUnits { get { return IsmUnitConverter.InternalLengthToApi(LooseClosedCurveTolerance); } }
		public static Double CurveOnSurfaceTolerance { get { return 0.01; } }
		public static Double CurveOnSurfaceToleranceInApiUnits { get { return IsmUnitConverter.InternalLengthToApi(CurveOnSurfaceTolerance); } }
		public static Double PlanarTolerance { get { return 0.01; } }      
		public static Double PlanarToleranceInApiUnits { get { return IsmUnitConverter.InternalLengthToApi(PlanarTolerance); } }
		public static Double LoosePlanarTolerance { get { return 2 * PlanarTolerance; } }
		public static Double LoosePlanarToleranceInApiUnits { get { return IsmUnitConverter.InternalLengthToApi(LoosePlanarTolerance); } }
		public static Double VectorTolerance { get { return 0.01; } }
		public static Double LooseVectorTolerance { get { return 0.02; } }

		/// <summary>
		/// The unit-vector tolerances are far tighter than VectorTolerance, and the loose one,
		/// 0.0002, is four times the strict 0.00005 rather than double it.
		/// </summary>
		public static Double LooseUnitVectorTolerance { get { return 0.0002; } }
		public static Double UnitVectorTolerance { get { return 0.00005; } }
	}
}
