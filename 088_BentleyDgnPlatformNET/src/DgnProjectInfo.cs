#pragma warning disable 1591
namespace Bentley.DgnPlatformNET
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

/// <summary>
    /// This class represents the <b>Db module::DgnProjectInfo class</b><p>
    /// <font size="-1"><sup><b>Generated from:</b> \apps\bentley\glue\Libraries\dgnplatform\Db.h REV:0 EntryName:T_DgnProjectInfoPtr</sup></font>
    /// </summary>
    public partial class DgnProjectInfo : System.IDisposable

    {
        internal unsafe Bentley.DgnPlatform.IDgnProjectInfo* GetNative() {return m_native;}

        #region Public Members

        #region Properties

        /// <summary>
        /// Is this an iModel project?
        /// </summary>
        public unsafe bool IsConnectProject {
            // The bool crosses from native code as one byte, not the default four-byte Win32 BOOL.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
            get {
            return Module1.lvq(m_native);
        }
        }

        /// <summary>
        /// <b>For internal use only.</b><p>
        /// Are all JSON properties loaded? Most JSON properties are loaded in <see cref="DgnProjectInfoTable.ReadAllInfos"/>.
        /// Some properties must be retrieved by calling <see cref="IDgnProjectInfoTable::LoadJsonIntoProperties"/>.
        /// Returns <c>--</c> <see langword="true"/> if all JSON properties have been loaded. Returns <see langword="false"/> otherwise.
        /// @see IDgnProjectInfoTable::LoadJsonIntoProperties @bsimethod
        /// </summary>
        public unsafe bool AreAllPropertiesLoaded {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
            get {
            return Module1.lvr(m_native);
        }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Determine whether two DgnProjectInfo objects are the same object
        /// </summary>
        /// <param name="other">The object being compared to <c>this DgnProjectInfo</c>. If null, this method returns <see langword="false"/>.</param>
        /// <param name="compareMonikers">If <see langword="true"/>, then also compare the Monikers of the projects. Monikers may change, so this should normally be false.</param>
        /// <returns><see langword="true"/> if the objects are identical</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
        public unsafe bool Equals(
        Bentley.DgnPlatformNET.DgnProjectInfo other,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
        bool compareMonikers)
        {
        // Returning early keeps other.m_native from being read through a null reference.
        if (null == other)
        {
        return false;
        }
        var otherP = other.m_native;
        // Monikers are compared only when compareMonikers is true. Both native pointers go to the
        // native comparison.
        return Module1.kkf(m_native, otherP, compareMonikers);
        }

        /// <summary>
        /// Gets the DgnProjectInfo pointer which is protected in a different .dll
        /// </summary>
        public unsafe System.IntPtr NativeObject
        {
            get
            {
                // Only the address is wrapped in the IntPtr, so callers without unsafe code can
                // hold it.
                System.IntPtr unmanagedMemPtr = new System.IntPtr (m_native);
                return unmanagedMemPtr;
            }
        }
        #endregion Methods

        #endregion Public Members

        /// <summary>
        /// This attribute lets the method catch corrupted-state exceptions, such as native access
        /// violations, which .NET 4 otherwise keeps from managed handlers.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        // Each call takes exactly one path. true runs DisposeManaged only, and false runs
        // ReleaseNative only.
        if  (disposing)
        {
            DisposeManaged();
        }
        else
        {
            ReleaseNative();
        }
        }
        /// <summary>
        /// Public disposal always takes the disposing == true path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Take this object off the finalization queue and prevent 
            // finalization code for this object from executing a second 
            // time.
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// This is exposed as is by GetNative and NativeObject.
        /// </summary>
        unsafe Bentley.DgnPlatform.IDgnProjectInfo* m_native;
        unsafe ReleaseMarshaller* m_marshaller;
    }
#pragma warning restore 1591
}
