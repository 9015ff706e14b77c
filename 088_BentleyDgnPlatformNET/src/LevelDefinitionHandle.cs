/*
 * Wraps a native level definition handle held in memory this object owns. The constructor gets a
 * block from Helpers.GetNativeMemory and passes it with the caller's peer to Cs_copy, and keeps
 * the result and the owning LevelCache. Every property and method passes m_native to a matching
 * Cs_ routine and converts the answer: strings through WrapperHelper, raw integers into LevelId or
 * LevelCode, and integer codes cast to LevelCacheErrorCode or LevelElementAccess. ToNext and
 * ToPrevious step the native handle in place, so the same object reports new values afterwards.
 * The pointer is freed once, by Dispose or the finalizer, and is null from then on.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionHandle : IDisposable
        {
        /// <summary>
        /// The cache this handle was created from; GetLevelCache hands it to
        /// WrapperHelper.ConvertToManaged alongside the native cache pointer.
        /// </summary>
        private LevelCache                m_cache;
        /// <summary>
        /// Owned by this instance: set in the constructor, released by Dispose or the finalizer,
        /// and reset to null afterwards.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LevelDefinitionHandle*   m_native;

        /// <summary>
        /// A null managed with allowNull true yields null; a null managed with allowNull false
        /// throws NullReferenceException when m_native is read.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.LevelDefinitionHandle*  GetNativeLevelDefinitionHandleP (LevelDefinitionHandle managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            return (null ==  managed && allowNull) ? null : managed.m_native;
            }

        internal unsafe Bentley.DgnPlatform.LevelDefinitionHandle*  GetNativeP ()
            {
            return m_native;
            }

        internal unsafe LevelDefinitionHandle (Bentley.DgnPlatform.LevelDefinitionHandle* peer, LevelCache container)
            {
            m_cache = container;
            // The block requested here is what the handle will hold; the peer pointer passed in is
            // not stored.
            Bentley.DgnPlatform.LevelDefinitionHandle* allocated = (Bentley.DgnPlatform.LevelDefinitionHandle*)Helpers.GetNativeMemory (16);
            // ok becomes true only after Cs_copy returns, so if Cs_copy throws, the finally block
            // frees the block instead of leaking it.
            bool ok = false;
            Bentley.DgnPlatform.LevelDefinitionHandle* m_native1;
            try
                {
                // If GetNativeMemory returned null, Cs_copy is skipped and the handle ends up with
                // a null m_native.
                m_native1 = (null != allocated) ? Cs_copy (allocated, peer) : null;
                ok = true;
                }
            finally
                {
                if (!ok) Bentley.DgnPlatformNET.Helpers.Free (allocated);
                }
            m_native = m_native1;
            }

        private unsafe void FinalizeNative ()
            {
            // Releases m_native with the same Helpers.Free call that Dispose(true) uses; this is
            // the path taken from the finalizer.
            Helpers.Free ((void*) m_native);
            }

        ~LevelDefinitionHandle ()
            {
            // Runs only when Dispose() was not called, because Dispose() suppresses finalization.
            this.Dispose (false);
            }
        /// <summary>
        /// Description
        /// </summary>
        public unsafe System.String  Description { get { return WrapperHelper.ConvertToManaged (Cs_getDescription (m_native)); } }

        /// <summary>
        /// Name
        /// </summary>
        public unsafe System.String  Name { get { return WrapperHelper.ConvertToManaged (Cs_getName (m_native)); } }

        /// <summary>
        /// IsValid
        /// </summary>
        public unsafe bool           IsValid { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getIsValid (m_native); } }

        /// <summary>
        /// IsEnd
        /// </summary>
        public unsafe bool           IsEnd { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isEnd (m_native); } }

        /// <summary>
        /// IsBegin
        /// </summary>
        public unsafe bool           IsBegin { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isBegin (m_native); } }

        /// <summary>
        /// Status
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelCacheErrorCode     Status { get { return (LevelCacheErrorCode)Cs_getStatus (m_native); } }

        /// <summary>
        /// OverrideWeight
        /// </summary>
        public unsafe UInt32             OverrideWeight { get { return Cs_getOverrideWeight (m_native); } }

        /// <summary>
        /// ByLevelWeight
        /// </summary>
        public unsafe UInt32             ByLevelWeight { get { return Cs_getByLevelWeight (m_native); } }

        /// <summary>
        /// OverrideColorOn
        /// </summary>
        public unsafe bool           OverrideColorOn { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isOverrideColorOn (m_native); } }

        /// <summary>
        /// OverrideLineStyleOn
        /// </summary>
        public unsafe bool           OverrideLineStyleOn { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isOverrideLineStyleOn (m_native); } }

        /// <summary>
        /// OverrideWeightOn
        /// </summary>
        public unsafe bool           OverrideWeightOn { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isOverrideWeightOn (m_native); } }

        /// <summary>
        /// OverrideMaterialOn
        /// </summary>
        public unsafe bool           OverrideMaterialOn { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isOverrideMaterialOn (m_native); } }

        /// <summary>
        /// Display
        /// </summary>
        public unsafe bool           Display { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getDisplay (m_native); } }

        /// <summary>
        /// Plot
        /// </summary>
        public unsafe bool           Plot { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getPlot (m_native); } }

        /// <summary>
        /// ByCell
        /// </summary>
        public unsafe bool           ByCell { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getByCell (m_native); } }

        /// <summary>
        /// Snap
        /// </summary>
        public unsafe bool           Snap { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getSnap (m_native); } }

        /// <summary>
        /// ReadOnly
        /// </summary>
        public unsafe bool           ReadOnly { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getReadOnly (m_native); } }

        /// <summary>
        /// Hidden
        /// </summary>
        public unsafe bool           Hidden { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getHidden (m_native); } }

        /// <summary>
        /// ElementAccess
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelElementAccess  ElementAccess { get { return (LevelElementAccess)Cs_getElementAccess (m_native); } }

        /// <summary>
        /// Frozen
        /// </summary>
        public unsafe bool           Frozen { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getFrozen (m_native); } }

        /// <summary>
        /// Locate
        /// </summary>
        public unsafe bool           Locate { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_getLocate (m_native); } }

        /// <summary>
        /// CodeAutoGenerated
        /// </summary>
        public unsafe bool           CodeAutoGenerated { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isCodeAutoGenerated (m_native); } }

        /// <summary>
        /// DisplayPriority
        /// </summary>
        public unsafe Int32              DisplayPriority { get { return Cs_getDisplayPriority (m_native); } }

        /// <summary>
        /// Transparency
        /// </summary>
        public unsafe Double             Transparency { get { return Cs_getTransparency (m_native); } }

        /// <summary>
        /// _GetLevelId
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelId GetLevelId ()
            {
            // The native id comes back as a plain UInt32 and is placed in a new LevelId by setting
            // m_levelId directly, with no validity check, so an invalid handle still yields a
            // LevelId holding whatever value the native call returned.
            UInt32 _result  = Cs_getLevelId (m_native);
            LevelId retval = new  LevelId ();
            retval.m_levelId = _result;
            return retval;
            }


        /// <summary>
        /// _GetLevelCode
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelCode GetLevelCode ()
            {
            // Same pattern as GetLevelId: the raw UInt32 is copied into the m_levelCode field of a
            // new LevelCode.
            UInt32 _result  = Cs_getLevelCode (m_native);
            LevelCode retval = new  LevelCode ();
            retval.m_levelCode = _result;
            return retval;
            }


        /// <summary>
        /// _GetLevelCache
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelCache GetLevelCache ()
            {
            // Both the native cache pointer and the stored m_cache go to
            // WrapperHelper.ConvertToManaged to build the returned LevelCache.
            return WrapperHelper.ConvertToManaged (Cs_getLevelCache (m_native), m_cache);
            }


        /// <summary>
        /// BentleyEquals
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool BentleyEquals (LevelDefinitionHandle source)
            {
            // Checked first because source.m_native is read on the next line, where a null source
            // would otherwise throw NullReferenceException.
            StatusHandler.VerifyNotNull (source, "source");
            System.Boolean   _result  = Cs_bentleyEquals (m_native, source.m_native);
            return _result;
            }


        /// <summary>
        /// _EqualLevelData
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool EqualLevelData (Bentley.DgnPlatformNET.Bitmask differences, LevelDefinitionHandle sourceLevel, Bitmask attributesToCompare)
            {
            // differences and attributesToCompare may be null and then reach the native call as
            // null pointers; sourceLevel is dereferenced directly, so passing null throws
            // NullReferenceException.
            System.Boolean   _result  = Cs_equalLevelData (m_native, Bitmask.GetNativeBitmaskP (differences, true), sourceLevel.m_native, Bitmask.GetNativeBitmaskP (attributesToCompare, true));
            // These three KeepAlive calls keep the managed arguments reachable until
            // Cs_equalLevelData returns, so none is collected while its native pointer is still in
            // use.
            GC.KeepAlive(differences);
            GC.KeepAlive(sourceLevel);
            GC.KeepAlive(attributesToCompare);
            return _result;
            }


        /// <summary>
        /// ToNext
        /// </summary>
        public unsafe void ToNext ([MarshalAs (UnmanagedType.U1)] bool fwd)
            {
            // Steps the native handle in place in the direction given by fwd; no new managed
            // object is made, so every property read afterwards on this same instance reflects the
            // moved handle.
            Cs_toNext (m_native, fwd);
            }


        /// <summary>
        /// ToNext
        /// </summary>
        public unsafe void ToNext ()
            {
            // Calls the Cs_toNext overload that takes no direction flag, again changing the handle
            // in place.
            Cs_toNext (m_native);
            }


        /// <summary>
        /// ToPrevious
        /// </summary>
        public unsafe void ToPrevious ()
            {
            // Like ToNext, this changes the state behind m_native, so the values read from this
            // instance change with it.
            Cs_toPrevious (m_native);
            }

        #region IDisposable Members
        /// <summary>
        /// Both branches release m_native with Helpers.Free; FinalizeNative is only the
        /// finalizer-path wrapper around that same call.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // This guard makes a second Dispose, or a finalizer run after an explicit Dispose, a
            // no-op.
            if (null == m_native)
                return;
            if (disposing)
                {
                Helpers.Free ((void*) m_native);
                }
            else
                {
                FinalizeNative ();
                }
            // Nulling the pointer is what lets the guard above stop a double free; getters called
            // after this pass a null pointer to their native routines.
            m_native = null;
            }

        public void  Dispose()
            {
            Dispose(true);
            // The finalizer is suppressed because the native memory has already been released.
            System.GC.SuppressFinalize (this);
            }
        #endregion IDisposable Members
        }
    }
