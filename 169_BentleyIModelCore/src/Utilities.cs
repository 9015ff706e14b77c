/*
 * Validates file and directory paths before an i-model is opened or created, and throws a specific
 * exception on the first check that fails. The open checks run in order: existence, the i-model
 * extension, then access rights for the requested open option. Access is judged by scanning ACL
 * rules for a role the current Windows user holds, with a real open attempt as the fallback where
 * ACLs are not supported. IsIModel decides by file extension alone, never by content.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Bentley.IModel.Core
{
    /// <summary>General purpose miscellany migrated from IModel.</summary>
    class Utilities
        {
        /// <summary>
        /// With performIsIModelCheck false the extension test is skipped, so a file with any
        /// extension passes if it exists and is accessible.
        /// </summary>
        internal static void RunOpenIModelChecks(string existingFilePathName, FileOpenOption fileOpenOption, Boolean performIsIModelCheck)
            {
            if (performIsIModelCheck)
                {
                RunOpenIModelChecks(existingFilePathName, fileOpenOption);
                }
            else
                {
                //Check only existence and accessibility of the file
                CheckIfFileExists(existingFilePathName);                        
                CheckIfFileIsAccessible(existingFilePathName, fileOpenOption);                  
                }
            }

        /// <summary>
        /// The order matters: a missing file reports FileNotFoundException before the extension or
        /// access checks can report anything else.
        /// </summary>
        internal static void RunOpenIModelChecks(string existingFilePathName, FileOpenOption fileOpenOption)
            {
            CheckIfFileExists(existingFilePathName);                        
            CheckIfFileIsIModel(existingFilePathName);                              
            CheckIfFileIsAccessible(existingFilePathName, fileOpenOption);                  
            }

        internal static void CheckIfFileExists(string filePathName)
            {
            if (!System.IO.File.Exists(filePathName))
                throw new FileNotFoundException(string.Format("{0} is missing.", filePathName));
            }

        internal static void CheckIfFileIsIModel(string filePathName)
            {
            if(!IsIModel(filePathName))
                throw new NotIModelFormatException(filePathName);
            }

        internal static void CheckIfFileIsNotIModel(string filePathName)
            {
            if(IsIModel(filePathName))
                throw new IModelFormatException(filePathName);
            }

        /// <summary>
        /// A case-insensitive suffix test only; for example report.I.DGN passes, while report.dgn
        /// does not.
        /// </summary>
        internal static Boolean IsIModel(string filePathName)
            {
            if(filePathName.EndsWith(".imodel", StringComparison.OrdinalIgnoreCase))
                return true;

            if (filePathName.EndsWith(".i.dgn", StringComparison.OrdinalIgnoreCase))
                return true;

            if (filePathName.EndsWith(".idgndb", StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
            }

        internal static void CheckIfFileIsAccessible(string filePathName, FileOpenOption openOption)
            {
            Boolean success = false;

            // success stays false unless the fallback open works or a matching ACL rule grants the
            // needed right; if it is still false, the method ends in UnauthorizedAccessException.
            AuthorizationRuleCollection rules;
            try
                {
                rules = System.IO.File.GetAccessControl(filePathName).GetAccessRules(true, true, typeof(NTAccount));
                }
            catch (PlatformNotSupportedException)
                {
                // No access control lists on this platform (Mono on Unix): the access is tried instead.
                rules = new AuthorizationRuleCollection();
                try
                    {
                    // Opens read-only for READONLY and read-write for every other option. The
                    // stream is closed at once because only whether it opened matters. An
                    // UnauthorizedAccessException leaves success false, while other IO exceptions
                    // propagate.
                    using (new FileStream(filePathName, FileMode.Open, FileOpenOption.READONLY == openOption ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite))
                        success = true;
                    }
                catch (UnauthorizedAccessException)
                    {
                    }
                }
            WindowsPrincipal user = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            // The first rule whose identity is a role of the user, and whose rights include
            // ReadData for READONLY or WriteData for any other option, sets success. Rules lacking
            // that bit are skipped.
            foreach (FileSystemAccessRule fileRule in rules)
                {
                if (user.IsInRole(fileRule.IdentityReference.Value))
                    {
                    if (FileOpenOption.READONLY == openOption)
                        {
                        if (0 == (fileRule.FileSystemRights & FileSystemRights.ReadData))
                            continue;

                        success = true;
                        break;
                        }
                    else
                        {
                        if (0 == (fileRule.FileSystemRights & FileSystemRights.WriteData))
                            continue;

                        success = true;
                        break;
                        }
                    }
                }

            if (!success)
                {
                String operation = "write";
                if (FileOpenOption.READONLY == openOption)
                    operation = "read";
                throw new System.UnauthorizedAccessException(String.Format("No {0} access to {1}.", operation, filePathName));
                }
            }

        /// <summary>
        /// Returns true for any name not ending in .dgn, ignoring case, so a name ending in .i.dgn
        /// still counts as a valid seed.
        /// </summary>
        internal static Boolean IsNotValidSeedFile (string seedFileName)
            {
            if (!seedFileName.EndsWith(".dgn", StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
            }

        internal static void CheckIfDirectoryExists(string directoryName)
            {
            if(! System.IO.Directory.Exists(directoryName))
                throw new System.IO.DirectoryNotFoundException(string.Format("{0} is missing.", directoryName));
            }

        /// <summary>
        /// Always requires WriteData on a rule for one of the user's roles; read rights alone fail
        /// the check.
        /// </summary>
        internal static void CheckIfDirectoryIsAccessible(string directoryName)
            {
            Boolean success = false;

            AuthorizationRuleCollection rules = System.IO.Directory.GetAccessControl(directoryName).GetAccessRules(true, true, typeof(NTAccount));
            WindowsPrincipal user = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            foreach (FileSystemAccessRule Rule in rules)
                {
                if (user.IsInRole(Rule.IdentityReference.Value))
                    {
                    if (0 != (Rule.FileSystemRights & FileSystemRights.WriteData))
                        {
                        success = true;
                        break;
                        }
                    }
                }

            if (!success)
                throw new System.UnauthorizedAccessException(String.Format("No write access to {0}.", directoryName));
            }
        }
}
