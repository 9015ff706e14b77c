using System;
using System.Diagnostics;

namespace Bentley.Structural.Ism.IpcServiceContract
{
    /// <summary>
    /// Spans a request whose engine process shows windows of its own. Handing the foreground to another process's
    /// window is a Windows desktop service that Mono lacks: here it only keeps the engine process for the request's span.
    /// </summary>
    public sealed class IsmIpcServiceWindowManager : IDisposable
    {
        public IsmIpcServiceWindowManager(Process engineProcess)
        {
            EngineProcess = engineProcess;
        }

        public Process EngineProcess { get; private set; }

        public void Dispose()
        {
            EngineProcess = null;
        }
    }
}
