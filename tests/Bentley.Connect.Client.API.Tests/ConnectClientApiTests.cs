using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using V2Api = Bentley.Connect.Client.API.V2;

namespace Bentley.Connect.Client.API.Tests
{
    /// <summary>
    /// A connection client as the API sees it (installed, its start-up event up, its API service on net.tcp) and the
    /// API's calls, in an application domain whose configuration is this assembly's App.config.
    /// </summary>
    public class ClientSession : MarshalByRefObject
    {
        const string InstallKey = @"Software\Bentley\BentleyDesktopClient\Install";
        readonly FakeApiService m_service = new FakeApiService();
        ServiceHost m_host;
        EventWaitHandle m_startup;
        object m_previousLocation;

        public void Start()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
            }
            SetRunning(true);
            m_host = new ServiceHost(m_service);
            var binding = new NetTcpBinding(SecurityMode.None) { CloseTimeout = TimeSpan.FromSeconds(1) };
            const string address = "net.tcp://localhost:4971/bentleyconnect/client/apiservice";
            m_host.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V1.IAPIService), binding, address);
            m_host.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V2.IAPIService), binding, address);
            m_host.Open();
        }

        public void Stop()
        {
            // Closed, not aborted: under Mono an aborted net.tcp listener may accept again on its stopped socket, which ends the process.
            m_host.Close();
            SetRunning(false);
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null) key.DeleteValue("Location", false);
                else key.SetValue("Location", m_previousLocation);
            }
        }

        /// <summary>The client program's start-up event, by which the API sees it running.</summary>
        public void SetRunning(bool running)
        {
            if (running && m_startup == null) m_startup = new EventWaitHandle(false, EventResetMode.ManualReset, Events.Startup);
            if (!running && m_startup != null) { m_startup.Close(); m_startup = null; }
        }

        public void SetLoggedIn(bool loggedIn) => m_service.LoggedIn = loggedIn;

        public string UserInformation()
        {
            using (var api = new V2Api.ConnectClientAPI())
            {
                var user = api.GetUserInformation();
                return user.UserFullName + " <" + user.UserEmail + "> " + user.Organization;
            }
        }

        public string[] ShareFolders()
        {
            using (var api = new V2Api.ConnectClientAPI())
                return api.GetShareFolders(FakeApiService.RootFolderId, FakeApiService.ProjectId).Select(f => f.Name + "@" + f.ParentRelationshipId).ToArray();
        }

        /// <summary>The code of the ConnectClientAPIException that the call throws (0 when it throws none).</summary>
        public int UserInformationErrorCode()
        {
            using (var api = new V2Api.ConnectClientAPI())
            {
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
        }

        class Listener : V2Api.Interface.IConnectClientEvents, V1.Interface.IConnectClientEvents
        {
            public readonly ManualResetEventSlim Raised = new ManualResetEventSlim();
            public string What;
            public void EventRaised(int code, string data) { What = "V2 event " + code; Raised.Set(); }
            public void UserLoggedInEvent() { What = "V1 signed in"; Raised.Set(); }
            public void UserLoggedOutEvent() { What = "V1 signed out"; Raised.Set(); }
        }

        /// <summary>A V2 and a V1 listener, then a sign-in at the service: what each listener was told.</summary>
        public string[] SignInHeardByListeners()
        {
            var v2Listener = new Listener();
            var v1Listener = new Listener();
            using (var v2 = new V2Api.ConnectClientAPI())
            using (var v1 = new V1.ConnectClientAPI())
            {
                v2.AddClientEventListener(v2Listener);
                v1.AddClientEventListener(v1Listener);
                m_service.SignIn();
                v2Listener.Raised.Wait(TimeSpan.FromSeconds(20));
                v1Listener.Raised.Wait(TimeSpan.FromSeconds(20));
                return new[] { v2Listener.What, v1Listener.What };
            }
        }
    }

    public sealed class ClientSessionFixture : IDisposable
    {
        public ClientSession Session { get; }

        public ClientSessionFixture()
        {
            var tests = typeof(ClientSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("connect-client", null, setup);
            Session = (ClientSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(ClientSession).FullName);
            Session.Start();
        }

        // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
        public void Dispose() => Session.Stop();
    }

    public class ConnectClientApiTests : IClassFixture<ClientSessionFixture>
    {
        readonly ClientSession m_session;

        public ConnectClientApiTests(ClientSessionFixture fixture)
        {
            m_session = fixture.Session;
            m_session.SetRunning(true);
            m_session.SetLoggedIn(true);
        }

        [Fact]
        public void TheSignedInUserComesFromTheService()
        {
            Assert.Equal("Ann Example <ann@example.com> Example Works", m_session.UserInformation());
        }

        [Fact]
        public void AProjectFolderIsListed()
        {
            Assert.Equal(new[] { "Drawings@root", "Reports@root" }, m_session.ShareFolders());
        }

        [Fact]
        public void ListenersHearTheSignIn()
        {
            m_session.SetLoggedIn(false);
            Assert.Equal(new[] { "V2 event 1", "V1 signed in" }, m_session.SignInHeardByListeners());
        }

        [Fact]
        public void CallsAreRefusedWithoutASignedInUserOrARunningClient()
        {
            m_session.SetLoggedIn(false);
            Assert.Equal(ConnectClientAPIErrorCode.USER_NOT_LOGGED_IN, m_session.UserInformationErrorCode());
            m_session.SetLoggedIn(true);
            m_session.SetRunning(false);
            Assert.Equal(ConnectClientAPIErrorCode.CLIENT_NOT_RUNNING, m_session.UserInformationErrorCode());
        }

        [Fact]
        public void AnErrorKeepsItsCodeAndDetailWhenSerialized()
        {
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new ConnectClientAPIException(ConnectClientAPIErrorCode.CLIENT_NOT_RUNNING, "no client"));
                stream.Position = 0;
                var back = (ConnectClientAPIException)formatter.Deserialize(stream);
                Assert.Equal(ConnectClientAPIErrorCode.CLIENT_NOT_RUNNING, back.Code);
                Assert.Equal("no client", back.Detail);
            }
        }

        [Fact]
        public void EachComClassHasItsOwnProgId()
        {
            var progIds = typeof(ConnectClientAPIException).Assembly.GetTypes()
                .SelectMany(type => type.GetCustomAttributes(typeof(System.Runtime.InteropServices.ProgIdAttribute), false))
                .Select(attribute => ((System.Runtime.InteropServices.ProgIdAttribute)attribute).Value).ToList();
            Assert.Equal(progIds.Distinct().Count(), progIds.Count);
        }
    }
}
