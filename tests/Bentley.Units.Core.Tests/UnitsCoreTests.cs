using System;

using Bentley.Units.Core;
using Xunit;

namespace Bentley.Units.Core.Tests
    {
    public class UnitsCoreTests
        {
        // Loads a small catalogue into LibraryUnits.Current the way the units schema loader does.
        static readonly object s_lock = new object();

        public UnitsCoreTests()
            {
            lock (s_lock)
                {
                LibraryUnits library = LibraryUnits.Current;
                if (null != library.GetUnit("METRE"))
                    return;

                StandardUnitSystems.Initialize(library);
                var length = new Dimension("L", "Length", "Length", null);
                var mass = new Dimension("M", "Mass", "Mass", null);
                var temperature = new Dimension("K", "Temperature", "Temperature", null);
                library.AddDimensions(new[] { length, mass, temperature });

                var metre = new Unit("METRE", length, StandardUnitSystems.Si, null, new BaseUnitConverter());
                var kelvin = new Unit("DEGREE_KELVIN", temperature, StandardUnitSystems.Si, null, new BaseUnitConverter());
                var celsius = new Unit("DEGREE_CELSIUS", temperature, StandardUnitSystems.Si, kelvin, 1.0, -273.15);
                library.AddUnits(new[] {
                    metre,
                    new Unit("FOOT", length, StandardUnitSystems.UsCustomary, metre, 1 / 0.3048),
                    new Unit("KILOGRAM", mass, StandardUnitSystems.Si, null, new BaseUnitConverter()),
                    kelvin, celsius,
                    new Unit("DEGREE_FAHRENHEIT", temperature, StandardUnitSystems.UsCustomary, celsius, 1.8, 32.0) });
                library.AddKindOfQuantity(new KindOfQuantity("LENGTH", length, "Length"));
                library.AddKindOfQuantity(new KindOfQuantity("MASS", mass, "Mass"));
                }
            }

        [Fact]
        public void Catalogue_FindsUnitDimensionAndKindOfQuantityByName()
            {
            Assert.Equal("METRE", StandardUnits.METRE.Name);
            Assert.Same(StandardDimensions.L, StandardUnits.FOOT.Dimension);
            Assert.Same(StandardDimensions.L, Dimension.FromName("L"));
            Assert.Same(StandardDimensions.L, StandardKindOfQuantities.LENGTH.Dimension);
            Assert.Same(StandardUnitSystems.UsCustomary, StandardUnits.FOOT.UnitSystem);
            Assert.Contains(StandardUnits.FOOT, StandardDimensions.L.CompatibleUnits(StandardUnits.METRE));
            }

        [Fact]
        public void ConvertFrom_GoesThroughTheBaseUnits()
            {
            Assert.Equal(3.048, StandardUnits.METRE.ConvertFrom(10.0, StandardUnits.FOOT), 9);
            // Fahrenheit -> Celsius -> Kelvin and back down: factor and offset converters in a chain.
            Assert.Equal(212.0, StandardUnits.DEGREE_FAHRENHEIT.ConvertFrom(373.15, StandardUnits.DEGREE_KELVIN), 9);
            Assert.Equal(100.0, StandardUnits.DEGREE_CELSIUS.ConvertFrom(212.0, StandardUnits.DEGREE_FAHRENHEIT), 9);
            }

        [Fact]
        public void UnitSpecification_FromNames_TakesUnitAndDimension()
            {
            UnitSpecification spec = UnitSpecification.CreateKindOfQuantity("LENGTH", "FOOT");
            Assert.Same(StandardUnits.FOOT, spec.Unit);
            Assert.Equal("L", spec.DimensionName);
            Assert.True(UnitSpecification.AreCompatible(spec, UnitSpecification.CreateKindOfQuantity("LENGTH", "METRE")));
            Assert.False(UnitSpecification.AreCompatible(spec, UnitSpecification.CreateKindOfQuantity("MASS", "KILOGRAM")));
            }

        [Fact]
        public void Conversion_IncompatibleDimensionsOrZeroFactor_Throws()
            {
            Assert.False(StandardUnits.METRE.CanConvertBetween(StandardUnits.KILOGRAM));
            var e = Assert.Throws<Unit.ConversionException>(() => StandardUnits.METRE.ConvertFrom(1.0, StandardUnits.KILOGRAM));
            Assert.Contains("KILOGRAM", e.Message);
            Assert.Throws<ArgumentException>(() => new FactorConverter(0.0));
            }

        [Fact]
        public void FactorOffsetConverter_ZeroOffset_ConvertsByFactorAlone()
            {
            var unit = new Unit("DOUBLE_METRE", StandardDimensions.L, StandardUnitSystems.Si, StandardUnits.METRE, 2.0, 0.0);
            Assert.Equal(10.0, unit.ConvertFrom(5.0, StandardUnits.METRE), 9);
            }

        [Fact]
        public void UnitSpecification_Duplicate_KeepsKindOfQuantityNameTheLibraryLacks()
            {
            UnitSpecification spec = UnitSpecification.CreateProperty("Pipe", "Length", "PIPE_LENGTH");
            UnitSpecification copy = spec.Duplicate();
            Assert.Equal("PIPE_LENGTH", copy.KindOfQuantityName);
            Assert.Equal(spec, copy);
            }

        [Fact]
        public void MissingUnit_ThrowsOrIsAddedAsPlaceholder()
            {
            Assert.Null(LibraryUnits.Current.GetUnit("FURLONG"));
            var e = Assert.Throws<UnitDoesNotExistException>(() => UnitSpecification.CreateKindOfQuantity("LENGTH", "FURLONG"));
            Assert.Equal("FURLONG", e.UnitName);
            try
                {
                MissingUnitsElementHelper.AlwaysThrowExceptionInsteadOfAskingUser = true;
                Assert.Throws<UnitDoesNotExistException>(() => MissingUnitsElementHelper.AskUserThenAddMissingUnit("FURLONG", "L"));

                MissingUnitsElementHelper.AlwaysAddUnitInsteadOfAskingUser = true;
                Unit added = MissingUnitsElementHelper.AskUserThenAddMissingUnit("FURLONG", "L");
                Assert.Same(added, LibraryUnits.Current.GetUnit("FURLONG"));
                Assert.Same(StandardDimensions.L, added.Dimension);
                }
            finally
                {
                MissingUnitsElementHelper.Reset();
                }
            }
        }
    }
