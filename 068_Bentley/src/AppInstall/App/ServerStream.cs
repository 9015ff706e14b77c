/*
 * Opens a write-only named pipe server, waits for one client to connect and reports that client's
 * process id. GetServerStream keeps a single shared instance, so the constructor runs once and
 * later pipe names are ignored. GetClientId chooses the Unix or Windows lookup at runtime and
 * returns 0 when the lookup fails.
 */
using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;

namespace Bentley.AppInstall.App
{
    class ServerStream : IDisposable
    {
        readonly NamedPipeServerStream _serverStream;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetNamedPipeClientProcessId(IntPtr pipe, out uint clientProcessId);

        /// <summary>
        /// Linux values for SOL_SOCKET and SO_PEERCRED, passed to getsockopt to read the peer's
        /// credentials.
        /// </summary>
        const int SolSocket = 1, SoPeerCred = 17;

        [DllImport("libc", SetLastError = true)]
        static extern int getsockopt(int socket, int level, int optionName, int[] optionValue, ref int optionLength);

        static ServerStream s_serverStream;

        internal ServerStream(string pipeName)
        {
            _serverStream = new NamedPipeServerStream(pipeName, PipeDirection.Out);

            // Blocks until a client connects, so every constructed instance already has a
            // connection.
            _serverStream.WaitForConnection();
        }

        internal uint GetClientId()
        {
            return GetNamedPipeClientProcID(_serverStream);
        }

        public void Dispose()
        {
            // Any exception from disposing the pipe is discarded.
            try
            {
                _serverStream.Dispose();
            }
            catch { }
        }

        internal static ServerStream GetServerStream(string pipeName)
        {
            if (s_serverStream == null)
                s_serverStream = new ServerStream(pipeName);

            return s_serverStream;
        }

        static uint GetNamedPipeClientProcID(NamedPipeServerStream pipeServer)
        {
            // Off Windows the pipe is a Unix socket: its peer's credentials (pid, uid, gid) name the client.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                var credentials = new int[3];
                int length = sizeof(int) * 3;
                // Returns the first credential, the pid, when getsockopt returns 0, and otherwise
                // 0.
                return getsockopt(pipeServer.SafePipeHandle.DangerousGetHandle().ToInt32(), SolSocket, SoPeerCred, credentials, ref length) == 0 ? (uint)credentials[0] : 0;
            }

            if (GetNamedPipeClientProcessId(pipeServer.SafePipeHandle.DangerousGetHandle(), out var pid))
                return pid;

            return 0;
        }
    }
}
