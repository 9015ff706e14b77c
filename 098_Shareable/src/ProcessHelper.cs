/*
 * Writes a diagnostic snapshot of the running process to a logger. It logs a header with machine,
 * locale, OS, runtime, memory, user and install folder, then one line per loaded assembly with its
 * file version. A failure while building the header is logged as a single warning, and the
 * assembly list is still printed. A failure for one assembly skips only that line. Is64BitProcess
 * answers from pointer size alone.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.IO;

using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;

/// <summary>
/// Process Helpers and Extensions
/// </summary>
public class ProcessHelper
{
    public static bool Is64BitProcess()
    {
        // Pointer size is 8 bytes in a 64-bit process and 4 in a 32-bit one.
        return IntPtr.Size == 8;
    }

    public static void DumpProcessInfo(
        Bentley.Select.Shareable.Logging.V1.ILogger logger,
    Assembly assembly)
    {
        try
        {
            String OSVersionString = String.Format("{0} {1} {2} ({3})",
                                                    OSInfo.GetOSName()
                                                    , OSInfo.GetOSProductType()
                                                    , OSInfo.GetOSServicePack()
                                                    , OSInfo.OSVersion);
            StringBuilder sb = new StringBuilder();
            logger.Info("--------------------------------------------------------------------------------");
            logger.Info("PROCESS ({0}) INFORMATION ", Process.GetCurrentProcess().MainModule.ModuleName);
            logger.Info("--------------------------------------------------------------------------------");
            logger.Info("  MACHINE NAME    :  {0}", Environment.MachineName);
            logger.Info("  MACHINE LOCALE  :  {0}", System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName);
            logger.Info("  LOCALE NAME     :  {0}", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            logger.Info("  OS VERSION      :  {0}", OSVersionString);
            logger.Info("  OS ARCHITECTURE :  {0}", OSInfo.GetPlatform());
            logger.Info("  RUNTIME VER     :  {0}", Environment.Version.ToString());
            logger.Info("  WORKING MEM     :  {0}", Environment.WorkingSet.ToString());
            logger.Info("  USERNAME        :  {0}", Environment.UserName.ToString());
            // With no assembly given, the install folder comes from the assembly that holds this
            // code.
            if (null == assembly) assembly = Assembly.GetExecutingAssembly();
            // CodeBase is a URI string, so it is parsed, and LocalPath turns it into a file system
            // path before its directory is taken.
            Uri uri = new Uri(assembly.CodeBase);
            logger.Info("  INSTALL DIR     :  {0}", System.IO.Path.GetDirectoryName(uri.LocalPath));
            logger.Info("");
        }
        catch
        {
            logger.Warn("Error Getting Environment Information");
        }

        logger.Info("LOADED ASSEMBLIES");
        logger.Info("--------------------------------------------------------------------------------");
        Assembly[] assembliesList = System.Threading.Thread.GetDomain().GetAssemblies();
        Assembly asm = null;
        for (int i = 0; i < assembliesList.Length; i++)
        {
            try
            {
                asm = assembliesList[i];
                Uri uri = new Uri(asm.CodeBase);
                // Only assemblies loaded from a file are listed; others, and any that throw while
                // reading the code base or version, are skipped by the empty catch.
                if (uri.IsFile)
                {
                    // {0,-62} left-aligns the name in 62 characters so that the VERSION column
                    // lines up.
                    logger.Info("  NAME: {0,-62}  VERSION: {1}", asm.GetName().Name, FileVersionInfo.GetVersionInfo(uri.LocalPath).FileVersion);
                }
            }
            catch { }
        }
        logger.Info("--------------------------------------------------------------------------------");
        logger.Info("");
        logger.Info("");
    }
}
