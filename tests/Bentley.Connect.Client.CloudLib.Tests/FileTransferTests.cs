using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Cloud.Interface;
using Xunit;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>
    /// A project share upload: the file goes to its blob address on a local storage endpoint while the collection
    /// of active transfers holds it.
    /// </summary>
    public class FileTransferTests
    {
        [Fact]
        public void A_file_is_uploaded_to_its_blob_and_leaves_the_active_transfers()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "drawing contents");
            try
            {
                using (var storage = new LocalServer(r => (201, "")))
                using (var done = new ManualResetEventSlim())
                {
                    bool postTransferRan = false;
                    var transfer = new AsyncFileTransfer(file, new Uri(storage.Url + "/account/share/drawing.dgn?sv=2018-03-28&sig=abc"), () => postTransferRan = true);
                    int progress = -1;
                    transfer.FileTransferInProgress += (s, e) => progress = e.ProgressPercentage;
                    IActiveFileTransferCollection active = ActiveFileTransferCollection.GetCollection();
                    active.AddFileTransfer(transfer);
                    transfer.FileTransferComplete += (s, e) => done.Set();
                    Assert.Contains(transfer, active.GetCurrentTransfers());

                    transfer.UploadFileToBlobAsync();

                    Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                    var put = storage.Requests.Single();
                    Assert.Equal("PUT", put.Method);
                    Assert.StartsWith("/account/share/drawing.dgn?", put.Path);
                    Assert.Equal("drawing contents", System.Text.Encoding.UTF8.GetString(put.Body));
                    Assert.True(postTransferRan);
                    Assert.Equal(100, progress);
                    Assert.False(transfer.Transferring);
                    Assert.DoesNotContain(transfer, active.GetCurrentTransfers());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void A_refused_upload_runs_no_post_transfer_action_and_leaves_the_active_transfers()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var storage = new LocalServer(r => (403, "")))
                using (var done = new ManualResetEventSlim())
                {
                    bool postTransferRan = false;
                    var transfer = new AsyncFileTransfer(file, new Uri(storage.Url + "/account/share/drawing.dgn?sv=2018-03-28&sig=abc"), () => postTransferRan = true);
                    IActiveFileTransferCollection active = ActiveFileTransferCollection.GetCollection();
                    active.AddFileTransfer(transfer);
                    transfer.FileTransferComplete += (s, e) => done.Set();

                    transfer.UploadFileToBlobAsync();

                    Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                    Assert.False(postTransferRan);
                    Assert.DoesNotContain(transfer, active.GetCurrentTransfers());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void A_missing_file_is_refused()
        {
            Assert.Throws<FileNotFoundException>(() => new AsyncFileTransfer("/nonexistent/" + Guid.NewGuid(), new Uri("http://127.0.0.1/a/b/c"), null));
        }
    }
}
