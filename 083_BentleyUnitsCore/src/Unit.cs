using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// A named unit of one Dimension in one UnitSystem. Its converter maps values to and from its base
    /// unit; a unit built without a base unit is a base unit itself. Two units convert into each other
    /// when they lead up to the same root base unit.
    /// </summary>
    public class Unit
        {
        public Unit(string unitName, Dimension dimension, UnitSystem unitSystem, Unit baseUnit, double conversionFactor)
            : this(unitName, dimension, unitSystem, baseUnit, new FactorConverter(conversionFactor))
            {
            }

        public Unit(string unitName, Dimension dimension, UnitSystem unitSystem, Unit baseUnit, double conversionFactor, double conversionOffset)
            : this(unitName, dimension, unitSystem, baseUnit, new FactorOffsetConverter(conversionFactor, conversionOffset))
            {
            }

        public Unit(string unitName, Dimension dimension, UnitSystem unitSystem, Unit baseUnit, IUnitConverter unitConverter)
            {
            if (string.IsNullOrEmpty(unitName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitName"));
                }
            if (null == dimension)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimension"));
                }
            if (null == unitConverter)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitConverter"));
                }

            m_name = unitName;
            m_dimension = dimension;
            m_unitSystem = unitSystem;
            m_baseUnit = baseUnit ?? this;
            m_unitConverter = unitConverter;
            dimension.Register(this);
            }

        public string Name
            {
            get { return m_name; }
            }

        public Dimension Dimension
            {
            get { return m_dimension; }
            }

        public UnitSystem UnitSystem
            {
            get { return m_unitSystem; }
            }

        /// <summary>
        /// The unit that UnitConverter converts to and from; a base unit returns itself.
        /// </summary>
        public Unit BaseUnit
            {
            get { return m_baseUnit; }
            }

        public IUnitConverter UnitConverter
            {
            get { return m_unitConverter; }
            }

        public string Label
            {
            get { return TextManager.Current[Name]; }
            }

        public string ShortLabel
            {
            get { return TextManager.Current.GetShortString(Name); }
            }

        public void SetCustomUnitLabel(string customLabel)
            {
            if (string.IsNullOrEmpty(customLabel))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customLabel"));
                }

            TextManager.Current.PutString(Name, customLabel);
            }

        public void SetCustomShortUnitLabel(string customShortLabel)
            {
            if (string.IsNullOrEmpty(customShortLabel))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customShortLabel"));
                }

            TextManager.Current.PutString(Name + TextManager.SHORT_SUFFIX, customShortLabel);
            }

        /// <summary>
        /// True when both units lead up to the same root base unit; false for null.
        /// </summary>
        public bool CanConvertBetween(Unit otherUnit)
            {
            return (null != otherUnit && RootUnit == otherUnit.RootUnit);
            }

        /// <summary>
        /// Converts a value given in <paramref name="sourceUnit"/> to this unit, through the common
        /// root base unit.
        /// </summary>
        public double ConvertFrom(double value, Unit sourceUnit)
            {
            if (null == sourceUnit)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceUnit"));
                }
            if (sourceUnit == this)
                {
                return value;
                }
            if (!CanConvertBetween(sourceUnit))
                {
                throw ThrowingPolicy.Apply(new ConversionException(string.Format(CultureInfo.CurrentCulture, TextManager.Current["ConversionException_IncompatibleDimensionsDimensionDimension"],
                    sourceUnit.Dimension.Label, sourceUnit.Label, sourceUnit.BaseUnit.Label, Dimension.Label, Label, BaseUnit.Label)));
                }

            // Up from the source unit to the root...
            for (Unit unit = sourceUnit; unit != unit.BaseUnit; unit = unit.BaseUnit)
                {
                value = unit.UnitConverter.ToBaseUnit(value);
                }

            // ...and down from the root to this unit.
            var path = new List<Unit>();
            for (Unit unit = this; unit != unit.BaseUnit; unit = unit.BaseUnit)
                {
                path.Add(unit);
                }
            for (int i = path.Count - 1; i >= 0; i--)
                {
                value = path[i].UnitConverter.FromBaseUnit(value);
                }

            return value;
            }

        /// <summary>
        /// The factor that turns a value in this unit into one in <paramref name="targetUnit"/> (for
        /// factor-only units).
        /// </summary>
        public double ConversionFactor(Unit targetUnit)
            {
            return targetUnit.ConvertFrom(1.0, this);
            }

        Unit RootUnit
            {
            get
                {
                Unit unit = this;
                while (unit != unit.BaseUnit)
                    {
                    unit = unit.BaseUnit;
                    }
                return unit;
                }
            }

        /// <summary>
        /// Thrown when a value can not be converted between two units.
        /// </summary>
        [Serializable]
        public class ConversionException : UserFriendlyException
            {
            public ConversionException()
                {
                }

            public ConversionException(string message)
                : base(message)
                {
                }

            public ConversionException(string message, Exception innerException)
                : base(message, innerException)
                {
                }

            protected ConversionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                : base(serializationInfo, streamingContext)
                {
                }
            }

        private string m_name;
        private Dimension m_dimension;
        private UnitSystem m_unitSystem;
        private Unit m_baseUnit;
        private IUnitConverter m_unitConverter;
        }
    }
