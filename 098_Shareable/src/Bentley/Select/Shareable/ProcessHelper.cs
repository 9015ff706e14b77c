/*
 * Writes a diagnostic snapshot of the running process to the given logger: machine, locale, OS,
 * browser control, runtime, memory and user details, the folder the given assembly was loaded
 * from, then the name and file version of each file-backed assembly in the current application
 * domain. The environment section sits in one try block, so any failure there logs one warning and
 * skips the rest of that section, while the assembly listing still runs.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using Bentley.Select.Shareable.Logging.V1;

namespace Bentley.Select.Shareable
    {
    public class ProcessHelper
        {
        /// <summary>
        /// Checks to see if the current process is 32bit or 64bit.
        /// </summary>
        public static bool Is64BitProcess ()
            {
            // Pointers are 8 bytes in a 64-bit process and 4 in a 32-bit one.
            return 8 == IntPtr.Size;
            }

        #region STATIC Process Information Methods
        public static void DumpProcessInfo (ILogger logger, Assembly assembly)
            {
            // OS and Browser information
            try
                {
                // The browser version and OS string are built before anything is logged, so if
                // either throws, no part of the header is written.
                String       browserVersion = new WebBrowser ().Version.ToString ();
                String       fmt            = "{0} {1} {2} ({3})";
                String       msg            = String.Format (fmt, OSInfo.GetOSName (), OSInfo.GetOSProductType (), OSInfo.GetOSServicePack (), OSInfo.OSVersion);

                logger.Info ("--------------------------------------------------------------------------------");
                logger.Info ("PROCESS ({0}) INFORMATION ", Process.GetCurrentProcess ().MainModule.ModuleName);
                logger.Info ("--------------------------------------------------------------------------------");
                logger.Info ("  MACHINE NAME    :  {0}", Environment.MachineName);
                logger.Info ("  MACHINE LOCALE  :  {0}", Thread.CurrentThread.CurrentCulture.EnglishName);
                logger.Info ("  LOCALE NAME     :  {0}", Thread.CurrentThread.CurrentCulture.Name);
                logger.Info ("  OS VERSION      :  {0}", msg);
                logger.Info ("  OS ARCHITECTURE :  {0}", OSInfo.GetPlatform ());
                logger.Info ("  IE VERSION      :  {0}", browserVersion);
                logger.Info ("  RUNTIME VER     :  {0}", Environment.Version.ToString ());
                logger.Info ("  WORKING MEM     :  {0}", Environment.WorkingSet.ToString ());
                logger.Info ("  PROCESSOR COUNT :  {0}", Environment.ProcessorCount.ToString ());
                logger.Info ("  USERNAME        :  {0}", Environment.UserName.ToString ());

                // Assembly Load Directory
                
                if (null == assembly)
                    assembly = Assembly.GetExecutingAssembly ();

                // CodeBase is a URI, so LocalPath turns it into a file-system path before its
                // directory is taken.
                Uri        codebase = new Uri (assembly.CodeBase);
                logger.Info ("  INSTALL DIR     :  {0}", System.IO.Path.GetDirectoryName (codebase.LocalPath));
                logger.Info ("");
                }
            catch
                {
                logger.Warn ("Error Getting Environment Information");
                }

            // Assemblies
            logger.Info ("LOADED ASSEMBLIES");
            logger.Info ("--------------------------------------------------------------------------------");

            Assembly[] assemblies    = Thread.GetDomain ().GetAssemblies ();
            Assembly   frameworkAsm  = null;

            for (Int32 i = 0; assemblies.Length > i; i++)
                {
                // Any assembly that throws while being inspected is left out of the list without a
                // message, and the loop goes on to the next one.
                try
                    {
                    frameworkAsm   = assemblies[i];

                    // Dynamic assemblies have no file on disk to read a version from.
                    if (frameworkAsm.IsDynamic)
                        continue;

                    Uri codeBase = new Uri (frameworkAsm.CodeBase);

                    // Only file URIs are listed; the name is left-aligned in 62 characters so the
                    // versions line up in one column.
                    if (codeBase.IsFile)
                        logger.Info ("  NAME: {0,-62}  VERSION: {1}", frameworkAsm.GetName ().Name, FileVersionInfo.GetVersionInfo (codeBase.LocalPath).FileVersion);
                    }
                catch
                    {
                    }
                }

            logger.Info ("--------------------------------------------------------------------------------");
            logger.Info ("");
            logger.Info ("");
            }

        #endregion
        }
    }
