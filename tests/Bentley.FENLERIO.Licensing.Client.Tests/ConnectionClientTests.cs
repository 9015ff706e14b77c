/*
 * Starts a WCF net.tcp host of ILicenseAuthService in this process and points a CCLicenseClient
 * subclass at it. The desktop client install is set up with a registry key and an empty executable
 * in a temp folder. The constructor builds that install and the host for each test, and Dispose
 * tears them down, deleting the key only when it did not exist before. The PKCE test adds an HTTPS
 * LocalServer that answers both the URL-directory lookup and the token endpoint, and routes the
 * client's web requests to it through UrlCache.Proxy. Events travel from host to client over the
 * duplex callback channel, which uses the client object itself as the callback instance.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Bentley.Discovery.Buddi.Client;
using Bentley.FENLERIO.Licensing.Interface.V1;
using Bentley.Tests;
using Microsoft.Win32;
using Xunit;

namespace Bentley.FENLERIO.Licensing.Client.Tests
{
    /// <summary>
    /// The connection client's licence auth service is played by a host of the 105 contract that
    /// the test starts on this machine. Mono's WCF has no duplex named pipe, so the client reaches
    /// it through its GetAPIServiceClient_Base seam over net.tcp; everything else is the client's
    /// own path: the install and startup checks, the calls and their faults, the event callbacks,
    /// the PKCE login through the local callback pipe and the token endpoint that the URL
    /// directory names.
    /// </summary>
    public class ConnectionClientTests : IDisposable
    {
        /// <summary>
        /// HKLM key that holds the install's Location and Version values, which the install checks
        /// read.
        /// </summary>
        private const string InstallKey = @"Software\Bentley\BentleyDesktopClient\Install";

        /// <summary>
        /// With a single instance, the test holds the same object the host serves and can read its
        /// fields. Multiple concurrency lets Subscribe call back into the client while that
        /// client's own call is still in progress.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class ConnectionClientHost : ILicenseAuthService
        {
            /// <summary>
            /// A fresh id for each test. GetUserID must return it, and it also becomes the token's
            /// sub claim.
            /// </summary>
            public readonly Guid User = Guid.NewGuid();
            /// <summary>
            /// Incremented with Interlocked because service calls may run at the same time.
            /// </summary>
            public int TokenRequests;
            public string Challenge, RedirectUri;

            public void Run() { }
            public void RequestStop() { }
            public bool IsUserSessionActive() => true;
            public Guid GetUserID() => User;
            public string GetDelegateSecurityToken(string relyingParty) => throw new NotSupportedException();
            public bool ShowLoginWindow(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeout) => false;
            /// <summary>
            /// Answers a subscription with a USER_LOGIN event on the caller's callback channel, and
            /// the client surfaces it as CCEventArgs.LOGIN.
            /// </summary>
            public void Subscribe() => OperationContext.Current.GetCallbackChannel<ILicenseAuthCallback>().NotifyGenericEvent(EventCodes.USER_LOGIN, "{}");
            public void Unsubscribe() { }
            public string GetCurrentCulture() => "en-US";
            public Guid SelectProjectDialog(IntPtr parentWindow) => Guid.Empty;
            public int GetBuddiRegion() => 102;
            public bool IsUserAssociatedToAccount() => true;
            public void NotifyTrialProductStarted(int productId, string productName, DateTime trialEnd) { }
            public void NotifyActiveProducts(List<Product> products) { }

            /// <summary>
            /// The browser's sign-in ends in a redirect that the protocol handler passes to the
            /// waiting client through the pipe named after the request's state.
            /// </summary>
            public bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state)
            {
                // The challenge and redirect URI are kept so the token endpoint can check the
                // verifier and the test can check redirect_uri.
                Interlocked.Increment(ref TokenRequests);
                Challenge = codeChallenge;
                RedirectUri = redirectUri;
                // The pipe write runs off the service call, so InitiateTokenRequest returns before
                // the client reads. Connect waits up to 5 s for the client's pipe server named by
                // state.
                Task.Run(() =>
                {
                    using (var pipe = new NamedPipeClientStream(".", state, PipeDirection.Out))
                    {
                        pipe.Connect(5000);
                        // The redirect carries the code that the token endpoint accepts, and
                        // echoes the state back.
                        byte[] redirect = Encoding.UTF8.GetBytes($"{redirectUri}?code=code-7&state={state}");
                        pipe.Write(redirect, 0, redirect.Length);
                    }
                });
                return true;
            }
        }

        /// <summary>
        /// Overrides the service-client factory to reach the host over net.tcp, with this client as
        /// the callback instance so host events reach its handlers.
        /// </summary>
        private class TcpLicenseClient : CCLicenseClient
        {
            public Uri Address;

            public override ILicenseAuthService GetAPIServiceClient_Base()
            {
                var factory = new DuplexChannelFactory<ILicenseAuthService>(new InstanceContext(this), new NetTcpBinding(SecurityMode.None), new EndpointAddress(Address));
                // The channel is returned through the PromptClose proxy, so Close and Dispose
                // abort it instead of closing it.
                return (ILicenseAuthService)new PromptClose(factory.CreateChannel()).GetTransparentProxy();
            }
        }

        /// <summary>
        /// Passes every call to the channel, except Close() and Dispose(): Mono's duplex client
        /// channel never sees its receive loop end and waits out the whole close timeout, so it
        /// is aborted.
        /// </summary>
        private class PromptClose : RealProxy, IRemotingTypeInfo
        {
            /// <summary>
            /// The real WCF channel that every call is forwarded to.
            /// </summary>
            private readonly object _channel;

            public PromptClose(object channel) : base(typeof(ILicenseAuthService)) { _channel = channel; }

            public string TypeName { get; set; }

            /// <summary>
            /// A cast to any interface the channel implements, such as ICommunicationObject,
            /// succeeds on the proxy.
            /// </summary>
            public bool CanCastTo(Type type, object o) => type.IsInstanceOfType(_channel);

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                try
                {
                    // Only the parameterless Close and Dispose are intercepted; Close(TimeSpan)
                    // and every other call go through.
                    if ((call.MethodName == "Close" || call.MethodName == "Dispose") && call.ArgCount == 0)
                    {
                        ((ICommunicationObject)_channel).Abort();
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    }
                    // Forwards by reflection to the real channel. A fault raised there arrives
                    // wrapped in TargetInvocationException and is unwrapped below, so the caller
                    // sees the original exception.
                    return new ReturnMessage(call.MethodBase.Invoke(_channel, call.Args), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    return new ReturnMessage(e.InnerException, call);
                }
            }
        }

        private readonly ConnectionClientHost _service = new ConnectionClientHost();
        private readonly ServiceHost _host;
        private readonly TcpLicenseClient _client;
        /// <summary>
        /// A named manual-reset event, created unsignalled for the test's lifetime and disposed in
        /// Dispose.
        /// </summary>
        private readonly EventWaitHandle _startup = new EventWaitHandle(false, EventResetMode.ManualReset, "selectconnect#startup");
        /// <summary>
        /// A unique install folder for each test instance, deleted with its contents in Dispose.
        /// </summary>
        private readonly string _installDir = Path.Combine(Path.GetTempPath(), $"cc-{Guid.NewGuid():N}");
        /// <summary>
        /// Records whether the install key existed before the test, so Dispose deletes it only when
        /// this test created it.
        /// </summary>
        private readonly bool _installKeyExisted;

        public ConnectionClientTests()
        {
            _installKeyExisted = Registry.LocalMachine.OpenSubKey(InstallKey) != null;
            Directory.CreateDirectory(_installDir);
            // An empty executable placed in the folder that the Location value names.
            File.WriteAllText(Path.Combine(_installDir, "Bentley.Connect.Client.exe"), "");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                key.SetValue("Location", _installDir);
                key.SetValue("Version", "10.1.0.0");
            }

            // Port 0 makes the system pick a free port, which is read and released for the host's
            // endpoint.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var address = new Uri($"net.tcp://localhost:{((IPEndPoint)port.LocalEndpoint).Port}/bentleyconnect/client/licenseservice");
            port.Stop();
            // The host is given the instance rather than a type, as InstanceContextMode.Single
            // allows, so the test and the host share _service.
            _host = new ServiceHost(_service);
            _host.AddServiceEndpoint(typeof(ILicenseAuthService), new NetTcpBinding(SecurityMode.None), address);
            _host.Open();
            _client = new TcpLicenseClient { Address = address };
        }

        public void Dispose()
        {
            _client.Dispose();
            // Closed only while open, since Close on a host in another state can throw.
            if (_host.State == CommunicationState.Opened)
                _host.Close();
            _startup.Dispose();
            if (!_installKeyExisted)
                Registry.LocalMachine.DeleteSubKeyTree(InstallKey, false);
            Directory.Delete(_installDir, true);
        }

        [Fact]
        public void Pkce_login_through_the_local_callback_gives_the_token_and_then_its_cached_copy()
        {
            // A signed-free JWT whose sub is the host's user id, valid from five minutes ago for
            // one hour; the client must return it unchanged.
            string accessToken = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("https://ims.test", "licensing",
                new[] { new Claim("sub", _service.User.ToString()) }, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddHours(1)));
            string tokenForm = null;
            LocalServer ims = null;
            // The server certificate comes from an embedded resource and is used both by
            // LocalServer and for the validation callback.
            using (Stream pfx = typeof(ConnectionClientTests).Assembly.GetManifestResourceStream("directory.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                var certificate = new X509Certificate2(bytes.ToArray(), "");
                // Accepts a server certificate only when its hash matches the loaded one, so HTTPS
                // to LocalServer succeeds. It is global state and is reset in finally.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => cert != null && cert.GetCertHashString() == certificate.Thumbprint;
                ims = new LocalServer(request =>
                {
                    // The directory lookup returns the server's own URL, so the token request
                    // comes back to this same handler.
                    if (request.Path == "/WebService/GetUrl?url=IMS.FederatedAuth.Url&region=1")
                        return Tuple.Create(200, "{\"result\":{\"url\":\"" + ims.Url + "/\"}}");
                    if (request.Path != "/connect/token")
                        return Tuple.Create(404, "{}");
                    tokenForm = request.Body;
                    var form = HttpUtility.ParseQueryString(request.Body);
                    string verifierHash;
                    using (var sha = SHA256.Create())
                        verifierHash = Convert.ToBase64String(sha.ComputeHash(Encoding.ASCII.GetBytes(form["code_verifier"]))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                    // A wrong code, or a verifier that does not hash to the recorded challenge,
                    // gets invalid_grant.
                    if (form["code"] != "code-7" || verifierHash != _service.Challenge)
                        return Tuple.Create(400, "{\"error\":\"invalid_grant\"}");
                    return Tuple.Create(200, "{\"access_token\":\"" + accessToken + "\",\"refresh_token\":\"refresh-1\"}");
                }, certificate);
            }
            // Sends the client's web requests through the local server as a proxy. It is static,
            // so it is cleared in finally.
            UrlCache.Proxy = new WebProxy(ims.Url);
            try
            {
                Assert.Equal(accessToken, _client.GetUserSecurityToken("https://entitlement.test"));
                // The second call must be answered from the cached token: the host sees exactly
                // one token request across both calls.
                Assert.Equal(accessToken, _client.GetUserSecurityToken("https://entitlement.test"));

                Assert.Equal(1, _service.TokenRequests);
                var form = HttpUtility.ParseQueryString(tokenForm);
                // The token form must be an authorization_code grant that names the same redirect
                // URI the login started with.
                Assert.Equal(("authorization_code", _service.RedirectUri), (form["grant_type"], form["redirect_uri"]));
            }
            finally
            {
                UrlCache.Proxy = null;
                ServicePointManager.ServerCertificateValidationCallback = null;
                ims.Dispose();
            }
        }

        [Fact]
        public void Running_service_is_found_and_answers_and_its_events_reach_the_client()
        {
            var events = new List<int>();
            // Locked because events arrive on a callback thread while the test polls the list.
            _client.CCEvents += (sender, e) => { lock (events) events.Add(e.EventId); };

            Assert.True(_client.IsRunning());
            Assert.Equal(_service.User, _client.GetUserID());
            Assert.Equal(102, _client.GetBuddiRegion());
            _client.SubscribeToEventNotifications();
            // Polls up to 50 × 100 ms = 5 s, stopping as soon as one event has arrived.
            for (int wait = 0; wait < 50 && events.Count == 0; wait++)
                Thread.Sleep(100);
            Assert.Equal(new[] { CCLicenseClient.CCEventArgs.LOGIN }, events);
        }

        [Fact]
        public void Too_old_or_missing_connection_client_is_not_running()
        {
            // Overwrites only Version with an older one, leaving Location and the executable in
            // place.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
                key.SetValue("Version", "10.0.7.0");
            Assert.False(_client.IsDesktopClientApiInstalled());
            Assert.False(_client.IsRunning());

            // With the key gone, both checks still report false.
            Registry.LocalMachine.DeleteSubKeyTree(InstallKey, false);
            Assert.False(_client.IsDesktopClientApiInstalled());
            Assert.False(_client.IsRunning());
        }
    }
}
