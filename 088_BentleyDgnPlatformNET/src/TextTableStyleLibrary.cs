using System;
using System.Collections.Generic;


namespace Bentley.DgnPlatformNET
{
    // Represents a structure holding TextTableStyles objects for managing TextTableStyle contents.

    /// <summary>
    ///  In half of the cases(quite general), you just need to call one static APIs DgnFile.GetTextTableStyleLibrary().
    /// Then implicitly or explicitly call DgnFile.GetTextTableStyleLibrary().FoundTextTableStyleById(TextTableStyleId) 
    ///to query a TextTableStyle by Id.
    /// If you want to work with DgnLib file, this class may also help you.
    /// </summary>
    public partial class TextTableStyleLibrary : System.Collections.Generic.IEnumerable<Bentley.DgnPlatformNET.TextTableStyle>, IDisposable
    {
        #region private variable
        /// <summary>
        /// Unlike TextTableStyle, this wrapper hands its native object to the release path in
        /// Dispose(bool).
        /// </summary>
        private unsafe Bentley.DgnPlatform.TextTableStyleLibrary* m_native;

        private unsafe ReleaseMarshaller* m_marshaller;

        // Returns the pointer to the wrapped native type.
        internal unsafe Bentley.DgnPlatform.TextTableStyleLibrary* GetNative()
        {
            return m_native;
        }

        // Sets the m_native field to point at a new unwrapped type
        internal unsafe void SetNativeTextTableStyleLibrary(Bentley.DgnPlatform.TextTableStyleLibrary* native)
        {
            m_native = native;
        }
        #endregion

        /// <summary>
        /// Gets the IEnumerator of TextTableStyles to make this type enumerable.
        ///
        /// This method is a synonym for GetEnumerator.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            // The generic GetEnumerator does the work. This virtual method is the single route for
            // non-generic enumeration.
            return GetEnumerator();
        }

