/*
 * Converts geometry given in aUnit into the receiving unit by copying it with CopyWithScale and a
 * conversion factor. It throws a conversion exception when the dimensions differ or when either
 * unit has a converter that is not a plain factor.
 */
using Bentley.Units.Core;
using Bentley.Exceptions;
using System.Globalization;

namespace Bentley.GeometryNET.Common
{
	public static class UnitsExtension // extends Unit with special stuff for GeometryNET
	{
		public static IGeometry ConvertFrom(this Unit unit, IGeometry aGeometry, Unit aUnit)
		{
			// When the units are the same, the method returns the same geometry object, not a
			// copy.
			if (aUnit == unit) return aGeometry;
			if (!unit.CanConvertBetween (aUnit))
			throw ThrowingPolicy.Apply(new Unit.ConversionException(string.Format (CultureInfo.CurrentCulture, TextManager.Current["ConversionException_IncompatibleDimensionsDimensionDimension"], aUnit.Dimension.Label, aUnit.Label, aUnit.BaseUnit.Label, unit.Dimension.Label, unit.Label, unit.BaseUnit.Label)));
			
			// Matching dimensions are not enough; both units must use FactorConverter.
			if ((!(unit.UnitConverter is FactorConverter)) || (!(aUnit.UnitConverter is FactorConverter)))
			throw ThrowingPolicy.Apply(new Unit.ConversionException());
            else
			{
				double factor = aUnit.ConversionFactor (unit);
				CopyWithScale copy = new CopyWithScale (factor);
				return copy.Copy (aGeometry);
			}
		}
	}
}
