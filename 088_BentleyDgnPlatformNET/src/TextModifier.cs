using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Owns a native search options object allocated in the constructor, or wraps a peer passed in
    /// from C++.
    /// </summary>
    public class TextModifierOptions : IDisposable
    {
        unsafe Bentley.DgnPlatform.TextModifierOptions* m_native;

        #region Properties and public methods to export.

        //! Exposes the underlying C++ object.
        public unsafe Bentley.DgnPlatform.TextModifierOptions* GetNativeP() { return m_native; }
        internal static unsafe Bentley.DgnPlatform.TextModifierOptions* GetNativeTextModifierOptionsP(TextModifierOptions managed, [MarshalAs(UnmanagedType.U1)] bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

        internal unsafe TextModifierOptions(Bentley.DgnPlatform.TextModifierOptions* peer)
        {
            m_native = peer;
        }

        /// <summary>
        /// Creates and initializes options for a TextModifier. 
        /// </summary>
        /// <param name="searchLocation">Search Location flags.</param>
        /// <param name="searchOrphanCells">true if cells not attached to any model should be searched.</param>
        /// <param name="modelSections">In which model sections should be searched.</param>
        public unsafe TextModifierOptions(SearchLocation searchLocation, [MarshalAs(UnmanagedType.U1)] bool searchOrphanCells, DgnModelSections modelSections)
        {
            // The 12-byte allocation must match the size of the native options structure, because
            // the native constructor initializes it in place.
            Bentley.DgnPlatform.TextModifierOptions* _native = (Bentley.DgnPlatform.TextModifierOptions*)Module1.@new(12ul);
            bool _managed = false;
            try
            {
                if (_native != (Bentley.DgnPlatform.TextModifierOptions*)0)
                {
                    // The native constructor runs in place on the new block and returns the
                    // pointer this wrapper keeps.
                    m_native = Module1.mfm(_native, (Bentley.DgnPlatform.TextModifierOptions.SearchLocation)searchLocation, searchOrphanCells, (Bentley.DgnPlatform.DgnModelSections)modelSections);
                    _managed = true;
                }
                else
                {
                    // If the allocation returned null, the wrapper holds a null pointer rather
                    // than throwing.
                    m_native = (Bentley.DgnPlatform.TextModifierOptions*)0;
                    _managed = true;
                }
            }
            finally
            {
                // Frees the raw block only if the native constructor threw before construction
                // finished, so a half-built object is never leaked or freed twice.
                if (!_managed)
                    Module1.delete((void*)_native, 12ul);
            }
        }

        /// <summary>
        /// Creates and initializes options for a TextModifier. Search all model sections by default.
        /// </summary>
        /// <param name="searchLocation">Search Location flags.</param>
        /// <param name="searchOrphanCells">true if cells not attached to any model should be searched.</param>
        public unsafe TextModifierOptions(SearchLocation searchLocation, [MarshalAs(UnmanagedType.U1)] bool searchOrphanCells)
            : this(searchLocation, searchOrphanCells, DgnModelSections.All)
        {

        }

        /// <summary>
        /// Creates and initializes options for a TextModifier. Search orphan cells by deafult.
        /// </summary>
        /// <param name="searchLocation">Search Location flags.</param>
        public unsafe TextModifierOptions(SearchLocation searchLocation)
            : this(searchLocation, true, DgnModelSections.All)
        {

        }

        /// <summary>
        /// Creates and initializes options for a TextModifier. Search direct children of the model only and orphan cells by default.
        /// </summary>
        public unsafe TextModifierOptions()
            : this(SearchLocation.Model, true, DgnModelSections.All)
        {

        }

        //! true if cells not attached to any model should be searched.
        internal unsafe bool SearchOrphanCells
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((bool)Module1.ndr(m_native));
            }
        }
        //! In which model sections should be searched.
        internal unsafe DgnModelSections ModelSections
        {
            get
            {
                return (DgnModelSections)Module1.ndu(m_native);
            }
        }
        //! true if text nodes in references should be searched.
        internal unsafe bool SearchReferences
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((bool)Module1.ndv(m_native));
            }
        }
        //! true if text with unsupported fields should be excluded.
        internal unsafe bool RequireFieldsSupport
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((bool)Module1.nds(m_native));
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The cast passes the value through unchanged; this setter is the only option here
                // that can be changed after construction.
                Module1.ndt(m_native, (bool)value);
            }
        }
        #endregion

        /// <summary>
        /// Lets exceptions from corrupted process state raised during native teardown be handled
        /// here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                unsafe
                {
                    Module1.nek(m_native);
                }
            }
            else
            {
                unsafe
                {
                    Module1.nen(m_native);
                }
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }

    /// <summary>
    /// A textModifier object.
    /// </summary>
    public class TextModifier : IDisposable
    {
        unsafe Bentley.DgnPlatform.TextModifier* m_native;

        //! Exposes the underlying C++ object.
        internal static unsafe Bentley.DgnPlatform.TextModifier* GetNativeTextModifierP(TextModifier managed, [MarshalAs(UnmanagedType.U1)] bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

        /// <summary>
        /// Construct a new TextModifier collecting into an agenda.
        /// </summary>
        public unsafe TextModifier(ElementAgenda agenda, TextModifierOptions options)
        {
            // The 208-byte allocation must match the size of the native TextModifier, because it
            // is constructed in place in this block.
            Bentley.DgnPlatform.TextModifier* _native = (Bentley.DgnPlatform.TextModifier*)Module1.@new(208ul);
            bool _managed = false;
            try
            {
                if (_native != (Bentley.DgnPlatform.TextModifier*)0)
                {
                    // The agenda and options must be non-null; their native pointers are read
                    // before construction, and a null argument throws here.
                    m_native = Module1.mfl(_native, agenda.GetElementAgendaP(), options.GetNativeP());
                    _managed = true;
                }
                else
                {
                    m_native = (Bentley.DgnPlatform.TextModifier*)0;
                    _managed = true;
                }
            }
            finally
            {
                // Frees the block only if the native constructor threw, which prevents a leak
                // during failed construction.
                if (!_managed)
                    Module1.delete((void*)_native, 208ul);
            }
        }

        /// <summary>
        /// Construct a new TextModifier searching the given model.
        /// </summary>
        public unsafe TextModifier(DgnModelRef modelRef, TextModifierOptions options)
        {
            Bentley.DgnPlatform.TextModifier* _native = (Bentley.DgnPlatform.TextModifier*)Module1.@new(208ul);
            bool _managed = false;
            try
            {
                if (_native != (Bentley.DgnPlatform.TextModifier*)0)
                {
                    IntPtr _modelRef;
                    // A null modelRef throws here, and the finally block then frees the block that
                    // was just allocated.
                    _modelRef = modelRef.GetNative();
                    m_native = Module1.mfl(_native, (Bentley.DgnPlatform.DgnModelRef*)_modelRef.ToPointer(), options.GetNativeP());
                    _managed = true;
                }
                else
                {
                    m_native = (Bentley.DgnPlatform.TextModifier*)0;
                    _managed = true;
                }
            }
            finally
            {
                if (!_managed)
                    Module1.delete((void*)_native, 208ul);
            }
        }

        /// <summary>
        /// Construct a new TextModifier searching the given native model.
        /// </summary>
        public unsafe TextModifier(Bentley.DgnPlatform.DgnModelRef* modelRef, TextModifierOptions options)
            : this(Convert.DgnModelRefToManaged(modelRef), options) { }

        //! Wrap an existing peer object. Only called by C++.
        internal unsafe TextModifier(Bentley.DgnPlatform.TextModifier* peer)
        {
            m_native = peer;
        }


        //! Exposes the underlying C++ object.
        public unsafe Bentley.DgnPlatform.TextModifier* GetNativeP() { return m_native; }


        //! Returns true if in the process of searching.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLocked()
        {
            // A modifier that is still searching reports true; transferring results during that
            // time depends on native behaviour.
            return ((bool)Module1.ndw(m_native));
        }

        //! Transfers the results into the given agenda.
        public unsafe void ToAgenda(ElementAgenda agenda)
        {
            // Moves the collected results into the given agenda, which must be non-null.
            Module1.mfj(m_native, agenda.GetElementAgendaP());
        }

        /// <summary>
        /// Lets exceptions from corrupted process state raised during native teardown be handled
        /// here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                unsafe
                {
                    Module1.mfi(m_native);
                }
            }
            else
            {
                unsafe
                {
                    Module1.mfk(m_native);
                }
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
