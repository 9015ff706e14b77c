using System;
using System.IO;
using System.Linq;
using System.Xml;
using AC.DSTV;
using TALLENEX.StruCam.FeatureDescriptions;
using Xunit;

namespace DSTVXML.Tests
{
    public class DSTVXMLTests
    {
        // A 500 x 300 plate with two 22 mm holes and a mark text.
        private const string PlateDstv = @"ST
** plate with two holes
  C100
  D12
  P1
  P1-1
  S275
  2
  PL10*300
  B
    500.00
    300.00
     10.00
     10.00
     10.00
      0.00
     23.55
      0.80
      0.00
      0.00
      0.00
      0.00
BO
  v    100.00u    150.00     22.00
  v    400.00u    150.00     22.00
AK
  v      0.00u      0.00      0.00
  v    500.00       0.00      0.00
  v    500.00     300.00      0.00
  v      0.00     300.00      0.00
  v      0.00       0.00      0.00
SI
  v    250.00u     50.00      0.00     10 P1-1
EN
";

        private static string TempFile(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "DSTVXML.Tests." + name);
            File.WriteAllText(path, text);
            return path;
        }

        // The DSTV file kept in the XML, one line per element.
        private static string[] OriginalLines(XmlDocument xml)
        {
            return xml.SelectNodes("//OriginalFile/DSTV").Cast<XmlNode>().Select(n => n.Attributes["line"].Value).ToArray();
        }

        [Fact]
        public void DstvFileToXmlAndBack()
        {
            var converter = new DSTVXML();
            Assert.True(converter.LoadFile(TempFile("plate.nc", PlateDstv)));
            Assert.True(converter.CreateDSTVXML());

            XmlDocument xml = converter.XML;
            XmlNode plate = xml.SelectSingleNode("/NC-DATA/workpiece/plate");
            Assert.Equal("PL10*300", plate.Attributes["name"].Value);
            Assert.Equal("500", plate.Attributes["length"].Value);
            // The front face v is the web, whose hole level in DSTV-XML is h.
            Assert.Equal(new[] { "100", "400" }, xml.SelectNodes("//hl[@level='h']/hljob[@diameter='22']/vertex/@x").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal(5, xml.SelectNodes("//ol[@level='v']/cojob[@location='outer']/vertex").Count);
            Assert.Equal("P1-1", xml.SelectSingleNode("//si/sijob/@text").Value);

            string back = TempFile("back.nc", string.Join(Environment.NewLine, OriginalLines(xml)) + Environment.NewLine);
            Assert.Equal(File.ReadAllLines(TempFile("plate.nc", PlateDstv)), File.ReadAllLines(back));
            var again = new DSTVXML();
            Assert.True(again.LoadFile(back));
            Assert.Equal(new[] { 100.0, 400.0 }, again.Piece.HoleList.Select(h => h.X));
        }

        [Fact]
        public void ModifiableAttributesAreListedAndUpdatedInTheSavedXml()
        {
            var converter = new DSTVXML();
            converter.LoadFile(TempFile("plate.nc", PlateDstv));
            converter.CreateDSTVXML();
            string xmlFile = Path.Combine(Path.GetTempPath(), "DSTVXML.Tests.plate.xml");
            converter.XML.Save(xmlFile);

            var editor = new DSTVXML();
            Assert.True(editor.LoadXMLFile(xmlFile));
            Assert.Equal(DSTVXML.CAMFormat.DSTV, editor.OriginalCAMFormat);
            var attributes = editor.GetAllModifiableAttributes();
            Assert.Equal(new[] { "C100", "D12", "P1", "P1-1", "S275", "2", "PL10*300" },
                attributes.Where(a => a.Location >= 0 && a.Type < StruMISAttribute.AttributeType.ScribeText).Select(a => a.Data));
            Assert.Equal("P1-1", attributes.Single(a => a.Type == StruMISAttribute.AttributeType.ScribeText).Data);

            attributes.Single(a => a.Type == StruMISAttribute.AttributeType.Quantity).Data = "5";
            editor.UpdateAllModifiableAttributes(attributes);

            Assert.Equal("5", editor.XML.SelectSingleNode("//workpiece/@count").Value);
            Assert.Equal("  5", OriginalLines(editor.XML)[7]);
        }

        [Fact]
        public void AValueThatAlsoStandsEarlierOnItsLineIsReplacedWhereItStands()
        {
            var converter = new DSTVXML();
            converter.LoadFile(TempFile("plate.nc", PlateDstv));
            converter.CreateDSTVXML();
            var attributes = converter.GetAllModifiableAttributes();
            // The Y location 50.00 also stands inside the X location 250.00.
            attributes.Single(a => a.Type == StruMISAttribute.AttributeType.ScribeYLocation).Data = "60.00";
            converter.UpdateAllModifiableAttributes(attributes);
            Assert.Contains("  v    250.00u     60.00      0.00     10 P1-1", OriginalLines(converter.XML));

            var cam = new XmlDocument();
            cam.LoadXml("<NC-DATA><workpiece drawing='1' /><OriginalFile type='CAMv11'><DataLocation location='0' type='Drawing' data='1' />" +
                        "<CAMv11 line='Contract : C100 Revision : 1 Mark : A1' /></OriginalFile></NC-DATA>");
            var editor = new DSTVXML();
            Assert.True(editor.LoadXML(cam));
            attributes = editor.GetAllModifiableAttributes();
            attributes.Single(a => a.Type == StruMISAttribute.AttributeType.Drawing).Data = "2";
            editor.UpdateAllModifiableAttributes(attributes);
            Assert.Equal("Contract : C100 Revision : 2 Mark : A1", editor.XML.SelectSingleNode("//CAMv11/@line").Value);
        }

        [Fact]
        public void MalformedDstvHeaderIsRefused()
        {
            string broken = PlateDstv.Replace("    500.00\r\n", "    five hundred\r\n").Replace("    500.00\n", "    five hundred\n");
            string file = TempFile("broken.nc", broken);

            Assert.False(new DSTVXML().LoadFile(file));
            var error = Assert.Throws<FormatException>(() => DstvData.Load(file));
            Assert.Equal("DSTV header line 9 (length): 'five hundred' is not a number.", error.Message);
        }
    }
}
