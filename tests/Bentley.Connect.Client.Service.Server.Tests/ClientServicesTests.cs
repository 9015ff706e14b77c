using System;
using System.IO;
using System.Text;
using System.Threading;
using Bentley.Connect.Client.API;
using Bentley.Connect.Client.CloudLib.Tests;
using Bentley.Connect.Client.Framework;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using V2Api = Bentley.Connect.Client.API.V2;

namespace Bentley.Connect.Client.Service.Server.Tests
{
    /// <summary>
    /// The connection client's services started as its program starts them (App.OnStartup:
    /// Services.StartApplicationBackgroundServices), sign-in through its manager against local servers, and the
    /// client API's calls over net.tcp, in a domain whose configuration is this assembly's App.config.
    /// </summary>
    public class ClientSession : MarshalByRefObject
    {
        const string InstallKey = @"Software\Bentley\BentleyDesktopClient\Install";
        const string UserId = "0b7d8a52-5a3e-4c55-9d2e-3c1f7e2d9a10";
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "client-services-" + Guid.NewGuid().ToString("N"));
        EventWaitHandle m_startup;
        object m_previousLocation;

        public void Start()
        {
            Directory.CreateDirectory(Folder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Folder, true); } catch (IOException) { } };
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Environment.CurrentDirectory = Folder;
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
            }
            // The program's start-up signal, by which the client API sees it running.
            m_startup = new EventWaitHandle(false, EventResetMode.ManualReset, Events.Startup);

            Services.StartApplicationBackgroundServices();

            using (var api = new V2Api.ConnectClientAPI())
                for (int tries = 0; ; tries++)
                    try
                    {
                        api.IsLoggedIn();
                        return;
                    }
                    catch (Exception) when (tries < 40)
                    {
                        Thread.Sleep(250);
                    }
        }

        /// <summary>An unsigned JSON web token of the user, valid until the given time.</summary>
        static string Jwt(DateTime validTo, string id)
        {
            var payload = new JObject { ["sub"] = UserId, ["email"] = "ann@example.com", ["jti"] = id, ["exp"] = new DateTimeOffset(validTo).ToUnixTimeSeconds() };
            return "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString())).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".";
        }

        /// <summary>Signs in with an access token valid for the given time (the identity service is offline).</summary>
        public int SignIn(TimeSpan accessValidFor)
        {
            using (var agreement = new LocalServer(r => r.Path == "/rest/Agreements/1/Types/EULA/state" ? (200, "{\"accepted\":true}") : (404, "{}")))
            {
                string offline = "http://127.0.0.1:" + LocalServer.FreePort();
                LocalServer.SetAppSetting("AgreementServiceUrl", agreement.Url);
                LocalServer.SetAppSetting("IMS.FederatedAuth.Url", offline + "/");
                LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", offline + "/v1/ClientSettings");
                LocalServer.SetAppSetting("IMS.SearchService.URL", offline + "/");
                return Manager.GetManager().Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id-1"), Jwt(DateTime.UtcNow + accessValidFor, "access-1"), "refresh-1"), null, false);
            }
        }

        /// <summary>As the program stops its services.</summary>
        public void Stop()
        {
            Services.StopApplicationBackgroundProcesses();
            m_startup.Close();
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null) key.DeleteValue("Location", false);
                else key.SetValue("Location", m_previousLocation);
            }
        }

        public void SignOut() => Manager.GetManager().Logoff();

        public string UserEmail()
        {
            using (var api = new V2Api.ConnectClientAPI())
                return api.GetUserInformation().UserEmail;
        }

        /// <summary>The code of the ConnectClientAPIException that asking for the user throws (0 when none).</summary>
        public int UserInformationErrorCode()
        {
            using (var api = new V2Api.ConnectClientAPI())
                try
                {
                    api.GetUserInformation();
                    return 0;
                }
                catch (ConnectClientAPIException e)
                {
                    return e.Code;
                }
        }

        public void ClearRecommendationCaches() => Recommendation.API.V1.Service.Test_ClearCaches().Wait();
    }

    public sealed class ClientFixture : IDisposable
    {
        public ClientSession Session { get; }

        public ClientFixture()
        {
            var tests = typeof(ClientSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("client-services", null, setup);
            Session = (ClientSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(ClientSession).FullName);
            Session.Start();
        }

        // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
        public void Dispose() => Session.Stop();
    }

    public class ClientServicesTests : IClassFixture<ClientFixture>
    {
        readonly ClientSession m_session;

        public ClientServicesTests(ClientFixture fixture)
        {
            m_session = fixture.Session;
        }

        [Fact]
        public void The_signed_in_user_reaches_the_client_api_through_the_api_service()
        {
            Assert.Equal((int)LOGON_ERROR.SUCCESS, m_session.SignIn(TimeSpan.FromHours(1)));
            try
            {
                Assert.Equal("ann@example.com", m_session.UserEmail());
            }
            finally
            {
                m_session.SignOut();
            }
        }

        [Fact]
        public void An_expired_token_that_cannot_be_refreshed_leaves_the_api_without_a_user()
        {
            Assert.NotEqual((int)LOGON_ERROR.SUCCESS, m_session.SignIn(TimeSpan.FromMinutes(-5)));

            Assert.Equal(ConnectClientAPIErrorCode.USER_NOT_LOGGED_IN, m_session.UserInformationErrorCode());
        }

        [Fact]
        public void The_recommendation_service_started_with_the_client_answers_the_recommendation_api()
        {
            m_session.ClearRecommendationCaches();

            Assert.True(File.Exists(Path.Combine(ClientSession.Folder, "RecommendationCache.db")));
        }
    }
}
