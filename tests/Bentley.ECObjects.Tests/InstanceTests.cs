using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// Instances of a class "Pump" (string, int, double, bool, dateTime and long properties, a struct
    /// "Nozzle", a string array and a struct array of nozzles), as ordinary instances and as instances
    /// held in an ECD memory buffer.
    /// </summary>
    public class InstanceTests
    {
        readonly ECClass pump = new ECClass("Pump");
        readonly ECClass nozzle = new ECClass("Nozzle", true);

        public InstanceTests()
        {
            ECSchema schema = new ECSchema("InstTest", 1, 0, "it");
            nozzle.Add(new ECProperty("Size", ECObjects.DoubleType));
            nozzle.Add(new ECProperty("Tag", ECObjects.StringType));
            pump.Add(new ECProperty("Name", ECObjects.StringType));
            pump.Add(new ECProperty("Stages", ECObjects.IntegerType));
            pump.Add(new ECProperty("Flow", ECObjects.DoubleType));
            pump.Add(new ECProperty("Running", ECObjects.BooleanType));
            pump.Add(new ECProperty("Installed", ECObjects.DateTimeType));
            pump.Add(new ECProperty("Hours", ECObjects.LongType));
            pump.Add(new ECProperty("Inlet", nozzle));
            pump.Add(new ECProperty("Notes", new ECArrayType(ECObjects.StringType)));
            pump.Add(new ECProperty("Outlets", new ECArrayType(nozzle)));
            schema.AddClass(nozzle);
            schema.AddClass(pump);
        }

        [Fact]
        public void PrimitiveValuesAreSetReadAndNulled()
        {
            IECInstance instance = pump.CreateInstance();
            Assert.Same(pump, instance.ClassDefinition);
            Assert.Null(instance.GetPropertyValue("Stages"));

            // Enumerating all values yields unset primitives as null values; one kept past the next
            // step still names its own property.
            IEnumerator<IECPropertyValue> all = instance.GetEnumerator(true);
            all.MoveNext();
            IECPropertyValue unsetName = all.Current;
            all.MoveNext();
            Assert.Equal("Name", unsetName.Property.Name);

            DateTime installed = new DateTime(2020, 5, 17, 8, 30, 0);
            instance["Name"].StringValue = "P-101";
            instance["Stages"].IntValue = 3;
            instance["Flow"].DoubleValue = 12.5;
            instance["Running"].NativeValue = true;
            instance["Installed"].NativeValue = installed;
            instance["Hours"].NativeValue = 5000000000L;

            Assert.Equal("P-101", instance["Name"].StringValue);
            Assert.Equal(3, instance["Stages"].IntValue);
            Assert.Equal("3", instance["Stages"].StringValue);
            Assert.Equal(12.5, instance["Flow"].DoubleValue);
            Assert.Equal(true, instance["Running"].NativeValue);
            Assert.Equal(installed, instance["Installed"].NativeValue);
            Assert.Equal(5000000000L, instance["Hours"].NativeValue);

            // Text is converted to the property's type.
            instance["Stages"].StringValue = "4";
            Assert.Equal(4, instance["Stages"].IntValue);

            instance["Flow"].SetToNull();
            Assert.True(instance["Flow"].IsNull);
            Assert.Throws<ECObjectsException.NullValue>(() => instance["Flow"].DoubleValue);
        }

        [Fact]
        public void StructAndArrayValuesHoldTheirMembers()
        {
            IECInstance instance = pump.CreateInstance();
            instance["Inlet.Size"].DoubleValue = 2.5;
            IECStructValue inlet = Assert.IsAssignableFrom<IECStructValue>(instance["Inlet"]);
            Assert.Equal("Nozzle", inlet.ClassDefinition.Name);
            Assert.Equal(2.5, inlet["Size"].DoubleValue);

            IECArrayValue notes = Assert.IsAssignableFrom<IECArrayValue>(instance["Notes"]);
            notes.Add().StringValue = "checked";
            notes.Add().StringValue = "oiled";
            Assert.Equal(2, notes.Count);
            Assert.Equal("oiled", instance["Notes[1]"].StringValue);

            IECStructArrayValue outlets = Assert.IsAssignableFrom<IECStructArrayValue>(instance["Outlets"]);
            outlets.Add(nozzle)["Tag"].StringValue = "N1";
            outlets.Add(nozzle)["Tag"].StringValue = "N2";
            Assert.Equal("N2", instance["Outlets[1].Tag"].StringValue);

            notes.RemoveAt(0);
            Assert.Equal(1, notes.Count);
            Assert.Equal("oiled", notes[0].StringValue);
        }

        [Fact]
        public void WrongValueTypeAndUnknownPropertyAreRefused()
        {
            IECInstance instance = pump.CreateInstance();

            Assert.Throws<ECObjectsException.CantConvert>(() => instance["Stages"].StringValue = "many");
            Assert.True(instance["Stages"].IsNull);

            Assert.Throws<ECObjectsException.PropertyNotFound>(() => instance["Pressure"]);
            Assert.Null(instance.FindPropertyValue("Pressure", false, false, false));
            Assert.Null(instance.GetPropertyValue("Inlet.Colour"));
        }

        [Fact]
        public void DoubleOnAStringPropertyReadsBackUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                IECInstance instance = pump.CreateInstance();
                StandaloneECDInstance buffered = new StandaloneECDInstance(pump);
                instance["Name"].DoubleValue = 1.5;
                buffered["Name"].DoubleValue = 1.5;

                Assert.Equal(1.5, instance["Name"].DoubleValue);
                Assert.Equal(1.5, buffered["Name"].DoubleValue);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MemoryBufferArrayMembersAreDistinct()
        {
            StandaloneECDInstance instance = new StandaloneECDInstance(pump);
            IECArrayValue notes = (IECArrayValue)instance["Notes"];
            notes.Add().StringValue = "first";
            notes.Add().StringValue = "second";

            Assert.False(notes[0].Equals(notes[1]));
            Assert.True(notes[1].Equals(instance["Notes[1]"]));
            Assert.Equal(notes[1].GetHashCode(), instance["Notes[1]"].GetHashCode());
        }

        [Fact]
        public unsafe void MemoryBufferInstanceStoresValuesAndArrays()
        {
            StandaloneECDInstance instance = new StandaloneECDInstance(pump);
            Assert.True(instance["Name"].IsNull);

            instance["Name"].StringValue = "P-1";
            instance["Stages"].IntValue = 2;
            instance["Flow"].DoubleValue = 7.25;
            IECArrayValue notes = (IECArrayValue)instance["Notes"];
            notes.Add().StringValue = "first";
            notes.Add().StringValue = "second";
            // A longer name moves the array data that follows it in the buffer.
            instance["Name"].StringValue = "Pump number one";
            notes.Add().StringValue = "third";

            Assert.Equal("Pump number one", instance["Name"].StringValue);
            Assert.Equal(2, instance["Stages"].IntValue);
            Assert.Equal(7.25, instance["Flow"].DoubleValue);
            Assert.Equal(3, notes.Count);
            Assert.Equal("second", instance["Notes[1]"].StringValue);
            Assert.Equal("third", instance["Notes[2]"].StringValue);

            IECInstance copy = (IECInstance)instance.Clone();
            instance["Stages"].IntValue = 9;
            Assert.Equal(2, copy["Stages"].IntValue);
            Assert.Equal("first", copy["Notes[0]"].StringValue);

            // The property data starts right after the fixed section.
            fixed (byte* data = instance.MemoryBuffer.GetDataBuffer())
                Assert.Equal(instance.GetClassLayout().GetSizeOfFixedSection(), (uint)(instance.MemoryBuffer.GetPropertyData(data) - data));
        }

        [Fact]
        public void ClassLayoutDumpKeepsTheArrayKinds()
        {
            ClassLayout layout = ClassLayout.BuildFromDump(ClassLayout.GetDump(ClassLayout.BuildFromClass(pump, 0, 0)));
            PropertyLayout notes = null, outlets = null;
            layout.GetPropertyLayout(ref notes, "Notes");
            layout.GetPropertyLayout(ref outlets, "Outlets");

            Assert.True(notes.GetTypeDescriptor().IsPrimitiveArray());
            Assert.True(outlets.GetTypeDescriptor().IsStructArray());
        }
    }
}
