using System;
using System.IO;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// The per-user data folder of the whole run (the client database, its logs and the update database live
    /// under it): a temporary folder, set before the framework first asks for it.
    /// </summary>
    static class DataFolder
    {
        public static readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "client-framework-" + Guid.NewGuid().ToString("N"));

        static DataFolder()
        {
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Path, true); } catch (IOException) { } };
        }

        public static void Use()
        {
        }
    }
}
