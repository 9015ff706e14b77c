using System;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// A specific unit within a dictionary of units (such as CustomaryLengths::Foot).
    /// The encapsulated information is not aware of the associated dictionary.
    /// This is a lightweight helper used in calculations.
    /// </summary>
    /// <see cref="IUnitConverter"/>
    /// <remarks>This class does not make any assumptions about the semantic meaning of the Name; it makes no
    /// assumptions about where Name came from and will not create Names.  
    /// The contract with the Name is that it be a non-null, non-empty string.</remarks>
    public class UnitInfo
        {
        /// <summary>
        /// Name that identifies this unit within the context of the enclosing dictionary.
        /// </summary>
        public string BaseUnitName { get; set; }

        /// <summary>
        /// The converter between this unit and the base unit of the dictionary.
        /// </summary>
        public IUnitConverter Converter { get; set; }

        /// <summary>
        /// Constructs a new unit from a unique name and an associated converter.
        /// </summary>
        /// <param name="baseUnitName">Name to be given to new unit. Contract is that it is unique within the enclosing dictionary.</param>
        /// <param name="converter">Converter between named unit and the 'base unit' of the dictionary.</param>
        public UnitInfo (string baseUnitName, IUnitConverter converter)
            {
            BaseUnitName = baseUnitName;
            Converter = converter;
            }

        /// <summary>
        /// Compare the name of this unit to that of the given unit to see if they are the same unit.
        /// </summary>
        /// <param name="unit">UnitInfo to compare to.</param>
        public bool IsCompatible (UnitInfo unit)
            {
            // Compatibility is an ordinal, case-sensitive name match; a null name here throws, and
            // so does a null unit argument.
            return BaseUnitName.Equals (unit.BaseUnitName);
            }
        /// <summary>
        /// Uses the conversion scheme of the encapsulated converters to convert a value in the current unit
        /// to the equivalent value in the specified unit.  The other unit must be 'compatible', ie have 
        /// the same Name.
        /// </summary>
        public double ConvertTo (double valueInThisUnit, UnitInfo newUnit)
            {
            // The name check must come first, because both converters only map to and from their
            // own dictionary's base unit, so unrelated units would yield a meaningless number.
            if (!IsCompatible (newUnit))
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new Unit.ConversionException ("Cannot convert between incomatible units"));
            // The value goes through the base unit: with a foot converter scaling by 0.3048 and a
            // base of metres, 10 becomes 3.048 in the base unit, then the target converter maps it
            // back.
            return newUnit.Converter.FromBaseUnit (Converter.ToBaseUnit (valueInThisUnit));
            }

        /// <summary>
        /// The ECExpression form of this unit info - just the combined name and factors.  The getter
        /// relies on the ECExpressionString of the converter.
        /// </summary>
        public string ECExpressionString
            {
            // Invariant culture keeps the expression text independent of the current thread
            // culture; the name and converter text are joined with no separator.
            get { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", BaseUnitName, Converter.ECExpressionString); }
            }
        }
    }
