/*
 * Managed wrappers over native text-style objects. DgnTextStyle holds a pointer to a native style
 * and forwards name and id reads, typed property setters and file operations to it.
 * TextStylePropertyMask wraps a native mask of per-property flags, and TextStyleCollection creates
 * a new TextStyleEnumerator over a DgnFile on each enumeration. Each call converts managed
 * arguments into native enums or pointers, calls the native method and casts the result back. A
 * DgnTextStyle can also be turned into an IntPtr and wrapped again from one, and Dispose(true)
 * runs OnDispose before suppressing finalization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    //=======================================================================================
    //@bsiclass                                                  
    //=======================================================================================
    public partial class TextStylePropertyMask : IDisposable
        {
        /// <summary>
        /// Native flag mask that all members of this class read or modify in place.
        /// </summary>
        private unsafe Bentley.DgnPlatform.TextStylePropertyMask* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe Bentley.DgnPlatform.TextStylePropertyMask* GetNativeP ()
            { 
            return m_native; 
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetPropertyFlag(TextStyleProperty flag)
            {
            // The managed TextStyleProperty is cast to the native enum by numeric value, so both
            // enums must share numbering.
            return this.m_native->GetPropertyFlag ((Bentley.DgnPlatform.TextStyleProperty)flag);
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetPropertyFlag(TextStyleProperty flag, [MarshalAs (UnmanagedType.U1)] bool value)
            {
             // The native bool result is returned directly rather than wrapped in a status type.
             return this.m_native->SetPropertyFlag ((Bentley.DgnPlatform.TextStyleProperty)flag, value);
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AnyBitSet()
            {
            return this.m_native->AnyBitSet ();
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe void ResetFlags()
            {
            this.m_native->ResetFlags ();
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // The public Dispose() passes true, which selects OnDispose; a false argument selects
            // OnFinalize.
            if (disposing)
                {
                OnDispose ();
                }
            else
                {
                OnFinalize ();
                }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class DgnTextStyle : IDisposable
        {
        /// <summary>
        /// Native style that every member dereferences without a null check.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DgnTextStyle* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe Bentley.DgnPlatform.DgnTextStyle* GetNativeP ()
            {
            // Holding only this pointer does not keep the wrapper reachable, so callers should
            // keep the wrapper alive while using it.
            return m_native;
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal static unsafe Bentley.DgnPlatform.DgnTextStyle* GetNativeDgnTextStyleP (DgnTextStyle managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // With allowNull true, a null wrapper becomes a null native pointer; with false, it
            // throws NullReferenceException before any native call.
            if ((null == managed) && allowNull)
                return (Bentley.DgnPlatform.DgnTextStyle*) 0;
            if (null == managed)
                throw new System.NullReferenceException ();
            else
                return (Bentley.DgnPlatform.DgnTextStyle*)managed.m_native;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe string Name //!< Name of the style.
            {
            // The name is converted from the native wide string on every read; nothing is cached.
            get { return Convert.WStringToManaged (this.m_native->GetName ());}
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe ElementId Id
            { 
            get { ElementId ret; ret.m_elementId = this.m_native->GetElementId (); return ret;}
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe DgnFile GetFile()
            {
            // Convert.DgnFileToManaged builds the managed file from the native pointer on each
            // call.
            return Convert.DgnFileToManaged (this.m_native->GetFile ());
            }

        // Methods for setting the Textstyle properties individually.

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus SetProperty (TextStyleProperty type, double value)
            {
            // C# overload resolution on the value's static type picks the native overload.
            // SetProperty(p, 2.5) reaches the double setter, SetProperty(p, 3) the int one,
            // SetProperty(p, 3u) the uint one and SetProperty(p, true) the bool one. A literal 3
            // therefore never reaches the double overload, so a caller meaning a double writes
            // 3.0.
            return (BentleyStatus)this.m_native->SetProperty ((Bentley.DgnPlatform.TextStyleProperty)type, value);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus SetProperty (TextStyleProperty type, int value)
            {
            return (BentleyStatus) this.m_native->SetProperty ((Bentley.DgnPlatform.TextStyleProperty)type, value);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus SetProperty(TextStyleProperty type, uint value)
            {
            // A uint argument, such as 3u, selects this overload over the int one.
            return (BentleyStatus)this.m_native->SetProperty ((Bentley.DgnPlatform.TextStyleProperty)type, value);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus SetProperty(TextStyleProperty type, [MarshalAs(UnmanagedType.U1)] bool value)
            {
            return (BentleyStatus)this.m_native->SetProperty ((Bentley.DgnPlatform.TextStyleProperty)type, value);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus SetFontProperty (TextStyleProperty type, DgnFont value)
            {
            // allowNull is true, so a null font is forwarded to the native SetProperty as a null
            // pointer rather than rejected here.
            Bentley.DgnPlatform.DgnFont* pArg0 = DgnFont.GetNativeDgnFontP (value, true);
            var _ret = this.m_native->SetProperty ((Bentley.DgnPlatform.TextStyleProperty)type, pArg0);;
            System.GC.KeepAlive (value);
            return (BentleyStatus) _ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus Add (DgnFile file)
            {
            // A null file is not rejected here; it reaches native Add as a null pointer because
            // allowNull is true.
            Bentley.DgnPlatform.DgnFile* pArg0 = DgnFile.GetNativeDgnFileP (file, true);
            var _ret = this.m_native->Add (pArg0);;
            System.GC.KeepAlive (file);
            return (BentleyStatus)_ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe void CopyValues (DgnTextStyle style)
            {
            // A null style throws NullReferenceException on this read. Values flow from style into
            // this one, because the native call is made on this style's pointer.
            Bentley.DgnPlatform.DgnTextStyle* pArg0 = style.m_native;;
            this.m_native->CopyValues (pArg0);
            System.GC.KeepAlive (style);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public static unsafe BentleyStatus ReplaceSettings (DgnTextStyle style, DgnFile file)
            {
            Bentley.DgnPlatform.DgnTextStyle* pArg0;
            // A null style throws when its m_native field is read, before the file is checked.
            Bentley.DgnPlatform.DgnTextStyle* varDgnTextStyle_style = style.m_native;;
            pArg0 = (Bentley.DgnPlatform.DgnTextStyle*)varDgnTextStyle_style;;
            // allowNull is false, so a null file throws NullReferenceException instead of reaching
            // the native call.
            Bentley.DgnPlatform.DgnFile* pArg1 = DgnFile.GetNativeDgnFileP (file, false);
            var _ret = Bentley.DgnPlatform.DgnTextStyle.ReplaceSettings (pArg0, pArg1);;
            // Both wrappers stay reachable until the native ReplaceSettings returns, so no cleanup
            // tied to them can run while their pointers are in use.
            System.GC.KeepAlive (style);
            System.GC.KeepAlive (file);
            return (BentleyStatus)_ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public static unsafe DgnTextStyle GetFromNativeDgnTextStyle (System.IntPtr native)
            {
            Bentley.DgnPlatform.DgnTextStyle* pArg0;
            // ToPointer reinterprets the IntPtr with no check, so native must address a native
            // DgnTextStyle; nothing here rejects IntPtr.Zero.
            pArg0 = (Bentley.DgnPlatform.DgnTextStyle*)native.ToPointer ();
            // Each call builds a new wrapper, so two calls with the same IntPtr give two distinct
            // DgnTextStyle objects.
            return new DgnTextStyle (pArg0);
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe System.IntPtr GetNativeDgnTextStyle ()
            {
            var _ret = this.m_native;;
            // The returned IntPtr is a plain value that does not keep this wrapper reachable, so
            // the caller keeps the DgnTextStyle alive while using it.
            return new System.IntPtr (_ret);
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // The public Dispose() passes true, which selects OnDispose; a false argument selects
            // OnFinalize.
            if (disposing)
                {
                OnDispose ();
                }
            else
                {
                OnFinalize ();
                }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class TextStyleEnumerator : IEnumerator<DgnTextStyle>
        {
        private DgnFile m_designFile;                                  //!< The file we are iterating over
        private unsafe TextStyleEnumeratorImpl* m_native;
        /// <summary>
        /// Current returns this cached field, so reading Current twice between moves gives the same
        /// object.
        /// </summary>
        private DgnTextStyle m_currentMember; // remembers the current member, which is needed since Microsoft separated the init/movenext/currentMember functions.
        private void SetCurrentMember ()
            {
            this.m_currentMember = GetMember ();
            }
        internal TextStyleEnumerator (DgnFile designFile)
            {
            // Only stores the file; m_native keeps its default null, so no native iteration state
            // exists yet.
            m_designFile = designFile;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool MoveNext ()
            {
            var _ret = this.MoveNextInternal ();;
            // SetCurrentMember runs even when MoveNextInternal returns false, so Current is
            // refreshed after the last step rather than keeping the previous style.
            this.SetCurrentMember ();
            return _ret;
            }
        public virtual void Reset ()
            {
            // Clearing the cache first means Current returns null right after Reset, until the
            // next MoveNext.
            this.m_currentMember = null;
            this.FreeUnmanaged ();
            }
        object System.Collections.IEnumerator.Current
            {
            get { return m_currentMember; }
            }
        public virtual DgnTextStyle Current
            {
            get { return m_currentMember; }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // FreeUnmanaged runs whatever disposing is, so explicit disposal and any finalization
            // path free the same native state.
            this.FreeUnmanaged ();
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
    public class TextStyleCollection : IEnumerable<DgnTextStyle>
        {
        private DgnFile m_designFile;
        internal TextStyleCollection (DgnFile designFile)
            {
            m_designFile = designFile;
            }
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            { 
            // The non-generic interface method forwards here, and this forwards to the generic
            // GetEnumerator, so every route produces a new TextStyleEnumerator.
            return this.GetEnumerator();
            }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return this.RawGetEnumerator ();
            }
        public virtual System.Collections.Generic.IEnumerator<DgnTextStyle> GetEnumerator ()
            {
            // A new enumerator per call gives each foreach its own position over the same file,
            // and each enumerator is disposed separately.
            return new TextStyleEnumerator(m_designFile);
            }
        }
    }
