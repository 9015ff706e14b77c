namespace Bentley.FileLocations {
    
    
    /// <summary>
    ///<para>Interface for accessing Bentley's Common Application Data.  Currently convenient for getting the System default temp path.</para>
    ///</summary>
    public interface IFileLocations
    {

        /// <summary>
        /// <para>Gets the common application data path for the local system</para>
        ///<para>
        /// Typically:
        /// </para>
        /// <para>WINXP: C:\Documents and Settings\All Users\Application Data</para>
        /// <para>Win7: C:\ProgramData</para>
        /// </summary>        
        string CommonApplicationDataPath {
            // Callers get a folder shared by all users of the machine, not an application-specific
            // one, so anything written here is visible to every user account.
            get;
        }
        
        /// <summary>
        /// <para>Gets the local user application data path that is specific to the current application</para>
        /// <para>WINXP: C:\Documents and Settings\%username%\Local Settings\Application Data</para>
        /// <para>Win7: C:\Users\%username%\Local Settings\Application Data</para>
        /// <para><b>Note: This differs from the System supplied interface ONLY in that it provides application specific sub folders</b></para>
        /// </summary>        
        string LocalUserApplicationDataPath {
            // Unlike the system folder, this path includes application-specific subfolders, so two
            // applications do not share it.
            get;
        }
        
        /// <summary>
        /// <para>Gets the local user application data path that is specific to the current application that roams with the domain users profile</para>
        /// <para>WIN XP: %windir%\Documents and Settings\%USERNAME%\Application Data</para>
        /// <para>Win 7: %windir%\Users\%USERNAME%\AppData\Roaming</para>
        /// </summary>        
        string UserApplicationDataPath {
            // This folder roams with the domain user's profile, so keep large or machine-specific
            // data in LocalUserApplicationDataPath instead.
            get;
        }
        
        /// <summary>
        /// <para>Returns the Temporary path that is per-user. You must clean-up after yourself if you utilize this path.</para>
        /// <para>WIN NT 4.0 / 2000 / XP: %windir%\Documents and Settings\%USERNAME%\Local Settings\Temp</para>
        /// <para>Windows 7: C:\Users\%USERNAME%\AppData\Local\Temp.</para>
        /// </summary>        
        string LocalUserTemporaryPath {
            // Files placed here are never removed for the caller; whoever creates them must delete
            // them.
            get;
        }
    }
    
}
