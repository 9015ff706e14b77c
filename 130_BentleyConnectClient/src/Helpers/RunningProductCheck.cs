// Which of the maker's programs are running in this session, written from its caller (UpdateListViewModel, which
// will not update the client itself while another of the maker's products runs): the executables whose company is
// the maker's, less the ones the caller names (the client's own programs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Bentley.Connect.Client.Helpers
{
    public static class RunningProductCheck
    {
        public static List<string> GetBentleyRunningApplications(List<string> excludedExes)
        {
            int session = Process.GetCurrentProcess().SessionId;
            var running = new List<string>();
            foreach (Process process in Process.GetProcesses().Where(p => p.SessionId == session))
            {
                try
                {
                    string path = process.MainModule.FileName;
                    string exe = Path.GetFileName(path).ToLowerInvariant();
                    string company = FileVersionInfo.GetVersionInfo(path).CompanyName ?? "";
                    if (company.IndexOf("Bentley", StringComparison.OrdinalIgnoreCase) >= 0
                        && !excludedExes.Contains(exe) && !running.Contains(exe))
                        running.Add(exe);
                }
                catch (Exception)
                {
                    // A process that has exited or cannot be read is not counted.
                }
            }
            return running;
        }
    }
}
