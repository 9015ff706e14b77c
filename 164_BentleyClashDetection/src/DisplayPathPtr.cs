using System;

using DgnElementRef   = System.IntPtr;
using DgnModelRef     = System.IntPtr;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// DisplayPathPtr - wrapper class around DisplayPath* pointer.
    /// </summary>
    public class DisplayPathPtr : DisposableObject
    {
        private unsafe DisplayPath*     m_path;     // The DisplayPath
        private bool                            m_refAdded; // True if DisplayPath is ref counted and we've added a ref.

        private unsafe void SetPath (DisplayPath* path, bool addRef)
        {
            // The old path is released only when this object added the reference. A borrowed
            // pointer must not be released.
            if (null!=m_path )
            {
                if ( m_refAdded )
                    Module1.mdlDisplayPath_release (m_path);
            }

            m_path = path;
            m_refAdded = addRef;

            // A reference is taken only for a non-null path. m_refAdded records the request either
            // way, so a later release follows the same rule.
            if ( addRef && null!=path )
                Module1.mdlDisplayPath_addRef (path);
        }

        /// <summary>
        /// Releases the underlying DisplayPath, and cleans up this object
        /// </summary>
        protected override unsafe void _FreeResources()
        {
            // Passing null releases any held reference and leaves m_path null, so a second call
            // does nothing.
            this.SetPath (null, m_refAdded);
        }

        /// <summary>
        /// Construction - takes an existing DisplayPath pointer.
        /// </summary>
        /// <param name="path">DisplayPath to use</param>
        /// <param name="addRef">True if we should addRef the path (if it is refcounted).</param>
        public unsafe DisplayPathPtr (DisplayPath* path, bool addRef)
        {
            // m_path must be null before SetPath, otherwise SetPath would try to release an
            // uninitialised pointer.
            m_path = null;
            bool success = false;

            try
            {
                SetPath (path, addRef);
                success = true;
            }
            finally
            {
                // If SetPath throws, the partly built object is disposed instead of leaving a
                // half-counted reference.
                if ( !success )
                    this.Dispose (true);
            }
        }

        /// <summary>
        /// Construction - clone of an existing DisplayPathPtr object
        /// </summary>
        /// <param name="other">DisplayPathPtr whose DisplayPath is shared.</param>
        public unsafe DisplayPathPtr (DisplayPathPtr other)
        {
            m_path = null;
            bool success = false;

            try
            {
                // The copy always takes its own reference, so each DisplayPathPtr can be disposed
                // independently.
                SetPath (other.m_path, true);
                success = true;
            }
            finally
            {
                if ( !success )
                    this.Dispose (true);
            }
        }

        /// <summary>
        /// Returns whether the underlying DisplayPath is valid
        /// </summary>
        public unsafe bool IsValid
        {
            get { return null!=m_path; }
        }

        /// <summary>
        /// Conversion operator for converting this object to the underlying DisplayPath
        /// </summary>
        /// <param name="path">DisplayPathPtr to convert.</param>
        public unsafe static implicit operator DisplayPath*(DisplayPathPtr path)
        {
            return path.m_path;
        }

        /// <summary>
        /// Returns the DisplayPath. Be careful to make sure that you dont use this object
        /// after this object has been disposed of.
        /// </summary>
        public unsafe DisplayPath* DisplayPath
        {
            get { return m_path; }
        }

        /// <summary>
        /// Returns the element and model for the element at the top of the display path.
        /// </summary>
        /// <param name="elemRefPtr">Pointer to ElementRef (actually ElementRefP).</param>
        /// <param name="modelRefPtr">Pointer to ModelRef (actually DgnModelRef).</param>
        public unsafe void GetElement (out DgnElementRef elemRefPtr, out DgnModelRef modelRefPtr)
        {
            Bentley.IElementRef*        elemRef;
            Bentley.Ustn.DgnModelRef*   modelRef;

            if (IsValid)
            {
                // Index 0 is used as the element at the top of the path, and the path root is used
                // as its model.
                elemRef = Module1.mdlDisplayPath_getElem (m_path, 0);
                modelRef = Module1.mdlDisplayPath_getPathRoot (m_path);
            }
            else
            {
                elemRef = null;
                modelRef = null;
            }

            // When the path is invalid, both outputs are IntPtr.Zero.
            elemRefPtr = new DgnElementRef((void*)elemRef);
            modelRefPtr = new DgnModelRef((void*)modelRef);
        }
    }
}
