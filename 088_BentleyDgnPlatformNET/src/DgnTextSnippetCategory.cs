/*
 * Wraps a native text snippet category pointer in a disposable managed object. Create checks its
 * arguments before constructing. The instance methods pass the held native pointer to
 * DgnTextSnippetCategoryNative.VirtualMethods and return managed values or a BentleyStatus. Add,
 * Replace and Delete each turn the target file into a native pointer first and return Error,
 * without any native call, when that gives null. Dispose(true) goes to FreeManaged and
 * Dispose(false) to FreeUnmanaged.
 */
using System;


namespace Bentley.DgnPlatformNET
    {
    #pragma warning disable 1591
    public partial class DgnTextSnippetCategory : IDisposable
        {
        /// <summary>
        /// Every instance method passes this native pointer to the native calls, and none of them
        /// checks it for null first.
        /// </summary>
        unsafe Bentley.DgnPlatform.DgnTextSnippetCategory* m_nativeTextSnippetCategory;
        unsafe ReleaseMarshaller* m_marshaller;

        public unsafe Bentley.DgnPlatform.DgnTextSnippetCategory* GetNativeP ()
            {
            return m_nativeTextSnippetCategory;
            }
        #region    Managed Constructor(s)
        /// <summary>
        /// Returns null instead of throwing when either argument is null, so Create(null, file)
        /// gives null and callers must check the result.
        /// </summary>
        public static DgnTextSnippetCategory Create (String name_, DgnFile file_)
            {
            if (null != name_ && null != file_)
                return new DgnTextSnippetCategory (name_, file_);
            return null;
            }

        #endregion

        #region Public Methods

        #region Methods
        #region GetFile
        public unsafe DgnFile GetFile ()
            {
            Bentley.DgnPlatform.DgnFile* _retval;
            _retval = DgnTextSnippetCategoryNative.VirtualMethods.GetFile (m_nativeTextSnippetCategory);
            // Keeps this wrapper reachable until the native call has returned, so it can't be
            // finalized while its native pointer is still in use; the other methods repeat this
            // step for the same reason.
            GC.KeepAlive(this);
            // Turns the native file pointer returned by the native call into its managed wrapper.
            return Convert.DgnFileToManaged (_retval);
            }
        #endregion GetFile
        #region IsSame
        public unsafe bool IsSame (DgnTextSnippetCategory category)
            {
            Bentley.DgnPlatform.DgnTextSnippetCategory* _other;
            // Reads the other category's native pointer directly, so passing a null category
            // throws NullReferenceException here, before any native call.
            _other = category.m_nativeTextSnippetCategory;

            bool _retval;
            _retval = DgnTextSnippetCategoryNative.VirtualMethods.IsSame (m_nativeTextSnippetCategory, _other);
            GC.KeepAlive(this);
            return _retval;
            }
        #endregion IsSame
        #region Add
        public unsafe BentleyStatus Add (DgnFile file)
            {
            // Starts at Error so that a file without a native pointer gives Error.
            BentleyStatus _retval = BentleyStatus.Error;

            Bentley.DgnPlatform.DgnFile* _nativeDgnFile = DgnFile.GetNativeDgnFileP (file, true);
            // The native Add runs only when a native file pointer was obtained, and its integer
            // status is cast to BentleyStatus.
            if (null != _nativeDgnFile)
                _retval = (BentleyStatus)DgnTextSnippetCategoryNative.VirtualMethods.Add (m_nativeTextSnippetCategory, _nativeDgnFile);
            
            GC.KeepAlive(this);
            return _retval;
            }
        #endregion Add
        #region Replace
        public unsafe BentleyStatus Replace (DgnFile file)
            {
            BentleyStatus _retval = BentleyStatus.Error;

            Bentley.DgnPlatform.DgnFile* _nativeDgnFile = DgnFile.GetNativeDgnFileP (file, true);
            // Same guard as Add: with no native file pointer, Replace returns Error unchanged.
            if (null != _nativeDgnFile)
                _retval = (BentleyStatus)DgnTextSnippetCategoryNative.VirtualMethods.Replace (m_nativeTextSnippetCategory, _nativeDgnFile);
            
            GC.KeepAlive(this);
            return _retval;
            }
        #endregion Replace
        #region Delete
        public unsafe BentleyStatus Delete (DgnFile file)
            {
            BentleyStatus _retval = BentleyStatus.Error;

            Bentley.DgnPlatform.DgnFile* _nativeDgnFile = DgnFile.GetNativeDgnFileP (file, true);
            // Same guard as Add: with no native file pointer, Delete returns Error unchanged.
            if (null != _nativeDgnFile)
                _retval = (BentleyStatus) DgnTextSnippetCategoryNative.VirtualMethods.Delete (m_nativeTextSnippetCategory, _nativeDgnFile);

            GC.KeepAlive(this);
            return _retval; 
            }
        #endregion Delete


        #endregion Methods
        #endregion Public Methods
        #region IDisposable implementation

        /// <summary>
        /// Implements the Disposable Pattern to clean up unmanaged resources held by this object and frees up memory.
        /// </summary>
        protected virtual unsafe void Dispose (bool disposing)
            {
            // Only one cleanup path runs per call: disposing true, as passed by the public
            // Dispose, calls FreeManaged, and false calls FreeUnmanaged.
            if (disposing)
                {
                #region Dispose of Managed instance
                FreeManaged();
                #endregion
                }
            else
                {
                #region Dispose of Unmanaged instance
                FreeUnmanaged();
                #endregion
                }
            }

        /// <summary>
        /// Destroys the current instance of the DgnTextSnippetCategory.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Once Dispose(true) has run, suppressing finalization stops the runtime from later
            // running a second cleanup.
            System.GC.SuppressFinalize (this);
            }
        #endregion
        }

    #pragma warning restore 1591
    }