        /// <summary>
        /// Code that holds this library as a plain IEnumerable goes through the virtual
        /// RawGetEnumerator, so an override there changes what it sees.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        /// <summary>
        /// Gets the number of TextTableStyles in this TextTableStyleLibrary
        /// </summary>
        public unsafe uint GetTextTableStyleCount()
        {
            // Asked of the native side on every call and not cached.
            uint retVal = (uint)Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.GetTextTableStyleCount(m_native);
            System.GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Clears all dgn library in list.
        /// </summary>
        public static void ClearDgnLibList()
        {
            // Takes no file or instance, so it clears the one list shared by every caller of these
            // static methods.
            Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.ClearDgnLibList();
        }

        /// <summary>
        /// Determines whether the specified dgn file is in dgn library file list.
        /// </summary>
        /// <param name="dgnLib">Dgn library file</param>
        /// <returns>true if in list, else false</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool IsDgnLibInList(Bentley.DgnPlatformNET.DgnFile dgnLib)
        {
            return Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.IsDgnLibInList(DgnFile.GetNativeDgnFileP(dgnLib, false));
        }

        /// <summary>
        /// Returns true if any dgn library file in list has TextTableStyle
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsTextTableStyleExistInDgnLibFiles()
        {
            return Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.IsTextTableStyleExistInDgnLibFiles();
        }

        /// <summary>
        /// Saves the TextTableStyleLibrary to the DgnFile, either DgnLib or mstn file.
        /// </summary>
        /// <param name="dgnFile">Represents a dgn file, can only be DgnLib.</param>
        /// <param name="tableStyleLib">TextTableStyleLibrary which will be saved. This library's dgnFile must be same with dgnFile above.</param>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool SaveTextTableStyleLibToDgn(DgnFile dgnFile, TextTableStyleLibrary tableStyleLib)
        {
            unsafe
            {
                Bentley.DgnPlatform.TextTableStyleLibrary* tableLibrary_native = tableStyleLib.m_native;
                // dgnFile and tableStyleLib must refer to the same file. A null argument throws
                // NullReferenceException before the native save.
                return Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.SaveTextTableStyleLibToDgn(dgnFile.GetDgnFileP(), tableLibrary_native);
            }
        }
        /// <summary>
        /// Gets a TextTableStyleLibrary form a dgn file.
        /// </summary>
        /// <param name="dgnFile">The dgn file in which to find TextTableStyleLibrary.</param>
        /// <param name="tableStyleLib">A TextTableStyleLibrary instance. If one doesn't exist in DgnFile, then one is newly constructed. </param>
        public static unsafe void GetTextTableStyleLibFromDgn(DgnFile dgnFile, TextTableStyleLibrary tableStyleLib)
        {
            unsafe
            {
                Bentley.DgnPlatform.TextTableStyleLibrary* tableLibrary_native = tableStyleLib.m_native;
                // The caller supplies the library to be filled. The result arrives through
                // tableStyleLib's native object, not through a return value.
                Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.GetTextTableStyleLibFromDgn(dgnFile.GetDgnFileP(), tableLibrary_native);
            }
        }
        /// <summary>
        /// Delete all TextTableStyles in a dgn file.
        /// </summary>
        /// <param name="dgnFile">The dgn file to delete tableLibrary.</param>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool DeleteTextTableStyleLibFromDgn(DgnFile dgnFile)
        {
            unsafe
            {
                // Removes every TextTableStyle stored in the file, not one library object.
                return Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.DeleteTextTableStyleLibFromDgn(dgnFile.GetDgnFileP());
            }
        }

        /// <summary>
        /// Returns the number of TextTableStyles in DgnFile
        /// </summary>
        /// <param name="dgnFile">The dgn file to get the count of TextTableStyleLibrary</param>
        public static unsafe uint GetCountOfTextTableStyleInDgn(DgnFile dgnFile)
        {
            return Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.GetCountOfTextTableStyleInDgn(dgnFile.GetDgnFileP());
        }

        /// <summary>
        /// Judges if a TextTableStyle can be found in the given dgn file.
        /// The TextTableStyle may  exit in either direct TextTableStyleLibrary or DgnLib.
        /// </summary>
        /// <param name="dgnFile">DgnFile which the TextTableStyle will find in.</param>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool CanFindTextTableStyleInDgn(DgnFile dgnFile)
        {
            // True exactly when GetCountOfTextTableStyleInDgn is non-zero for the same file.
            return (0 != Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.GetCountOfTextTableStyleInDgn(dgnFile.GetDgnFileP()));
        }

        /// <summary>
        /// Judges if the captured TextTableStyleLibrary object is Same as the given one.
        /// </summary>
        /// <param name="textTableStyleLibrary">The other one used to be compared with</param>
        /// <param name="judgeId">Whether to judge the ID's of the two TextTableStyleLibrary</param>
        /// <param name="judgeDgnFile">Whether to judge whether the two TextTableStyleLibrarys are in the same DgnFile</param>

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
            (
            TextTableStyleLibrary textTableStyleLibrary,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeDgnFile
            )
        {
            bool retVal;
            unsafe
            {
                // A null argument throws NullReferenceException before the native comparison.
                Bentley.DgnPlatform.TextTableStyleLibrary* tableStyleLib_native = textTableStyleLibrary.m_native;
                retVal = Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.Equals(m_native, tableStyleLib_native, judgeId, judgeDgnFile);
            }

            // Keeps this library reachable until the native comparison has returned.
            System.GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Judges if the captured TextTableStyleLibrary object is Same as the given one.
        /// </summary>
        /// <param name="textTableStyleLibrary">The other one used to be compared with</param>
        /// <param name="judgeId">Whether to judge the ID's of the two TextTableStyleLibrary</param>

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
           (
           TextTableStyleLibrary textTableStyleLibrary,
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId
           )
        {

            // This overload always compares files. JudgeSame(x, id) behaves as JudgeSame(x, id,
            // true).
            bool judgeDgnFile = true;
            bool retVal;
            unsafe
            {
                Bentley.DgnPlatform.TextTableStyleLibrary* tableStyleLib_native = textTableStyleLibrary.m_native;
                retVal = Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.Equals(m_native, tableStyleLib_native, judgeId, judgeDgnFile);
            }

            System.GC.KeepAlive(this);
            return retVal;

        }

        /// <summary>
        /// Sorts TextTableStyles in TextTableStyleLibrary based on the ID.
        /// </summary>
        /// <param name="ascending">Sorting in ascending order if true, descending order otherwise.</param>
        public unsafe void SortTableStyles([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ascending)
        {
            unsafe
            {
                // Styles with IDs 5, 2, 9 become 2, 5, 9 when ascending is true and 9, 5, 2 when
                // it is false.
                Bentley.DgnPlatform.TextTableStyleLibrary.NativeMethods.SortTableStyles(m_native, ascending);
            }
        }
        
        /// <summary>
        /// Uses Bentley.RefCountedPtr to track instances of this class.
        /// </summary>
        /// <param name="disposing">true if the instances is being disposed by a call to Dispose.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] // Handle native errors
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The explicit Dispose call takes the disposing branch. The finalizer takes the other
            // branch, where other managed objects must not be touched.
            if (disposing)
            {
                Dispose__OfTextTableStyleLibrary();
            }
            else
            {
                Finalize__OfTextTableStyleLibrary();
            }
        }

        /// <summary>
        /// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize after Dispose(true) keeps the finalizer path from releasing the
            // native object a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
