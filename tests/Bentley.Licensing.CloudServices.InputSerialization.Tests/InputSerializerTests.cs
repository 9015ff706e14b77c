/*
 * Checks that requests and responses recorded under a route name are kept as files in the folder
 * given to InputSerializer.SetPath, and are read back, listed and cleared from there. Each test
 * first points the serializer at a fresh folder through NewFolder, then records into it, reads
 * back and deletes the folder at the end.
 */
using System;
using System.IO;
using Bentley.Licensing.CloudServices.InputSerialization;
using Xunit;

namespace Bentley.Licensing.CloudServices.InputSerialization.Tests
{
    /// <summary>
    /// Recording and replaying licensing REST requests and responses through the serializer's folder.
    /// </summary>
    public class InputSerializerTests
    {
        public class PolicyRequest
        {
            public string ActivationKey { get; set; }
            public int ProductId { get; set; }
        }

        /// <summary>
        /// Uses a fresh GUID name, as 32 hex digits (format "N"), under one shared temp root so
        /// that one test's records are not seen by another. It returns the full path so the test
        /// can list the folder and delete it.
        /// </summary>
        static string NewFolder()
        {
            var root = Path.Combine(Path.GetTempPath(), "InputSerializerTests");
            var name = Guid.NewGuid().ToString("N");
            InputSerializer.SetPath(root, name);
            return Path.Combine(root, name);
        }

        [Fact]
        public void RecordedRequestIsReplayed()
        {
            var folder = NewFolder();
            InputSerializer.SetRequest("api/GetPolicy/{id}", new PolicyRequest { ActivationKey = "A-LONGER-KEY-VALUE", ProductId = 1000 });
            // A shorter record over a longer one must not leave trailing bytes of the old one.
            InputSerializer.SetRequest("api/GetPolicy/{id}", new PolicyRequest { ActivationKey = "K", ProductId = 7 });
            InputSerializer.SetResponse("api/GetPolicy/{id}", "policy-token");

            // The route becomes one file name: '/' is written as "slash", each brace as "bracket",
            // and "_Request.json" is added. The second SetRequest replaced the first rather than
            // adding a file, and the response is not listed among the requests.
            Assert.Equal(new[] { "apislashGetPolicyslashbracketidbracket_Request.json" }, InputSerializer.GetRequestsMade());
            // WasRequestMade matches part of a recorded route here, since "GetPolicy" alone is
            // found.
            Assert.True(InputSerializer.WasRequestMade("GetPolicy"));
            Assert.False(InputSerializer.WasRequestMade("KeyLookup"));

            PolicyRequest replayed;
            Assert.True(InputSerializer.ReadRequest(out replayed, "api/GetPolicy/{id}"));
            Assert.Equal("K", replayed.ActivationKey);
            Assert.Equal(7, replayed.ProductId);
            string response;
            Assert.True(InputSerializer.ReadResponse(out response, "api/GetPolicy/{id}"));
            Assert.Equal("policy-token", response);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClearedRecordsAreGone()
        {
            var folder = NewFolder();
            InputSerializer.SetRequest("a", 1);
            InputSerializer.SetResponse("a", 2);
            InputSerializer.SetRequest("b", 3);

            InputSerializer.ClearAllRequests();
            int value;
            Assert.False(InputSerializer.ReadRequest(out value, "a"));
            Assert.True(InputSerializer.ReadResponse(out value, "a"));
            Assert.Equal(2, value);

            InputSerializer.Clear("a");
            Assert.False(InputSerializer.ReadResponse(out value, "a"));
            Assert.Empty(Directory.GetFiles(folder));
            Directory.Delete(folder, true);
        }
    }
}
