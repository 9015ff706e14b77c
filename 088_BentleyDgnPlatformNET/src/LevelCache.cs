using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    //=======================================================================================
    //! Container for LevelHandle instances.
    //=======================================================================================
    public partial class LevelCache : IDisposable
    {
        /// <summary>
        /// The owning object is held only as a managed reference so the native cache it owns is not
        /// collected while this wrapper is alive.
        /// </summary>
        private Object  m_container;
        /// <summary>
        /// Borrowed pointer into the native engine; this wrapper never frees it, and Dispose
        /// releases nothing.
        /// </summary>
        private unsafe Bentley.DgnPlatform.PersistentLevelCache* m_native;
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal unsafe Bentley.DgnPlatform.PersistentLevelCache* GetLevelCacheP ()
            {
            // Returned without a null check; every accessor on this class dereferences it
            // directly.
            return m_native; 
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal unsafe LevelCache (Bentley.DgnPlatform.PersistentLevelCache* peer, System.Object container)
            {
            // The peer pointer is stored as given; a null peer fails only when a member is first
            // used.
            m_native = peer;
            m_container = container;
            }

        //! Returns whether this is a read-only or read/write data level cache.
        public unsafe bool IsReadOnly
            {
            // The native bool is one byte, so the return is marshalled as U1 rather than the
            // default four-byte Win32 BOOL.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return ((Bentley.DgnPlatform.LevelCache*)this.GetLevelCacheP ())->IsReadOnly ();}
            }


        //-------------------------------------------------------------------------------------------
        //! Gets an enumerable collection of LevelHandle instances.
        //! @returns An enumerable collection of LevelHandle instances.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public LevelHandleCollection GetHandles ()
            {
            // The collection keeps a reference to this cache, so enumerating it after the cache's
            // owner is gone reads through a stale native pointer.
            return new LevelHandleCollection (this);
            }
        //-------------------------------------------------------------------------------------------
        //! Returns a count of the number of available Level records.
        //! @param[in] includeLibraries Whether or not to include library levels in the count.
        //! @return A count of the number of levels.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe uint GetLevelCount ([MarshalAs(UnmanagedType.U1)] bool includeLibraries)
            {
            // The native count is cast to uint; a library-inclusive count can be larger than the
            // file-only count from the overload below.
            return (uint)((Bentley.DgnPlatform.LevelCache*)this.GetLevelCacheP ())->GetLevelCount (includeLibraries);
            }
        //-------------------------------------------------------------------------------------------
        //! Returns a count of the number of available Level records.
        //! @return A count of the number of levels available in the design file.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe uint GetLevelCount()
            {
            // Same as the overload above with includeLibraries fixed to false, so library levels
            // are not counted.
            return (uint)((Bentley.DgnPlatform.LevelCache*)this.GetLevelCacheP ())->GetLevelCount (false);
            }
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        /// <summary>
        /// This function finds the highest Level ID used in either the file or any of the files reference attachments.
        /// </summary>
        /// <returns>The highest LevelId used in the file</returns>
        //-------------------------------------------------------------------------------------
        public unsafe LevelId ComputeHighestUsedLevelId ()
            { 
            LevelId ret;
            // Unlike HighestUsedLevelId on FileLevelCache, this scans reference attachments as
            // well as the file itself.
            uint nativeReturnValue = ((Bentley.DgnPlatform.LevelCache*)this.GetLevelCacheP ())->ComputeHighestUsedLevelId ();
            ret = new LevelId ();
            // The raw native value is copied into the managed struct field unchanged, with no
            // validity check.
            ret.m_levelId = nativeReturnValue;
            return ret;
            }
		/// <summary>
        /// Find the highest level code used in either the file or any of the file reference attachments.
        /// </summary>
        /// <returns>The highest LevelCode used in the file</returns>
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe LevelCode ComputeHighestUsedLevelCode ()
            { 
            LevelCode ret;
            // Covers reference attachments as well as the file, like ComputeHighestUsedLevelId.
            uint nativeReturnValue = ((Bentley.DgnPlatform.LevelCache*)this.GetLevelCacheP ())->ComputeHighestUsedLevelCode ();
            ret = new LevelCode ();
            ret.m_levelCode = nativeReturnValue;
            return ret;
            }
    
        /// <summary>
        /// Find out if the cache is dirty.
        /// </summary>
        /// <returns>True if there have been any changes to the level cache</returns>
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe bool IsDirty
            { 
            // One-byte native bool, marshalled as U1.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return this.GetLevelCacheP ()->IsDirty ();}
            }

        /// <summary>
        /// Force the cache to write any dirty levels to disk.
        /// </summary>
        /// <returns>data level error code, or success</returns>
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe LevelCacheErrorCode Write()
            { 
            // The native status is cast straight to LevelCacheErrorCode, so a code with no named
            // member still comes back as a bare number.
            return (LevelCacheErrorCode)this.GetLevelCacheP ()->Write ();
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose ()
            {
            // Dispose(bool) is empty here, so this call and the finalizer suppression release no
            // native memory.
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class FileLevelCache : LevelCache
    {
        internal unsafe Bentley.DgnPlatform.FileLevelCache* GetNativeFileLevelCacheP ()
            {
            // This cast is valid only because the sole constructor takes a native FileLevelCache
            // pointer.
            return (Bentley.DgnPlatform.FileLevelCache*)GetLevelCacheP();
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal unsafe FileLevelCache (Bentley.DgnPlatform.FileLevelCache* peer, System.Object container)
            : base ((Bentley.DgnPlatform.PersistentLevelCache*)peer, container)
            { }

        /// <summary>
        /// Gets the highest LevelId used.
        /// </summary>
        /// <returns>the highest LevelId in use</returns>
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe LevelId HighestUsedLevelId
            { 
            get
                {
                LevelId ret;
                // Passes false to the native getter, so the result can differ from
                // ComputeHighestUsedLevelId, which also scans attachments.
                uint nativeReturnValue = this.GetNativeFileLevelCacheP ()->GetHighestUsedLevelId (false);
                ret = new LevelId ();
                ret.m_levelId = nativeReturnValue;
                return ret;
                }
            }

        /// <summary>
        /// Gets the highest LevelCode used.
        /// </summary>
        /// <returns>the highest LevelCode in use</returns>
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe LevelCode HighestUsedLevelCode
            { 
            get
                {
                LevelCode ret;
                uint nativeReturnValue = this.GetNativeFileLevelCacheP ()->GetHighestUsedLevelCode ();
                ret = new LevelCode ();
                ret.m_levelCode = nativeReturnValue;
                return ret;
                }
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe DgnFile GetDgnFile ()
            {
            // The conversion result is cast to DgnFile, so anything other than a DgnFile coming
            // back throws InvalidCastException.
            return (DgnFile)Convert.DgnFileToManaged (this.GetNativeFileLevelCacheP ()->_GetDgnFile ());
            }
        //-------------------------------------------------------------------------------------------
        //! Creates a level with the given name and LevelId; the LevelCode is left invalid.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public EditLevelHandle CreateLevel (System.String name, LevelId id)
            {
            LevelCode code;
            code = new LevelCode ();
            // 0xffffffff, all bits set, is the value these overloads use to mean "no code
            // assigned".
            code.m_levelCode = 0xffffffff;
            // Forwards to the three-argument overload; that overload is not in this file.
            return this.CreateLevel (name, code, id);
            }
        //-------------------------------------------------------------------------------------------
        //! Creates a level with the given name and LevelCode; the LevelId is left invalid.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public EditLevelHandle CreateLevel (System.String name, LevelCode code)
            {
            LevelId varLevelId_id;
            varLevelId_id = new LevelId ();
            // All bits set marks the LevelId as unassigned, matching the sentinel used for
            // LevelCode above.
            varLevelId_id.m_levelId = 0xffffffff;
            return this.CreateLevel (name, code, varLevelId_id);
            }
        //-------------------------------------------------------------------------------------------
        //! Creates a level with the given name; LevelCode and LevelId are left invalid.
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public EditLevelHandle CreateLevel (System.String name)
            {
            LevelCode varLevelCode_code;
            LevelId varLevelId_id;
            varLevelId_id = new LevelId ();
            // Both the id and the code get the all-bits-set sentinel, so the native side chooses
            // or leaves both.
            varLevelId_id.m_levelId = 0xffffffff;
            varLevelCode_code = new LevelCode ();
            varLevelCode_code.m_levelCode = 0xffffffff;
            return this.CreateLevel (name, varLevelCode_code, varLevelId_id);
            }

		/// <summary>
		/// Allows an arbitrary Level to be removed from the level index.
		/// </summary>
		/// <returns> Returns success or specific failure</returns>
		/// <param name="level">An existing level which will be the target of the removal.</param> 
		/// <param name="next">[Legacy support] Existing level which is the larger neighbor of the target level before removal, if known; may be null.</param> 
		//-------------------------------------------------------------------------------------
		// @bsimethod
		//-------------------------------------------------------------------------------------
		public unsafe LevelCacheErrorCode RemoveLevel (LevelHandle next, LevelHandle level)
			{
			// Passing true lets next be null, since the neighbour is optional legacy information;
			// level itself must not be null.
			Bentley.DgnPlatform.LevelHandle* pArg0 = LevelHandle.GetNativeLevelHandleP (next, true);
			// Passing false makes a null level throw before any native call is made.
			Bentley.DgnPlatform.LevelHandle* pArg1 = LevelHandle.GetNativeLevelHandleP (level, false);
			var _ret = this.GetNativeFileLevelCacheP ()->RemoveLevel (pArg0, pArg1);
			// Keeps both managed handles reachable until the native call returns, so a finalizer
			// cannot free their native memory while it is still in use.
			System.GC.KeepAlive (next);
			System.GC.KeepAlive (level);
			return (LevelCacheErrorCode)_ret;
			}

		/// <summary>
		/// Sets the read-only flag of a level.
		/// </summary>
		/// <param name="handle">An existing level which will be the target of the read-only setting.</param>
		/// <param name="isReadOnly">Value to set for the read-only flag.</param>
		/// <returns>True or false; no error code is returned.</returns>
		//-------------------------------------------------------------------------------------
		// @bsimethod
		//-------------------------------------------------------------------------------------
		[return: MarshalAs (UnmanagedType.U1)]
		public unsafe bool SetLevelReadOnly (LevelHandle handle, [MarshalAs (UnmanagedType.U1)] bool isReadOnly)
			{
			Bentley.DgnPlatform.LevelHandle* pArg0 = LevelHandle.GetNativeLevelHandleP (handle, false);
			// The native bool result is returned as is, so a false result gives no reason for the
			// failure.
			var _ret = this.GetNativeFileLevelCacheP ()->SetLevelReadOnly (pArg0, isReadOnly);
			// Keeps handle alive across the native call so its native pointer stays valid.
			System.GC.KeepAlive (handle);
			return _ret;
			}

		/// <summary>
		/// Find the next valid Level Code to use when adding a new level to the design file.
		/// </summary>
		/// <returns>A valid LevelCode to use when adding a level.</returns>
		//-------------------------------------------------------------------------------------
		// @bsimethod
		//-------------------------------------------------------------------------------------
		public unsafe LevelCode GetLowestAvailableLevelCode ()
			{
			LevelCode ret;
			// Goes through the base LevelCache type because the lookup is declared on the base
			// type, not on the file cache.
			var _ret = ((Bentley.DgnPlatform.LevelCache*)this.GetNativeFileLevelCacheP ())->GetLowestAvailableLevelCode ();;
			ret = new LevelCode ();
			ret.m_levelCode = _ret;
			return ret;
			}

		/// <summary>
		/// Find the next valid Level Id to use when adding a new level to the design file.
		/// </summary>
		/// <returns>A valid LevelId to use when adding a level.</returns>
		//-------------------------------------------------------------------------------------
		// @bsimethod
		//-------------------------------------------------------------------------------------
		public unsafe LevelId GetLowestAvailableLevelId ()
			{
			LevelId ret;
			// Goes through the base LevelCache type, as GetLowestAvailableLevelCode does.
			var _ret = ((Bentley.DgnPlatform.LevelCache*)this.GetNativeFileLevelCacheP ())->GetLowestAvailableLevelId ();;
			ret = new LevelId ();
			ret.m_levelId = _ret;
			return ret;
			}

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [return: MarshalAs (UnmanagedType.U1)]
		public unsafe bool IsLevelUsedInModel (DgnModel model, LevelId levelId)
			{
			// A null model throws here because allowNull is false.
			Bentley.DgnPlatform.DgnModel* pArg0 = DgnModel.GetNativeDgnModelP (model, false);
			LevelId varLevelId_levelId = levelId;;
			// The model pointer is widened to a DgnModelRef pointer for the native signature.
			var _ret = this.GetNativeFileLevelCacheP ()->IsLevelUsedInModel ((Bentley.DgnPlatform.DgnModelRef*)pArg0, varLevelId_levelId.m_levelId);
			// Keeps model alive until the native call has finished with its pointer.
			System.GC.KeepAlive (model);
			return _ret;
			}

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
		[return: MarshalAs (UnmanagedType.U1)]
		public unsafe bool IsLevelUsedInFile (LevelId levelId)
			{
			LevelId varLevelId_levelId = levelId;;
			// Takes a plain value id, so there is no managed object to keep alive.
			var _ret = this.GetNativeFileLevelCacheP ()->IsLevelUsedInFile (varLevelId_levelId.m_levelId);
			return _ret;
			}
    }

    //=======================================================================================
    //! Container for LevelHandle instances.
    //@bsiclass
    //=======================================================================================
    public class DgnAttachmentLevelCache : LevelCache
    {
        internal unsafe Bentley.DgnPlatform.DgnAttachmentLevelCache* GetNativeDgnAttachmentLevelCacheP ()
            {
            // Valid only because the constructor accepts only a native DgnAttachmentLevelCache
            // pointer.
            return (Bentley.DgnPlatform.DgnAttachmentLevelCache*) GetLevelCacheP();
            }
    

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal unsafe DgnAttachmentLevelCache (Bentley.DgnPlatform.DgnAttachmentLevelCache* peer, System.Object container)
            : base ((Bentley.DgnPlatform.PersistentLevelCache*)peer, container)
            { }
        //-------------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe DgnAttachment GetDgnAttachment ()
            {
            // The native attachment pointer is converted without a null check; the conversion
            // decides what a null pointer becomes.
            var _ret = this.GetNativeDgnAttachmentLevelCacheP ()->_GetDgnAttachment ();;
            return Convert.DgnAttachmentToManaged (_ret);
            }
        }
    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class LevelHandleEnumerator : IEnumerator<LevelHandle>
    {
        /// <summary>
        /// The same cache reference is passed to every LevelHandle built by this enumerator.
        /// </summary>
        private LevelCache m_levelCache; //!< The file we are iterating over
        /// <summary>
        /// Reset only clears this flag, so the next move starts again from the first level.
        /// </summary>
        private bool m_haveFirst;
        /// <summary>
        /// The native iterator storage is owned here and freed with a fixed size in DeleteNative.
        /// </summary>
        private unsafe LevelHandleNative* m_native;
        private bool m_haveGoodHandle;
        private unsafe LevelHandle GetMember()
            {
            // Before the first move and after the end, Current returns null instead of throwing.
            if (!m_haveGoodHandle)
                return null;
            else
                return Convert.LevelHandleToManaged((Bentley.DgnPlatform.LevelHandle*)m_native, m_levelCache);
            }
        public virtual void Reset ()
            {
            // The native iterator is not freed here; only the "have first" state is cleared.
            m_haveFirst = false; 
            }
        object System.Collections.IEnumerator.Current
            {
            get { return this.GetMember(); }
            }
        public virtual LevelHandle Current
            {
            get { return this.GetMember(); }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        private unsafe void DeleteNative ()
            {
            // Frees the native iterator with a 64-byte size, which must match the size it was
            // allocated with.
            if (m_native == null)
                return;
            CppRuntime.Delete ((void*)m_native, 64ul);
            m_native = null;
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Runs whether disposing is true or false, so the native iterator is freed either way.
            DeleteNative ();
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose ()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public class LevelHandleCollection : IEnumerable<LevelHandle>
        {
        private LevelCache m_levelCache;
        internal LevelHandleCollection(LevelCache levelCache)
            {
            // Only the cache reference is stored; each GetEnumerator call creates a new,
            // independent enumerator.
            m_levelCache = levelCache;
            }
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            { 
           return this.GetEnumerator();
            }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return this.RawGetEnumerator ();
            }
        public virtual System.Collections.Generic.IEnumerator<LevelHandle> GetEnumerator ()
            {
            // Each enumerator owns native memory, so callers should dispose it; foreach does this.
            return new LevelHandleEnumerator(m_levelCache);
            }
        }
}
