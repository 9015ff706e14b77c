using System;
using System.IO;
using Xunit;

namespace Bentley.Structural.Ism.IfcIO.Tests
{
    public class IfcIOTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "ism-ifcio-" + Guid.NewGuid().ToString("N"));

        public IfcIOTests()
        {
            Directory.CreateDirectory(m_dir);
            // The program names its own folder; the IFC schemas are in Schemas\IFC above it.
            Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", Path.GetDirectoryName(typeof(IsmIfcIO).Assembly.Location) + "\\");
            // IFC I/O runs in the engine's process, which starts the ISM implementation first.
            Bentley.Structural.Ism.ApiImp.IsmApiImplementation.Initialize(false, 5);
        }

        public void Dispose() { Directory.Delete(m_dir, true); }

        [Fact]
        public void ImportRefusesAFileThatIsNotIfcAndAMissingFile()
        {
            string notIfc = Path.Combine(m_dir, "notes.ifc");
            File.WriteAllText(notIfc, "HEADER;\nFILE_NAME('notes');\nENDSEC;\n");
            string txr = Path.Combine(m_dir, "model.txr");

            Exception refused = Assert.ThrowsAny<Exception>(() => IsmIfcIO.IfcToTxr(notIfc, txr, null));
            Assert.Contains("Unknown IFC version", refused.Message);

            Exception missing = Assert.ThrowsAny<Exception>(() => IsmIfcIO.IfcToTxr(Path.Combine(m_dir, "missing.ifc"), txr, null));
            Assert.Contains("IFC file path is not valid", missing.Message);
            Assert.False(File.Exists(txr));
        }
    }
}
