/*
 * Detects whether the client's startup is in progress, either through a named event or through an
 * exclusive-access test on a startup.lock file. The file test is a general helper that works on
 * any path, and its unexpected errors go to the supplied logger.
 */
using Bentley.Connect.Client.Service;
using System;
using System.Threading;

namespace Bentley.Connect.Client.API
{
    // Moving a few common helper methods to its own class outside of the concrete API interface IMPLs.
    // This is to help keep this helper class more back-compatible.
    public class ApiHelper
    {
        /// <summary>
        /// Used only by IsLocked to report unexpected errors, so it must be set before that path is
        /// reached.
        /// </summary>
        public ICCLogger Logger { get; set; }

        public ApiHelper(ICCLogger logger)
        {
            Logger = logger;
        }

        public bool IsStartupWaitHandleUp()
        {
            try
            {
                EventWaitHandle wait = null;
                // Opening succeeds only if some process has already created the named startup
                // event; the handle is closed at once, so this check holds nothing open.
                bool isStartupFileLock = EventWaitHandle.TryOpenExisting( Events.Startup , out wait );
                if ( !isStartupFileLock )
                    return false;

                if ( wait != null )
                {
                    wait.Close();
                    return true;
                }
            }
            catch ( Exception e )
            {
                // Any failure to open the event, such as lack of access, counts as not up.
                return false;
            }
            return false;
        }

        public bool IsStartupFileLockPresent()
        {
            string productFolder = "CONNECTIONClient";
            string fileName = "startup.lock";

            // The resulting path is CommonApplicationData\Bentley\CONNECTIONClient\startup.lock.
            string localAppDataFolder = System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) , $@"Bentley\{productFolder}" );


            System.IO.FileInfo file = new System.IO.FileInfo( System.IO.Path.Combine( localAppDataFolder , fileName ) );

            if ( IsLocked( file.FullName ) )
            {
                return true;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Checks whether or not the file is locked for exclusive access (useful for checking startup.lock)
        /// </summary>

        public bool IsLocked( string filePath )
        {
            try
            {
                System.IO.FileInfo file = new System.IO.FileInfo( filePath );
                if ( !System.IO.Directory.Exists( file.Directory.FullName ) )
                    return false;

                // Opening for read and write with FileShare.None succeeds only when no other
                // handle is open on the file, and FileMode.Open never creates it.
                using ( System.IO.Stream stream = new System.IO.FileStream( filePath , System.IO.FileMode.Open , System.IO.FileAccess.ReadWrite , System.IO.FileShare.None ) )
                {
                    //file is accessible
                    return false;
                }
            }
            catch ( System.IO.FileNotFoundException )
            {
                // This catch must come before the IOException one because FileNotFoundException
                // derives from it; a missing file counts as not locked, as does a missing
                // directory above.
                return false;
            }
            catch ( System.IO.IOException )
            {
                //file is locked
                return true;
            }
            catch ( Exception ex )
            {
                Logger.Error( $"Exception checking file lock on file - {ex.GetType().Name}:{ex.Message}" );
                return false;
            }
        }

    }
}
