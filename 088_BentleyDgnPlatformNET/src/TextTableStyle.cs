using System;
using System.Linq;



namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// The TextTableStyle wraps a native text table style.
    /// </summary>
    public class TextTableStyle : IDisposable
    {
        /// <summary>
        /// Borrowed pointer. Dispose on this wrapper releases nothing, so the native style must
        /// outlive this wrapper.
        /// </summary>
        private unsafe Bentley.DgnPlatform.TextTableStyle* m_native;

        internal unsafe TextTableStyle(Bentley.DgnPlatform.TextTableStyle* ptr)
        {
            m_native = ptr;
        }

        // Returns the pointer to the wrapped native type.
        internal unsafe Bentley.DgnPlatform.TextTableStyle* GetNative()
        {
            return m_native;
        }

        /// <summary>
        /// Gets the native lib ID.
        /// </summary>
        public unsafe uint Id
        {
            get
            {
                uint retVal = Bentley.DgnPlatform.TextTableStyle.NativeMethods.GetTextTableStyleId(m_native);
                // Keeps this wrapper reachable until the native call has returned.
                System.GC.KeepAlive(this);
                return retVal;
            }
        }

        /// <summary>
        /// Return the file in which TextTableStyle is originally stored(mstn file or DgnLib file)
        /// </summary>
        public unsafe DgnFile File
        {
            get
            {
                unsafe
                {
                    IntPtr retVal = new System.IntPtr(Bentley.DgnPlatform.TextTableStyle.NativeMethods.GetDgnFileP(m_native));
                    var file = DgnFile.GetDgnFile(retVal);
                    // KeepAlive comes after the lookup so the style stays reachable until the
                    // pointer has been mapped to a DgnFile.
                    System.GC.KeepAlive(this);
                    return file;
                }
            }
        }

        /// <summary>
        /// Judges whether the two TextTableStyles are the same based on  provided policy of comparison.
        /// 1. For TextTableStyle in library file, judges GROUP and DgnFile
        /// 2. only judges GROUP;
        /// 3. Judges DgnFile;
        /// 4. (not used) judges fields like name, description.
        /// </summary>
        /// <param name="anotherTextTableStyle">The other TextTableStyle used to be compared with this in the same DgnFile. </param>
        /// <param name="judgeId">Whether to judge the ID's of the two TextTableStyles.</param>
        /// <param name="judgeDgnFile">Whether to judge  whether the two TextTableStyles are in the same DgnFile. </param>
        /// <returns>True if the two are the same</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
            (
            TextTableStyle anotherTextTableStyle,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeDgnFile
            )
        {
            bool retVal;
            unsafe
            {
                // A null argument throws NullReferenceException before the native comparison.
                Bentley.DgnPlatform.TextTableStyle* anotherTextTableStyle_native = anotherTextTableStyle.m_native;
                // judgeId and judgeDgnFile pass straight through. What each combination compares
                // is decided natively.
                retVal = Bentley.DgnPlatform.TextTableStyle.NativeMethods.Equals(m_native, anotherTextTableStyle_native, judgeId, judgeDgnFile);
            }

            System.GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Copy most of the properties except for id and name from another TextTableStyle to this one.s
        /// </summary>
        /// <param name="anotherTextTableStyle">The other TextTableStyle from which to copy.</param>
        public unsafe StatusInt CopyPropertiesFrom(TextTableStyle anotherTextTableStyle)
        {
            StatusInt statusInt;
            unsafe
            {
                Bentley.DgnPlatform.TextTableStyle* anotherTextTableStyle_native = anotherTextTableStyle.m_native;
                // This style keeps its own id and name. Failure is reported only through the
                // returned status, never by throwing here.
                statusInt.m_status = Bentley.DgnPlatform.TextTableStyle.NativeMethods.CopyPropertiesFrom(m_native, anotherTextTableStyle_native);
                
            }

            System.GC.KeepAlive(this);
            return statusInt;
        }
        /// <summary>
        /// Uses Bentley.RefCountedPtr to track instances of this class.
        /// </summary>
        /// <param name="disposing">true if the instances is being disposed by a call to Dispose.</param>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs before SuppressFinalize so that, if it throws, the object stays
            // registered for finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
