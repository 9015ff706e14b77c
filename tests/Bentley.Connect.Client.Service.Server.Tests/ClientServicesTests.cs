using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Bentley.Connect.Client.API;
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
        const string ProjectGuid = "5d0c2f8e-8a4b-4d7e-9f61-2b3c4d5e6f70";
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "client-services-" + Guid.NewGuid().ToString("N"));
        EventWaitHandle m_startup;
        readonly HttpListener m_cloud = new HttpListener();
        object m_previousLocation;

        public void Start()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Environment.CurrentDirectory = Folder;
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
            }
            m_cloud.Prefixes.Add("http://127.0.0.1:5765/");
            m_cloud.Start();
            ServeCloud();
            // The program's start-up signal, by which the client API sees it running.
            m_startup = new EventWaitHandle(false, EventResetMode.ManualReset, Events.Startup);

            // Mono's WCF looks up a configured contract name in every loaded assembly, and 156's can't be read
            // without WPF: the name is found in the assembly that holds it.
            AppDomain.CurrentDomain.TypeResolve += (s, e) => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetType(e.Name) != null);
            // On a thread of their own, as Mono's WCF leaves a completed transaction scope on the thread that opens
            // the hosts, which the database's connections would then refuse.
            // Mono's configuration sets up a section's element types unguarded, and the services open their hosts on
            // threads of their own: the service model's sections are read here once first.
            foreach (string section in new[] { "behaviors", "bindings", "services", "client" })
                System.Configuration.ConfigurationManager.GetSection("system.serviceModel/" + section);
            var start = new Thread(Services.StartApplicationBackgroundServices);
            start.Start();
            start.Join();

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
            var payload = new JObject { ["sub"] = UserId, ["email"] = "ann@example.com", ["ultimate_site"] = "1001", ["jti"] = id, ["exp"] = new DateTimeOffset(validTo).ToUnixTimeSeconds() };
            return "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString())).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".";
        }

        /// <summary>Signs in with an access token valid for the given time (the identity service is offline).</summary>
        public int SignIn(TimeSpan accessValidFor) =>
            Manager.GetManager().Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id-1"), Jwt(DateTime.UtcNow + accessValidFor, "access-1"), "refresh-1"), null, false);

        /// <summary>
        /// The agreement service (the user has accepted the licence agreement) and the project share service (one
        /// folder under the root of project ProjectGuid, for a request that carries the user's token).
        /// </summary>
        async System.Threading.Tasks.Task ServeCloud()
        {
            while (m_cloud.IsListening)
            {
                HttpListenerContext c;
                try { c = await m_cloud.GetContextAsync(); } catch (Exception) { return; }
                string path = c.Request.Url.AbsolutePath, reply = null;
                if (path == "/rest/Agreements/1/Types/EULA/state")
                    reply = "{\"accepted\":true}";
                else if (path == "/v2.5/Repositories/ProjectShare--" + ProjectGuid + "/ProjectShare/Folder/root/FolderHasContent/Folder" && c.Request.Headers["Authorization"] != null)
                    reply = "{\"instances\":[{\"instanceId\":\"f-1\",\"properties\":{\"FolderName\":\"Drawings\",\"Path\":\"Drawings\"}}]}";
                byte[] body = Encoding.UTF8.GetBytes(reply ?? "{}");
                c.Response.StatusCode = reply != null ? 200 : 404;
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        /// <summary>As the program stops its services.</summary>
        public void Stop()
        {
            Services.StopApplicationBackgroundProcesses();
            m_startup.Close();
            m_cloud.Close();
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null) key.DeleteValue("Location", false);
                else key.SetValue("Location", m_previousLocation);
            }
            Directory.Delete(Folder, true);
        }

        public void SignOut() => Manager.GetManager().Logoff();

        public string UserEmail()
        {
            using (var api = new V2Api.ConnectClientAPI())
                return api.GetUserInformation().UserEmail;
        }

        /// <summary>The names of the folders under the root of the project's share, as the client API lists them.</summary>
        public string[] ShareFolderNames()
        {
            using (var api = new V2Api.ConnectClientAPI())
                return api.GetShareFolders("root", ProjectGuid).Select(f => f.FolderName).ToArray();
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

        /// <summary>Asks the recommendation service through its API to clear its caches; whether its cache database stands.</summary>
        public bool ClearRecommendationCaches()
        {
            Recommendation.API.V1.Service.Test_ClearCaches().Wait();
            return File.Exists(Path.Combine(Folder, "RecommendationCache.db"));
        }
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
        public void The_signed_in_user_and_the_share_folders_reach_the_client_api_through_the_api_service()
        {
            Assert.Equal((int)LOGON_ERROR.SUCCESS, m_session.SignIn(TimeSpan.FromHours(1)));
            try
            {
                Assert.Equal("ann@example.com", m_session.UserEmail());
                Assert.Equal(new[] { "Drawings" }, m_session.ShareFolderNames());
            }
            finally
            {
                m_session.SignOut();
            }
        }

        [Fact]
        public void A_token_at_its_end_that_cannot_be_refreshed_leaves_the_api_without_a_user()
        {
            // Under five minutes left: the sign-in refreshes it first, and the identity service is offline.
            Assert.NotEqual((int)LOGON_ERROR.SUCCESS, m_session.SignIn(TimeSpan.FromMinutes(2)));

            Assert.Equal(ConnectClientAPIErrorCode.USER_NOT_LOGGED_IN, m_session.UserInformationErrorCode());
        }

        [Fact]
        public void The_recommendation_service_started_with_the_client_answers_the_recommendation_api()
        {
            Assert.True(m_session.ClearRecommendationCaches());
        }
    }
}
