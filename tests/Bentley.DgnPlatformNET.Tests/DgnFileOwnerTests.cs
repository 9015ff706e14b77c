using System;
using System.IO;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Xunit;

namespace DgnPlatformNETTests
{
    /// <summary>
    /// Owners that share one design file: each holds one reference, and giving it back twice must not take another's.
    /// </summary>
    public class DgnFileOwnerTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "dgnfileowner-" + Guid.NewGuid().ToString("N"));

        public DgnFileOwnerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DisposingASecondOwnerTwiceKeepsTheFileOpen()
        {
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile(out status, Path.Combine(folder, "shared.dgn"), null, -101, "shared", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = DgnFile.Create(document, DgnFileOpenMode.ReadWrite))
            {
                StatusInt forWrite;
                Assert.Equal(DgnFileStatus.Success, owner.DgnFile.LoadDgnFile(out forWrite));
                DgnFileOwner second = new DgnFileOwner(owner.DgnFile);
                second.Dispose();
                second.Dispose();

                DgnModelStatus created;
                Assert.NotNull(owner.DgnFile.CreateNewModel(out created, "Piping", true));
                Assert.Equal(DgnModelStatus.Success, created);
            }
        }
    }
}
