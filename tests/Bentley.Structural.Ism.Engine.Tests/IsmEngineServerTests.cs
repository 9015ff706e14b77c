using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.IpcServiceContract;
using Xunit;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Engine.Tests
{
    /// <summary>
    /// The engine as a launching application starts it: the ISM_* variables, a ready event, and IsmEngine.RunAsServer
    /// on its own (the server's main) thread, in an application domain whose configuration is this assembly's
    /// App.config (the service's net.tcp endpoint). The client talks to it through the IPC contract over net.tcp.
    /// </summary>
    public class EngineSession : MarshalByRefObject
    {
        private Thread _server;
        private Exception _serverFailure;
        private ChannelFactory<IIsmIpcServiceContract> _factory;
        private IIsmIpcServiceContract _engine;
        private int _requestId;

        private static void SetServerEnvironment(string ipcVersion)
        {
            Environment.SetEnvironmentVariable("ISM_API_VERSION", "5");
            Environment.SetEnvironmentVariable("ISM_APPLICATION_NAME", "IsmEngine.Tests");
            Environment.SetEnvironmentVariable("ISM_APPLICATION_PID", Process.GetCurrentProcess().Id.ToString());
            Environment.SetEnvironmentVariable("ISM_IPC_VERSION", ipcVersion);
            Environment.SetEnvironmentVariable("ISM_IPC_PIPE_NAME", "ISM_PIPE_TESTS" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ISM_DISABLE_SPLASHSCREEN", "1");
        }

        /// <summary>The message of starting the server with an IPC contract version it does not know.</summary>
        public string StartWithUnknownIpcVersion()
        {
            SetServerEnvironment("1.0");
            try { IsmEngine.RunAsServer(); return null; }
            catch (Exception e) { return e.Message; }
        }

        public void Start()
        {
            SetServerEnvironment("2.0");
            string eventName = "ISM_EVENT_TESTS" + Guid.NewGuid().ToString("N");
            Environment.SetEnvironmentVariable("ISM_IPC_SERVER_EVENT_NAME", eventName);
            using (var ready = new EventWaitHandle(false, EventResetMode.ManualReset, eventName))
            {
                _server = new Thread(() =>
                {
                    try { IsmEngine.RunAsServer(); }
                    catch (Exception e) { _serverFailure = e; }
                });
                _server.IsBackground = true;
                _server.Start();
                if (!WaitHandle.WaitAny(new WaitHandle[] { ready }, TimeSpan.FromSeconds(60)).Equals(0))
                    throw new Exception("The engine did not signal ready: " + _serverFailure);
            }

            _factory = new ChannelFactory<IIsmIpcServiceContract>("IsmEngine");
            _engine = _factory.CreateChannel();
        }

        public void Stop()
        {
            _engine.Exit(++_requestId);
            _server.Join(TimeSpan.FromSeconds(30));
            _factory.Close();
        }

        /// <summary>The engine's answer to opening a repository that is not there, and whether it still serves after it.</summary>
        public string MissingRepository()
        {
            string error = _engine.FsrToTxr(++_requestId, Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N") + ".fsr"),
                Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txr"));
            _engine.StillAliveAndKicking(++_requestId);
            return error;
        }

        /// <summary>The engine's answer to a task whose parameter is missing.</summary>
        public string MissingParameter()
        {
            return _engine.TxrToFsr(++_requestId, null, Path.Combine(Path.GetTempPath(), "x.fsr"));
        }
    }

    /// <summary>
    /// The application's side, in a domain of its own: the 5.0 API through its entry point (which loads 021, which
    /// loads 017), and the engine's contract over the configuration's net.tcp client endpoint.
    /// </summary>
    public class ClientSession : MarshalByRefObject
    {
        /// <summary>
        /// A frame of two nodes and a member is written as a TXR; the engine opens that model and writes it into a
        /// file-system repository, then opens the repository and writes its members back to a TXR, which the
        /// application reads: the node count, the member's length and the second node's height.
        /// </summary>
        public string[] ModelThroughEngine()
        {
            string bin = Path.GetDirectoryName(typeof(ClientSession).Assembly.Location);
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", Path.Combine(bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            Api5.IIsmApi api = Api5.IsmEntryPoint.GetIsmApi();

            string dir = Path.Combine(Path.GetTempPath(), "ism-engine-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string txr = Path.Combine(dir, "frame.txr"), fsr = Path.Combine(dir, "frame.fsr"), back = Path.Combine(dir, "back.txr");

            Api5.IIsmModel model = api.CreateModel();
            Api5.IIsmNode n1 = model.AddNode("N1");
            n1.Location = api.GeometryApi.NewPoint3D(0, 0, 0);
            Api5.IIsmNode n2 = model.AddNode("N2");
            n2.Location = api.GeometryApi.NewPoint3D(0, 0, 4);
            Api5.IIsmCurveMember member = model.AddCurveMember("C1");
            member.Location = api.GeometryApi.NewLineSegment3D(n1.Location, n2.Location);
            // The entry point loads 017 by its path, so its model class is reached through the model's own type.
            model.GetType().GetMethod("WriteTxr").Invoke(model, new object[] { txr });

            using (var factory = new ChannelFactory<IIsmIpcServiceContract>("IsmEngine"))
            {
                IIsmIpcServiceContract engine = factory.CreateChannel();
                string error = engine.TxrToFsr(1, txr, fsr);
                if (error != null) return new[] { error };
                error = engine.FsrToTxr(2, fsr, back);
                if (error != null) return new[] { error };
            }

            Type ismModel = model.GetType();
            object leaveIds = Enum.Parse(ismModel.Assembly.GetType(typeof(EcInstanceIdHandling).FullName), "LeaveUntouched");
            var read = (Api5.IIsmModel)ismModel.GetMethod("CreateFromTxr", new[] { typeof(string), leaveIds.GetType() }).Invoke(null, new[] { back, leaveIds });
            var readMember = (Api5.IIsmCurveMember)read.FindObject("C1");
            return new[] { read.GetObjects(Api5.IsmObjectType.Node).Count.ToString(), readMember.Location.Length.ToString("0.###"),
                ((Api5.IIsmNode)read.FindObject("N2")).Location.Z.ToString("0.###") };
        }
    }

    public sealed class EngineFixture : IDisposable
    {
        public EngineSession Session { get; private set; }

        public ClientSession Client { get; private set; }

        public string UnknownIpcVersionMessage { get; private set; }

        public EngineFixture()
        {
            var tests = typeof(EngineSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("ism-engine", null, setup);
            Session = (EngineSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(EngineSession).FullName);
            Client = (ClientSession)AppDomain.CreateDomain("ism-application", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(ClientSession).FullName);
            UnknownIpcVersionMessage = Session.StartWithUnknownIpcVersion();
            Session.Start();
        }

        public void Dispose()
        {
            // The domain is left to the process's end: unloading it under Mono while WCF threads wind down can abort.
            Session.Stop();
        }
    }

    public class IsmEngineServerTests : IClassFixture<EngineFixture>
    {
        private readonly EngineFixture _fixture;

        public IsmEngineServerTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ClientThroughContract_EngineOpensTheModelAndHandsBackItsMembers()
        {
            Assert.Equal(new[] { "2", "4", "4" }, _fixture.Client.ModelThroughEngine());
        }

        [Fact]
        public void FailingTasks_AnswerWithTheirErrorAndTheEngineServesOn()
        {
            Assert.False(string.IsNullOrEmpty(_fixture.Session.MissingRepository()));
            Assert.Contains("TxrPath", _fixture.Session.MissingParameter());
        }

        [Fact]
        public void UnknownIpcContractVersion_IsRefused()
        {
            Assert.Equal("ISM_IPC_VERSION environment variable set to unknown version \"1.0\".", _fixture.UnknownIpcVersionMessage);
        }
    }
}
