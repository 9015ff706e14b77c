using System;
using System.Windows.Forms;

namespace Bentley.DgnPlatformNET
{
    /// This class represents locations of transient/locatable tool sprites
    public unsafe class SpriteLocation : IDisposable
    {
        private unsafe Bentley.DgnPlatform.SpriteLocation* m_native;

        public unsafe Bentley.DgnPlatform.SpriteLocation* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpriteLocation"/> class.
        /// </summary>
        /// 
        public SpriteLocation()
        {
        }

        /// <summary>
        /// Constructor to wrap a native SpriteLocation peer.
        /// </summary>
        /// <param name="peer"> Native SpriteLocation instance to be wrapped. </param>
        /// <returns> None </returns>
        internal unsafe SpriteLocation(Bentley.DgnPlatform.SpriteLocation* peer)
        {
            m_native = peer;
        }

        private void CleanupUnmanaged()
        {
        }
        private void CleanupManaged()
        {
        }
        /// <summary>
        /// Check the active state
        /// </summary>
        /// <returns>True if the SpriteLocation is active</returns>
        public bool IsActive
        {
            get
            {
                // The native call returns an int; nonzero means active.
                return null != m_native && 0 != m_native->IsActive();
            }
        }

        /// <summary>
        /// Activates the sprite at the specified location
        /// </summary>
        /// <param name="sprite">  The sprite</param>
        /// <param name="viewport">  The viewport in which the sprite is to be displayed</param>
        /// <param name="location">  The active location in world coordinates</param>
        /// <param name="transparency">  The transparency value to be used when drawing the sprite</param>
        public void Activate(DgnPlatformNET.ISprite sprite, DgnPlatformNET.Viewport viewport, Bentley.GeometryNET.DPoint3d location, int transparency)
        {
        }

        /// <summary>
        /// Deactivates the sprite at the current location
        /// </summary>
        public void Deactivate()
        {
            if (null != m_native)
                m_native->Deactivate();
        }

        /// <summary>
        /// Draws the sprite in the view if it is active in that view
        /// </summary>
        /// <param name="viewport">  The viewport in which the sprite is to be displayed</param>
        public void DecorateViewport(DgnPlatformNET.Viewport viewport)
        {
            Bentley.DgnPlatform.Viewport* viewportRef;
            unsafe
            {
                // The true argument lets a null viewport through as a null native pointer.
                viewportRef = DgnPlatformNET.Viewport.GetNativeViewportP(viewport, true);
            }
            bentleyManagedWrappers.DgnPlatform_Utilities.SpriteLocation_DecorateViewport(m_native, viewportRef);
            // Keeps the viewport wrapper alive until the native decorate call has returned.
            GC.KeepAlive(viewport);
        }

        /// <summary>
        /// Retrieves the current location of the sprite.
        /// </summary>
        /// <returns>the current location</returns>
        public Bentley.GeometryNET.DPoint3d GetLocation()
        {
            Bentley.GeometryNET.DPoint3d location = WrapperHelper.ConvertDPoint3dToManaged(bentleyManagedWrappers.DgnPlatform_Utilities.SpriteLocation_GetLocation(m_native));

            return location;
        }

