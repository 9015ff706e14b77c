using System.IO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Json;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Newtonsoft.Json;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// The schema file Data/PlantTest.01.00.ecschema.xml: classes Pump (Name, Flow, an int array Ratings and a
    /// struct Site of the struct class Address) and Tank (Volume), and the relationship PumpFeedsTank from Pump to Tank.
    /// </summary>
    public class XmlTests
    {
        static IECSchema ReadSchemaFile()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(XmlTests).Assembly.Location), "Data", "PlantTest.01.00.ecschema.xml");
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(File.OpenRead(path)))
                return reader.Deserialize();
        }

        static void AssertPlantSchema(IECSchema schema)
        {
            Assert.Equal("PlantTest", schema.Name);
            Assert.Equal(1, schema.VersionMajor);
            IECClass pump = schema.GetClass("Pump");
            Assert.Equal("double", pump["Flow"].Type.Name);
            Assert.True(pump["Ratings"].Type is IECArrayType);
            Assert.Same(schema.GetClass("Address"), pump["Site"].Type);
            Assert.True(schema.GetClass("Address").IsStruct);
            Assert.NotNull(schema.GetClass("Tank")["Volume"]);
            IECRelationshipClass feeds = (IECRelationshipClass)schema.GetClass("PumpFeedsTank");
            Assert.True(feeds.Source.SupportsClass(pump));
            Assert.True(feeds.Target.SupportsClass(schema.GetClass("Tank")));
            Assert.False(feeds.Target.SupportsClass(pump));
        }

        [Fact]
        public void SchemaFileIsReadAndWrittenBack()
        {
            IECSchema schema = ReadSchemaFile();
            AssertPlantSchema(schema);

            string xml = new ECSchemaXmlStringWriter().Serialize(schema);
            Assert.Contains("<ECRelationshipClass typeName=\"PumpFeedsTank\"", xml);

            AssertPlantSchema(new ECSchemaXmlStringReader(xml).Deserialize());
        }

        [Fact]
        public void CustomAttributesAfterAnEmptyCustomAttributesElementAreRead()
        {
            const string xml = "<ECSchema schemaName=\"Notes\" nameSpacePrefix=\"n\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
                             + "<ECClass typeName=\"Note\" isCustomAttributeClass=\"True\" isDomainClass=\"False\"><ECProperty propertyName=\"Text\" typeName=\"string\" /></ECClass>"
                             + "<ECClass typeName=\"Valve\"><ECCustomAttributes />"
                             + "<ECProperty propertyName=\"Size\" typeName=\"int\"><ECCustomAttributes><Note xmlns=\"Notes.01.00\"><Text>mm</Text></Note></ECCustomAttributes></ECProperty>"
                             + "</ECClass></ECSchema>";

            IECSchema schema = new ECSchemaXmlStringReader(xml).Deserialize();

            Assert.Equal("mm", schema.GetClass("Valve")["Size"].GetCustomAttributes("Note")["Text"].StringValue);
        }

        static void AssertPumpValues(IECInstance pump)
        {
            Assert.Equal("P-101", pump["Name"].StringValue);
            Assert.Equal(12.5, pump["Flow"].DoubleValue);
            IECArrayValue ratings = (IECArrayValue)pump["Ratings"].ContainedValues;
            Assert.Equal(2, ratings.Count);
            Assert.Equal(7, ratings[1].IntValue);
            Assert.Equal("Main St", pump["Site.Street"].StringValue);
        }

        [Fact]
        public void InstanceRoundTripsThroughXmlAndJson()
        {
            IECSchema schema = ReadSchemaFile();
            IECInstance pump = schema.GetClass("Pump").CreateInstance();
            pump.InstanceId = "p1";
            pump["Name"].StringValue = "P-101";
            pump["Flow"].DoubleValue = 12.5;
            IECArrayValue ratings = (IECArrayValue)pump["Ratings"].ContainedValues;
            ratings.Add().IntValue = 3;
            ratings.Add().IntValue = 7;
            pump["Site.Street"].StringValue = "Main St";
            AssertPumpValues(pump);

            string xml = new ECInstanceXmlStringWriter().Serialize(pump);
            IECInstance fromXml = new ECInstanceXmlStringReader(schema, xml).Deserialize();
            Assert.Equal("p1", fromXml.InstanceId);
            AssertPumpValues(fromXml);

            ECInstanceJsonConverter converter = new ECInstanceJsonConverter(null, schema);
            string json = JsonConvert.SerializeObject(pump, converter);
            Assert.Contains("\"className\":\"Pump\"", json);
            IECInstance fromJson = JsonConvert.DeserializeObject<IECInstance>(json, converter);
            Assert.Equal("p1", fromJson.InstanceId);
            AssertPumpValues(fromJson);
        }

        [Fact]
        public void ReadersRejectMalformedXmlAndUnknownClasses()
        {
            const string broken = "<ECSchema schemaName=\"Broken\" nameSpacePrefix=\"b\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
                                + "<ECClass typeName=\"A\"><ECProperty propertyName=\"X\" typeName=\"int\"></ECClass></ECSchema>";
            Assert.ThrowsAny<ECObjectsException>(() => new ECSchemaXmlStringReader(broken).Deserialize());

            ECInstanceJsonConverter converter = new ECInstanceJsonConverter(null, ReadSchemaFile());
            Assert.Throws<ECObjectsException.ClassNotFound>(() =>
                JsonConvert.DeserializeObject<IECInstance>("{\"className\":\"Pipe\",\"properties\":{}}", converter));
        }
    }
}
