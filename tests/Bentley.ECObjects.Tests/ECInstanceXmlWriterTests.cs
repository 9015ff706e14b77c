using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// Pumps of Data/PlantTest.01.00.ecschema.xml read from and written back to XML.
    /// </summary>
    public class ECInstanceXmlWriterTests
    {
        readonly IECSchema schema;

        public ECInstanceXmlWriterTests()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(ECInstanceXmlWriterTests).Assembly.Location), "Data", "PlantTest.01.00.ecschema.xml");
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(File.OpenRead(path)))
                schema = reader.Deserialize();
        }

        [Fact]
        public void CommentAfterAStructIsWrittenBackOnceInPlace()
        {
            IECInstance pump = schema.GetClass("Pump").CreateInstance();
            pump["Site.Street"].StringValue = "Main St";
            string xml = new ECInstanceXmlStringWriter().Serialize(pump).Replace("</Pump>", "<!--checked--></Pump>");

            string written = new ECInstanceXmlStringWriter().Serialize(new ECInstanceXmlStringReader(schema, xml).Deserialize());

            int at = written.IndexOf("<!--checked-->");
            Assert.True(at > written.IndexOf("</Site>"), written);
            Assert.Equal(at, written.LastIndexOf("<!--checked-->"));
        }
    }
}
