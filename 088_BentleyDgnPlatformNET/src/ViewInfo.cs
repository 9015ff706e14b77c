namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using Bentley.GeometryNET;

    /// <summary>
    /// Holds ViewGeomInfo managed object geometric state information for a drawing view.
    /// </summary>
    public class ViewGeometryInformation
        {
        /// <summary>
        /// Non-owning pointer into native view geometry. This wrapper never frees it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ViewGeomInfo* m_native;
        /// <summary>
        /// Holds a reference to the parent object so it is not collected while this wrapper still
        /// points into native memory the parent owns.
        /// </summary>
        private object m_container;

        internal static unsafe Bentley.DgnPlatform.ViewGeomInfo* GetNativeViewGeomInfoP
            (
            ViewGeometryInformation @managed,
            [MarshalAs (UnmanagedType.U1)] bool allowNull
            )
            {
            // A null managed object yields null only when allowNull is true. With allowNull false,
            // a null argument throws NullReferenceException.
            return ((null == @managed) && allowNull) ? null : @managed.m_native;
            }

        public unsafe Bentley.DgnPlatform.ViewGeomInfo* GetNativeP()
            {
            return m_native;
            }

        /// <summary>
        /// Constructor for a ViewGeometryInformation.
        /// </summary>
        /// <param name="peer">The native Bentley::DgnPlatform::ViewGeomInfo that the new instance will wrap</param>
        /// <param name="container">The object that is the parent of the new instance</param>
        public unsafe ViewGeometryInformation (Bentley.DgnPlatform.ViewGeomInfo* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// Gets a copy of the ViewFlags which hold the options for rendering the view.
        /// </summary>
        public unsafe ViewFlags ViewFlags
            {
            get
                {
                ViewFlags flags = new ViewFlags();
                // Casts the geometry-info pointer itself to a ViewFlags pointer. This relies on
                // the flags being laid out at the start of the native geometry structure.
                flags.SetNativeViewFlags ((Bentley.DgnPlatform.ViewFlags*) m_native);
                return flags;
                }
            }

        /// <summary>
        /// Modifies the focal length of the camera lens.  This has the effect of decreasing (or increasing) the size of the
        /// view lens (field-of-view or FOV) without modifying the extent of the rendered objects since their distance from
        /// the camera location is not modified.
        /// It has no effect on the orientation of the camera.
        /// Note that the cameraOn flag in the viewFlags must be true for focusFocalLength to have any effect on the view. Also, you can
        /// not use this method if the target is set to the same point as the camera.
        /// </summary>
        /// <param name="focalLength">The new focal length of the camera lens in meters.  It must be less than 15.0 meters ... typically
        /// in the 20mm range</param>
        /// <returns>VIEW_INFO_ERROR_NONE on success</returns>
        public unsafe ViewInfoStatus SetCameraFocalLength
            (
            double focalLength
            )
            {
            // The native status code is cast straight to ViewInfoStatus, so the numbers must match
            // on both sides.
            return (ViewInfoStatus) Module1.mzv (m_native, focalLength);
            }

        /// <summary>
        /// Copies one ViewGeometryInformation extents to another.
        /// </summary>
        /// <param name="sourceGeomInfo">The source from which to copy the information into this.</param>
        public unsafe void CopyVolume
            (
            ViewGeometryInformation sourceGeomInfo
            )
            {
            // A null source throws NullReferenceException here, before any native call is made.
            Bentley.DgnPlatform.ViewGeomInfo* _sourceGeomInfo = sourceGeomInfo.m_native;
            Module1.mzu (m_native, _sourceGeomInfo);
            // Keeps the source wrapper alive until the native copy finishes, so its pointer stays
            // valid during the call.
            GC.KeepAlive (sourceGeomInfo);
            }
        }

    /// <summary>
    /// Holds the rendering options of a view.
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 16)]
    public partial struct ViewFlags
        {
        [FieldOffset (0)] private int m__0;
        [FieldOffset (4)] private int m__1;
        [FieldOffset (8)] private int m__2;
        internal unsafe ViewFlags (Bentley.DgnPlatform.ViewFlags* native)
            {
            SetNativeViewFlags (native);
            }
        }

    public partial class ViewInformation : IDisposable
        {
        /// <summary>
        /// The numeric values are cast directly to the native LevelMaskCloneOpts in From, so the
        /// numbering must not change.
        /// </summary>
        public enum LevelMaskCloneOption
            {
            /// <summary>
            /// Never copy level masks from other ViewInformation
            /// </summary>
            Never = 0,
            /// <summary>
            /// Copy level masks from other ViewInformation
            /// </summary>
            Copy = 1,
            /// <summary>
            /// Copy level mask from other ViewInformation if different
            /// </summary>
            CopyIfDifferent = 2,
            /// <summary>
            /// Transfer level mask from other ViewInformation
            /// </summary>
            Transfer = 3
            };

        private unsafe Bentley.DgnPlatform.ViewInfo* m_native;
        /// <summary>
        /// Helper pointer used when releasing the native view info on dispose or finalize.
        /// </summary>
        private unsafe ReleaseMarshaller* m_marshaller;
        private object m_container;

        internal static unsafe Bentley.DgnPlatform.ViewInfo* GetNativeViewInfoP
            (
            ViewInformation @managed,
            [MarshalAs (UnmanagedType.U1)] bool allowNull
            )
            {
            return ((null == @managed) && allowNull) ? null : @managed.m_native;
            }

        public unsafe Bentley.DgnPlatform.ViewInfo* GetNativeP()
            {
            return this.m_native;
            }

        /// <summary>
        /// Gets the view number of the view. The view number is the window number minus 1..
        /// </summary>
        public unsafe int ViewNumber
            {
            get { return Module1.mzr (m_native); }
            }

        /// <summary>
        /// Gets the Z value of the active level in the view. 
        /// If you create a new view and fit it, the new view's active Z is the center of the fit. 
        /// If you update the active Z of a view, the active point is that Z. If you update the active point, the active Z is the Z 
        /// value of the point.
        /// </summary>
        public unsafe double ActiveZ
            {
            get { return Module1.mzq (m_native); }
            }

        /// <summary>
        /// Gets the root model id for a ViewInformation.
        /// </summary>
        public unsafe ModelId RootModelId
            {
            get
                {
                ModelId id;
                // Wraps the raw native model id in the managed ModelId struct without any
                // validation.
                id.m_modelId = Module1.mzp (m_native);
                return id;
                }
            }

        /// <summary>
        /// Gets whether the view is currently stored in the file. If a saved (named) view is redisplayed, modified and 
        /// redisplayed a third time, the view on the second display is in memory while the first and third displays are from 
        /// the stored version. 
        /// </summary>
        public unsafe bool IsNamed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.mzo (m_native); }
            }

        /// <summary>
        /// Gets the skew value for Rotated Views. The skew value is the a feature that attaches a cursor surface 
        /// to a vertex on the part that is closest to the plane. The skew feature lets you see Rotated Views in a 
        /// more realistic way by taking into account the changing overall height relationship of the Z planes.  
        /// The following factors make the perception of "height" change within a view: the view When this feature is on,
        /// it corrects, or skews, for the distortion in height. This allows you to see a more realistic height (Z) 
        /// for the element without the optical illusions created by gaps in the near and far clip planes. 
        /// </summary>
        public unsafe double AspectRatioSkew
            {
            get { return Module1.mzn (m_native); }
            }

        /// <summary>
        /// Gets the view extents origin.
        /// </summary>
        public unsafe DPoint3d Origin
            {
            get { return Convert.DPoint3dToManaged (Module1.mzl (m_native)); }
            }

        /// <summary>
        /// Gets the view extents x, y, z deltas.
        /// </summary>
        public unsafe DPoint3d Delta
            {
            get { return Convert.DPoint3dToManaged (Module1.mzk (m_native)); }
            }

        /// <summary>
        /// Gets the view rotation (or orientation).
        /// </summary>
        public unsafe DMatrix3d Rotation
            {
            get { return Convert.RotMatrixToManaged (Module1.mzj (m_native)); }
            }

        /// <summary>
        /// Gets the view flags for the view which determine the rendering options for the view.
        /// </summary>
        public unsafe ViewFlags ViewFlags
            {
            get { return Convert.ViewFlagsToManaged (Module1.mzg (m_native)); }
            }

        /// <summary>
        /// For each three-dimensional model displayed in the view, ensure that there is a non-zero level mask for every 
        /// volume defined by the view frustum. 
        /// </summary>
        public unsafe void EnsureLevelMaskCoverage()
            {
            Module1.mzm (m_native);
            }

        public unsafe System.ValueType GetCamera()
            {
            // The camera comes back boxed as a ValueType, so callers need to unbox it to the
            // concrete camera type.
            return (ValueType) Convert.CameraInfoToManaged (Module1.mzi (m_native));
            }

        public unsafe ViewGeometryInformation GetGeometryInformation()
            {
            // The returned wrapper points into this view's native data and keeps this view as its
            // container. It is only valid while this view is.
            return new ViewGeometryInformation (Module1.mzh (m_native), this);
            }

        public unsafe DgnModel GetRootModel ([MarshalAs (UnmanagedType.U1)] bool createIfNecessary)
            {
            // createIfNecessary is passed through to the native call. With false, the result may
            // be absent when the model is not loaded.
            return Convert.pzl (Module1.mzf (m_native, createIfNecessary));
            }

        public unsafe Bentley.DgnPlatformNET.DgnFile GetRootDgnFile()
            {
            return Convert.pzk (Module1.mze (m_native));
            }

        public unsafe DgnModelRef GetTargetModelRef()
            {
            return Convert.DgnModelRefToManaged (Module1.mzd (m_native));
            }

        /// <summary>
        /// Attach an existing ViewGeometryInformation to this ViewInformation.
        /// </summary>
        /// <remarks>
        /// When attaching a ViewGeometryInformation the original will be destroyed and
        /// no longer valid. This ViewInformation will own the object. no copy is made.
        /// </remarks>
        /// <param name="source">Source managed view geometry information</param>
        public unsafe void SetGeometryInformation (ViewGeometryInformation source)
            {
            // allowNull is false, so passing a null source throws here instead of passing null to
            // native code.
            Bentley.DgnPlatform.ViewGeomInfo* _source = DgnPlatformNET.ViewGeometryInformation.GetNativeViewGeomInfoP (source, false);
            Module1.mzc (m_native, _source);
            // The source is kept alive until native code takes it over. After this call the source
            // wrapper must not be used again, per the remarks.
            GC.KeepAlive (source);
            }

        public unsafe void AdjustAspectRatio
            (
            double newAspect,
            [MarshalAs (UnmanagedType.U1)] bool expandView
            )
            {
            Module1.myz (m_native, newAspect, expandView);
            }

        /// <summary>
        /// Determines whether this view is a 2d or 3d view.
        /// </summary>
        /// <returns>True if the view is a 3d view</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool TreatViewAs3D()
            {
            return Module1.myy (m_native);
            }

        /// <summary>
        /// Gets the Auxiliary Coordinate System which defines the construction plane grid for a locatable 
        /// object such as a line.
        /// </summary>
        /// <returns>The AuxiliaryCoordinateSystem interface to the native coordinate system</returns>
        public unsafe AuxiliaryCoordinateSystem GetAuxCoordinateSystem()
            {
            return Convert.IAuxCoordSysToManaged (Module1.myx (m_native), this);
            }

        /// <summary>
        /// Change the Auxiliary Coordinate System reference. 
        /// </summary>
        /// <param name="acs">A wrapped native auxiliary coordinate system</param>
        public unsafe void SetAuxCoordinateSystem (AuxiliaryCoordinateSystem acs)
            {
            // A null acs throws NullReferenceException here.
            Bentley.DgnPlatform.IAuxCoordSys* _acs = acs.GetNativeP();
            Module1.myw (m_native, _acs);
            GC.KeepAlive (acs);
            }

        /// <summary>
        /// Reinitializes the values of the ViewInformation to their default settings. Unlike the Clear() method,
        /// ViewNumber, DisplayStyle, ViewOption Flags, and EdgeOptions are not reset.
        /// </summary>
        public unsafe void Initialize()
            {
            Module1.myn (m_native);
            }

        /// <summary>
        /// Clears the values of a ViewInformation to an undefined state.
        /// </summary>
        public unsafe void Clear()
            {
            Module1.myv (m_native);
            }

        public unsafe void From
            (
            ViewInformation source,
            ViewInformation.LevelMaskCloneOption levelOptions,
            [MarshalAs (UnmanagedType.U1)] bool copyACS,
            [MarshalAs (UnmanagedType.U1)] bool copyClip)
            {
            // source must not be null. Its native pointer is read directly.
            Bentley.DgnPlatform.ViewInfo* _source = source.m_native;
            // copyACS and copyClip control whether the auxiliary coordinate system and the clip
            // are copied along with the view.
            Module1.myu (m_native, _source, (Bentley.DgnPlatform.ViewInfo.LevelMaskCloneOpts) levelOptions, copyACS, copyClip);
            GC.KeepAlive (source);
            }

        public unsafe DisplayStyle GetDisplayStyle()
            {
            return Convert.DisplayStyleToManaged (Module1.myt (m_native));
            }

        /// <summary>
        /// Gets a reference to the view display overrides object.
        /// </summary>
        /// <returns>The view display overrides</returns>
        public unsafe ViewDisplayOverrides GetDisplayOverrides()
            {
            // The overrides wrapper keeps this view as its container. It refers into this view's
            // native data.
            return new ViewDisplayOverrides (Module1.mys (m_native), this);
            }

        /// <summary>
        /// Sets the root model of this view by model and DgnFile references.
        /// </summary>
        /// <remarks>
        /// Upon successful completion of this method the view geometry information is recomputed to match the
        /// newly selected model. Do not use to reset the display root if the active sheet or drawing has changed.
        /// </remarks>
        /// <param name="rootModelID">The model to display in this view</param>
        /// <param name="dgnFile">The DgnFile containing the given model</param>
        /// <returns>Nonzero error status on error, or VIEW_MODEL_CHANGED_RETRY when outer retry is required</returns>
        public unsafe StatusInt SetRootModel (ModelId rootModelID, DgnFile dgnFile)
            {
            // dgnFile may be null; allowNull true passes a null native file to the native call.
            Bentley.DgnPlatform.DgnFile* _dgnFile = DgnPlatformNET.DgnFile.GetNativeDgnFileP (dgnFile, true);
            ModelId _rootModelID = rootModelID;
            // A zero status means success. A retry status means the caller has to repeat the outer
            // operation.
            int _result = Module1.myr (m_native, _rootModelID.m_modelId, _dgnFile); 
            GC.KeepAlive (dgnFile);
            StatusInt __result;
            __result.m_status = _result;
            return __result;
            }

        /// <summary>
        /// Sets the root model of this view by model reference.
        /// </summary>
        /// <remarks>
        /// Upon successful completion of this method the view geometry information is recomputed to match the
        /// newly selected model. Do not use to reset the display root if the active sheet or drawing has changed.
        /// </remarks>
        /// <param name="rootModel">The model to display in this view</param>
        /// <returns>Nonzero error status on error, or VIEW_MODEL_CHANGED_RETRY when outer retry is required</returns>
        public unsafe StatusInt SetRootModel (DgnModel rootModel)
            {
            // Unlike the ModelId overload, the model here must not be null.
            Bentley.DgnPlatform.DgnModel* _rootModel = DgnPlatformNET.DgnModel.GetNativeDgnModelP (rootModel, false);
            int _result = Module1.myr (m_native, _rootModel);
            GC.KeepAlive (rootModel);
            StatusInt __result;
            __result.m_status = _result;
            return __result;
            }

        public unsafe StatusInt SetTargetModelRef (DgnModelRef target)
            {
            // target may be null and is passed to native code as a null pointer.
            Bentley.DgnPlatform.DgnModelRef* _target = DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (target, true);
            int _result = Module1.myo (m_native, _target);
            GC.KeepAlive (target);
            StatusInt __result;
            __result.m_status = _result;
            return __result;
            }

        /// <summary>
        /// Lets the release paths handle corrupted-state exceptions from native code instead of
        /// letting them bypass these handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // An explicit Dispose and finalization take different release routes. Only the
            // disposing path is called from managed code.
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
            GC.SuppressFinalize (this);
            }
        }

    public partial class ViewportInformation : IDisposable
        {
        private unsafe Bentley.DgnPlatform.ViewPortInfo* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        private object m_container;

        /// <summary>
        /// Non-owning access to the native viewport info. It is valid only while this wrapper is
        /// undisposed.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.ViewPortInfo* GetNativeP()
            {
            return this.m_native;
            }

        /// <summary>
        /// Gets the screen number if this is a real viewport, 0 otherwise.
        /// </summary>
        /// <remarks>
        /// Note: On no viewport is defined the ScreenNumber property could return an incorrect value as the dependancy validation
        /// does not currently work in that case.
        /// </remarks>
        public unsafe uint ScreenNumber
            {
            get { return Module1.myf (m_native); }
            }

        /// <summary>
        /// Gets whether a viewport has information.
        /// </summary>
        public unsafe bool IsDefined
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return Module1.mye (m_native); }
            }

        /// <summary>
        /// Gets the aspect ratio of the viewport
        /// </summary>
        public unsafe double AspectRatio
            {
            get { return Module1.myd (m_native); }
            }

        public unsafe void From (ViewportInformation source)
            {
            // Neither source nor other may be null. Their native pointers are read directly.
            Module1.myc (m_native, source.m_native);
            GC.KeepAlive (source);
            }

        public unsafe void Clear()
            {
            Module1.myb (m_native);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool Equals (ViewportInformation other)
            {
            // Compares the native viewport contents, not object identity. It does not override
            // object.Equals.
            bool _result = Module1.mya (m_native, other.m_native);
            GC.KeepAlive (other);
            return _result;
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
            GC.SuppressFinalize (this);
            }
        }
    }
