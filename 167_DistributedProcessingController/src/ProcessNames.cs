using System;
using System.Diagnostics;
using System.IO;

namespace DistributedProcessingController
{
    /// <summary>
    /// The name of a running program, as Process.ProcessName gives it for the current process.
    /// Under Mono another managed program's ProcessName is the runtime's ("mono-sgen"); its name
    /// is then that of the .exe on the runtime's command line, read from /proc. A process that
    /// has ended gives an empty name.
    /// </summary>
    internal static class ProcessNames
    {
        public static string Of(Process process)
        {
            string name = string.Empty;
            try
            {
                // Mono reads the name only now, so a process that ended since the list was taken throws.
                name = process.ProcessName;
                if (!name.StartsWith("mono", StringComparison.Ordinal))
                {
                    return name;
                }

                string[] arguments = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0');
                for (int i = 1; i < arguments.Length; i++)
                {
                    if (arguments[i].EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    {
                        return Path.GetFileNameWithoutExtension(arguments[i]);
                    }
                }
            }
            catch (Exception)
            {
                // The process has ended, or its command line can't be read: keep the name read so far.
            }
            return name;
        }
    }
}
