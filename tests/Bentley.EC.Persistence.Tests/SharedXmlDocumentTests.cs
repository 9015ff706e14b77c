using System.IO;
using System.Xml;
using Xunit;

namespace Bentley.EC.Persistence.Tests
{
    public class SharedXmlDocumentTests
    {
        [Fact]
        public void BrokenFileIsNeitherCachedNorLeftLocked()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<a><b>");
                using (SharedXmlDocument document = new SharedXmlDocument(path, "<a/>", FileAttributes.Normal, 1))
                {
                    // A failed read is tried again, not served half loaded from the cache or the lock.
                    Assert.Throws<XmlException>(() => document.GetDocument());
                    Assert.Throws<XmlException>(() => document.GetDocument());
                    Assert.Throws<XmlException>(() => document.Lock());
                    Assert.Throws<XmlException>(() => document.Lock());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
