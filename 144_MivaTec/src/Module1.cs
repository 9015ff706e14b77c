/*
 * Connects native callers to managed rebar shape, bar list and RDX file objects through a
 * two-level pointer chain. Each wrapper struct begins with a pointer to an Impl block, and each
 * Impl block begins with a GCHandle whose Target is the managed object. Construct methods allocate
 * the Impl block through the imported @new, pass it to a two-letter method and store that method's
 * result in the wrapper. Destroy methods free the GCHandle, zero its slot and return the block to
 * delete. Between those two calls, setters and forwarding methods copy zero-terminated UTF-16
 * strings into managed strings, resolve the handle, cast its Target and set a property or call a
 * method, so every wrapper must be constructed first and left alone after its Destroy call.
 */
using System;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using MivaTec;
using welvaLix.PC.Shape;
using welvaLix.PC.Shape.ShapeCompare;
using welvaLix.Common.RDX;

namespace MivaTec
{
    partial class Module1
    {
        /// <summary>
        /// Imported with Cdecl, so the caller clears the stack. SetLastError makes the runtime save
        /// the native last-error value for Marshal.GetLastWin32Error, and
        /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk. The returned block
        /// is what each Construct method below treats as a fresh Impl block.
        /// </summary>
        [DllImport("", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity()]
        public unsafe static extern void* @new(uint p0);

        [DllImport("", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity()]
        public unsafe static extern void delete(void* p0);

        /// <summary>
        /// Reads the first pointer-sized field of the wrapper and returns it as the Impl pointer;
        /// there is no null or type check, so t must point at a wrapper whose first field was
        /// filled by ConstructRebarShapeVertexWrapper.
        /// </summary>
        internal unsafe static RebarShapeVertexWrapperImpl* GetRebarShapeVertexImpl(RebarShapeVertexWrapper* t)
        {
            return *(RebarShapeVertexWrapperImpl**)t;
        }

        /// <summary>
        /// Same one-level unwrap for the vertex collection; the Impl block returned is the one
        /// whose leading GCHandle GetRebarShapeVertexCollection later resolves to the managed
        /// collection.
        /// </summary>
        internal unsafe static RebarShapeVertexCollectionWrapperImpl* GetRebarShapeVertexCollectionImpl(RebarShapeVertexCollectionWrapper* t)
        {
            return *(RebarShapeVertexCollectionWrapperImpl**)t;
        }

        internal unsafe static BarListHeaderWrapperImpl* GetBarListHeaderImpl(BarListHeaderWrapper* t)
        {
            return *(BarListHeaderWrapperImpl**)t;
        }

        /// <summary>
        /// The BarTkf setters read this same first field inline rather than calling this getter.
        /// </summary>
        internal unsafe static BarTkfWrapperImpl* GetBarTkfImpl(BarTkfWrapper* t)
        {
            return *(BarTkfWrapperImpl**)t;
        }

        /// <summary>
        /// A wrapper that was never passed to ConstructBendDimWrapper yields whatever its first
        /// field already holds, since nothing here tells the two cases apart.
        /// </summary>
        internal unsafe static BendDimWrapperImpl* GetBendDimImpl(BendDimWrapper* t)
        {
            return *(BendDimWrapperImpl**)t;
        }

        /// <summary>
        /// Returns the EndPrep Impl block; one more dereference of it gives the GCHandle that the
        /// EndPrep setters resolve.
        /// </summary>
        internal unsafe static EndPrepWrapperImpl* GetEndPrepImpl(EndPrepWrapper* t)
        {
            return *(EndPrepWrapperImpl**)t;
        }

        /// <summary>
        /// Item wrappers follow the same layout, with the Impl pointer at offset zero of the
        /// wrapper.
        /// </summary>
        internal unsafe static ItemWrapperImpl* GetItemImpl(ItemWrapper* t)
        {
            return *(ItemWrapperImpl**)t;
        }

        /// <summary>
        /// Returns the BarMark Impl block, or null if construction stored null.
        /// </summary>
        internal unsafe static BarMarkWrapperImpl* GetBarMarkImpl(BarMarkWrapper* t)
        {
            return *(BarMarkWrapperImpl**)t;
        }

        /// <summary>
        /// Unwraps a MiscItemTkf wrapper; the MiscItemTkf setters do the same read themselves.
        /// </summary>
        internal unsafe static MiscItemTkfWrapperImpl* GetMiscItemTkfImpl(MiscItemTkfWrapper* t)
        {
            return *(MiscItemTkfWrapperImpl**)t;
        }

        /// <summary>
        /// Returns the BarTkfDtls Impl block stored by ConstructBarTkfDtlsWrapper, using the same
        /// offset-zero read as the other getters.
        /// </summary>
        internal unsafe static BarTkfDtlsWrapperImpl* GetBarTkfDtlsImpl(BarTkfDtlsWrapper* t)
        {
            return *(BarTkfDtlsWrapperImpl**)t;
        }

        /// <summary>
        /// Returns the BarList Impl block stored by ConstructBarListWrapper, null included.
        /// </summary>
        internal unsafe static BarListWrapperImpl* GetBarListImpl(BarListWrapper* t)
        {
            return *(BarListWrapperImpl**)t;
        }

        internal unsafe static RebarShapeVertexWrapper* ConstructRebarShapeVertexWrapper(RebarShapeVertexWrapper* t)
        {
            MivaTec.RebarShapeVertexWrapperImpl* q = ((MivaTec.RebarShapeVertexWrapperImpl*)(@new(4)));
            // The flag turns true only after fi returns normally. If fi throws, it stays false,
            // the finally block hands the block to delete and the exception propagates, so the
            // store into the wrapper below never runs.
            bool interopExceptionOccurred = false;
            MivaTec.RebarShapeVertexWrapperImpl* q_retval;
            try
            {
                // A null block from @new skips fi and stores null in the wrapper;
                // DestroyRebarShapeVertexWrapper then sees null and frees nothing.
                q_retval = (q != null) ? fi(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.RebarShapeVertexWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Undoes construction in reverse. The GCHandle at the start of the Impl block is freed so
        /// it no longer keeps the managed object alive, the slot is zeroed, and the block goes back
        /// to delete. The wrapper's own pointer to the freed block is left as it was, so the
        /// wrapper must not be used afterwards.
        /// </summary>
        internal unsafe static void DestroyRebarShapeVertexWrapper(RebarShapeVertexWrapper* t)
        {
            MivaTec.RebarShapeVertexWrapperImpl* q = *(MivaTec.RebarShapeVertexWrapperImpl**)t;
            // A null Impl pointer, as stored when @new returned null, makes the whole method a
            // no-op.
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                // The explicit IntPtr to GCHandle conversion throws InvalidOperationException for
                // a zero value, so the slot must still hold the handle written during
                // construction.
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Same allocate, pass and store steps as the vertex wrapper, here through gb; when gb
        /// throws, the block is deleted and the wrapper's first field keeps its earlier contents.
        /// </summary>
        internal unsafe static RebarShapeVertexCollectionWrapper* ConstructRebarShapeVertexCollectionWrapper(RebarShapeVertexCollectionWrapper* t)
        {
            MivaTec.RebarShapeVertexCollectionWrapperImpl* q = ((MivaTec.RebarShapeVertexCollectionWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.RebarShapeVertexCollectionWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? gb(q) : null;
                // Set only once gb has returned; until then the finally block treats the call as
                // failed.
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.RebarShapeVertexCollectionWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the collection's handle and block, so it must come after the last ShapeFinder call
        /// that takes this wrapper as BarVerts, since those calls read through this block.
        /// </summary>
        internal unsafe static void DestroyRebarShapeVertexCollectionWrapper(RebarShapeVertexCollectionWrapper* t)
        {
            MivaTec.RebarShapeVertexCollectionWrapperImpl* q = *(MivaTec.RebarShapeVertexCollectionWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Resolves the GCHandle at the start of the Impl block and casts its Target to
        /// RebarShapeVertexCollection; a handle holding another type makes the cast throw
        /// InvalidCastException. It takes the Impl pointer, not the wrapper, so callers unwrap
        /// first.
        /// </summary>
        internal unsafe static welvaLix.PC.Shape.ShapeCompare.RebarShapeVertexCollection GetRebarShapeVertexCollection(MivaTec.RebarShapeVertexCollectionWrapperImpl* t)
        {
            IntPtr nativeHandle = *(IntPtr*)t;
            GCHandle h = ((GCHandle)(nativeHandle));
            return ((welvaLix.PC.Shape.ShapeCompare.RebarShapeVertexCollection)(h.Target));
        }

        /// <summary>
        /// Copies the five string arguments into managed strings before touching the handle, so
        /// each must point at zero-terminated UTF-16 text. The integers and doubles pass straight
        /// through to ShapeFinder.GetShapeBitmap, and nothing is returned.
        /// </summary>
        internal unsafe static void ShapeFinderImplGetShapeBitmap(MivaTec.ShapeFinderWrapperImpl* t, int ShpNameKey, char* ShpNameID, char* LegNames, char* LegLgths, int Width, int Height, char* FileName, int DrawMode, char* LgthStd, double BarDiam, double PinSz, int PenWidth)
        {
            // new string(char*) copies up to the first zero char, so the native buffer may be
            // freed once this method returns; a null pointer yields an empty string, not null.
            string ShpNameIDStr = new string(ShpNameID);
            string LegNamesStr = new string(LegNames);
            string LegLgthsStr = new string(LegLgths);
            string FileNameStr = new string(FileName);
            string LgthStdStr = new string(LgthStd);
            // t is already the Impl block here, so one dereference reaches the handle, one fewer
            // than in the Wrapper entry points.
            IntPtr nativeHandle = *(IntPtr*)t;
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.PC.Shape.ShapeCompare.ShapeFinder)(h.Target)).GetShapeBitmap(ShpNameKey, ShpNameIDStr, LegNamesStr, LegLgthsStr, Width, Height, FileNameStr, DrawMode, LgthStdStr, BarDiam, PinSz, PenWidth);
        }

        /// <summary>
        /// Converts seven strings, then unwraps BarVerts in two steps, wrapper to Impl block and
        /// Impl block to managed collection. It passes everything to OpenShapeOptionsDialog and
        /// returns that method's _ShapeOptionResults unchanged.
        /// </summary>
        internal unsafe static welvaLix.PC.Shape.ShapeCompare._ShapeOptionResults ShapeFinderImplOpenShapeOptionsDialog(MivaTec.ShapeFinderWrapperImpl* t, char* BarMark, int ShpNameKey, char* LegNames, char* LegLgths, double BarDiam, double PinSz, char* LgthStd, char* ShpTypeID, char* StartHook, char* EndHook, MivaTec.RebarShapeVertexCollectionWrapper* BarVerts)
        {
            string BarMarkStr = new string(BarMark);
            string LegNamesStr = new string(LegNames);
            string LegLgthsStr = new string(LegLgths);
            string LgthStdStr = new string(LgthStd);
            string ShpTypeIDStr = new string(ShpTypeID);
            string StartHookStr = new string(StartHook);
            string EndHookStr = new string(EndHook);
            // BarVerts must be a constructed collection wrapper; its Impl pointer is read without
            // a null check and dereferenced again inside GetRebarShapeVertexCollection.
            MivaTec.RebarShapeVertexCollectionWrapperImpl* BarVertsIntPtr = *(MivaTec.RebarShapeVertexCollectionWrapperImpl**)BarVerts;
            IntPtr nativeHandle = *(IntPtr*)t;
            GCHandle h = ((GCHandle)(nativeHandle));
            return ((welvaLix.PC.Shape.ShapeCompare.ShapeFinder)(h.Target)).OpenShapeOptionsDialog(BarMarkStr, ShpNameKey, LegNamesStr, LegLgthsStr, BarDiam, PinSz, LgthStdStr, ShpTypeIDStr, StartHookStr, EndHookStr, GetRebarShapeVertexCollection(BarVertsIntPtr));
        }

        /// <summary>
        /// Unlike the other Construct methods here, this one clears the wrapper's first field
        /// before allocating. When gg throws, the wrapper therefore holds null rather than its
        /// previous contents, and a later DestroyShapeFinderWrapper on it frees nothing.
        /// </summary>
        internal unsafe static ShapeFinderWrapper* ConstructShapeFinderWrapper(ShapeFinderWrapper* t)
        {
            *(MivaTec.ShapeFinderWrapperImpl**)t = null;
            MivaTec.ShapeFinderWrapperImpl* q = ((MivaTec.ShapeFinderWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.ShapeFinderWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? gg(q) : null;
                // Marks gg's normal return; the finally block deletes the block only while this is
                // still false.
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.ShapeFinderWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Releases the ShapeFinder's handle and block; every ShapeFinderWrapper method below reads
        /// through this block, so none of them may run after this.
        /// </summary>
        internal unsafe static void DestroyShapeFinderWrapper(ShapeFinderWrapper* t)
        {
            MivaTec.ShapeFinderWrapperImpl* q = *(MivaTec.ShapeFinderWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Unwraps once and passes the Impl pointer with every other argument, raw char pointers
        /// included, to gh, returning its _ShapeMatchResults. Unlike its neighbours, it converts no
        /// strings itself.
        /// </summary>
        internal unsafe static welvaLix.PC.Shape.ShapeCompare._ShapeMatchResults ShapeFinderWrapperMatchShape(MivaTec.ShapeFinderWrapper* t, char* ShpTypeID, char* StartHook, char* EndHook, double BarDiam, char* LgthStd, MivaTec.RebarShapeVertexCollectionWrapper* BarVerts)
        {
            return gh(*(MivaTec.ShapeFinderWrapperImpl**)t, ShpTypeID, StartHook, EndHook, BarDiam, LgthStd, BarVerts);
        }

        /// <summary>
        /// Unwraps the wrapper to its Impl block, copies both file names into managed strings and
        /// calls LoadShapesFromXML on the ShapeFinder that the block's handle holds.
        /// </summary>
        internal unsafe static void ShapeFinderWrapperLoadShapesFromXML(MivaTec.ShapeFinderWrapper* t, char* XMLFileName, char* RebarCodesFileName)
        {
            MivaTec.ShapeFinderWrapperImpl* ShapeFinderIntPtr = *(MivaTec.ShapeFinderWrapperImpl**)t;
            string XMLFileNameStr = new string(XMLFileName);
            string RebarCodesFileNameStr = new string(RebarCodesFileName);
            IntPtr nativeHandle = *(IntPtr*)ShapeFinderIntPtr;
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.PC.Shape.ShapeCompare.ShapeFinder)(h.Target)).LoadShapesFromXML(XMLFileNameStr, RebarCodesFileNameStr);
        }

        /// <summary>
        /// The initial values of both ref strings come from the caller's buffers, which are reached
        /// through the char** arguments. Both outer pointers must therefore point at valid
        /// zero-terminated strings. The results are written back as new HGlobal strings whose
        /// pointers replace the caller's; the caller owns them.
        /// </summary>
        internal unsafe static void ShapeFinderWrapperGetShapeFileBldgCode(MivaTec.ShapeFinderWrapper* t, char** bldgCdName, char** BldgCdVer)
        {
            string BldgCdNameStr = null;
            string BldgCdVerStr = null;
            MivaTec.ShapeFinderWrapperImpl* ShapeFinderIntPtr = *(MivaTec.ShapeFinderWrapperImpl**)t;
            BldgCdNameStr = new string(*bldgCdName);
            BldgCdVerStr = new string(*BldgCdVer);
            IntPtr nativeHandle = *(IntPtr*)ShapeFinderIntPtr;
            // If GetShapeFileBldgCode throws, the caller's pointers are never replaced. Otherwise,
            // new HGlobal copies overwrite them, and the buffers they pointed at before are not
            // freed here, so the caller still releases those; the new copies are released with
            // Marshal.FreeHGlobal.
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.PC.Shape.ShapeCompare.ShapeFinder)(h.Target)).GetShapeFileBldgCode(ref BldgCdNameStr, ref BldgCdVerStr);
            *bldgCdName = (char*)Marshal.StringToHGlobalUni(BldgCdNameStr).ToPointer();
            *BldgCdVer = (char*)Marshal.StringToHGlobalUni(BldgCdVerStr).ToPointer();
        }

        /// <summary>
        /// Unwraps once and delegates to ShapeFinderImplGetShapeBitmap, so the wrapper entry point
        /// and the Impl entry point share one conversion path.
        /// </summary>
        internal unsafe static void ShapeFinderWrapperGetShapeBitmap(MivaTec.ShapeFinderWrapper* t, int ShpNameKey, char* ShpNameID, char* LegNames, char* LegLgths, int Width, int Height, char* FileName, int DrawMode, char* LgthStd, double BarDiam, double PinSz, int PenWidth)
        {
            ShapeFinderImplGetShapeBitmap(*(MivaTec.ShapeFinderWrapperImpl**)t, ShpNameKey, ShpNameID, LegNames, LegLgths, Width, Height, FileName, DrawMode, LgthStd, BarDiam, PinSz, PenWidth);
        }

        /// <summary>
        /// Same one-step unwrap for the options dialog; BarVerts stays a wrapper pointer here and
        /// is unwrapped inside the Impl method.
        /// </summary>
        internal unsafe static welvaLix.PC.Shape.ShapeCompare._ShapeOptionResults ShapeFinderWrapperOpenShapeOptionsDialog(MivaTec.ShapeFinderWrapper* t, char* BarMark, int ShpNameKey, char* LegNames, char* LegLgths, double BarDiam, double PinSz, char* LgthStd, char* ShpTypeID, char* StartHook, char* EndHook, MivaTec.RebarShapeVertexCollectionWrapper* BarVerts)
        {
            return ShapeFinderImplOpenShapeOptionsDialog(*(MivaTec.ShapeFinderWrapperImpl**)t, BarMark, ShpNameKey, LegNames, LegLgths, BarDiam, PinSz, LgthStd, ShpTypeID, StartHook, EndHook, BarVerts);
        }

        /// <summary>
        /// Copies jobId, reaches the header through wrapper, Impl block and GCHandle in one
        /// expression, and assigns JobID. Holding the string in an object and casting it back
        /// leaves the value unchanged.
        /// </summary>
        internal unsafe static void BarListHeaderSetJobID(MivaTec.BarListHeaderWrapper* t, char* jobId)
        {
            object o = new string(jobId);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).JobID = ((string)(o));
        }

        /// <summary>
        /// Because new string copies the text, the caller may free jobName as soon as this returns.
        /// </summary>
        internal unsafe static void BarListHeaderSetJobName(MivaTec.BarListHeaderWrapper* t, char* jobName)
        {
            object o = new string(jobName);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).JobName = ((string)(o));
        }

        /// <summary>
        /// The handle Target is cast to BarListHeader; a handle holding any other type throws
        /// InvalidCastException before SOID is assigned.
        /// </summary>
        internal unsafe static void BarListHeaderSetSOID(MivaTec.BarListHeaderWrapper* t, char* sOID)
        {
            object o = new string(sOID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).SOID = ((string)(o));
        }

        /// <summary>
        /// A null custName pointer assigns an empty string to CustName rather than null.
        /// </summary>
        internal unsafe static void BarListHeaderSetCustName(MivaTec.BarListHeaderWrapper* t, char* custName)
        {
            object o = new string(custName);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).CustName = ((string)(o));
        }

        /// <summary>
        /// Each header setter does its own full unwrap, so setting several fields in a row resolves
        /// the GCHandle once per call.
        /// </summary>
        internal unsafe static void BarListHeaderSetDwgDesc(MivaTec.BarListHeaderWrapper* t, char* dwgDesc)
        {
            object o = new string(dwgDesc);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).DwgDesc = ((string)(o));
        }

        /// <summary>
        /// DwgID receives the copied text; nothing is trimmed or checked on this side.
        /// </summary>
        internal unsafe static void BarListHeaderSetDwgID(MivaTec.BarListHeaderWrapper* t, char* dwgId)
        {
            object o = new string(dwgId);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).DwgID = ((string)(o));
        }

        /// <summary>
        /// DetlrID is assigned from a managed copy of detlrID by the same steps as the other header
        /// setters.
        /// </summary>
        internal unsafe static void BarListHeaderSetDetlrID(MivaTec.BarListHeaderWrapper* t, char* detlrID)
        {
            object o = new string(detlrID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).DetlrID = ((string)(o));
        }

        /// <summary>
        /// SzStd is set from the copy; the wrapper must have been constructed with a non-null Impl
        /// block first.
        /// </summary>
        internal unsafe static void BarListHeaderSetSzStd(MivaTec.BarListHeaderWrapper* t, char* szStd)
        {
            object o = new string(szStd);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).SzStd = ((string)(o));
        }

        /// <summary>
        /// BldgCodeID and BldgCodeVerID below are set by separate calls; neither setter touches the
        /// other field.
        /// </summary>
        internal unsafe static void BarListHeaderSetBldgCodeID(MivaTec.BarListHeaderWrapper* t, char* bldgCodeID)
        {
            object o = new string(bldgCodeID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).BldgCodeID = ((string)(o));
        }

        /// <summary>
        /// Assigns BldgCodeVerID from a copy of bldgCodeVerID.
        /// </summary>
        internal unsafe static void BarListHeaderSetBldgCodeVerID(MivaTec.BarListHeaderWrapper* t, char* bldgCodeVerID)
        {
            object o = new string(bldgCodeVerID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).BldgCodeVerID = ((string)(o));
        }

        /// <summary>
        /// BarMarkMacro gets the full copied text, whatever its length.
        /// </summary>
        internal unsafe static void BarListHeaderSetBarMarkMacro(MivaTec.BarListHeaderWrapper* t, char* barMarkMacro)
        {
            object o = new string(barMarkMacro);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).BarMarkMacro = ((string)(o));
        }

        /// <summary>
        /// AlphaChar is assigned as a string, so the caller passes a zero-terminated buffer even
        /// for a single character.
        /// </summary>
        internal unsafe static void BarListHeaderSetAlphaChar(MivaTec.BarListHeaderWrapper* t, char* alphaChar)
        {
            object o = new string(alphaChar);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarListHeaderWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarListHeader)(h.Target)).AlphaChar = ((string)(o));
        }

        /// <summary>
        /// Builds a header wrapper through hn in the shared pattern; every BarListHeader setter
        /// above needs this to have stored a non-null Impl block.
        /// </summary>
        internal unsafe static BarListHeaderWrapper* ConstructBarListHeaderWrapper(BarListHeaderWrapper* t)
        {
            MivaTec.BarListHeaderWrapperImpl* q = ((MivaTec.BarListHeaderWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BarListHeaderWrapperImpl* q_retval;
            try
            {
                // A null block from @new leaves hn uncalled and null in the wrapper, so a header
                // setter on that wrapper then dereferences null.
                q_retval = (q != null) ? hn(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BarListHeaderWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the header's handle and block; call it only after the last header setter for this
        /// wrapper.
        /// </summary>
        internal unsafe static void DestroyBarListHeaderWrapper(BarListHeaderWrapper* t)
        {
            MivaTec.BarListHeaderWrapperImpl* q = *(MivaTec.BarListHeaderWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Same copy, resolve and assign steps as the header setters, but the copy stays typed as
        /// string with no pass through object.
        /// </summary>
        internal unsafe static void BarTkfSetMatTypeID(BarTkfWrapper* t, char* MatTypeID)
        {
            string MatTypeIDStr = new string(MatTypeID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).MatTypeID = MatTypeIDStr;
        }

        /// <summary>
        /// BarMark on the BarTkf is set from a managed copy, so the native buffer can be reused
        /// right away.
        /// </summary>
        internal unsafe static void BarTkfSetBarMark(BarTkfWrapper* t, char* BarMark)
        {
            string BarMarkStr = new string(BarMark);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).BarMark = BarMarkStr;
        }

        /// <summary>
        /// Assigns BarSzID; a cast failure on the handle Target throws before the property changes.
        /// </summary>
        internal unsafe static void BarTkfSetBarSzID(BarTkfWrapper* t, char* BarSzID)
        {
            string BarSzIDStr = new string(BarSzID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).BarSzID = BarSzIDStr;
        }

        /// <summary>
        /// Assigns GrdID from a copy of GrdID.
        /// </summary>
        internal unsafe static void BarTkfSetGrdID(BarTkfWrapper* t, char* GrdID)
        {
            string GrdIDStr = new string(GrdID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).GrdID = GrdIDStr;
        }

        /// <summary>
        /// Assigns CtgID from a copy of CtgID.
        /// </summary>
        internal unsafe static void BarTkfSetCtgID(BarTkfWrapper* t, char* CtgID)
        {
            string CtgIDStr = new string(CtgID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).CtgID = CtgIDStr;
        }

        /// <summary>
        /// LeftEPID and RightEPID below are separate properties, each set by its own call.
        /// </summary>
        internal unsafe static void BarTkfSetLeftEPID(BarTkfWrapper* t, char* LeftEPID)
        {
            string LeftEPIDStr = new string(LeftEPID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).LeftEPID = LeftEPIDStr;
        }

        /// <summary>
        /// Assigns RightEPID from a copy of RightEPID.
        /// </summary>
        internal unsafe static void BarTkfSetRightEPID(BarTkfWrapper* t, char* RightEPID)
        {
            string RightEPIDStr = new string(RightEPID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).RightEPID = RightEPIDStr;
        }

        /// <summary>
        /// LeftEPCode is set independently of LeftEPID; setting one does not touch the other here.
        /// </summary>
        internal unsafe static void BarTkfSetLeftEPCode(BarTkfWrapper* t, char* LeftEPCode)
        {
            string LeftEPCodeStr = new string(LeftEPCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).LeftEPCode = LeftEPCodeStr;
        }

        /// <summary>
        /// Assigns RightEPCode from a copy of RightEPCode.
        /// </summary>
        internal unsafe static void BarTkfSetRightEPCode(BarTkfWrapper* t, char* RightEPCode)
        {
            string RightEPCodeStr = new string(RightEPCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).RightEPCode = RightEPCodeStr;
        }

        /// <summary>
        /// Notes is set from a copy; a null pointer gives an empty string.
        /// </summary>
        internal unsafe static void BarTkfSetNotes(BarTkfWrapper* t, char* Notes)
        {
            string NotesStr = new string(Notes);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarTkf)(h.Target)).Notes = NotesStr;
        }

        /// <summary>
        /// Builds a BarTkf wrapper through ii; if ii throws, the block is deleted and the exception
        /// leaves the method before the wrapper is written.
        /// </summary>
        internal unsafe static BarTkfWrapper* ConstructBarTkfWrapper(BarTkfWrapper* t)
        {
            MivaTec.BarTkfWrapperImpl* q = ((MivaTec.BarTkfWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BarTkfWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? ii(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BarTkfWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the BarTkf handle, zeroes its slot and deletes the block; the BarTkf setters must
        /// not be called afterwards.
        /// </summary>
        internal unsafe static void DestroyBarTkfWrapper(BarTkfWrapper* t)
        {
            MivaTec.BarTkfWrapperImpl* q = *(MivaTec.BarTkfWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// ItemID is assigned from a typed string copy, while the other MiscItemTkf setters below
        /// hold their copy in an object first; the assigned value is the same either way.
        /// </summary>
        internal unsafe static void MiscItemTkfSetItemID(MiscItemTkfWrapper* t, char* ItemID)
        {
            string ItemIDStr = new string(ItemID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).ItemID = ItemIDStr;
        }

        /// <summary>
        /// Assigns ItemCode after the object round trip, which does not alter the text.
        /// </summary>
        internal unsafe static void MiscItemTkfSetItemCode(MiscItemTkfWrapper* t, char* itemCode)
        {
            object o = new string(itemCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).ItemCode = ((string)(o));
        }

        /// <summary>
        /// QtyUM is set from a copy of qtyUM.
        /// </summary>
        internal unsafe static void MiscItemTkfSetQtyUM(MiscItemTkfWrapper* t, char* qtyUM)
        {
            object o = new string(qtyUM);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).QtyUM = ((string)(o));
        }

        /// <summary>
        /// Mult1 is taken as text, not as a number; any parsing happens on the MiscItemTkf side,
        /// not here.
        /// </summary>
        internal unsafe static void MiscItemTkfSetMult1(MiscItemTkfWrapper* t, char* mult1)
        {
            object o = new string(mult1);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).Mult1 = ((string)(o));
        }

        /// <summary>
        /// Mult2 follows the same text-only path as Mult1.
        /// </summary>
        internal unsafe static void MiscItemTkfSetMult2(MiscItemTkfWrapper* t, char* mult2)
        {
            object o = new string(mult2);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).Mult2 = ((string)(o));
        }

        /// <summary>
        /// Assigns Notes on the MiscItemTkf held by the handle.
        /// </summary>
        internal unsafe static void MiscItemTkfSetNotes(MiscItemTkfWrapper* t, char* notes)
        {
            object o = new string(notes);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).Notes = ((string)(o));
        }

        /// <summary>
        /// The copy of placingNotes is assigned to the PlacingNote property.
        /// </summary>
        internal unsafe static void MiscItemTkfSetPlacingNote(MiscItemTkfWrapper* t, char* placingNotes)
        {
            object o = new string(placingNotes);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).PlacingNote = ((string)(o));
        }

        /// <summary>
        /// Sect is set from a copy of sect.
        /// </summary>
        internal unsafe static void MiscItemTkfSetSect(MiscItemTkfWrapper* t, char* sect)
        {
            object o = new string(sect);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).Sect = ((string)(o));
        }

        /// <summary>
        /// ShopMsg is set from a copy of shopMsg.
        /// </summary>
        internal unsafe static void MiscItemTkfSetShopMsg(MiscItemTkfWrapper* t, char* shopMsg)
        {
            object o = new string(shopMsg);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).ShopMsg = ((string)(o));
        }

        /// <summary>
        /// FieldMsg is set from a copy of fieldMsg.
        /// </summary>
        internal unsafe static void MiscItemTkfSetFieldMsg(MiscItemTkfWrapper* t, char* fieldMsg)
        {
            object o = new string(fieldMsg);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.MiscItemTkfWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.MiscItemTkf)(h.Target)).FieldMsg = ((string)(o));
        }

        /// <summary>
        /// Builds a MiscItemTkf wrapper through jc; the MiscItemTkf setters above need this to have
        /// stored a non-null block.
        /// </summary>
        internal unsafe static MiscItemTkfWrapper* ConstructMiscItemTkfWrapper(MiscItemTkfWrapper* t)
        {
            MivaTec.MiscItemTkfWrapperImpl* q = ((MivaTec.MiscItemTkfWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.MiscItemTkfWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? jc(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.MiscItemTkfWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the MiscItemTkf handle and block; a null Impl pointer is skipped.
        /// </summary>
        internal unsafe static void DestroyMiscItemTkfWrapper(MiscItemTkfWrapper* t)
        {
            MivaTec.MiscItemTkfWrapperImpl* q = *(MivaTec.MiscItemTkfWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Builds a BarTkfDtls wrapper through jt with the same failure rule: jt throwing deletes
        /// the block and leaves the wrapper untouched.
        /// </summary>
        internal unsafe static BarTkfDtlsWrapper* ConstructBarTkfDtlsWrapper(BarTkfDtlsWrapper* t)
        {
            MivaTec.BarTkfDtlsWrapperImpl* q = ((MivaTec.BarTkfDtlsWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BarTkfDtlsWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? jt(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BarTkfDtlsWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Releases the BarTkfDtls handle and block, in the same order as every other Destroy
        /// method.
        /// </summary>
        internal unsafe static void DestroyBarTkfDtlsWrapper(BarTkfDtlsWrapper* t)
        {
            MivaTec.BarTkfDtlsWrapperImpl* q = *(MivaTec.BarTkfDtlsWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Sets DimName on the BendDim held by the handle; a null DimName pointer becomes an empty
        /// string.
        /// </summary>
        internal unsafe static void BendDimSetDimName(BendDimWrapper* t, char* DimName)
        {
            string DimNameStr = new string(DimName);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BendDimWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BendDim)(h.Target)).DimName = DimNameStr;
        }

        internal unsafe static BendDimWrapper* ConstructBendDimWrapper(BendDimWrapper* t)
        {
            MivaTec.BendDimWrapperImpl* q = ((MivaTec.BendDimWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BendDimWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? jy(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BendDimWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the BendDim handle before deleting the block, so the managed object is no longer
        /// held by this handle.
        /// </summary>
        internal unsafe static void DestroyBendDimWrapper(BendDimWrapper* t)
        {
            MivaTec.BendDimWrapperImpl* q = *(MivaTec.BendDimWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Assigns MatTypeID on the BarMark held by the handle.
        /// </summary>
        internal unsafe static void BarMarkSetMatTypeID(BarMarkWrapper* t, char* matTypeID)
        {
            string matTypeIDStr = new string(matTypeID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).MatTypeID = matTypeIDStr;
        }

        /// <summary>
        /// The copy goes to the property named BarMarkStr on BarMark.
        /// </summary>
        internal unsafe static void BarMarkSetBarMarkStr(BarMarkWrapper* t, char* barMark)
        {
            string barMarkStr = new string(barMark);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).BarMarkStr = barMarkStr;
        }

        /// <summary>
        /// ShpNameID is set from a copy of shpNameID.
        /// </summary>
        internal unsafe static void BarMarkSetShpNameID(BarMarkWrapper* t, char* shpNameID)
        {
            string shpNameIDStr = new string(shpNameID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).ShpNameID = shpNameIDStr;
        }

        /// <summary>
        /// ShpTypeID is set from a copy of shpTypeID.
        /// </summary>
        internal unsafe static void BarMarkSetShpTypeID(BarMarkWrapper* t, char* shpTypeID)
        {
            string shpTypeIDStr = new string(shpTypeID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).ShpTypeID = shpTypeIDStr;
        }

        /// <summary>
        /// Assigns BarSzID on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetBarSzID(BarMarkWrapper* t, char* barSzID)
        {
            string barSzIDStr = new string(barSzID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).BarSzID = barSzIDStr;
        }

        /// <summary>
        /// Assigns GrdID on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetGrdID(BarMarkWrapper* t, char* grdID)
        {
            string grdIDStr = new string(grdID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).GrdID = grdIDStr;
        }

        /// <summary>
        /// Assigns CtgID on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetCtgID(BarMarkWrapper* t, char* ctgID)
        {
            string ctgIDStr = new string(ctgID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).CtgID = ctgIDStr;
        }

        /// <summary>
        /// LeftEPID here is the BarMark property, separate from the BarTkf property of the same
        /// name.
        /// </summary>
        internal unsafe static void BarMarkSetLeftEPID(BarMarkWrapper* t, char* leftEPID)
        {
            string leftEPIDStr = new string(leftEPID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).LeftEPID = leftEPIDStr;
        }

        /// <summary>
        /// Assigns RightEPID on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetRightEPID(BarMarkWrapper* t, char* rightEPID)
        {
            string rightEPIDStr = new string(rightEPID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).RightEPID = rightEPIDStr;
        }

        /// <summary>
        /// Assigns LeftEPCode on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetLeftEPCode(BarMarkWrapper* t, char* leftEPCode)
        {
            string leftEPCodeStr = new string(leftEPCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).LeftEPCode = leftEPCodeStr;
        }

        /// <summary>
        /// Assigns RightEPCode on the BarMark from a copy.
        /// </summary>
        internal unsafe static void BarMarkSetRightEPCode(BarMarkWrapper* t, char* rightEPCode)
        {
            string rightEPCodeStr = new string(rightEPCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.BarMarkWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.BarMark)(h.Target)).RightEPCode = rightEPCodeStr;
        }

        /// <summary>
        /// Builds a BarMark wrapper through kd; the BarMark setters above resolve the handle inside
        /// the block stored here.
        /// </summary>
        internal unsafe static BarMarkWrapper* ConstructBarMarkWrapper(BarMarkWrapper* t)
        {
            MivaTec.BarMarkWrapperImpl* q = ((MivaTec.BarMarkWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BarMarkWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? kd(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BarMarkWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the BarMark handle and block; the wrapper's pointer to the deleted block stays in
        /// place.
        /// </summary>
        internal unsafe static void DestroyBarMarkWrapper(BarMarkWrapper* t)
        {
            MivaTec.BarMarkWrapperImpl* q = *(MivaTec.BarMarkWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Builds a BarList wrapper through kx; if kx throws, the block goes back to delete.
        /// </summary>
        internal unsafe static BarListWrapper* ConstructBarListWrapper(BarListWrapper* t)
        {
            MivaTec.BarListWrapperImpl* q = ((MivaTec.BarListWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.BarListWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? kx(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.BarListWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Releases the BarList handle and block; null means nothing was allocated.
        /// </summary>
        internal unsafe static void DestroyBarListWrapper(BarListWrapper* t)
        {
            MivaTec.BarListWrapperImpl* q = *(MivaTec.BarListWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Sets EPID on the EndPrep held by the handle.
        /// </summary>
        internal unsafe static void EndPrepSetEPID(EndPrepWrapper* t, char* EPID)
        {
            string EPIDStr = new string(EPID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.EndPrepWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.EndPrep)(h.Target)).EPID = EPIDStr;
        }

        /// <summary>
        /// EPCode is set by its own call, apart from EPID.
        /// </summary>
        internal unsafe static void EndPrepSetEPCode(EndPrepWrapper* t, char* EPCode)
        {
            string EPCodeStr = new string(EPCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.EndPrepWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.EndPrep)(h.Target)).EPCode = EPCodeStr;
        }

        /// <summary>
        /// EPDesc is set from a copy of EPDesc.
        /// </summary>
        internal unsafe static void EndPrepSetEPDesc(EndPrepWrapper* t, char* EPDesc)
        {
            string EPDescStr = new string(EPDesc);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.EndPrepWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.EndPrep)(h.Target)).EPDesc = EPDescStr;
        }

        /// <summary>
        /// Builds an EndPrep wrapper through ld in the shared pattern.
        /// </summary>
        internal unsafe static EndPrepWrapper* ConstructEndPrepWrapper(EndPrepWrapper* t)
        {
            MivaTec.EndPrepWrapperImpl* q = ((MivaTec.EndPrepWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.EndPrepWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? ld(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.EndPrepWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the EndPrep handle and block; the EndPrep setters must not run afterwards.
        /// </summary>
        internal unsafe static void DestroyEndPrepWrapper(EndPrepWrapper* t)
        {
            MivaTec.EndPrepWrapperImpl* q = *(MivaTec.EndPrepWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Assigns ItemID on the Item held by the handle.
        /// </summary>
        internal unsafe static void ItemSetItemID(ItemWrapper* t, char* ItemID)
        {
            string ItemIDStr = new string(ItemID);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.ItemWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.Item)(h.Target)).ItemID = ItemIDStr;
        }

        /// <summary>
        /// Assigns ItemCode on the Item from a copy.
        /// </summary>
        internal unsafe static void ItemSetItemCode(ItemWrapper* t, char* ItemCode)
        {
            string ItemCodeStr = new string(ItemCode);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.ItemWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.Item)(h.Target)).ItemCode = ItemCodeStr;
        }

        /// <summary>
        /// LongDesc is copied in full, with no length limit here.
        /// </summary>
        internal unsafe static void ItemSetLongDesc(ItemWrapper* t, char* LongDesc)
        {
            string LongDescStr = new string(LongDesc);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.ItemWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.Item)(h.Target)).LongDesc = LongDescStr;
        }

        /// <summary>
        /// Builds an Item wrapper through lj; the Item setters need its stored block to be
        /// non-null.
        /// </summary>
        internal unsafe static ItemWrapper* ConstructItemWrapper(ItemWrapper* t)
        {
            MivaTec.ItemWrapperImpl* q = ((MivaTec.ItemWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.ItemWrapperImpl* q_retval;
            try
            {
                q_retval = (q != null) ? lj(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.ItemWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Frees the Item handle and block.
        /// </summary>
        internal unsafe static void DestroyItemWrapper(ItemWrapper* t)
        {
            MivaTec.ItemWrapperImpl* q = *(MivaTec.ItemWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }

        /// <summary>
        /// Copies six strings in parameter order and passes them to AddHeaderData in that same
        /// order; since every argument is a char*, swapping two at a call site compiles and
        /// silently swaps the fields.
        /// </summary>
        internal unsafe static void RDXFileImplAddHeaderData(RDXFileWrapperImpl* t, char* Title, char* Version, char* CustomerName, char* Customer, char* lengthStdUnits, char* weightStdUnits)
        {
            object o = new string(Title);
            object o_1 = new string(Version);
            object o_2 = new string(CustomerName);
            object o_3 = new string(Customer);
            object o_4 = new string(lengthStdUnits);
            object o_5 = new string(weightStdUnits);
            IntPtr nativeHandle = *(IntPtr*)t;
            GCHandle h = ((GCHandle)(nativeHandle));
            ((welvaLix.Common.RDX.RDXFile)(h.Target)).AddHeaderData(((string)(o)), ((string)(o_1)), ((string)(o_2)), ((string)(o_3)), ((string)(o_4)), ((string)(o_5)));
        }

        /// <summary>
        /// Unwraps once and delegates to RDXFileImplAddHeaderData.
        /// </summary>
        internal unsafe static void RDXFileWrapperAddHeaderData(RDXFileWrapper* t, char* Title, char* Version, char* CustomerName, char* Customer, char* lengthStdUnits, char* weightStdUnits)
        {
            RDXFileImplAddHeaderData(*(MivaTec.RDXFileWrapperImpl**)t, Title, Version, CustomerName, Customer, lengthStdUnits, weightStdUnits);
        }

        /// <summary>
        /// Copies the file name, resolves the RDXFile through wrapper, Impl block and handle, and
        /// calls ExportRDX with its second argument fixed to true, so native callers cannot choose
        /// it; the ExportErrorCodes result is returned unchanged.
        /// </summary>
        internal unsafe static welvaLix.Common.RDX.ExportErrorCodes RDXFileWrapperExportRDX(MivaTec.RDXFileWrapper* t, char* FileName)
        {
            string FileNameStr = new string(FileName);
            IntPtr nativeHandle = *(IntPtr*)(*(MivaTec.RDXFileWrapperImpl**)t);
            GCHandle h = ((GCHandle)(nativeHandle));
            return ((welvaLix.Common.RDX.RDXFile)(h.Target)).ExportRDX(FileNameStr, true);
        }

        /// <summary>
        /// Builds an RDXFile wrapper through lp; AddHeaderData and ExportRDX both need the block it
        /// stores.
        /// </summary>
        internal unsafe static MivaTec.RDXFileWrapper* ConstructRDXFileWrapper(MivaTec.RDXFileWrapper* t)
        {
            MivaTec.RDXFileWrapperImpl* q = ((MivaTec.RDXFileWrapperImpl*)(@new(4)));
            bool interopExceptionOccurred = false;
            MivaTec.RDXFileWrapperImpl* q_retval;
            try
            {
                // When @new returns null, lp is skipped and null goes into the wrapper.
                q_retval = (q != null) ? lp(q) : null;
                interopExceptionOccurred = true;
            }
            finally
            {
                if ((interopExceptionOccurred != true))
                {
                    delete(q);
                }
            }
            *(MivaTec.RDXFileWrapperImpl**)t = q_retval;
            return t;
        }

        /// <summary>
        /// Releases the RDXFile handle and block, so AddHeaderData and ExportRDX calls on this
        /// wrapper must come before it.
        /// </summary>
        internal unsafe static void DestroyRDXFileWrapper(MivaTec.RDXFileWrapper* t)
        {
            MivaTec.RDXFileWrapperImpl* q = *(MivaTec.RDXFileWrapperImpl**)t;
            if ((q != null))
            {
                IntPtr nativeHandle = *(IntPtr*)q;
                GCHandle h = ((GCHandle)(nativeHandle));
                h.Free();
                *(IntPtr*)q = IntPtr.Zero;
                delete(q);
            }
        }
    }
}
