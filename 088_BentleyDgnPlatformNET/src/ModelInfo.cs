using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using DPoint3d = Bentley.GeometryNET.DPoint3d;
namespace Bentley.DgnPlatformNET
    {
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DPoint2d = Bentley.GeometryNET.DPoint2d;
    /// <summary>
    /// A managed class that wraps the native ModelInfo for a model.
    /// </summary>
    public unsafe partial class ModelInfo : IDisposable
        {
        #region Class Internal Types
        ///<summary>
        /// The LineStyleScaleMode determines how line style modified widths behave when a LineStyle is active.
        /// </summary> 
        public enum LineStyleScaleMode
            {
            /// <summary>
            /// The numeric values are cast straight to and from the native mode in
            /// ModelLineStyleScaleMode, so they must not be renumbered.
            /// </summary>
            UseLineStyleScale = 0,
            UseAnnotationScale = 1,
            UseCompoundScale = 2,
            }
        #endregion Class Internal Types

        #region Class API
	    /// <summary>
	    /// true if unit is locked.
	    /// </summary>
        public bool IsUnitLocked
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsUnitLocked (m_native);  }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsUnitLocked (m_native, value);  }
            }
	    /// <summary>
	    /// true if grid is locked.
	    /// </summary>
        public bool IsGridLocked
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsGridLocked (m_native);  }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsGridLocked (m_native, value);  }
            }
	    /// <summary>
	    /// true if iso is locked.
	    /// </summary>
        public bool IsIsoLocked
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsIsoLocked (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsIsoLocked (m_native, value); }
            }
	    /// <summary>
	    /// true if ACS plane is locked.
	    /// </summary>
        public bool IsAcsLocked
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsAcsLocked (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsAcsLocked (m_native, value); }
            }
	    /// <summary>
	    /// true if view shows iso grid.
	    /// </summary>
        public bool IsoGrid
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsIsoGridOn (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsIsoGridOn (m_native, value); }
            }
	    /// <summary>
	    /// The current iso plane.
	    /// </summary>
        public IsoPlaneValue IsoPlane
            {
            get { return (IsoPlaneValue)Methods.ModelInfo_GetIsoPlane (m_native); }
            // Converted through IsoPlaneValues, so the managed and native enums must keep the same
            // numeric values.
            set { Methods.ModelInfo_SetIsoPlane (m_native, (IsoPlaneValues)value); }
            }
	    /// <summary>
	    /// true if global annotation scaling is on.
	    /// </summary>
        public bool IsUseAnnotationScaleOn
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsUseAnnotationScaleOn (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsUseAnnotationScaleOn (m_native, value); }
            }
	    /// <summary>
	    /// Solid extent.
	    /// </summary>
        public double SolidExtent
            {
            get { return  Methods.ModelInfo_GetSolidExtent (m_native);  }
            set { Methods.ModelInfo_SetSolidExtent (m_native, value); }
            }
	    /// <summary>
	    /// The azimuth of a model is defined as the angle between the alignment plane (ACS) of the Master file in the active model and the alignment plane 
	    /// of the references in degrees (positive counter-clockwise).
	    /// </summary>
        public double Azimuth
            {
            get { return  Methods.ModelInfo_GetAzimuth (m_native); }
            set { Methods.ModelInfo_SetAzimuth (m_native, value);  }
            }
	    /// <summary>
	    /// The current line style scale.
	    /// </summary>
        public double LineStyleScale
            {
            get { return  Methods.ModelInfo_GetLineStyleScale (m_native);  }
            set { Methods.ModelInfo_SetLineStyleScale (m_native, value);  }
            }
	    /// <summary>
	    /// Transparency of the elements in the model. Ranges between 1.0 (fully transparent) and 0.0 (fully opaque).
	    /// </summary>
        public double Transparency
            {
            get { return  Methods.ModelInfo_GetTransparency (m_native); }
            set { Methods.ModelInfo_SetTransparency (m_native, value); }
            }
	    /// <summary>
	    /// Name of the model
	    /// </summary>
        public string Name
            {
            get { return Convert.ToManaged (Methods.ModelInfo_GetName (m_native)); }
            }
	    /// <summary>
	    /// Description of the model
	    /// </summary>
        public string Description
            {
            get { return Convert.ToManaged (Methods.ModelInfo_GetDescription (m_native)); }
            }
	    /// <summary>
	    /// Type of the model.
	    /// </summary>
        public CellLibraryType CellType
            {
            get { return (CellLibraryType)Methods.ModelInfo_GetCellType (m_native); }
            set { Methods.ModelInfo_SetCellType (m_native, (Bentley.DgnPlatform.CellLibraryType)value); }
            }
	    /// <summary>
	    /// Linear unit mode.
	    /// </summary>
        public DgnUnitFormat LinearUnitMode
            {
            get { return (DgnUnitFormat) Methods.ModelInfo_GetLinearUnitMode (m_native); }
            set { Methods.ModelInfo_SetLinearUnitMode (m_native, (Bentley.DgnPlatform.DgnUnitFormat)value); }
            }
	    /// <summary>
	    /// Linear precision mode.
	    /// </summary>
        public PrecisionFormat LinearPrecision
            {
            get { return (PrecisionFormat)Methods.ModelInfo_GetLinearPrecisionMode (m_native); }
            set { Methods.ModelInfo_SetLinearPrecision (m_native, (Bentley.PrecisionFormat)value); }
            }
	    /// <summary>
	    /// Angular unit mode.
	    /// </summary>
        public AngleMode AngularMode
            {
            get { return (AngleMode)Methods.ModelInfo_GetAngularMode (m_native); }
            set { Methods.ModelInfo_SetAngleMode (m_native, (Bentley.DgnPlatform.AngleMode)value); }
            }
	    /// <summary>
	    /// Angular precision mode.
	    /// </summary>
        public AnglePrecision AngularPrecision
            {
            get { return (AnglePrecision)Methods.ModelInfo_GetAngularPrecision (m_native); }
            set { Methods.ModelInfo_SetAnglePrecision (m_native, (Bentley.DgnPlatform.AnglePrecision)value); }
            }
	    /// <summary>
	    /// If true, direction is shown in clockwise mode.
	    /// </summary>
        public bool DirectionClockwise
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetDirectionClockwise (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetDirectionClockwise (m_native, value); }
            }
	    /// <summary>
	    /// Direction offset to the base
	    /// </summary>
        public double DirectionBaseDir
            {
            get { return Methods.ModelInfo_GetDirectionBaseDir (m_native); }
            set { Methods.ModelInfo_SetDirectionBaseDir (m_native, value); }
            }
	    /// <summary>
	    /// If true, the model is treated as 3D.
	    /// </summary>
        public bool Is3d
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_Get3d (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_Set3d (m_native, value); }
            }
	    /// <summary>
	    /// If true, the model is hidden.
	    /// </summary>
        public bool IsHidden
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsHidden (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsHidden (m_native, value); }
            }
	    /// <summary>
	    /// If true, the model is in the cell list.
	    /// </summary>
        public bool IsInCellList
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsInCellList (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsInCellList (m_native, value); }
            }
	    /// <summary>
	    /// If true, the this model is an annotation cell.
	    /// </summary>
        public bool IsAnnotationCell
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_IsAnnotationCell (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsAnnotationCell (m_native, value); }
            }
	    /// <summary>
	    /// The active model line style scale mode.
	    /// </summary>
        public LineStyleScaleMode ModelLineStyleScaleMode
            {
            // Read-only here; the mode is derived in the native layer, so there is no setter to
            // change it.
            get { return (LineStyleScaleMode)Methods.ModelInfo_GetModelLineStyleScaleMode (m_native); }
            }
	    /// <summary>
	    /// If true, the auto-update attached fields property is on.
	    /// </summary>
        public bool IsAutoUpdateFieldsOn
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetIsAutoUpdateFieldsOn (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsAutoUpdateFieldsOn (m_native, value); }
            }
	    /// <summary>
	    /// If true, the model is a markup (redline) model.
	    /// </summary>
        public bool IsMarkup
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetIsMarkup (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsMarkup (m_native, value); }
            }
	    /// <summary>
	    /// If true, this model is drawn after everything else has been drawn to it's view.
	    /// </summary>
        public bool IsDrawMasterModelLastOn
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetIsDrawMasterModelLastOn (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetIsDrawMasterModelLastOn (m_native, value); }
            }
	    /// <summary>
	    /// Name of any existing DefaultRefLogical attachment scheme.
	    /// </summary>
        public string DefaultRefLogical
            {
            get { return Convert.ToManaged (Methods.ModelInfo_GetDefaultRefLogical (m_native)); }
            }
	    /// <summary>
	    /// Model type.
	    /// </summary>
        public DgnModelType ModelType
            {
            get { return (DgnModelType)Methods.ModelInfo_GetModelType (m_native); }
            set { Methods.ModelInfo_SetModelType (m_native, (Bentley.DgnPlatform.DgnModelType)value); }
            }
	    /// <summary>
	    /// Get round off unit.
	    /// </summary>
        public double RoundOffUnit
            {
            get {return  Methods.ModelInfo_GetRoundOffUnit (m_native); }
            }
	    /// <summary>
	    /// Get round off ratio.
	    /// </summary>
        public double RoundOffRatio
            {
            get {return  Methods.ModelInfo_GetRoundOffRatio (m_native); }
            }
	    /// <summary>
	    /// Number of uors per storage unit.
	    /// </summary>
        public double UorPerStorage
            {
            get {return  Methods.ModelInfo_GetUOR_per_StorageUnit (m_native); }
            }
	    /// <summary>
	    /// Number of uors per meter.
	    /// </summary>
        public double UorPerMeter
            {
            get {return  Methods.ModelInfo_GetUOR_per_Meter (m_native); }
            }
	    /// <summary>
	    /// Number of uors per master.
	    /// </summary>
        public double UorPerMaster
            {
            get {return Methods.ModelInfo_GetUOR_per_Master (m_native); }
            }
	    /// <summary>
	    /// Number of uors per sub.
	    /// </summary>
        public double UorPerSub
            {
            get {return  Methods.ModelInfo_GetUOR_per_Sub (m_native); }
            }
	    /// <summary>
	    /// Number of uors per grid.
	    /// </summary>
        public double UorPerGrid
            {
            get {return  Methods.ModelInfo_GetUOR_per_Grid (m_native); }
            }
	    /// <summary>
	    /// Number of grids per reference.
	    /// </summary>
        public uint GridPerReference
            {
            get {return  Methods.ModelInfo_GetGridsPerRef (m_native); }
            }
	    /// <summary>
	    /// Grid ratio.
	    /// </summary>
        public double GridRatio
            {
            get {return  Methods.ModelInfo_GetGridRatio (m_native); }
            }
	    /// <summary>
	    /// Grid angle (radians).
	    /// </summary>
        public double GridAngle
            {
            get {return  Methods.ModelInfo_GetGridAngle (m_native); }
            }
	    /// <summary>
	    /// True if treated as 3D.
	    /// </summary>
        public bool IsTreatedAs3d
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetTreatAs3d (m_native); }
            }
	    /// <summary>
	    /// The local annotation scale for this model. This value is used if IsUseAnnotationScaleOn is true and this instance is the active model.
	    /// </summary>
        public double AnnotationScaleFactor
            {
            get { return  Methods.ModelInfo_GetAnnotationScale (m_native); }
            set { Methods.ModelInfo_SetAnnotationScaleFactor (m_native, value); }
            }
	    /// <summary>
	    /// Can the annotation scale be set on each referenced file individually?
	    /// </summary>
        public bool PropagateAnnotationScale
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return  Methods.ModelInfo_GetPropagateAnnotationScale (m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { Methods.ModelInfo_SetPropagateAnnotationScale (m_native, value); }
            }
	    /// <summary>
	    /// Set Unit per storage unit. This is the value returned by a call to GetUorPerStorage and can be stored for future use.
	    /// </summary>
        /// <param name="uorPerStorage"></param>
        public void SetUorPerStorageUnit (double uorPerStorage)
            {
            Methods.ModelInfo_SetUOR_per_StorageUnit (m_native, uorPerStorage);
            }
	    /// <summary>
	    /// Equals
	    /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals (ModelInfo rhs)
            {
            // A null argument is never equal; it returns false before any native pointer is
            // touched.
            if (rhs == null)
                return false;

            bool returnValue = Methods.ModelInfo_IsEqual (m_native, rhs.m_native);
            // Keeps rhs reachable until the native comparison returns, so its finalizer cannot
            // free rhs.m_native while the call is still reading it.
            GC.KeepAlive (rhs);
            return returnValue;
            }
	    /// <summary>
	    /// Get Model's GlobalOrigin.
	    /// </summary>
        public DPoint3d GlobalOrigin
            {
            // Converted to a managed value, so changing the returned point does not alter the
            // model.
            get { return Bentley.DgnPlatformNET.Convert.DPoint3dToManaged (Methods.ModelInfo_GetGlobalOrigin (m_native)); }
            }
	    /// <summary>
	    /// Create a UnitDefinition that defines the type, system and adjustment factors for this model's storage unit.
	    /// </summary>
        /// <returns></returns>
        public UnitDefinition GetStorageUnit ()
            {
            return Bentley.DgnPlatformNET.Convert.UnitDefinitionToManaged (Methods.ModelInfo_GetStorageUnit (m_native));
            }
	    /// <summary>
	    /// Create a UnitDefinition that defines the type, system and adjustment factors for this model's master unit.
	    /// </summary>
        /// <returns></returns>
        public UnitDefinition GetMasterUnit ()
            {
            return Bentley.DgnPlatformNET.Convert.UnitDefinitionToManaged (Methods.ModelInfo_GetMasterUnit (m_native));
            }
	    /// <summary>
	    /// Create a UnitDefinition that defines the type, system and adjustment factors for this model's sub unit.
	    /// </summary>
        /// <returns></returns>
        public UnitDefinition GetSubUnit ()
            {
            return Bentley.DgnPlatformNET.Convert.UnitDefinitionToManaged (Methods.ModelInfo_GetSubUnit (m_native));
            }
	    /// <summary>
	    /// GetGridBase
	    /// </summary>
        public DPoint2d GridBase
            {
            get { return Bentley.DgnPlatformNET.Convert.DPoint2dToManaged (Methods.ModelInfo_GetGridBase (m_native)); }
            }
	    /// <summary>
	    /// Return a SheetDefinition, including size and margins.
	    /// </summary>
        /// <returns></returns>
        public SheetDefinition GetSheetDefinition ()
            {
            // Passes this wrapper as owner so the returned SheetDefinition can be tied to this
            // ModelInfo's native data.
            return Bentley.DgnPlatformNET.Convert.SheetDefToManaged (Methods.ModelInfo_GetSheetDefinition (m_native), this);
            }
	    /// <summary>
	    /// Determine if two models have the same name.
	    /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasSameName(ModelInfo rhs)
            {
            bool returnValue;
            unsafe
                {
                // Unlike Equals, there is no null check here, so a null rhs throws
                // NullReferenceException when its native pointer is read.
                Bentley.DgnPlatform.ModelInfo* nativeRhsPtr = rhs.m_native;
                returnValue = Methods.ModelInfo_HasSameName (m_native, nativeRhsPtr);
                }
            // Holds rhs alive past the native call for the same reason as in Equals: its native
            // ModelInfo must outlive the comparison.
            GC.KeepAlive (rhs);
            return returnValue;
            }
	    /// <summary>
	    /// Determine if character is valid for Workspace/Project element and model names. ODBC and SS compatible
        /// names. Model names may also contain spaces.
	    /// </summary>
        /// <param name="testCharacter"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsNameCharValid([MarshalAs(UnmanagedType.U2)] char testCharacter)
            {
            return Methods.ModelInfo_IsNameCharValid (testCharacter);
            }

        #region Events
        static private ModelInfoChangedEventHandler s_psModelInfoChanged = null;

        public static event ModelInfoChangedEventHandler ModelInfoChanged
            {
            add
                {
                // Native change notification is set up on the first subscription rather than at
                // type load, so models with no listeners register nothing with the engine.
                EnsureModelInfoChangeNotificationRegistered ();
                s_psModelInfoChanged = (ModelInfoChangedEventHandler)System.Delegate.Combine (s_psModelInfoChanged, value);
                }
            remove
                {
                // Removing a handler never unregisters the native notification; it stays in place
                // after the last handler is gone and then just finds the delegate null.
                s_psModelInfoChanged = (ModelInfoChangedEventHandler)System.Delegate.Remove (s_psModelInfoChanged, value);
                }
            }

        protected static void raise_ModelInfoChanged (object sender, ModelInfoChangedEventArgs args)
            {
            // The null check skips raising when no handler is attached; the delegate field is read
            // twice, so a handler removed on another thread between the check and the call can
            // leave it null.
            if (s_psModelInfoChanged != null)
                s_psModelInfoChanged (sender, args);
            }

        /// <summary>
        /// Entry point for the native notification, called both before and after a change
        /// (isPreChange); the native model is wrapped as the sender and both the old and new
        /// ModelInfo go into the args.
        /// </summary>
        internal static void RaiseModelInfoChanged (Bentley.DgnPlatform.DgnModel* model, Bentley.DgnPlatform.ModelInfo* oldInfo, Bentley.DgnPlatform.ModelInfo* newInfo, [MarshalAs (UnmanagedType.U1)] bool isPreChange)
            {
            ModelInfoChangedEventArgs args = new ModelInfoChangedEventArgs (oldInfo, newInfo, isPreChange);
            raise_ModelInfoChanged (Convert.DgnModelToManaged (model), args);
            }

        #endregion //Events
        #endregion //Class API

        #region Native Wrapper
        private unsafe Bentley.DgnPlatform.ModelInfo* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        private static unsafe IModelInfoChangeNotification* s_nativeChangeNotification;


        /// <summary>
        /// With allowNull false a null wrapper is not caught here and throws NullReferenceException
        /// on the field read.
        /// </summary>
        internal unsafe static  Bentley.DgnPlatform.ModelInfo*      GetNativeModelInfoP(ModelInfo managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)                                  { if (null == managed && allowNull) return null; return managed.m_native; }
        internal unsafe Bentley.DgnPlatform.ModelInfo*              GetNativeP () 
            { 
            return m_native; 
            }
        /// <summary>
        /// Releases the native resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Explicit Dispose and the finalizer call different native release routines; the
            // finalizer path must not assume other managed objects are still alive.
            if (null == m_native)
                return;
            if (disposing)
                Methods.ModelInfo_Dispose (m_native);
            else
                Methods.ModelInfo_DisposeFinalize (m_native);
            m_native = null;
            }
        /// <summary>
        /// Releases the managed and native resources used by this <see cref="T:Bentley.DgnPlatformNET.ModelInfo"/>.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // The native object is already released, so the finalizer is suppressed to keep it
            // from being released a second time.
            GC.SuppressFinalize (this);
            }
        #endregion Native Wrapper
        }
    }
