// The print library's own members that its files call and no part holds, written from their callers:
// config-variable lookup, localized messages, the engine process set-up and shutdown, log-file copies,
// XML value writers, folder-name rules, and the file-open call FileLock makes (a managed open with the
// same access and share rules, since Mono has no kernel32).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using Bentley.Logging;
using Microsoft.Win32.SafeHandles;

namespace Bentley.Print
{
    public sealed partial class PrintTools
    {
        /// <summary>Expands a configuration variable through OnExpandConfigVariable, else the process environment.</summary>
        public static string CFGetenv(string variableName)
        {
            ExpandConfigVariableDelegate expand = OnExpandConfigVariable;
            if (null != expand)
                return expand(variableName);
            return Environment.GetEnvironmentVariable(variableName);
        }

        /// <summary>Returns the localized string of key; a key with no string gives the key itself when useKeyIfMissing, else null.</summary>
        public static string GetLocalizedString(string key, bool useKeyIfMissing)
        {
            if (null == s_localizableStringsRscManager)
                s_localizableStringsRscManager = new ResourceManager("Bentley.Print.LocalizableStrings", typeof(PrintTools).Assembly);
            string s = s_localizableStringsRscManager.GetString(key, CultureInfo.CurrentUICulture);
            if (null == s && useKeyIfMissing)
                return key;
            return s;
        }
    }

    public partial class MicroStationEngine
    {
        /// <summary>Hands a message to OnUserMessage, or to the log while no one listens.</summary>
        protected void InvokeUserMessageEvent(IUserMessage message)
        {
            UserMessageDelegate handler = OnUserMessage;
            if (null != handler)
                handler(message);
            else
                PrintLogger.Error("{0}", message.Text);
        }

