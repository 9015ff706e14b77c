/*
 * Helpers that fetch the plugin's schema and classify a path as drive, directory or document using
 * System.IO.
 */
using System;
using System.IO;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;


namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// Utility
    /// </summary>
    class Utility
        {
        
        internal static IECSchema GetMyCompSchema (RepositoryConnection connection)
            {
            // The schema is fetched from the persistence provider by its full versioned name.
            return MyCompPersistenceProvider.GetInstance().GetSchema(connection, MyComputerConstants.SCHEMA_FULL_NAME);
            }        
        
        internal static bool IsDrive(string path)
            {
            // Invalid path text makes these helpers return false. This includes a null path,
            // because ArgumentNullException derives from ArgumentException.
            try
                {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                // A path counts as a drive when its DirectoryInfo has no parent, as for a root
                // such as C:\. Existence is not checked, and a relative name such as temp resolves
                // against the current directory, so it has a parent.
                DirectoryInfo parent = directoryInfo.Parent;
                if (null == parent)
                    {
                    return true;
                    }
                return false;
            }
            //If path contains null character
            catch (ArgumentException) 
                {
                return false;
                }
            }

        internal static bool IsDirectory(string path)
            {
            try
                {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                // True only when the path names an existing directory, so a file path gives false.
                if (null != directoryInfo && directoryInfo.Exists)
                    {
                    return true;
                    }
                return false;
                }
            //If path contains null character
            catch (ArgumentException)
                {
                return false;
                }
            }

        internal static bool IsFile(string path)
            {
            try
                {
                FileInfo fileInfo = new FileInfo(path);
                if (null != fileInfo && fileInfo.Exists)
                    {
                    return true;
                    }
                return false;
                }
            //If path contains null character
            catch (ArgumentException)
                {
                return false;
                }
            }

        internal static string GetFileSystemType(string path)
            {
            // Drive is tested first because a drive root also exists as a directory. C:\ gives
            // Drive, an existing C:\Temp gives Directory, an existing file gives Document, and a
            // missing non-root path gives null.
            if (IsDrive(path))
                {
                return MyComputerConstants.FILE_SYSTEM_DRIVE;
                }
            if (IsDirectory(path))
                {
                return MyComputerConstants.FILE_SYSTEM_DIRECTORY;
                }
            if (IsFile(path))
                {
                return MyComputerConstants.FILE_SYSTEM_DOCUMENT;
                }
            return null;
            }
        }
    }
