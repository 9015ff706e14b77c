using System.IO;
using System.Xml;
using Xunit;

namespace Bentley.ClashDetection.Tests
    {
    /// <summary>An element set's criteria as a job's XML holds them.</summary>
    public class CriteriaListTests
        {
        [Fact]
        public void ReadXml_EmptyGroupBeforeAnother_ReadsTheOther ()
            {
            CriteriaList list = new CriteriaList ();
            using (XmlReader reader = XmlReader.Create (new StringReader ("<ElementSet version=\"1.0\"><Levels/><References><Reference>walls.dgn</Reference></References></ElementSet>")))
                Assert.True (list.ReadXml (reader));

            Assert.Equal ("walls.dgn", Assert.Single (list).Identifier);
            }
        }
    }