        /// <summary>Sets up the engine process (ustation.exe beside this library) and its ready, error and terminate events.</summary>
        protected virtual bool ConfigureMicroStationProcess()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(MicroStationEngine).Assembly.Location), "ustation.exe");
            Process process = new Process();
            process.StartInfo.FileName = exe;
            process.StartInfo.Arguments = m_commandLineArgs ?? String.Empty;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            foreach (KeyValuePair<string, string> variable in m_environmentVariables)
                process.StartInfo.EnvironmentVariables[variable.Key] = variable.Value;

            m_mstnReadyEvent = new ManualResetEvent(false);
            m_mstnErrorEvent = new ManualResetEvent(false);
            m_mstnTerminateEvent = new ManualResetEvent(false);
            // An engine that exits before it is ready failed to start up.
            ManualResetEvent errorEvent = m_mstnErrorEvent;
            process.EnableRaisingEvents = true;
            process.Exited += delegate { errorEvent.Set(); };
            m_mstnProcess = process;
            return true;
        }

        /// <summary>Asks the engine to close (end of its command input), waits the shutdown timeout, then ends it.</summary>
        private void TerminateMicroStationThreadProc()
        {
            Process process = m_mstnProcess;
            try
            {
                if (process.StartInfo.RedirectStandardInput)
                    process.StandardInput.Close();
                if (!process.WaitForExit(m_engineShutdownTimeoutSec * 1000))
                    process.Kill();
            }
            catch (Exception e)
            {
                PrintLogger.Error("MicroStationEngine.TerminateMicroStation: {0}", e.Message);
            }
            m_mstnTerminateEvent = null;
            m_mstnProcess = null;
        }
    }

    public sealed partial class PrintLogger
    {
        private static bool s_allPrintExceptionsToLogFile;

        /// <summary>Appends one line to the print log file in the temp folder.</summary>
        private static void LogMessageToFile(SEVERITY severity, bool isPublicApi, string msg, object[] args)
        {
            string text = (null == args || 0 == args.Length) ? msg : String.Format(msg, args);
            string line = String.Format("{0:u} {1} {2}{3}", DateTime.Now, severity, isPublicApi ? "API " : String.Empty, text);
            lock (typeof(PrintLogger))
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "Bentley.Print.log"), line + Environment.NewLine);
        }
    }

    /// <summary>Made before each logger; nothing to set up here.</summary>
    internal sealed class CompatibilityHacks
    {
    }

    /// <summary>Writes values as child elements.</summary>
    internal static class XmlServices
    {
        public static XmlElement AppendElement(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value ?? String.Empty;
            parent.AppendChild(element);
            return element;
        }

        public static XmlElement CreateElement(XmlElement parent, string name, string value) { return AppendElement(parent, name, value); }
        public static XmlElement CreateElement(XmlElement parent, string name, bool value) { return AppendElement(parent, name, XmlConvert.ToString(value)); }
        public static XmlElement CreateElement(XmlElement parent, string name, int value) { return AppendElement(parent, name, XmlConvert.ToString(value)); }
        public static XmlElement CreateElement(XmlElement parent, string name, double value) { return AppendElement(parent, name, XmlConvert.ToString(value)); }
        public static XmlElement CreateElement(XmlElement parent, string name, DateTime value) { return AppendElement(parent, name, XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind)); }
        public static XmlElement CreateElement(XmlElement parent, string name, TimeSpan value) { return AppendElement(parent, name, XmlConvert.ToString(value)); }
    }

    public sealed partial class FUTools
    {
        /// <summary>A drive-rooted (C:\), UNC (\\server) or DMS (pw:, http:) name.</summary>
        public static bool IsFullHfs(string name)
        {
            if (String.IsNullOrEmpty(name))
                return false;
            if (IsDmsDocument(name))
                return true;
            if (name.Length >= 3 && Char.IsLetter(name[0]) && ':' == name[1] && ('\\' == name[2] || '/' == name[2]))
                return true;
            return name.StartsWith(@"\\");
        }

        /// <summary>
        /// Resolves relative components against the folder of the source file: a rooted name (leadingSlash)
        /// against its drive or UNC share, other names against its folder; "." and ".." are folded.
        /// </summary>
        public static string[] NormalizeComponents(string[] comps, string fullyQualifiedSourceFile, bool leadingSlash)
        {
            string[] source = GetFullFolderComponents(fullyQualifiedSourceFile, null);
            if (null == source || !IsFullHfs(fullyQualifiedSourceFile))
                return null;
            int rootCount = fullyQualifiedSourceFile.StartsWith(@"\\") ? Math.Min(2, source.Length) : 1;
            List<string> result = new List<string>(source);
            result.RemoveAt(result.Count - 1);
            if (leadingSlash)
                result.RemoveRange(rootCount, result.Count - rootCount);
            foreach (string comp in comps)
            {
                if ("." == comp)
                    continue;
                if (".." == comp)
                {
                    if (result.Count <= rootCount)
                        return null;
                    result.RemoveAt(result.Count - 1);
                    continue;
                }
                result.Add(comp);
            }
            return result.ToArray();
        }
    }

    /// <summary>The file-open call of FileLock, done with a managed open holding the same access and sharing.</summary>
    internal static class Win32
    {
        [Flags]
        public enum Win32FileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
        }

        public const uint FILE_SHARE_READ = 1;
        public const uint FILE_SHARE_WRITE = 2;
        public const uint OPEN_EXISTING = 3;

        // Keeps each open stream alive as long as its handle, so the handle closes only when the caller closes it.
        private static readonly ConditionalWeakTable<SafeFileHandle, FileStream> s_streams = new ConditionalWeakTable<SafeFileHandle, FileStream>();

        public static SafeFileHandle CreateFileA(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template)
        {
            FileAccess fileAccess = 0;
            if (0 != (access & (uint)Win32FileAccess.GenericRead)) fileAccess |= FileAccess.Read;
            if (0 != (access & (uint)Win32FileAccess.GenericWrite)) fileAccess |= FileAccess.Write;
            FileShare fileShare = FileShare.None;
            if (0 != (share & FILE_SHARE_READ)) fileShare |= FileShare.Read;
            if (0 != (share & FILE_SHARE_WRITE)) fileShare |= FileShare.Write;
            try
            {
                FileStream stream = new FileStream(fileName, OPEN_EXISTING == creation ? FileMode.Open : FileMode.OpenOrCreate, fileAccess, fileShare);
                SafeFileHandle handle = stream.SafeFileHandle;
                s_streams.Add(handle, stream);
                return handle;
            }
            catch (Exception)
            {
                return new SafeFileHandle(new IntPtr(-1), true);
            }
        }
    }
}
