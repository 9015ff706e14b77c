/*
 * Tests instance transformation driven by a schema map read from an XML file. The constructor
 * builds a source schema with Valve and Gauge and a target schema with ShutoffValve, and attaches
 * an expression to ColorCode so that its value is looked up in the map's Colours value map.
 * ReadMaps loads the mapping file from beside the test assembly and wraps the one map in a
 * collection for InstanceTransformation.Transform. Transform fills the target instance in place
 * and returns the properties it could not transform. Gauge has no class map, and two more data
 * files cover a file that is not XML and a well-formed file the map reader cannot use.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// Instances of "TxSource:Valve" (Tag, Colour, Diameter) transformed into "TxTarget:ShutoffValve"
    /// (Tag, ColorCode, NominalDiameter) by the mapping file Data/ValveMap.xml: the class and two
    /// properties are renamed, and ColorCode takes Colour through the file's value map "Colours".
    /// </summary>
    public class TransformationTests
    {
        readonly IECSchema source;
        readonly IECSchema target;

        public TransformationTests()
        {
            source = new ECSchema("TxSource", 1, 0, "txs");
            IECClass valve = new ECClass("Valve");
            source.AddClass(valve);
            valve.Add(new ECProperty("Tag", ECObjects.StringType));
            valve.Add(new ECProperty("Colour", ECObjects.StringType));
            valve.Add(new ECProperty("Diameter", ECObjects.DoubleType));
            IECClass gauge = new ECClass("Gauge");
            source.AddClass(gauge);
            gauge.Add(new ECProperty("Tag", ECObjects.StringType));

            target = new ECSchema("TxTarget", 1, 0, "txt");
            IECClass shutoffValve = new ECClass("ShutoffValve");
            target.AddClass(shutoffValve);
            shutoffValve.Add(new ECProperty("Tag", ECObjects.StringType));
            IECProperty colorCode = new ECProperty("ColorCode", ECObjects.StringType);
            shutoffValve.Add(colorCode);
            shutoffValve.Add(new ECProperty("NominalDiameter", ECObjects.DoubleType));
            // The target property looks its value up in the map's value map.
            new PropertyTransformationExpression(null, "Transform.GetMappedValue(\"Colours\", SourceValue)").ApplyTo(colorCode);
        }

        static string DataFile(string name)
        {
            // Data files are found next to the built test assembly rather than in the working
            // directory, so they have to be copied to the output folder.
            return Path.Combine(Path.GetDirectoryName(typeof(TransformationTests).Assembly.Location), "Data", name);
        }

        static SchemaMapCollection ReadMaps()
        {
            IECSchemaMap map;
            // Zero is the status of a successful read; checking it here makes a broken mapping
            // file fail the test at this point and not later.
            Assert.Equal(0, SchemaMapHelper.ReadSchemaMapFromFile(DataFile("ValveMap.xml"), out map));
            // Transform takes a collection of maps, so the one map read is wrapped in one.
            return new SchemaMapCollection(map);
        }

        [Fact]
        public void MappingFileTransformsAnInstanceIntoTheTargetClass()
        {
            IECInstance valve = source.GetClass("Valve").CreateInstance();
            valve.InstanceId = "v1";
            valve["Tag"].StringValue = "V-101";
            valve["Colour"].StringValue = "red";
            valve["Diameter"].DoubleValue = 2.5;
            IECInstance shutoffValve = target.GetClass("ShutoffValve").CreateInstance();

            // Transform writes into shutoffValve and returns a list of property failures, which is
            // empty here.
            IList<PropertyTransformationFailureInfo> failures = InstanceTransformation.Transform(valve, shutoffValve, ReadMaps(), true);

            Assert.Empty(failures);
            // The instance id is carried over from the source along with the property values.
            Assert.Equal("v1", shutoffValve.InstanceId);
            Assert.Equal("V-101", shutoffValve["Tag"].StringValue);
            // "red" reaches ColorCode only through the Colours value map, which gives "R".
            Assert.Equal("R", shutoffValve["ColorCode"].StringValue);
            // The double is compared to six decimal places.
            Assert.Equal(2.5, shutoffValve["NominalDiameter"].DoubleValue, 6);
        }

        [Fact]
        public void ClassWithoutAClassMapIsNotTransformed()
        {
            IECInstance gauge = source.GetClass("Gauge").CreateInstance();
            gauge["Tag"].StringValue = "G-7";
            IECInstance shutoffValve = target.GetClass("ShutoffValve").CreateInstance();

            // A source class with no class map makes Transform throw instead of returning
            // failures.
            Assert.Throws<InstanceTransformationFailureException>(() => InstanceTransformation.Transform(gauge, shutoffValve, ReadMaps(), false));
        }

        [Fact]
        public void BadMappingFileGivesNoMap()
        {
            IECSchemaMap map;
            // Not XML at all: the parser's error reaches the caller.
            Assert.Throws<XmlException>(() => SchemaMapHelper.ReadSchemaMapFromFile(DataFile("BadMap.xml"), out map));
            // XML of a class the map schema doesn't have: failure status 21, no map.
            Assert.Equal(21, SchemaMapHelper.ReadSchemaMapFromFile(DataFile("WrongClassMap.xml"), out map));
            // The out argument is left null when the read ends with a failure status.
            Assert.Null(map);
        }
    }
}
