/*
 * Logs on a Windows account whose credentials come from a file and impersonates it on the current
 * thread, also replacing the thread principal; Undo reverts both. If the encrypted credential file
 * is absent, ImpersonateOrchestrationUser builds it from the plain file and then deletes the plain
 * file. SetOrchestrationIdentity writes the encrypted file directly. Undo needs a prior successful
 * ImpersonateOrchestrationUser.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.IO;

internal class Impersonation
{
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

    [DllImport("kernel32.dll")]
    private static extern int GetLastError();

    /// <summary>
    /// Set by ImpersonateOrchestrationUser and cleared by Undo; Undo calls into it unchecked, so
    /// Undo before impersonating throws NullReferenceException.
    /// </summary>
    WindowsImpersonationContext UserImpersonation = null;
    /// <summary>
    /// Principal captured before the swap so Undo can put it back.
    /// </summary>
    IPrincipal OriginalPrincipal = null;
    private Crypto crypt = new Crypto();

    public void ImpersonateOrchestrationUser()
    {
        IntPtr userToken = IntPtr.Zero;

        string path = @"c:\temp\identity.dat";
        string xpath = @"c:\temp\identity.xxx";
        string username;
        string domain;
        string password;

        // the encrypted file may not exist yet, create it from the unencrypted one
        if (!File.Exists(path))
        {
            // may be unencrypted from the installer ...
            if (!File.Exists(xpath))
                throw new Exception("Failed to locate orchestration user credentials!");

            // open it up, split it out into username, domain, and password
            StreamReader ssr = new StreamReader(xpath);
            // Written as username, domain, encrypted password, one per line; the else branch reads
            // that order back.
            StreamWriter ssw = new StreamWriter(path, false);
            username = ssr.ReadLine();
            domain = ssr.ReadLine();
            password = ssr.ReadLine();
            ssw.WriteLine(username);
            ssw.WriteLine(domain);
            ssw.WriteLine(crypt.Encrypt(password));
            ssr.Close();
            ssw.Close();

            // delete the x-path file
            File.Delete(xpath);
        }
        else
        {
            // open it up, split them out and decrypt the password
            StreamReader ssr = new StreamReader(@"c:\temp\identity.dat");
            username = ssr.ReadLine();
            domain = ssr.ReadLine();
            password = crypt.Decrypt(ssr.ReadLine());
            ssr.Close();
        }

        // Logon type 3 is a network logon and provider 0 the default, as passed to LogonUser.
        const int LOGON32_LOGON_NETWORK = 3;
        const int LOGON32_PROVIDER_DEFAULT = 0;

        bool returnValue = LogonUser(username, domain, password, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out userToken );

        if (!returnValue)
        {
            // The Win32 error code of the failed logon goes into the exception message.
            int ret = GetLastError();
            throw new System.Exception("Failed to login orchestration user, error code " + ret);
        }

        WindowsIdentity newId = new WindowsIdentity(userToken);
        UserImpersonation = newId.Impersonate();
        // The thread principal is swapped after impersonation so principal-based role checks see
        // the new identity.
        WindowsPrincipal newPrinciple = new WindowsPrincipal(newId);
        OriginalPrincipal = System.Threading.Thread.CurrentPrincipal;
        System.Threading.Thread.CurrentPrincipal = newPrinciple;
    }

    public void Undo()
    {
        UserImpersonation.Undo();
        UserImpersonation = null;
        if (OriginalPrincipal != null)
        {
            System.Threading.Thread.CurrentPrincipal = OriginalPrincipal;
            OriginalPrincipal = null;
        }
    }

    public static void SetOrchestrationIdentity(string Username, string domain, string password)
    {
        // Same three-line layout that ImpersonateOrchestrationUser reads.
        StreamWriter ssw = new StreamWriter("c:\\temp\\identity.dat", false);
        ssw.WriteLine(Username);
        ssw.WriteLine(domain);
        ssw.WriteLine(new Crypto().Encrypt(password));
        ssw.Close();

        // delete the unencrypted file if it is there,
        // the encrypted file now holds the credentials.
        File.Delete("c:\\temp\\identity.xxx");
    }
}
