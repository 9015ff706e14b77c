/*
 * Finds a process's parent through Windows performance counters: Parent maps the process id to its
 * counter instance name, then reads that instance's creating-process id and opens that process.
 */
using System.Diagnostics;

namespace Bentley.AppInstall.App
{
    public static class ProcessExtensions
    {
        static string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            string processIndexdName = null;

            for (var index = 0; index < processesByName.Length; index++)
            {
                // Same-named processes get instances name, name#1, name#2 and so on; the third one
                // checked is name#2. With no match the last name tried comes back, or null when no
                // process has that name.
                processIndexdName = index == 0 ? processName : processName + "#" + index;
                using (var processId = new PerformanceCounter("Process", "ID Process", processIndexdName))
                {
                    if ((int)processId.NextValue() == pid)
                        return processIndexdName;
                }
            }

            return processIndexdName;
        }

        static Process FindPidFromIndexedProcessName(string indexedProcessName)
        {
            using (var parentId = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName))
            {
                // GetProcessById throws when the parent has already exited.
                return Process.GetProcessById((int)parentId.NextValue());
            }
        }

        public static Process Parent(this Process process)
        {
            return FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id));
        }
    }
}
