/*
 * Reports whether a startup is under way, by either of two signals: a named system event exists,
 * or another process holds open a startup.lock file under the common application data folder.
 * Errors count as no startup.
 */
using System;
using System.IO;
using System.Threading;
using Common.Logging;

namespace Bentley.FENLERIO.Licensing.Client
{
    public class ApiHelper
    {
        private static readonly ILog s_logger = LogManager.GetLogger("ApiHelper");

        public bool IsStartupWaitHandleUp()
        {
            try
            {
                EventWaitHandle waitHandle;
                // Only the existence of the event is tested; its signaled state is never read.
                if (!EventWaitHandle.TryOpenExisting("selectconnect#startup", out waitHandle))
                {
                    return false;
                }
                if (waitHandle != null)
                {
                    // Closing at once releases this process's handle to the event.
                    waitHandle.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public bool IsStartupFileLockPresent()
        {
            string appName = "CONNECTIONClient";
            string folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bentley\\" + appName);
            string filename = "startup.lock";
            FileInfo file = new FileInfo(System.IO.Path.Combine(folder, filename));
            if (IsLocked(file.FullName))
                return true;
            return false;
        }

        public bool IsLocked(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                // A missing folder means there can be no lock file, so the answer is false without
                // trying to open it.
                if (!Directory.Exists(fileInfo.Directory.FullName))
                    return false;

                // FileShare.None makes the open fail with IOException whenever another process has
                // the file open, which is read here as locked; FileNotFoundException, an
                // IOException subtype, is caught first so a missing file counts as unlocked.
                using (FileStream _ = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (FileNotFoundException) { return false; }
            catch (IOException)
            {
                return true;
            }
            catch (Exception e)
            {
                s_logger.Error($"Exception checking file lock on file - {e.GetType().Name}:{e.Message}");
                return false;
            }
        }
    }
}
