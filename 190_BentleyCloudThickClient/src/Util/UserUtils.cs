using System;
using System.Security.Principal;
using Bentley.Cloud.ThickClient.Util.YACLAP;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Utilities about Users.
    /// </summary>
    public class UserUtils
    {

        ///////////////////////////////////////////////////////////////////////////
        // USER ADMIN 
        ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Determines if the user is an administrator
        /// </summary>
        /// <returns>True if the current user is in the Administrator role, else false</returns>
        public static bool IsUserAdministrator()
        {
            // Any failure reading the identity or role yields false.
            bool isAdmin;
            WindowsIdentity user = null;
            try
            {
                // Get current Windows user
                user = WindowsIdentity.GetCurrent();

                // Get current Windows user principal
                WindowsPrincipal principal = new WindowsPrincipal(user);

                // Return TRUE if user is in role "Administrator"
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessException gets the same result as any other exception.
                isAdmin = false;
            }
            catch (Exception)
            {
                isAdmin = false;
            }
            finally
            {
                // The identity is disposed whether the check succeeded or threw. It stays null
                // only when GetCurrent itself failed.
                if (user != null)
                {
                    user.Dispose();
                }
            }

            return isAdmin;
        }

    }
}
