using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Linq;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A class representing a unique revision number for a dgn file.
    /// </summary>
    /// <remarks>
    /// This object is disposable.
    /// </remarks>
    public partial class RevisionNumber : IDisposable
        {
        private unsafe Bentley.DgnPlatform.DgnHistory.RevisionNumber* m_native;

        //! @private
        unsafe void FreeNative()
            {
            // FreeNative releases and deletes the native object once, then nulls the pointer so a
            // second call does nothing.
            Bentley.DgnPlatform.DgnHistory.RevisionNumber* nativeToDelete;
            if (null != m_native)
                {
                nativeToDelete = m_native;
                Bentley.DgnPlatform.DgnHistory.RevisionNumber.RevisionNumberRelease (nativeToDelete);
                // Release runs before the memory is freed, and the order must stay that way.
                Bentley.DgnPlatform.DgnHistory.RevisionNumber.Delete ((void*)nativeToDelete);
                m_native = null;
                }
            }

        //! @private
        internal unsafe Bentley.DgnPlatform.DgnHistory.RevisionNumber* GetNativeP() { return m_native; }

        /// <summary>
        ///  Copy-Constructor for RevisionNumber
        /// </summary>
        /// <param name="source"></param>
        public unsafe RevisionNumber (RevisionNumber source)
            {
            // The native object is allocated first, then copy-constructed from the source; if
            // allocation fails the wrapper holds null and its members would dereference null.
            void* ptr = Bentley.DgnPlatform.DgnHistory.RevisionNumber.New();
            if (null != ptr)
                {
                    {
                    Bentley.DgnPlatform.DgnHistory.RevisionNumber* rhs = source.m_native;
                    m_native = Bentley.DgnPlatform.DgnHistory.RevisionNumber.RevisionNumberCopyConstruct (ptr, rhs);
                    }
                }
            else { m_native = (Bentley.DgnPlatform.DgnHistory.RevisionNumber*)null; }
            }

        //! Creates a managed, disposable peer to an unmanaged RevisionNumber object
        //! @private
        //!<param name="peer"></param>
        internal unsafe RevisionNumber (Bentley.DgnPlatform.DgnHistory.RevisionNumber* peer)
            {
            void* ptr = Bentley.DgnPlatform.DgnHistory.RevisionNumber.New();
            if (null != ptr)
                    {
                    // The peer is copied, not adopted, so the caller keeps ownership of the peer
                    // and this wrapper frees only its own copy.
                    m_native = Bentley.DgnPlatform.DgnHistory.RevisionNumber.RevisionNumberCopyConstruct (ptr, peer);
                    }
            else { m_native = (Bentley.DgnPlatform.DgnHistory.RevisionNumber*)null; }
            }

        /// <summary>
        /// Both disposal paths end in FreeNative, which is safe to repeat.
        /// </summary>
        void ReleaseManagedResources() { FreeNative(); }
        void ReleaseUnmanagedResources() { FreeNative(); }
        /// <summary>
        /// True if it is the most recent revision number based on current knowledge.
        /// </summary>
        public unsafe bool IsRecent { get { return m_native->_IsRecent(); } }
        /// <summary>
        /// Check if this is a valid (not empty) revision number.
        /// </summary>
        public unsafe bool IsValid { get { return m_native->_IsValid(); } }
        /// <summary>
        /// Compare this not empty revision with another to determine if it is older.
        /// </summary>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        public unsafe bool IsLessThan (RevisionNumber revisionNumber)
            {
            if (revisionNumber == null)
                return false;
            // This compares the revision values the native pointers point to.
            bool result = *m_native < *revisionNumber.m_native;
            // Keeps the other wrapper alive until the comparison is done, so its finalizer cannot
            // free the native object mid-call.
            GC.KeepAlive (revisionNumber);
            return result;
            }
        /// <summary>
        /// Compare this not empty revision with another to determine if it is newer.
        /// </summary>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        public unsafe bool IsGreaterThan (RevisionNumber revisionNumber)
            {
            if (revisionNumber == null)
                return false;
            bool result = *m_native > *revisionNumber.m_native;
            GC.KeepAlive (revisionNumber);
            return result;
            }
        /// <summary>
        /// Compare another RevisionNumber to see if it is equal
        /// </summary>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        public unsafe bool Equals (RevisionNumber revisionNumber)
            {
            if (revisionNumber == null)
                return false;
            // Equality here is identity of the native pointer, so two wrappers with equal revision
            // values but separate copies compare unequal.
            bool result = m_native == revisionNumber.m_native;
            GC.KeepAlive (revisionNumber);
            return result;
            }
        /// <summary>
        /// Compare this object's handle to another handle 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if the object's handles are equivalent</returns>
        public override bool Equals (object obj)
            {
            // A non-RevisionNumber or null object becomes null, which Equals(RevisionNumber)
            // treats as unequal.
            RevisionNumber otherRevisionNumber = obj as RevisionNumber;
            return this.Equals (otherRevisionNumber);
            }
        /// <summary>
        /// Returns the hash code for this RevisionNumber.
        /// </summary>
        public override int GetHashCode()
            {
            // A constant hash keeps equal objects hashing alike, at the cost of every instance
            // landing in the same bucket.
            return 1;
            }
        #region IDisposable Members
        /// <summary>
        /// Dispose is for explicit dispose of RevisionNumber
        /// </summary>
        /// <param name="isDisposing">Set true on explicit dispose, false on finalizer thread</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool isDisposing)
            {
            if (isDisposing)
                {
                ReleaseManagedResources();
                }
            else
                {
                ReleaseUnmanagedResources();
                }
            }
        /// <summary>
        /// Dispose releases resources used by this RevisionNumber
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }       
        #endregion
        }//end RevisionNumber

    /// <summary>
    /// A little container for Design History commit descriptions for dgn files.
    /// </summary>
    public class CommitDescription
        {
        string m_description;
        string m_userName;
        /// <summary>
        /// Create a CommitDescription with the given description.
        /// </summary>
        /// <param name="description">Description of the revision (that will be seen by a user)</param>
        public CommitDescription (string description)
            {
            // The user name is not set here and stays null until UserName is assigned.
            m_description = description;
            }
        /// <summary>
        /// Sets the user name for the revision.
        /// </summary>
        public string UserName { set { m_userName = value; } }

        /// <summary>
        /// Accessor for the description
        /// </summary>
        public string Description {get {return m_description;} set {m_description = value;}}
        };//end CommitDescription

    /// <summary>
    /// A description of a particular revision.
    /// </summary>
    public partial class RevisionInformation : IDisposable
        {
        private unsafe Bentley.DgnPlatform.DgnHistory.RevisionInfo* m_native;

        //! @private
        unsafe void FreeNative()
            {
            Bentley.DgnPlatform.DgnHistory.RevisionInfo* nativeToDelete;
            if (null != m_native)
                {
                nativeToDelete = m_native;
                Bentley.DgnPlatform.DgnHistory.RevisionInfo.RevisionInfoRelease (nativeToDelete);
                Bentley.DgnPlatform.DgnHistory.RevisionInfo.Delete ((void*)nativeToDelete);
                m_native = null;
                }
            }

        //! @private
        internal unsafe Bentley.DgnPlatform.DgnHistory.RevisionInfo* GetNativeP() { return m_native; }

        /// <summary>
        ///  Create a default RevisionInformation
        /// </summary>
        public unsafe RevisionInformation()
            {
            void* ptr = Bentley.DgnPlatform.DgnHistory.RevisionInfo.New();
            if (null != ptr)
                {
                // If native allocation fails, m_native stays null and Time would dereference null.
                m_native = Bentley.DgnPlatform.DgnHistory.RevisionInfo.RevisionInfoConstructor (ptr);
                }
            else { m_native = (Bentley.DgnPlatform.DgnHistory.RevisionInfo*)null; }
            }

        
        /// <summary>
        /// Creates a managed, disposable peer to an unmanaged RevisionInformation object
        /// </summary>
        /// <param name="peer">Unmanaged object to be wrapped by this managed object.</param>
        internal unsafe RevisionInformation (Bentley.DgnPlatform.DgnHistory.RevisionInfo* peer)
            {
            void* ptr = Bentley.DgnPlatform.DgnHistory.RevisionInfo.New();
            if (null != ptr)
                {
                // The peer is copied into newly allocated native memory; this wrapper owns and
                // frees only that copy.
                m_native = Bentley.DgnPlatform.DgnHistory.RevisionInfo.RevisionInfoCopyConstruct (ptr, peer);
                }
            else { m_native = (Bentley.DgnPlatform.DgnHistory.RevisionInfo*)null; }
            }
        void ReleaseManagedResources() { FreeNative(); } 
        void ReleaseUnmanagedResources() { FreeNative(); }

        /// <summary>
        /// Accessor for the time the revision was created.
        /// </summary>
        /// <returns>A managed DateTime created from the native system's time representation</returns>
        public unsafe DateTime Time
            {
            get 
                { 
                // The native time is in milliseconds from the 1970 epoch, so for example 86400000
                // converts to 2 January 1970 00:00 UTC.
                double timeRev = m_native->_GetTime();
                // m_native->_GetTime() is based on Posix time (aka Unix time),1970.
                return Convert.TimeFromMilliseconds (timeRev, 1970, DateTimeKind.Utc);
                }
            }

        #region IDisposable

        /// <summary>
        /// Dispose is for explicit dispose of RevisionInformation
        /// </summary>
        /// <param name="isDisposing">Set true on explicit dispose, false on finalizer thread</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool isDisposing)
            {
            if (isDisposing)
                {
                ReleaseManagedResources();
                }
            else
                {
                ReleaseUnmanagedResources();
                }
            }

        /// <summary>
        /// Dispose releases resources used by this RevisionInformation
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }

        #endregion

        };//end RevisionInformation

    /// <summary>
    /// A managed container for information related to this file's design history.
    /// </summary>
    public partial class DesignHistory
        {
        DgnFile m_dgnFile;
        void IsValid()
            {
            StatusHandler.VerifyNotNull (m_dgnFile, "DgnFile");
            }
        /// <summary>
        /// Create a DesignHistory for the given DgnFile.
        /// </summary>
        /// <param name="file"></param>
        public DesignHistory(DgnFile file)
            {
            m_dgnFile = file;
            }
        /// <summary>
        /// Returns true if the file has Design History, false otherwise.
        /// </summary>
        public static unsafe bool ContainsHistory (DgnFile file)
            {
            // The file is looked up through its native pointer; KeepAlive below stops the managed
            // file being collected while native code still uses it.
            bool result = Bentley.DgnPlatform.DgnHistory.DgnHistory.ContainsHistory (DgnFile.GetNativeDgnFileP (file, false));
            GC.KeepAlive (file);
            return result;
            }
        /// <summary>
        /// Removes the Design History from the file.
        /// </summary>
        /// <returns>Returns a status code for the removal.</returns>
        public static unsafe StatusInt RemoveHistory (DgnFile file)
            {
            StatusInt result;
            int nativeResult = Bentley.DgnPlatform.DgnHistory.DgnHistory.RemoveHistory (DgnFile.GetNativeDgnFileP (file, false));
            GC.KeepAlive (file);
            // The native integer status is copied unchanged into the managed StatusInt.
            result.m_status = nativeResult;
            return result;
            }
        /// <summary>
        /// Parses an encoded RevisionNumber.
        /// </summary>
        public unsafe RevisionNumber ParseRevisionNumber (string encodedRevisionNumber)
            {
            // The second argument is passed as null; its meaning rests on the two-argument
            // overload.
            return ParseRevisionNumber (encodedRevisionNumber, (string)null);
            }

        /// <summary>
        /// Gets the DgnFile associated with this revision history.
        /// </summary>
        public DgnFile GetDgnFile() { return m_dgnFile; }
        };//end DesignHistory

    /// <summary>
    /// Helper class for restoring a design file from Design History
    /// </summary>
    public static partial class DesignHistoryRestore
        {
        /// <summary>
        /// Restore this file to the particular target revision.
        /// </summary>
        /// <param name="file">File to restore</param>
        /// <param name="targetRevision">The revision number to restore the file to.</param>
        /// <returns>Returns a status code for the restoration progress.</returns>
        public static StatusInt Restore (DgnFile file, RevisionNumber targetRevision)
            {
            // Both extra flags default to false.
            return Restore (file, targetRevision, false, false);
            }
        /// <summary>
        /// Check the current status of this file restoration.
        /// </summary>
        /// <param name="file">The file being restored from design history.</param>
        /// <returns>Returns an enum code for the restoration progress.</returns>
        public static unsafe RestoreType IsRestoreInProgress (DgnFile file)
            {
            // A null file is reported as not in progress instead of being passed to native code.
            if (null == file)
                {
                return RestoreType.NotInProgress;
                }
            RestoreType result = (RestoreType)Bentley.DgnPlatform.DgnHistory.DgnHistoryRestore.IsRestoreInProgress (DgnFile.GetNativeDgnFileP (file, false));
            GC.KeepAlive (file);
            return result;
            }
        /// <summary>
        /// Returns the undo position.
        /// </summary>
        public static int GetUndoPosition()
            {
            // The native undo position is cast to int.
            return (int)Bentley.DgnPlatform.DgnHistory.DgnHistoryRestore.GetUndoPosition();
            }
        }//end DesignHistoryRestore

    }//end Bentley.DgnPlatformNET
