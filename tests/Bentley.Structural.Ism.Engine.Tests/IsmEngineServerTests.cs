using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.IpcServiceContract;
using Xunit;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Engine.Tests
{
    /// <summary>
    /// The engine as README's server command starts it: Synchronizer.exe -icalledfromism in a process of its own, with
    /// the ISM_* variables of a launching application (this process). Its service listens on the net.tcp endpoint of
    /// 207's App.config, which the client endpoint of this assembly's App.config names.
    /// </summary>
    public static class EngineProcess
    {
        /// <summary>The variables a launching application (this process) sets for its engine.</summary>
        private static Dictionary<string, string> Variables(string ipcVersion)
        {
            return new Dictionary<string, string>
            {
                { "ISM_API_VERSION", "5" }, { "ISM_APPLICATION_NAME", "IsmEngine.Tests" },
                { "ISM_APPLICATION_PID", Process.GetCurrentProcess().Id.ToString() }, { "ISM_IPC_VERSION", ipcVersion },
                { "ISM_IPC_PIPE_NAME", "ISM_PIPE_TESTS" + Guid.NewGuid().ToString("N") },
                { "ISM_IPC_SERVER_EVENT_NAME", "ISM_EVENT_TESTS" + Guid.NewGuid().ToString("N") }, { "ISM_DISABLE_SPLASHSCREEN", "1" },
            };
        }

        public static Process Start()
        {
            string bin = Path.GetDirectoryName(typeof(EngineProcess).Assembly.Location);
            var start = new ProcessStartInfo(Path.Combine(bin, "../../../../../207_BentleyStructuralIsmSynchronizer/bin/Debug/net48/Synchronizer.exe"), "-icalledfromism") { UseShellExecute = false };
            foreach (var variable in Variables("2.0"))
                start.EnvironmentVariables[variable.Key] = variable.Value;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(start);
        }

        /// <summary>The message of starting the server with an IPC contract version it does not know.</summary>
        public static string StartWithUnknownIpcVersion()
        {
            foreach (var variable in Variables("1.0"))
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            try { IsmEngine.RunAsServer(); return null; }
            catch (Exception e) { return e.Message; }
        }
    }

    /// <summary>
    /// The application's side, in a domain of its own: the 5.0 API through its entry point (which loads 021, which
    /// loads 017), and the engine's contract over the configuration's net.tcp client endpoint.
    /// </summary>
    public class ClientSession : MarshalByRefObject
    {
        private ChannelFactory<IIsmIpcServiceContract> _factory;
        private IIsmIpcServiceContract _engine;
        private int _requestId = 100;

        /// <summary>Waits until the engine's service answers (the engine started in another process).</summary>
        public void Connect()
        {
            _factory = new ChannelFactory<IIsmIpcServiceContract>("IsmEngine");
            for (DateTime giveUp = DateTime.Now.AddSeconds(60); ; Thread.Sleep(500))
            {
                try { _engine = _factory.CreateChannel(); _engine.StillAliveAndKicking(++_requestId); return; }
                catch (Exception) { if (DateTime.Now > giveUp) throw; }
            }
        }

        public void Exit()
        {
            _engine.Exit(++_requestId);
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

            string error = _engine.TxrToFsr(++_requestId, txr, fsr) ?? _engine.FsrToTxr(++_requestId, fsr, back);
            if (error != null) return new[] { error };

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
        private readonly Process _engine;

        public ClientSession Client { get; private set; }

        public string UnknownIpcVersionMessage { get; private set; }

        public EngineFixture()
        {
            var tests = typeof(ClientSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            Client = (ClientSession)AppDomain.CreateDomain("ism-application", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(ClientSession).FullName);
            UnknownIpcVersionMessage = EngineProcess.StartWithUnknownIpcVersion();
            _engine = EngineProcess.Start();
            Client.Connect();
        }

        public void Dispose()
        {
            Client.Exit();
            if (!_engine.WaitForExit(30000)) _engine.Kill();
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
            Assert.False(string.IsNullOrEmpty(_fixture.Client.MissingRepository()));
            Assert.Contains("TxrPath", _fixture.Client.MissingParameter());
        }

        [Fact]
        public void TaskPostedWhileOneRuns_IsRefusedAndTheNextOneStillRuns()
        {
            // the server loop of this process, as Run starts it, and its posting calls from client threads
            Type server = typeof(IsmEngine).Assembly.GetType("Bentley.Structural.Ism.Engine.IsmEngineServer");
            Action<Action> post = task => { try { server.GetMethod("DoTaskInMainThread").Invoke(null, new object[] { task }); } catch (TargetInvocationException e) { throw e.InnerException; } };
            Environment.SetEnvironmentVariable("ISM_IPC_VERSION", "2.0");
            Environment.SetEnvironmentVariable("ISM_IPC_PIPE_NAME", "ISM_PIPE_TESTS" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ISM_APPLICATION_PID", Process.GetCurrentProcess().Id.ToString());
            new Thread(() => server.GetMethod("Run").Invoke(null, null)) { IsBackground = true }.Start();
            Assert.True(SpinWait.SpinUntil(() => server.GetField("s_postedTaskEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null, 30000));

            var running = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var first = new Thread(() => post(() => { running.Set(); release.WaitOne(); }));
            first.Start();
            Assert.True(running.WaitOne(30000));
            Assert.Contains("multiple tasks", Assert.ThrowsAny<Exception>(() => post(() => { })).Message);
            release.Set();
            first.Join();
            bool ran = false;
            post(() => { ran = true; server.GetMethod("CloseServerASAP").Invoke(null, null); });
            Assert.True(ran);
        }

        [Fact]
        public void UnknownIpcContractVersion_IsRefused()
        {
            Assert.Equal("ISM_IPC_VERSION environment variable set to unknown version \"1.0\".", _fixture.UnknownIpcVersionMessage);
        }
    }
}
