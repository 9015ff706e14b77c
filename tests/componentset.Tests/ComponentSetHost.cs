using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Store;
using Bentley.MicroStation;
using Xunit;

namespace ComponentSet.Tests
{
    /// <summary>Runs ustation.exe over a design file with a component set (shared with the manager add-in's tests).</summary>
    internal static class ComponentSetHost
    {
        static readonly string s_bin = Path.GetDirectoryName(typeof(ComponentSetHost).Assembly.Location);

        /// <summary>A design file with a line and a shape, and the set "Frame" of both made by the create command over them.</summary>
        internal static unsafe string NewDesignFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "componentset-" + Guid.NewGuid().ToString("N") + ".dgn");
            DesignFileData file = DesignFileData.Create(path);
            file.Models[0].AddElement(new ElementData { Type = 3 });
            file.Models[0].AddElement(new ElementData { Type = 6 });
            file.Save();
            Session.Instance.OpenDesignFile(path);
            Session.Instance.SelectionSet.Clear();
            Session.Instance.SelectionSet.AddRange(file.Models[0].LiveElements);
            IntPtr args = Marshal.StringToHGlobalAnsi("\"Frame\" \"line and shape\"");
            Assert.Equal(0, ComponentSetNativeModule.componentSet_create((sbyte*)args));
            file.Entry(ComponentSetNativeModule.Table, "Frame")["Hilite"] = "1";
            file.Save();
            Session.Instance.CloseDesignFile();
            file.Close();
            return path;
        }

        internal static string RunHost(string file, string input, params string[] addIns)
        {
            ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                "\"" + Path.Combine(s_bin, "ustation.exe") + "\" -f \"" + file + "\" " + string.Join(" ", addIns.Select(a => "\"" + Path.Combine(s_bin, a) + "\"")));
            info.UseShellExecute = false;
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            using (Process host = Process.Start(info))
            {
                host.StandardInput.Write(input + "EXIT\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
                host.WaitForExit();
                Assert.True(0 == host.ExitCode, output);
                return output;
            }
        }

    }
}
