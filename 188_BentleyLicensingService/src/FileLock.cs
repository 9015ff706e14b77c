using Common.Logging;
using System;
using System.IO;

namespace Bentley.Licensing.Service
{
    public class FileLock : IDisposable
    {
        private static ILog s_logger = LogManager.GetLogger("FileLock");
        public string FilePath;
        /// <summary>
        /// Only stores the path. No file is opened or created until Lock is called.
        /// </summary>
        public FileLock(string path)
        {
            FilePath = path;

            s_logger.DebugFormat("File Lock Created on '{0}'", FilePath);
        }

        private FileStream m_lockedStream;

        /// <summary>
        /// Attempt to file-lock the specified resource.
        /// The lock will be released when the resource is unlocked or the process exits.
        /// </summary>
        public bool Lock()
        {
            try
            {
                // FileShare.None makes this open fail with IOException while any other handle to
                // the file exists. OpenOrCreate creates the file when it is absent.
                m_lockedStream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                s_logger.DebugFormat("File Lock obtained on file = '{0}'", FilePath);

                return true;
            }
            catch (System.IO.IOException)
            {
                // IOException means someone else holds the file. That is ordinary contention, so
                // it is reported as false without logging.
                return false;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Exception locking file - {0}", ex.Message);
               
                return false;
            }
        }

        /// <summary>
        /// Release the file-lock of the specified resource.
        /// <param name="deleteOnUnlock">Whether or not to delete the lock-file after unlocking.
        /// If set to true, YOU MUST be the holder of the OS-level lock or an exception will be thrown.
        /// </param>
        /// </summary>
        public bool Unlock(bool deleteOnUnlock = true)
        {
            try
            {
                s_logger.DebugFormat("Removing File Lock on file = '{0}'", FilePath);
                //this will must be called first as deleting the file while another process has it open will
                //get odd errors including all files in the directory being deleted!! A sick reminder of how fickle file locks are
                if (m_lockedStream != null)
                    m_lockedStream.Close();
                // Runs after Close, so this process's own handle never blocks the delete.
                // File.Delete does not throw when the file is already gone.
                if (deleteOnUnlock)
                    File.Delete(FilePath);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Exception unlocking file - {0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Probes by opening the file exclusively. Success means no holder (false) and IOException
        /// means held (true). A missing directory or file counts as unlocked.
        /// </summary>
        public static bool IsLocked(string filePath)
        {
            try
            {
                var fileInfo = new FileInfo(filePath);
                if (!Directory.Exists(fileInfo.Directory.FullName))
                    return false;

                // The using block releases the probe handle at once, so the check itself never
                // holds the lock.
                using (FileStream inputStream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (System.IO.IOException)
            {
                return true;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Exception checking file lock on file - {0}:{1}", ex.GetType().Name, ex.Message);

                // Other errors, such as access denied, are logged and reported as not locked.
                return false;
            }
        }

        private bool disposed = false;

        /// <summary>
        /// Only the managed path unlocks, and any exception from Unlock is ignored so Dispose does
        /// not throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    try
                    {
                        this.Unlock();
                    }
                    catch
                    {

                    }
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            s_logger.Error("Dispose() called.");
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


}
