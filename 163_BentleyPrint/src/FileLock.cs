/*
 * Holds an open Win32 file handle as a lock on an existing file, together with the FileSpec it was
 * opened from. LockFile opens the file named by the spec's Hfs for reading and writing while
 * letting other openers only read it. UnlockFile closes the handle, after which IsValid reports
 * false.
 */
using System;
using Microsoft.Win32.SafeHandles;
namespace Bentley.Print
{
    public class FileLock
    {
        public FileLock(SafeFileHandle safeFileHandle, FileSpec filespec)
        {
            m_safeFileHandle = safeFileHandle;
            m_filespec = filespec;
        }

        public FileLock()
        {
            m_safeFileHandle = null;
            m_filespec = null;
        } 

        public bool IsValid
        {
            get
            {
                // A handle counts as a lock only while it is non-null, not marked invalid and not
                // yet closed, so the parameterless constructor yields a lock that is never valid.
                if (m_safeFileHandle == null || m_safeFileHandle.IsInvalid || m_safeFileHandle.IsClosed)
                {
                    return false;
                }
                return true;
            }
        }

        public SafeFileHandle Handle
        {
            get { return m_safeFileHandle; }
        }

        public FileSpec FileSpec
        {
            get { return m_filespec; }
        }

        public static bool IsNullOrInvalid(FileLock fileLock)
        {
            if (fileLock == null)
            {
                return true;
            }
            return (!fileLock.IsValid);
        }

        public static FileLock LockFile(FileSpec filespec)
        {
            // Only the Hfs form is opened, so a spec that has just a Ufs returns null.
            if (filespec == null || !filespec.IsDefinedHfs || filespec.Hfs.Length == 0)
            {
                return null;
            }

            // The FileLock is created even when the open fails, so callers must test the result
            // with IsNullOrInvalid rather than only for null. OPEN_EXISTING means a missing file
            // is not created.
            return new FileLock(
                                  Win32.CreateFileA(
                                                    filespec.Hfs, 
                                                    (UInt32)(Win32.Win32FileAccess.GenericRead | Win32.Win32FileAccess.GenericWrite), 
                                                    Win32.FILE_SHARE_READ, 
                                                    IntPtr.Zero, 
                                                    Win32.OPEN_EXISTING,
                                                    0,
                                                    IntPtr.Zero
                                                   ),
                                  filespec
                               );
        }

        public static bool UnlockFile(FileLock fileLock)
        {
            if (FileLock.IsNullOrInvalid(fileLock))
            {
                return false;
            }
            // Returns false for a null or already invalid lock, so unlocking twice reports false
            // the second time.
            fileLock.m_safeFileHandle.Close();
            return (fileLock.m_safeFileHandle.IsClosed);
        }

        #region private data

            private FileSpec		    m_filespec;
            private SafeFileHandle      m_safeFileHandle;
            
          
        #endregion
    }
}
