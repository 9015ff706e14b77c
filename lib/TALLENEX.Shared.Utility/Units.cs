namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// The system lengths are shown in: millimetres, or feet, inches and fractions of an inch.
    /// </summary>
    public enum UnitsOfMeasurement
    {
        Metric,
        Imperial
    }

    public enum UnitsOfMass
    {
        Kilograms,
        Tonnes,
        Pounds,
        Tons
    }

    public enum UnitsOfArea
    {
        SquareMillimetres,
        SquareMetres,
        SquareInches,
        SquareFeet
    }

    public enum UnitsOfVolume
    {
        CubicMillimetres,
        CubicMetres,
        CubicInches,
        CubicFeet
    }

    /// <summary>
    /// Units of section properties such as second moments of area (length to the n-th power).
    /// </summary>
    public enum UnitsOfNthPower
    {
        Millimetres,
        Centimetres,
        Inches
    }

    /// <summary>
    /// How imperial lengths are written: feet and inches (1'-2 1/2") or inches only (14 1/2").
    /// </summary>
    public enum InchDisplayStyle
    {
        FeetAndInches,
        InchesOnly
    }

    /// <summary>
    /// Gives the units and imperial precision in which an object shows its values.
    /// </summary>
    public interface IUnitsProvider
    {
        UnitsOfMeasurement Units { get; }
        UnitsOfMass UnitsOfMass { get; }
        UnitsOfArea UnitsOfArea { get; }
        UnitsOfVolume UnitsOfVolume { get; }

        /// <summary>
        /// The denominator imperial lengths are rounded to: 16 rounds to the nearest 1/16".
        /// </summary>
        int ImperialPrecision { get; }

        InchDisplayStyle InchesDisplayStyle { get; }
    }
}
