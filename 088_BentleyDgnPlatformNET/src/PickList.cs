using System;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// A PickListValue represents a value in PickList.
    /// </summary>
    public class PickListValue : IDisposable
        {
        /// <summary>
        /// Borrowed pointer. Dispose on this wrapper releases nothing, so the native value must
        /// stay alive for as long as this wrapper is used.
        /// </summary>
        private unsafe Bentley.DgnPlatform.PickListValue*     m_native;

        /// <summary>
        /// The pointer is stored as given, with no null check. A null pointer only fails on the
        /// first native call.
        /// </summary>
        internal unsafe PickListValue (Bentley.DgnPlatform.PickListValue* native)
            {
            m_native = native;
            }

        // Returns the pointer to the wrapped native type.
        internal unsafe Bentley.DgnPlatform.PickListValue* GetNative ()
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
                uint retval = Bentley.DgnPlatform.PickListValue.NativeMethods.GetValueId (m_native);
                // Keeps this wrapper reachable until the native call has returned, so it cannot be
                // collected while the call still reads m_native.
                System.GC.KeepAlive (this);
                return retval;
                }
            }

        /// <summary>
        /// Uses Bentley.RefCountedPtr to track instances of this class.
        /// </summary>
        /// <param name="disposing">true if the instances is being disposed by a call to Dispose.</param>
        protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }

        /// <summary>
        /// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
        /// </summary>
        public void Dispose ()
            {
            // Dispose(true) runs before SuppressFinalize so that, if it throws, the object stays
            // registered for finalization.
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        }

    /// <summary>
    /// The PickList holds PickListValues values, which can be either integer or double precision float.
    /// </summary>
    public partial class PickList : System.Collections.Generic.IEnumerable<Bentley.DgnPlatformNET.PickListValue>, IDisposable
        {
        /// <summary>
        /// Borrowed pointer, as in PickListValue. Dispose on this wrapper releases nothing.
        /// </summary>
        private unsafe Bentley.DgnPlatform.PickList*     m_native;

         internal unsafe PickList (Bentley.DgnPlatform.PickList* native)
            {
            m_native = native;
            }

        // Returns the pointer to the wrapped native type.
        internal unsafe Bentley.DgnPlatform.PickList* GetNative ()
            {
            return m_native;
            }

        /// <summary>
        /// Gets IEnumerator to iterate over the members of this object.
        ///
        /// This method is a synonym for GetEnumerator.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            // The generic GetEnumerator does the work. This virtual method is the single route for
            // non-generic enumeration.
            return GetEnumerator ();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            // Code that holds this list as a plain IEnumerable goes through the virtual
            // RawGetEnumerator, so an override there changes what it sees.
            return this.RawGetEnumerator ();
            }

        /// <summary>
        /// Gets the native lib ID.
        /// </summary>
        public unsafe uint Id
            {
            get
                {
                uint retVal = Bentley.DgnPlatform.PickList.NativeMethods.GetPickListId (m_native);
                // Keeps this list reachable until the native call has returned.
                System.GC.KeepAlive (this);
                return retVal;
                }
            }

        /// <summary>
        /// Return the file in which PickList is originally stored(mstn file or DgnLib file)
        /// </summary>
        public unsafe DgnFile File
            {
            get
                {
                unsafe
                    {
                    // The native file pointer is turned into an IntPtr so it can be mapped to the
                    // managed DgnFile.
                    IntPtr retVal = new System.IntPtr (Bentley.DgnPlatform.PickList.NativeMethods.GetDgnFileP (m_native));
                    var file = DgnFile.GetDgnFile (retVal);
                    // KeepAlive comes after the lookup so the list stays reachable until the
                    // pointer has been mapped to a DgnFile.
                    System.GC.KeepAlive (this);
                    return file;
                    }
                }
            }

        /// <summary>
        /// Whether the PickList has integer values
        /// </summary>
        public unsafe bool HasIntegerValues
            {
            // U1 marshals the one-byte native bool. A default four-byte bool would read the wrong
            // width.
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                bool retVal = Bentley.DgnPlatform.PickList.NativeMethods.HasIntegerValues (m_native);
                System.GC.KeepAlive (this);
                return retVal;
                }
            }
        /// <summary>
        /// Whether the PickList has double float values
        /// </summary>
        public unsafe bool HasDoubleValues
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                bool retVal = Bentley.DgnPlatform.PickList.NativeMethods.HasDoubleValues (m_native);
                System.GC.KeepAlive (this);
                return retVal;
                }
            }

        /// <summary>
        /// Removes all values from the PickList.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool RemoveAllValues ()
            {
            // The native result is returned as is. False reports that the values were not removed,
            // and nothing is thrown here.
            bool retVal = Bentley.DgnPlatform.PickList.NativeMethods.RemoveAllValues (m_native);
            System.GC.KeepAlive (this);
            return retVal;
            }

        /// <summary>
        /// Gets the total count of the PickListValues in the PickList.
        /// </summary>
        public unsafe uint GetValueCount ()
            {
            // The count is asked of the native side on every call and nothing is cached, so it
            // reflects changes made since the last call.
            uint retVal = (uint) Bentley.DgnPlatform.PickList.NativeMethods.GetValueCount (m_native);
            System.GC.KeepAlive (this);
            return retVal;
            }

        /// <summary>
        /// Judges whether the two PickList are the same based on  provided policy of comparison.
        /// 1. For PickList in library file, judges ID and DgnFile
        /// 2. only judges ID;
        /// 3. Judges DgnFile;
        /// 4. (not used) judges fields like name, description.
        /// </summary>
        /// <param name="pickList">The other PickList used to be compared with this in the same DgnFile. </param>
        /// <param name="judgeId">Whether to judge the ID's of the two PickLists.</param>
        /// <param name="judgeDgnFile">Whether to judge  whether the two PickLists are in the same DgnFile. </param>
        /// <returns>True if the two are the same</returns>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
            (
            PickList pickList,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeDgnFile
            )
            {
            bool retVal;
            unsafe
                {
                // pickList is dereferenced directly, so passing null throws NullReferenceException
                // before any native call.
                Bentley.DgnPlatform.PickList* pickList_native = pickList.m_native;
                // judgeId and judgeDgnFile go straight to the native comparison. What is compared
                // for each combination is decided there.
                retVal = Bentley.DgnPlatform.PickList.NativeMethods.Equals (m_native, pickList_native, judgeId, judgeDgnFile);
                }

            System.GC.KeepAlive (this);
            return retVal;
            }
        /// <summary>
        /// Sorts values in PickList based on the value.
        /// </summary>
        /// <param name="ascending">Sorting in ascending order if true, descending order otherwise.</param>
        public unsafe void SortValues ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool ascending)
            {
            unsafe
                {
                // For integer values 3, 1, 2, ascending true gives 1, 2, 3 and false gives 3, 2,
                // 1.
                Bentley.DgnPlatform.PickList.NativeMethods.SortValues (m_native, ascending);
                }

            System.GC.KeepAlive (this);
            }
        /// <summary>
        /// Uses Bentley.RefCountedPtr to track instances of this class.
        /// </summary>
        /// <param name="disposing">true if the instances is being disposed by a call to Dispose.</param>
        protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }

        /// <summary>
        /// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        }

    /// <summary>
    /// Represents a structure holding PickLists objects for managing picklist contents.
    /// Note:
    /// In half of the cases(quite general), you just need to call one static APIs DgnFile.GetPickListLibrary().
    /// Then call DgnFile.GetPickListLibrary().FoundPickListById(pickListId) to query a PickList by Id.
    /// If you want to work with DgnLib file, this class may also help you.
    /// </summary>
    public partial class PickListLibrary : System.Collections.Generic.IEnumerable<Bentley.DgnPlatformNET.PickList>, IDisposable
    {
        #region private variable and method

        /// <summary>
        /// Unlike PickList, this wrapper hands its native object to the release path in
        /// Dispose(bool).
        /// </summary>
        private unsafe Bentley.DgnPlatform.PickListLibrary* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        // Returns the pointer to the wrapped native type.
        internal unsafe Bentley.DgnPlatform.PickListLibrary* GetNative ()
            {
            return m_native;
            }

        // Sets the m_native field to point at a new unwrapped type
        internal unsafe void SetNativePickListLibrary (Bentley.DgnPlatform.PickListLibrary* native)
            {
            m_native = native;
            }

        // Used by PickListUndoRedo
        internal static void RaisePickListUndoRedo ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool isUndoRedo)
            {
            // Sender is always null because these events are static and belong to no library
            // instance.
            var arg = new PickListUndoRedoEventArgs (isUndoRedo);
            raise_PickListUndoRedo (null, arg);
            }

        // Used by PickListValueChanged
        internal static void RaisePickListValueChanged ()
            {
            raise_PickListValueChanged (null);
            }

        // Used by PickListNameChanged
        internal static void RaisePickListNameChanged ()
            {
            raise_PickListNameChanged (null);
            }

        // Used by FileMerged
        internal static void RaiseFileMerged()
            {
            raise_FileMerged (null);
            }
        #endregion

        /// <summary>
        /// Gets the IEnumerator of PickLists to make this type enumerable.
        ///
        /// This method is a synonym for GetEnumerator.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            return GetEnumerator ();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return this.RawGetEnumerator ();
            }


        /// <summary>
        /// Gets the number of PickLists in this PickListLibrary
        /// </summary>
        public unsafe uint GetPickListCount ()
            {
            // Asked of the native side on every call and not cached.
            uint retVal = (uint) Bentley.DgnPlatform.PickListLibrary.NativeMethods.GetPickListCount (m_native);
            System.GC.KeepAlive (this);
            return retVal;
            }

        /// <summary>
        /// Clears all dgn library in list.
        /// </summary>
        public static void ClearDgnLibList ()
            {
            // Takes no file or instance, so it clears the one list shared by every caller of these
            // static methods.
            Bentley.DgnPlatform.PickListLibrary.NativeMethods.ClearDgnLibList ();
            }

        /// <summary>
        /// Determines whether the specified dgn file is in dgn library file list.
        /// </summary>
        /// <param name="dgnLib">Dgn library file</param>
        /// <returns>true if in list, else false</returns>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool IsDgnLibInList (Bentley.DgnPlatformNET.DgnFile dgnLib)
            {
            return Bentley.DgnPlatform.PickListLibrary.NativeMethods.IsDgnLibInList (DgnFile.GetNativeDgnFileP(dgnLib, false));
            }
        
        /// <summary>
        /// Returns true if any dgn library file in list has pickList
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsPickListExistInDgnLibFiles ()
            {
            return Bentley.DgnPlatform.PickListLibrary.NativeMethods.IsPickListExistInDgnLibFiles ();
            }

        /// <summary>
        /// Saves the PickListLibrary to the DgnFile, either DgnLib or mstn file.
        /// </summary>
        /// <param name="dgnFile">Represents a dgn file, can only be DgnLib.</param>
        /// <param name="pickListLib">PickListLibrary which will be saved. This pickListLib's dgnFile must be same with dgnFile above.</param>
        /// <param name="isUpdateRelatedObjects">This parameter is not implemented yet. </param>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool SavePickListLibToDgn (DgnFile dgnFile, PickListLibrary pickListLib, [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool isUpdateRelatedObjects)
            {
            unsafe
                {
                Bentley.DgnPlatform.PickListLibrary* pickListLibrary_native = pickListLib.m_native;
                // dgnFile and pickListLib must refer to the same file. A null argument throws
                // NullReferenceException before the native save.
                return Bentley.DgnPlatform.PickListLibrary.NativeMethods.SavePickListLibToDgn (dgnFile.GetDgnFileP(), pickListLibrary_native, isUpdateRelatedObjects);
                }
            }
        /// <summary>
        /// Gets a pickListLibrary form a dgn file.
        /// </summary>
        /// <param name="dgnFile">The dgn file in which to find pickListLibrary.</param>
        /// <param name="pickListLib">A PickListLibrary instance. If one doesn't exist in DgnFile, then one is newly constructed. </param>
        public static unsafe void GetPickListLibFromDgn (DgnFile dgnFile, PickListLibrary pickListLib)
            {
            unsafe
                {
                Bentley.DgnPlatform.PickListLibrary* pickListLibrary_native = pickListLib.m_native;
                // The caller supplies the library to be filled. The result arrives through
                // pickListLib's native object, not through a return value.
                Bentley.DgnPlatform.PickListLibrary.NativeMethods.GetPickListLibFromDgn (dgnFile.GetDgnFileP(), pickListLibrary_native);
                }
            }
        /// <summary>
        /// Delete all PickLists in a dgn file.
        /// </summary>
        /// <param name="dgnFile">The dgn file to delete pickListLibrary.</param>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool DeletePickListLibFromDgn (DgnFile dgnFile)
            {
            unsafe
                {
                // Removes every PickList stored in the file, not one library object.
                return Bentley.DgnPlatform.PickListLibrary.NativeMethods.DeletePickListLibFromDgn (dgnFile.GetDgnFileP());
            }
            }

        /// <summary>
        /// Returns the number of picklists in DgnFile
        /// </summary>
        /// <param name="dgnFile">The dgn file to get the countof PickListLibrary</param>
        public static unsafe uint GetCountOfPickListInDgn (DgnFile dgnFile)
            {
            return Bentley.DgnPlatform.PickListLibrary.NativeMethods.GetCountOfPickListInDgn (dgnFile.GetDgnFileP());
            }
        #region event handling

        /// <summary>
        /// Maps to  IPickListLibTransactionListener used internally
        /// </summary>
        public static event PickListUndoRedoEventHandler PickListUndoRedo
            {
            add
                {
                // The native listener is registered before the handler is stored, so if
                // registration throws, the handler is not added. Registration happens on every
                // add.
                RegisterNativeTransactionListener ();
                s_PickListUndoRedo = (PickListUndoRedoEventHandler) System.Delegate.Combine (s_PickListUndoRedo, value);
                }

            remove
                {
                // Removing the last handler leaves the native listener registered. Later raises
                // find a null list and do nothing.
                s_PickListUndoRedo = (PickListUndoRedoEventHandler) System.Delegate.Remove (s_PickListUndoRedo, value);
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public static void raise_PickListUndoRedo (Object sender, PickListUndoRedoEventArgs args)
            {
            // The field is null when no handler is attached. The check keeps an empty event from
            // throwing.
            if (null != s_PickListUndoRedo)
                s_PickListUndoRedo (sender, args);
            }

       /// <summary>
        /// Maps to  IPickListValueChangeListener used internally
        /// </summary>
        public static event PickListValueChangedEventHandler PickListValueChanged
            {
            add
                {
                // The native listener is registered before the handler is stored, as for
                // PickListUndoRedo.
                RegisterNativePickListValueChangedListener ();
                s_PickListValueChanged = (PickListValueChangedEventHandler) System.Delegate.Combine (s_PickListValueChanged, value);
                }

            remove
                {
                s_PickListValueChanged = (PickListValueChangedEventHandler) System.Delegate.Remove (s_PickListValueChanged, value);
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public static void raise_PickListValueChanged (Object sender)
            {
            // Null when no handler is attached.
            if (null != s_PickListValueChanged)
                s_PickListValueChanged (sender);
            }


        /// <summary>
        /// Judges if a PickList can be found in the given dgn file.
        /// The PickList may  exit in either direct PickListLibrary or DgnLib.
        /// </summary>
        /// <param name="dgnFile">DgnFile which the PickList will find in.</param>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool CanFindPickListInDgn (DgnFile dgnFile)
            {
            // True exactly when GetCountOfPickListInDgn is non-zero for the same file.
            return (0 != Bentley.DgnPlatform.PickListLibrary.NativeMethods.GetCountOfPickListInDgn (dgnFile.GetDgnFileP()));
            }


        /// <summary>
        /// Maps to  IPickListNameChangeListener used internally
        /// </summary>
        public static event PickListNameChangedEventHandler PickListNameChanged
            {
            add
                {
                RegisterNativePickListNameChangedListener ();
                s_PickListNameChanged = (PickListNameChangedEventHandler) System.Delegate.Combine (s_PickListNameChanged, value);
                }

            remove
                {
                s_PickListNameChanged = (PickListNameChangedEventHandler) System.Delegate.Remove (s_PickListNameChanged, value);
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public static void raise_PickListNameChanged (Object sender)
            {
            if (null != s_PickListNameChanged)
                s_PickListNameChanged (sender);
            }

        /// <summary>
        /// Maps to  IFileMergedListener used internally
        /// </summary>
        public static event FileMergedEventHandler FileMerged
            {
            add
                {
                RegisterNativeFileMergedListener ();
                s_FileMerged = (FileMergedEventHandler) System.Delegate.Combine (s_FileMerged, value);
                }

            remove
                {
                s_FileMerged = (FileMergedEventHandler) System.Delegate.Remove (s_FileMerged, value);
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public static void raise_FileMerged (Object sender)
            {
            if (null != s_FileMerged)
                s_FileMerged (sender);
            }
        #endregion
        
        #region PickListLibrary
        // STATIC MEMBERS
        private static unsafe Bentley.DgnPlatform.IPickListLibTransactionListener* s_nativeTransactionListener;
        /// <summary>
        /// One native listener slot per event kind. The slots are static, so all libraries share
        /// them.
        /// </summary>
        private static unsafe Bentley.DgnPlatform.IPickListValueChangeListener* s_nativePickListValueChangedListener;
        private static unsafe Bentley.DgnPlatform.IPickListNameChangeListener* s_nativePickListNameChangedListener;
        private static unsafe Bentley.DgnPlatform.IFileMergedListener* s_nativeFileMergedListener;

        /// <summary>
        /// Handler lists are static, so a subscriber hears about changes from every library, not
        /// from one instance.
        /// </summary>
        private static PickListUndoRedoEventHandler s_PickListUndoRedo;
        private static PickListValueChangedEventHandler s_PickListValueChanged;
        private static PickListNameChangedEventHandler s_PickListNameChanged;
        private static FileMergedEventHandler s_FileMerged;

        /// <summary>
        /// Judges if the captured PickListLibrary object is Same as the given one.
        /// </summary>
        /// <param name="pickListLibrary">The other one used to be compared with</param>
        /// <param name="judgeId">Whether to judge the ID's of the two PickListLibrary</param>
        /// <param name="judgeDgnFile">Whether to judge whether the two PickListLibrarys are in the same DgnFile</param>
    
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
            (
            PickListLibrary pickListLibrary,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeDgnFile
            )
            {
            bool retVal;
            unsafe
                {
                // A null argument throws NullReferenceException before the native comparison.
                Bentley.DgnPlatform.PickListLibrary* pickList_native = pickListLibrary.m_native;
                retVal = Bentley.DgnPlatform.PickListLibrary.NativeMethods.Equals (m_native, pickList_native, judgeId, judgeDgnFile);
                }

            System.GC.KeepAlive (this);
            return retVal;
            }

        /// <summary>
        /// Judges if the captured PickListLibrary object is Same as the given one.
        /// </summary>
        /// <param name="pickListLibrary">The other one used to be compared with</param>
        /// <param name="judgeId">Whether to judge the ID's of the two PickListLibrary</param>
       
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool JudgeSame
           (
           PickListLibrary pickListLibrary,
           [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool judgeId
           )
           {
           
               // This overload always compares files. JudgeSame(x, id) behaves as JudgeSame(x, id,
               // true).
               bool judgeDgnFile = true;
               bool retVal;
               unsafe
                   {
                   Bentley.DgnPlatform.PickListLibrary* pickList_native = pickListLibrary.m_native;
                   retVal = Bentley.DgnPlatform.PickListLibrary.NativeMethods.Equals(m_native, pickList_native, judgeId, judgeDgnFile);
                   }

               System.GC.KeepAlive(this);
               return retVal;
           
           }

        #endregion

        #region extra api temp
        /// <summary>
        /// Finds referenced PickLists by DDE class and copys them to dgnFile.
        /// Used after importing ecSchema/item library defined in seedFile into dgnFile.
        /// </summary>
        /// <param name="itemTypelibrarySchema">The imported DDE class in dgnFile.</param>
        /// <param name="dgnFile">dgnFile in which the DDE class is imported.</param>
        /// <param name="srcDgnFile">seedFile in which the DDE class existed.</param>
        public static unsafe void ImportReferencedPickLists (Bentley.ECObjects.Schema.IECSchema itemTypelibrarySchema, DgnFile dgnFile, DgnFile srcDgnFile)
            {
            // The schema is looked up in dgnFile, the target, not in srcDgnFile. It must therefore
            // already be imported into dgnFile.
            Bentley.DgnPlatform.PickListLibrary.NativeMethods.ImportReferencedPickLists (DgnEC.ECHelper.LookupNativeSchema(dgnFile, itemTypelibrarySchema), dgnFile.GetDgnFileP(), srcDgnFile.GetDgnFileP());
            }

        /// <summary>
        /// Judges whether a picklist is used in ElementRef of a specified DgnFile.
        /// </summary>
        /// <param name="pickListId">picklistId to check</param>
        /// <param name="dgnFile">DgnFile</param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool IsPickListUsedByElements (uint pickListId, DgnFile dgnFile)
            {
            // Only dgnFile is checked for elements that use the PickList.
            return Bentley.DgnPlatform.PickListLibrary.NativeMethods.IsPickListUsedByElements (pickListId, dgnFile.GetDgnFileP());
            }
        #endregion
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
                Dispose__OfPickListLibrary();
                }
            else
                {
                Finalize__OfPickListLibrary();
                }
            }

        /// <summary>
        /// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
        /// </summary>
        public void Dispose ()
            {
            // SuppressFinalize after Dispose(true) keeps the finalizer path from releasing the
            // native object a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        }


}