        /// <summary>
        /// Retrieves the associated sprite
        /// </summary>
        /// <returns>The associated sprite</returns>
        public DgnPlatformNET.ISprite GetSprite()
        {
            // The native sprite is fetched, but the method always returns null.
            Bentley.DgnPlatform.Sprite* nativeSprite = bentleyManagedWrappers.DgnPlatform_Utilities.SpriteLocation_GetSprite(m_native);
            ISprite sprite = null;
            return sprite;
        }
        protected virtual void Dispose(bool fDisposing)
        {
            if (fDisposing)
            {
                this.CleanupManaged();
            }
            else
            {
                this.CleanupUnmanaged();
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the SpriteLocation is reclaimed by garbage collection.
        /// </summary>
        unsafe ~SpriteLocation()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// class to wrap ClipDescr
    /// </summary>
    public unsafe class ClipDescr
    {
        private unsafe Bentley.DgnPlatform.ClipDescr* m_native;

        public unsafe Bentley.DgnPlatform.ClipDescr* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Constructor to wrap a native ClipDescr peer
        /// </summary>
        /// <param name="peer">
        /// Native ClipDescr instance to be wrapped
        /// </param>
        /// <returns>
        /// None
        /// </returns>
        internal unsafe ClipDescr(Bentley.DgnPlatform.ClipDescr* peer)
        {
            m_native = peer;
        }

        /// <summary>
        /// Gets the type of ClipDescr
        /// </summary>
        /// <returns>
        /// enum order for
        /// </returns>
        public int ClipType
        {
            get
            {
                return bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetType(m_native);
            }
        }

        /// <summary>
        /// Get ClipDescr mask
        /// </summary>
        /// <returns> ClipDescr mask </returns>
        public int ClipMask
        {
            get
            {
                return bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetMask(m_native);
            }
        }

        /// <summary>
        /// Get inside/outside flag
        /// </summary>
        /// <returns> If ClipDescr is outside </returns>
        public bool Outside
        {
            get
            {
                return 0 != bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetOutside(m_native);
            }
        }

        /// <summary>
        /// Get a copy of the clipdescr
        /// </summary>
        /// <returns> The clipdescr
        /// </returns>
        public ClipDescr Copy()
        {
            // The native copy is made but not wrapped, so this always returns null.
            bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_Copy(m_native);
            return null;
        }

        /// <summary>
        /// Get the ClipDescr to add to the view
        /// </summary>
        /// <returns> The ClipDescr
        /// </returns>
        public ClipDescr GetNext()
        {
            // Always returns null whatever the native call yields.
            bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetNext(m_native);
            return null;
        }

        /// <summary>
        /// Get the current graphics primitive array
        /// </summary>
        /// <param name="onlyIfNonLinear"> (IN)
        /// </param>
        /// If true only return a gpa if the clipping geometry is non-linear. 
        /// <returns>
        /// The gpa
        /// </returns>
        public GPArray GetGPA(bool onlyIfNonLinear)
        {
            Bentley.DgnPlatform.GPArray* nativeGpa = bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetGPA(m_native, onlyIfNonLinear);
            // This wrapper is passed as the owner of the array, presumably so the array's source
            // stays reachable.
            return WrapperHelper.ConvertGPArrayToManaged((Bentley.GPArray*)nativeGpa, this);
        }

        /// <summary>
        /// Get the current set of ClipPlaneSets
        /// </summary>
        /// <returns>
        /// The ClipPlaneSets
        /// </returns>
        public ClipPlaneSet GetClipPlanes()
        {
            // Always returns null.
            bentleyManagedWrappers.DgnPlatform_Utilities.ClipDescr_GetClipPlanes(m_native);
            return null;
        }
    }

    /// <summary>
    /// class to wrap Extension
    /// </summary>
    public unsafe class Extension
    {
        private unsafe Bentley.DgnPlatform.Handler.Extension* m_native;

        public unsafe Bentley.DgnPlatform.Handler.Extension* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Constructor to wrap a native Extension peer
        /// </summary>
        /// <param name="peer">
        /// Native Extension instance to be wrapped
        /// </param>
        /// <returns>
        /// None
        /// </returns>
        internal unsafe Extension(Bentley.DgnPlatform.Handler.Extension* peer)
        {
            m_native = peer;
        }
    }

    /// <summary>
    /// class to wrap Token
    /// </summary>
    public unsafe class Token
    {
        private unsafe Bentley.DgnPlatform.Handler.Extension.Token* m_native;

        public unsafe Bentley.DgnPlatform.Handler.Extension.Token* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Constructor to wrap a native Token peer
        /// </summary>
        /// <param name="peer">
        /// Native Token instance to be wrapped
        /// </param>
        /// <returns>
        /// None
        /// </returns>
        internal unsafe Token(Bentley.DgnPlatform.Handler.Extension.Token* peer)
        {
            m_native = peer;
        }
    }
}
