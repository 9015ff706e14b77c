using Bentley.Exceptions;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Bentley.EC.Persistence
{
/// <summary>
/// This class can be used to open a file in a shared mode.
/// It will try to open the file. If the file is locked, it will sleep for the specified timeout, then it will try to open the file again.
/// If after some tries it still can't open the file, it will throw a FileLockedException.
/// These are the settings that will be applied in case an override without all the arguments is used.
/// </summary>
    public static class SharedDocument
    {
        // Default value for the timeout. (in milliseconds)
        private const int DEFAULT_TIMEOUT = 1000;

        // Default value for the number of tries.
        private const int DEFAULT_NB_RETRIES = 20;

        // Member variables.
        private static int m_standardTimeout = DEFAULT_TIMEOUT;
        private static int m_standardNbRetries = DEFAULT_NB_RETRIES;

        /// <summary>
        /// Opens a file using the standard values for the timeout and the number of tries.
        /// This method will try to open the file. If the file is locked, it will sleep for the specified timeout, then it will try to open the file again.
        /// If after some tries it still can't open the file, it will throw a FileLockedException.
        /// </summary>
        /// <param name="filename">The name of the file to open on disk.</param>
        /// <param name="fileMode">You must specify whether you want to create or open a file.</param>
        /// <param name="fileAccess">You must specify whether you want to open an existing file with read access, write access, or both.</param>
        public static FileStream Open(string filename, FileMode fileMode, FileAccess fileAccess)
        {
            // Uses the static defaults. They are changeable at run time and affect every caller
            // that uses this overload.
            return Open(filename, fileMode, fileAccess, StandardTimeout, StandardNbRetries);
        }

        /// <summary>
        /// Opens a file using the specified timeout and number of retries.
        /// This method will try to open the file. If the file is locked, it will sleep for the specified timeout, then it will try to open the file again.
        /// If after some tries it still can't open the file, it will throw a FileLockedException.
        /// </summary>
        /// <param name="filename">The name of the file to open on disk.</param>
        /// <param name="fileMode">You must specify whether you want to create or open a file.</param>
        /// <param name="fileAccess">You must specify whether you want to open an existing file with read access, write access, or both.</param>
        /// <param name="timeout">The timeout (in milliseconds).</param>
        /// <param name="nbRetries">The number of retries.</param>
        public static FileStream Open(string filename, FileMode fileMode, FileAccess fileAccess, int timeout, int nbRetries)
        {
            if (filename == null)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply((System.Exception)new ArgumentNullException("filename"));
            }
            if (timeout <= 0)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply((System.Exception)new ArgumentException("timeout must be greater than 0"));
            }
            if (nbRetries <= 0)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply((System.Exception)new ArgumentException("nbRetries must be greater than 0"));
            }

            FileStream fs = null;
            int nbTries = 0;
            // Only a sharing violation, HRESULT 0x80070020, retries after sleeping. Missing files
            // or directories and other IO errors are rethrown at once. The worst-case wait is
            // nbRetries × timeout, for example 20 × 1000 ms = 20 s by default.
            for (nbTries = 0; nbTries < nbRetries; nbTries++)
            {
                try
                {
                    fs = new FileStream(filename, fileMode, fileAccess);
                }
                catch (DirectoryNotFoundException dnfe)
                {
                    Logger.Instance.warning(dnfe.ToString());
                    throw;
                }
                catch (FileNotFoundException fnfe)
                {
                    Logger.Instance.warning(fnfe.ToString());
                    throw;
                }
                catch (IOException ioe)
                {
                    Logger.Instance.warning(ioe.ToString());

                    // The HResult property is not public before .NET Framework 4.0, so it is read through reflection.
                    // The PropertyInfo is obtained on System.Exception, so it can be used with any derived exception.
                    Type type = typeof (System.Exception);
                    if (type != null)
                    {
                        PropertyInfo hresultPropertyInfo = type.GetProperty("HResult",
                                                                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                        const int sharingViolationConstant = unchecked((int)0x80070020);
                        if (hresultPropertyInfo != null)
                        {
                            object hr = hresultPropertyInfo.GetValue(ioe, null);
                            if (hr != null && (int)hr == sharingViolationConstant)
                            {
                                Thread.Sleep(timeout);
                                continue;
                            }
                        }
                    }
                    throw;
                }
                // Reached only after a successful open. The break leaves nbTries below nbRetries,
                // so the locked-file check below is skipped.
                break;
            }
            // The loop runs to the end only when every attempt hit a sharing violation.
            if (nbTries == nbRetries)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply((System.Exception)(new Bentley.ECSystem.FileLockedException("Failed to open " + filename + ". The file is locked by another process.")));
            }

            return fs;
        }

        /// <summary>
        /// Gets or sets the standard timeout.
        /// </summary>
        /// <value>
        /// The standard timeout.
        /// </value>
        public static int StandardTimeout
        {
            get{return m_standardTimeout;}
            // Not validated here. A value of 0 or less makes the next Open without explicit
            // arguments throw ArgumentException.
            set{m_standardTimeout= value;}
        }

        /// <summary>
        /// Gets or sets the standart number of retries.
        /// </summary>
        /// <value>
        /// The standart number of retries.
        /// </value>
        public static int StandardNbRetries
        {
            get { return m_standardNbRetries; }
            set { m_standardNbRetries = value; }
        }
    }
}
