using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA.Tests
{
    /// <summary>
    /// Stand-in for the bootstrapper engine (Burn) behind IBootstrapperEngine, for the test: bundle variables in a
    /// table, and detect, plan and apply of one package that call the bootstrapper application back as the engine
    /// does, in the engine's order. The package's execution ends with the given status.
    /// </summary>
    public class StandInEngine : IBootstrapperEngine
    {
        const int S_OK = 0;
        const int E_NOTFOUND = unchecked((int)0x80070490);
        const int E_MOREDATA = unchecked((int)0x800700EA);

        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly string m_package;
        private readonly int m_executeStatus;

        public StandInEngine(string package, int executeStatus)
        {
            m_package = package;
            m_executeStatus = executeStatus;
        }

        public IBootstrapperApplication Application { get; set; }
        public List<string> Calls { get; } = new List<string>();
        public List<string> Errors { get; } = new List<string>();
        public RequestState PackageRequest { get; private set; }
        public int? ExitCode { get; private set; }
        public ManualResetEventSlim Quitted { get; } = new ManualResetEventSlim();

        public void GetPackageCount(out int count) { count = 1; }

        public int GetVariableNumeric(string name, out long value)
        {
            string text;
            value = 0;
            return m_strings.TryGetValue(name, out text) && long.TryParse(text, out value) ? S_OK : E_NOTFOUND;
        }

        public int GetVariableString(string name, IntPtr value, ref int capacity)
        {
            string text;
            if (!m_strings.TryGetValue(name, out text))
                return E_NOTFOUND;
            if (value == IntPtr.Zero || capacity < text.Length + 1)
            {
                capacity = text.Length + 1;
                return E_MOREDATA;
            }
            char[] chars = (text + "\0").ToCharArray();
            Marshal.Copy(chars, 0, value, chars.Length);
            return S_OK;
        }

        public int GetVariableVersion(string name, out long value) { value = 0; return E_NOTFOUND; }

        public int FormatString(string format, StringBuilder value, ref int capacity)
        {
            string text = Regex.Replace(format ?? "", @"\[(\w+)\]", m => { string v; return m_strings.TryGetValue(m.Groups[1].Value, out v) ? v : ""; });
            if (capacity < text.Length + 1)
            {
                capacity = text.Length + 1;
                return E_MOREDATA;
            }
            value.Append(text);
            return S_OK;
        }

        public int EscapeString(string input, StringBuilder value, ref int capacity)
        {
            return FormatString(input, value, ref capacity);
        }

        public void EvaluateCondition(string condition, out bool value)
        {
            string text;
            value = string.IsNullOrEmpty(condition) || (m_strings.TryGetValue(condition, out text) && text != "0");
        }

        public void Log(LogLevel level, string message) { }

        /// <summary>Calls the application back; as over Burn's COM boundary, an exception it throws fails that callback only.</summary>
        private void Call(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Errors.Add(e.GetType().Name);
            }
        }
        public void SendEmbeddedError(int errorCode, string message, int uiHint, out int result) { result = 0; }
        public void SendEmbeddedProgress(int progressPercentage, int overallPercentage, out int result) { result = 0; }
        public void SetUpdate(string localSource, string downloadSource, long size, UpdateHashType hashType, byte[] hash, int hashSize) { }
        public void SetLocalSource(string packageOrContainerId, string payloadId, string path) { }
        public void SetDownloadSource(string packageOrContainerId, string payloadId, string url, string user, string password) { }
        public void SetVariableNumeric(string name, long value) { m_strings[name] = value.ToString(); }

        public void SetVariableString(string name, IntPtr value)
        {
            if (value == IntPtr.Zero)
                m_strings.Remove(name);
            else
                m_strings[name] = Marshal.PtrToStringUni(value);
        }

        public void SetVariable(string name, string value) { m_strings[name] = value; }

        public void SetVariableVersion(string name, long value) { m_strings[name] = value.ToString(); }
        public void CloseSplashScreen() { }

        public void Detect(IntPtr hwndParent)
        {
            Calls.Add("Detect");
            Call(() => Application.OnDetectBegin(false, 1));
            Call(() => Application.OnDetectPackageBegin(m_package));
            Call(() => Application.OnDetectPackageComplete(m_package, S_OK, PackageState.Absent));
            Call(() => Application.OnDetectComplete(S_OK));
        }

        public void Plan(LaunchAction action)
        {
            Calls.Add("Plan " + action);
            Call(() => Application.OnPlanBegin(1));
            var state = action == LaunchAction.Install ? RequestState.Present : RequestState.None;
            Call(() => Application.OnPlanPackageBegin(m_package, ref state));
            PackageRequest = state;
            Call(() => Application.OnPlanPackageComplete(m_package, S_OK, PackageState.Absent, state, ActionState.Install, ActionState.None));
            Call(() => Application.OnPlanComplete(S_OK));
        }

        public int Elevate(IntPtr hwndParent) { return S_OK; }

        public void Apply(IntPtr hwndParent)
        {
            Calls.Add("Apply");
            Call(() => Application.OnApplyBegin());
            Call(() => Application.OnCacheBegin());
            Call(() => Application.OnCachePackageBegin(m_package, 1, 1024));
            Call(() => Application.OnCachePackageComplete(m_package, S_OK, 0));
            Call(() => Application.OnCacheComplete(S_OK));
            Call(() => Application.OnExecuteBegin(1));
            Call(() => Application.OnExecutePackageBegin(m_package, true));
            Call(() => Application.OnExecutePackageComplete(m_package, m_executeStatus, ApplyRestart.None, 0));
            Call(() => Application.OnExecuteComplete(m_executeStatus));
            Call(() => Application.OnApplyComplete(m_executeStatus, ApplyRestart.None));
        }

        public void Quit(int exitCode)
        {
            Calls.Add("Quit " + exitCode);
            ExitCode = exitCode;
            Quitted.Set();
        }

        public void LaunchApprovedExe(IntPtr hwndParent, string approvedExeForElevationId, string arguments, int waitForInputIdleTimeout) { }
    }
}
