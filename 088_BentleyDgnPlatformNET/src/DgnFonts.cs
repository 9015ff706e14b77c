/*
 * Exposes a native font list and its fonts to managed code through thin wrappers that hold raw
 * native pointers. DgnFontCollection gives its list pointer and owner object to each new
 * DgnFontEnumerator. The enumerator walks indices from zero up to the count that Module1.dip
 * reports and turns each native entry into a DgnFont through Convert.pzg. DgnFont and
 * DgnFontNumberMap forward their queries to Module1 calls on their native pointer. They return the
 * results unchanged, cast to an enum, or passed through a Convert method.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;

    /// <summary>
    /// Managed enumerator that wraps the native Bentley::DgnPlatform::DgnFontListEnumerator class..
    /// </summary>
    public partial class DgnFontEnumerator : System.Collections.Generic.IEnumerator<DgnFont>
        {
        /// <summary>
        /// Owner object passed to every DgnFont built from the list; holding it here keeps that
        /// owner reachable for as long as the enumerator lives.
        /// </summary>
        object m_container;
        unsafe Bentley.DgnPlatform.DgnFontList* m_fontList;
        /// <summary>
        /// False before the first MoveNext and after Reset; while it is false, Current yields null
        /// whatever m_index holds.
        /// </summary>
        bool m_haveIndex;
        ulong m_index;

        /// <summary>
        /// Maps the cursor to a managed font, or to null when no MoveNext has run yet or the cursor
        /// is at or past the end; the wrapper comes from Convert.pzg on each read of Current.
        /// </summary>
        unsafe DgnFont GetMember()
            {
            if (!m_haveIndex)
                return null;

            ulong index = m_index;

            // The bound is read again on every access, so once MoveNext has returned false (index
            // equal to the count), Current gives null instead of passing an out-of-range index to
            // Module1.gjd.
            if (index >= Module1.dip (m_fontList))
                return null;
            return Convert.pzg (Module1.gjd (m_fontList, index), m_container);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
            {
            // The first call lands on index 0 instead of incrementing, so a list of 2 gives true
            // (0), true (1), then false (2), and an empty list gives false at once.
            if (!m_haveIndex)
                {
                m_haveIndex = true;
                m_index = 0;
                }
            else
                {
                // Calls made after the end keep incrementing, so MoveNext stays false until Reset.
                ++m_index;
                }

            return m_index < Module1.dip (m_fontList);
            }

        /// <summary>
        /// Returns to the before-first state; the next MoveNext starts again at index 0.
        /// </summary>
        public virtual void Reset()
            {
            m_haveIndex = false;
            m_index = 0;
            }

        object System.Collections.IEnumerator.Current
            {
            get { return this.GetMember(); }
            }

        public virtual DgnFont Current
            {
            get { return this.GetMember(); }
            }

        /// <summary>
        /// disposing is true only when called from the public Dispose; the false branch serves a
        /// finalizer-driven call and runs ReleaseOnFinalize instead of ReleaseOnDispose.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                ReleaseOnDispose();
                }
            else
                {
                ReleaseOnFinalize();
                }
            }

        public void Dispose()
            {
            this.Dispose (true);
            // Suppressing finalization after the explicit release keeps a later finalizer pass
            // from releasing a second time.
            System.GC.SuppressFinalize (this);
            }
        }

    public partial class DgnFontCollection : System.Collections.Generic.IEnumerable<DgnFont>, IDisposable
        {
        object m_container;
        unsafe Bentley.DgnPlatform.DgnFontList* m_fontList;

        public unsafe int Count
            {
            // The native count is narrowed from an unsigned 64-bit value to int; the enumerator
            // uses the same native value as its end bound.
            get { return (int) Module1.dip (this.m_fontList); }
            }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return (System.Collections.IEnumerator) this.GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        public virtual unsafe System.Collections.Generic.IEnumerator<DgnFont> GetEnumerator()
            {
            // Each call builds a fresh enumerator that shares the native list and owner; the
            // collection keeps no cursor of its own.
            return new DgnFontEnumerator (m_fontList, m_container);
            }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                ReleaseOnDispose();
                }
            else
                {
                ReleaseOnFinalize();
                }
            }

        public void Dispose()
            {
            this.Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        }

    /// <summary>
    /// Does not free the native font: it has no Dispose or finalizer, and every member reads
    /// m_native directly.
    /// </summary>
    public class DgnFont
        {
        private unsafe Bentley.DgnPlatform.DgnFont* m_native;
        object m_container;

        public unsafe Bentley.DgnPlatform.DgnFont* GetNativeP()
            {
            return m_native;
            }

        internal static unsafe Bentley.DgnPlatform.DgnFont* GetNativeDgnFontP
            (
            DgnFont @managed,
            [MarshalAs (UnmanagedType.U1)] bool allowNull
            )
            {
            // With allowNull true, a null wrapper maps to a null pointer; with allowNull false, a
            // null wrapper makes the member access throw NullReferenceException.
            return ((null == @managed) && allowNull) ? null : @managed.m_native;
            }

        /// <summary>
        /// peer is stored without a null check, so a wrapper around a null pointer passes that null
        /// to every Module1 call.
        /// </summary>
        internal unsafe DgnFont (Bentley.DgnPlatform.DgnFont* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        public unsafe bool IsPresent
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gkx (m_native); }
            }

        public unsafe bool IsHidden
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gkw (m_native); }
            }

        public unsafe bool IsShxBigFont
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gkv (m_native); }
            }

        public unsafe bool IsSymbolFont
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gku (m_native); }
            }

        public unsafe bool IsUnicode
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gkt (m_native); }
            }

        public unsafe bool IsValid
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gks (m_native); }
            }

        public unsafe bool IsOutlineFont
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.gkr (m_native); }
            }

        public unsafe string Name
            {
            get { return Convert.WStringToManaged (Module1.gkh (m_native)); }
            }

        public unsafe DgnFontType FontType
            {
            // The native value is cast straight to DgnFontType with no range check, so an unknown
            // value yields an unnamed enum member; CodePage below works the same way with
            // LangCodePage.
            get { return (DgnFontType) Module1.gkq (m_native); }
            }

        public unsafe ushort DegreeCharCode
            {
            get { return Module1.gkp (m_native); }
            }

        public unsafe ushort DiameterCharCode
            {
            get { return Module1.gko (m_native); }
            }

        public unsafe ushort PlusMinusCharCode
            {
            get { return Module1.gkn (m_native); }
            }

        public unsafe uint MaxFractionDenominator
            {
            get { return Module1.gkm (m_native); }
            }

        public unsafe LangCodePage CodePage
            {
            get { return (LangCodePage) Module1.gkl (m_native); }
            }

        public unsafe ushort FirstCharCode
            {
            get { return Module1.gkk (m_native); }
            }

        public unsafe ushort LastCharCode
            {
            get { return Module1.gkj (m_native); }
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool IsCharacterPresent (ushort glyphCode)
            {
            return Module1.gki (m_native, glyphCode);
            }

        public unsafe ushort GetCharCodeFromFraction
            (
            uint numerator,
            uint denominator,
            [MarshalAs (UnmanagedType.U1)] bool reduce
            )
            {
            // numerator, denominator and reduce reach the native lookup unchanged; nothing on the
            // managed side checks them, not even for a zero denominator.
            return Module1.gkg (m_native, numerator, denominator, reduce);
            }

        public unsafe DgnGlyph GetGlyph (ushort codePoint)
            {
            return Convert.DgnGlyphToManaged (Module1.gke (m_native, codePoint));
            }
        }

    public class DgnFontNumberMap
        {
        private unsafe Bentley.DgnPlatform.DgnFontNumMap* m_native;
        private object m_container;

        public unsafe Bentley.DgnPlatform.DgnFontNumMap* GetNativeP()
            {
            return this.m_native;
            }

        internal unsafe DgnFontNumberMap (Bentley.DgnPlatform.DgnFontNumMap* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// GetFont converts through Convert.pzg and ResolveFont through Convert.DgnFontToManaged;
        /// both pass this map, not m_container, as the owner of the returned font.
        /// </summary>
        public unsafe DgnFont GetFont (uint fontNumber)
            {
            return Convert.pzg (Module1.gjz (m_native, fontNumber), this);
            }

        public unsafe DgnFont ResolveFont (uint fontNumber)
            {
            return Convert.DgnFontToManaged (Module1.gjy (m_native, fontNumber), this);
            }
        }
    }
