using System.Globalization;
using System.Threading;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.GeometryNET;
using Bentley.Units.Core;
using Xunit;

namespace Bentley.ModelingFramework.MicrostationTools.Tests
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;

    /// <summary>The in-view value editors: a float label's text in display units, the edited display value back
    /// into the stored unit, and the EC-bound label reading and writing its instance's double property.</summary>
    [Collection("display preferences")]
    public class ValueEditorTests : System.IDisposable
    {
        private static readonly DPoint3d Origin = DPoint3d.FromXYZ(0, 0, 0);
        private static readonly DVector3d Direction = DVector3d.FromXYZ(1, 0, 0);
        private readonly IECInstance m_beam;
        private readonly DisplayUnitSpecification m_inMetres;
        private readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

        /// <summary>Exposes the label's protected text and unit conversions.</summary>
        private sealed class Label : FloatEditControl
        {
            public Label(double value, int precision) : base(Origin, Origin, Direction, value, precision) { }
            public string Text(double value) { return GetValueString(value); }
            public void Edited(double displayValue) { SetFromDisplayValue(displayValue); }
            public double Shown { get { return GetDisplayValue(m_value); } }
        }

        private sealed class EcLabel : EcFloatEditControl
        {
            public EcLabel(string property, IECInstance instance) : base(Origin, Origin, Direction, property, instance) { }
            public string Text() { return GetValueString(0); }
        }

        /// <summary>A small units catalogue, loaded the way the units schema loader fills LibraryUnits.Current.</summary>
        private static void LoadUnits()
        {
            LibraryUnits library = LibraryUnits.Current;
            if (null != library.GetUnit("METRE"))
                return;
            StandardUnitSystems.Initialize(library);
            Dimension length = new Dimension("L", "Length", "Length", null);
            Dimension mass = new Dimension("M", "Mass", "Mass", null);
            library.AddDimensions(new[] { length, mass });
            Unit metre = new Unit("METRE", length, StandardUnitSystems.Si, null, new BaseUnitConverter());
            library.AddUnits(new[] {
                metre,
                new Unit("MILLIMETRE", length, StandardUnitSystems.Si, metre, 1000.0),
                new Unit("KILOGRAM", mass, StandardUnitSystems.Si, null, new BaseUnitConverter()) });
        }

        public ValueEditorTests()
        {
            LoadUnits();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            IECSchema schema = new ECSchema("Framing", 1, 0, "fr");
            IECClass beam = new ECClass("Beam");
            schema.AddClass(beam);
            beam.Add(new ECProperty("Length", ECObjects.ECObjects.DoubleType));
            beam.Add(new ECProperty("Weight", ECObjects.ECObjects.DoubleType));
            beam.Add(new ECProperty("Mark", ECObjects.ECObjects.StringType));
            m_beam = beam.CreateInstance();
            m_beam["Length"].DoubleValue = 1500;
            m_beam["Weight"].DoubleValue = 90;
            m_beam["Mark"].StringValue = "B1";
            PerInstanceUnitOverrides.SetUnitOverride(m_beam, "Length", StandardUnits.MILLIMETRE);
            PerInstanceUnitOverrides.SetUnitOverride(m_beam, "Weight", StandardUnits.KILOGRAM);

            UnitSpecification lengthSpec = ECSchemaUnitsManager.GetManagerForSchema(schema).GetUnitSpecification(m_beam["Length"]);
            m_inMetres = new DisplayUnitSpecification { DisplayFormatKey = lengthSpec.BuildUnitSpecificationKey(), DisplayUnit = StandardUnits.METRE, DisplayFormatString = "F3" };
            UnitDisplayPreferences.Current.SetDisplayUnitSpecification(m_inMetres);
        }

        public void Dispose()
        {
            UnitDisplayPreferences.Current.RemoveDisplayUnitSpecification(m_inMetres);
            Thread.CurrentThread.CurrentCulture = m_culture;
        }

        [Fact]
        public void UnitlessValueIsShownAtItsPrecisionAndKeptAsEdited()
        {
            Label label = new Label(2.5, 3);
            Assert.Equal("2.500", label.Text(2.5));
            Assert.Equal("-0.25", new Label(0, 2).Text(-0.254));
            label.Edited(7.25);
            Assert.Equal(7.25, label.PropertyValue);
            Assert.Equal(0.0, label.GetValueAsMM());
        }

        [Fact]
        public void StoredMillimetresAreShownAndEditedInMetres()
        {
            Label label = new Label(1500, 3);
            Assert.True(label.SetUnitsFromECProperty(m_beam, m_beam["Length"]));
            Assert.Equal("1.500 " + StandardUnits.METRE.ShortLabel, label.Text(1500));
            Assert.Equal(1.5, label.Shown, 9);

            label.Edited(2.25);
            Assert.Equal(2250, label.PropertyValue, 9);
            Assert.Equal(2250, label.GetValueAsMM(), 9);
            Assert.True(label.SetValueFromMM(40));
            Assert.Equal(40, label.PropertyValue, 9);
        }

        [Fact]
        public void UnitsAreRefusedForPropertiesThatAreNotLengthsOrNotDoubles()
        {
            Label label = new Label(3, 3);
            Assert.False(label.SetUnitsFromECProperty(m_beam, m_beam["Mark"]));
            Assert.False(label.SetUnitsFromECProperty(m_beam, null));
            Assert.Equal("3.000", label.Text(3));

            // A weight has a unit but no millimetres: the value stays as it was.
            label.SetUnitsFromECProperty(m_beam, m_beam["Weight"]);
            Assert.False(label.SetValueFromMM(10));
            Assert.Equal(3, label.PropertyValue);
            Assert.Equal(0.0, label.GetValueAsMM());
        }

        [Fact]
        public void EcLabelShowsThePropertyInDisplayUnitsAndWritesEditsBackInStoredUnits()
        {
            EcLabel label = new EcLabel("Length", m_beam);
            Assert.Equal(1.5, label.PropertyValue, 9);
            Assert.Equal("1.500 " + StandardUnits.METRE.ShortLabel, label.Text());

            label.SetValueString(2.0);
            Assert.Equal(2000, m_beam["Length"].DoubleValue, 9);
            Assert.Equal("2.000 " + StandardUnits.METRE.ShortLabel, label.Text());
        }

        [Fact]
        public void EditsWithoutADisplayUnitAreKeptAsTyped()
        {
            // A weight has a unit but no display unit.
            new EcLabel("Weight", m_beam).SetValueString(95);
            Assert.Equal(95, m_beam["Weight"].DoubleValue);

            // Units taken again from a property that has lost its unit.
            Label label = new Label(1500, 3);
            label.SetUnitsFromECProperty(m_beam, m_beam["Length"]);
            PerInstanceUnitOverrides.RemoveUnitOverride(m_beam, "Length");
            label.SetUnitsFromECProperty(m_beam, m_beam["Length"]);
            label.Edited(3.5);
            Assert.Equal(3.5, label.PropertyValue);
        }

        [Fact]
        public void EcLabelOfAPropertyWithoutUnitOrNotDoubleShowsThePlainNumber()
        {
            m_beam["Length"].DoubleValue = 1500;
            PerInstanceUnitOverrides.RemoveUnitOverride(m_beam, "Length");
            EcLabel label = new EcLabel("Length", m_beam);
            Assert.Equal("1500", label.Text());
            label.SetValueString(12.5);
            Assert.Equal(12.5, m_beam["Length"].DoubleValue);

            Assert.ThrowsAny<System.Exception>(() => new EcLabel("Mark", m_beam));
        }
    }
}
