using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using LocalHttp;
using Xunit;

namespace Ixritra.Id.Client.API.Tests
{
    public class ClientTests
    {
        static SessionToken Live() => new SessionToken { AccessToken = "acc", Expiry = DateTime.UtcNow.AddHours(1) };

        [Fact]
        public void ALicenceTokenIsFetchedWithTheBearerToken()
        {
            var entitlement = Guid.NewGuid();
            using (var server = new LocalServer(r => (200, "text/plain", Encoding.UTF8.GetBytes("eyJ.licence.sig"))))
            using (var client = new LicensesClient(server.Url))
            {
                var token = client.GetLicenseToken(new SessionToken { AccessToken = "acc", TokenType = "Session", Expiry = DateTime.UtcNow.AddHours(1) },
                    entitlement, LicensesClient.CENTRAL_INSTANCE_LOGIN_LICENSE_NAME).Result;

                Assert.Equal("eyJ.licence.sig", token.Token);
                Assert.Null(token.Error);
                Assert.Equal("/authz/entitlements/" + entitlement + ".jwt?CENTRAL_SERVER_INSTANCE_LOGIN_LI", server.Requests.Single().Path);
                Assert.Equal("Bearer acc", server.Requests.Single().Headers["Authorization"]);
            }
        }

        [Fact]
        public void AnExpiredSessionOrAnOfflineServerGivesNoLicenceToken()
        {
            using (var server = new LocalServer(r => (200, "text/plain", Encoding.UTF8.GetBytes("tok"))))
            using (var client = new LicensesClient(server.Url))
            {
                var token = client.GetLicenseToken(new SessionToken { AccessToken = "acc", Expiry = DateTime.UtcNow.AddMinutes(-1) }, Guid.NewGuid(), "X").Result;
                Assert.Null(token.Token);
                Assert.Contains("401", token.Error);
                Assert.Empty(server.Requests);
            }
            using (var offline = new LicensesClient("http://127.0.0.1:" + LocalServer.FreePort()))
            {
                var token = offline.GetLicenseToken(Live(), Guid.NewGuid(), "X").Result;
                Assert.Null(token.Token);
                Assert.False(string.IsNullOrEmpty(token.Error));
                Assert.False(offline.IsAvailableAsync(null, null).Result);
            }
        }

        [Fact]
        public void OpeningApplicationsLogsABulkOpenActivity()
        {
            using (var server = new LocalServer(r => LocalServer.Json("{}")))
            using (var client = new ComplianceClient(server.Url))
            {
                var apps = new List<ComplianceApplicationOpen> { new ComplianceApplicationOpen { Name = "Modeler" } };
                Assert.True(client.OpenAsync(Live(), "m1", "host", apps, new Dictionary<string, string> { { "s", "1" } }).Result);

                var sent = server.Requests.Single();
                Assert.Equal("PUT /api/activitylog", sent.Method + " " + sent.Path);
                var message = JsonConvert.DeserializeObject<ActivityLogMessage>(sent.Text);
                Assert.Equal("Compliance", message.Class);
                Assert.Equal("BulkOpen", message.Message);
                Assert.Equal("m1", message.Parameters["MachineId"]);
                Assert.Equal("Modeler", JsonConvert.DeserializeObject<List<ComplianceApplicationOpen>>(message.Parameters["Applications"]).Single().Name);
            }
        }

        [Fact]
        public void AComplianceCheckReadsTheAnswerAndAFailedOneIsAnError()
        {
            var status = 200;
            using (var server = new LocalServer(r => LocalServer.Json("{\"Status\":1}", status)))
            using (var client = new ComplianceClient(server.Url))
            {
                Assert.Equal(ComplianceStatus.NotCompliant, client.CheckAsync(Live(), "m1", "host", new List<string> { "Modeler" }).Result.Status);
                var request = JsonConvert.DeserializeObject<ComplianceRequestMessage>(server.Requests[0].Text);
                Assert.Equal("Modeler", request.Applications.Single());
                status = 500;
                Assert.Equal(ComplianceStatus.Error, client.CheckAsync(Live(), "m1", "host", new List<string>()).Result.Status);
            }
        }

        [Fact]
        public void ClearingAMachineSendsItsIdWithoutPadding()
        {
            using (var server = new LocalServer(r => LocalServer.Json("{}")))
            using (var client = new ComplianceClient(server.Url))
            {
                Assert.True(client.ClearAsync(Live(), "bWFjaA==").Result);
                Assert.Equal("DELETE /api/compliance?xidIdentifier=&machineId=bWFjaA", server.Requests.Single().Method + " " + server.Requests.Single().Path);
            }
        }

        [Fact]
        public void ClearingAMachineEncodesThePlusAndSlashOfItsId()
        {
            using (var server = new LocalServer(r => LocalServer.Json("{}")))
            using (var client = new ComplianceClient(server.Url))
            {
                Assert.True(client.ClearAsync(Live(), "a+b/c=").Result);
                Assert.Equal("/api/compliance?xidIdentifier=&machineId=a%2Bb%2Fc", server.Requests.Single().Path);
            }
        }

        [Fact]
        public void ABatchOfActivitiesIsSentCompressed()
        {
            using (var server = new LocalServer(r => LocalServer.Json("{}")))
            using (var client = new ActivityLogClient(server.Url))
            {
                var messages = new List<ActivityLogMessage> { new ActivityLogMessage("C", "Started", null, null, 2, DateTime.UtcNow, null) };
                Assert.True(client.LogActivityAsync(Live(), messages).Result);

                var sent = server.Requests.Single();
                Assert.Equal("POST", sent.Method);
                using (var gz = new System.IO.Compression.GZipStream(new MemoryStream(sent.Body), System.IO.Compression.CompressionMode.Decompress))
                using (var reader = new StreamReader(gz))
                    Assert.Equal(2, JsonConvert.DeserializeObject<List<ActivityLogMessage>>(reader.ReadToEnd()).Single().Count);
            }
        }

        [Fact]
        public void TheUserComesFromTheIdToken()
        {
            string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var session = new SessionToken { IdToken = Part("{}") + "." + Part("{\"email\":\"ann@example.com\",\"name\":\"Ann\",\"sub\":\"u-1\"}") + ".sig" };
            using (var client = new CompromisedKeyClient("http://127.0.0.1:1"))
            {
                Assert.Equal("ann@example.com", client.GetEmail(session));
                Assert.Equal("Ann", client.GetName(session));
                Assert.Equal("u-1", client.GetIdentifier(session));
            }
        }
    }
}
