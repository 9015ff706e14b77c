using Bentley.Connect.Client.Common;
using Xunit;

namespace Bentley.Connect.Client.Common.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void Xml_is_indented_and_text_that_is_not_xml_comes_back_unchanged()
        {
            Assert.Contains("\n  <b />", Utils.PrettyPrintXML("<a><b/></a>"));
            Assert.Equal("<a><b></a>", Utils.PrettyPrintXML("<a><b></a>"));
        }
    }
}
