using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// These are options to provide when you call ApplyViewInformation.
    /// </summary>
    public class ApplyViewOptions
        {
        /// <summary>
        /// Opaque native options data, passed to native code as raw bytes.
        /// </summary>
        private Byte[] m_native;

        internal Byte[] GetNative () { return m_native; }
        }

    /// <summary>
    /// Wrapper for the native Viewport
    /// </summary>
    unsafe public class Viewport
    {
        /// <summary>
        /// Every member passes this pointer to native code without any null check of its own.
        /// </summary>
        unsafe private Bentley.DgnPlatform.Viewport* m_native;
        private Object m_container;

        unsafe public Bentley.DgnPlatform.Viewport* GetNativeP() { return m_native; }

        /// Returns the native viewport; returns null for a null viewport if allowNull is true, otherwise throws.
        unsafe internal static Bentley.DgnPlatform.Viewport* GetNativeViewportP(Viewport managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // With allowNull true, a null viewport gives a null pointer; otherwise it throws.
            if (null == managed)
                {
                if (allowNull)
                    return null;

                throw ThrowingPolicy.Apply(new Bentley.DgnPlatformNET.DgnPlatformNetException ("Viewport"));
                }

            return managed.m_native;
            }

        /// <summary>
        /// The container is stored along with the native pointer.
        /// </summary>
        unsafe internal Viewport(Bentley.DgnPlatform.Viewport* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// Get the background color of the viewport.
        /// </summary>
        public unsafe uint BackgroundColor
            {
            get
                {
                // Colours here are packed 32-bit values as produced by the native side.
                return Viewport_GetBackgroundColor(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        extern static UInt32 Viewport_GetBackgroundColor(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the color that provides the best contrast against the viewport's background.
        /// </summary>
        public unsafe uint ContrastToBackgroundColor
            {
            get
                {
                return Viewport_GetContrastToBackgroundColor(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        extern static UInt32 Viewport_GetContrastToBackgroundColor(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the hilite color for this viewport.
        /// </summary>
        public unsafe uint HiliteColor
            {
            get
                {
                return Viewport_GetHiliteColor(m_native);
                }
            }
        /// <summary>
        /// Get the hilite color to use in this viewport for the given path.
        /// </summary>
        public unsafe uint GetHiliteColor(DisplayPath path)
            {
            // A null path is allowed (allowNull true) and is passed to native code as a null
            // pointer.
            DgnPlatform.DisplayPath* nativeDisplayPath = DisplayPath.GetNativeDisplayPathP(path, true);
            System.UInt32 retVal = Viewport_GetComponentHiliteColor(m_native, nativeDisplayPath);
            // Keeps the path wrapper reachable until the native call has used its pointer.
            System.GC.KeepAlive(path);
            return retVal;
            }

        [DllImport("DgnPlatformNET")]
        extern static UInt32 Viewport_GetHiliteColor(Bentley.DgnPlatform.Viewport* viewport);

        [DllImport("DgnPlatformNET")]
        extern static UInt32 Viewport_GetComponentHiliteColor(Bentley.DgnPlatform.Viewport* viewport, DgnPlatform.DisplayPath* path);

        /// <summary>
        /// Determine whether this is the currently active viewport
        /// </summary>
        public unsafe bool IsActive
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Viewport_IsActive(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool Viewport_IsActive(Bentley.DgnPlatform.Viewport* viewport);

        public unsafe bool IsCameraOn
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Viewport_IsCameraOn(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool Viewport_IsCameraOn(Bentley.DgnPlatform.Viewport* viewport);

        public unsafe bool IsGridOn
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Viewport_IsGridOn(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool Viewport_IsGridOn(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Determine whether this viewport is viewing a 3d model
        /// </summary>
        public unsafe bool Is3dModel
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Viewport_Is3dModel(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool Viewport_Is3dModel(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Determine whether this viewport is on a sheet model.
        /// </summary>
        public unsafe bool IsSheetView
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Viewport_IsSheetView(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool Viewport_IsSheetView(Bentley.DgnPlatform.Viewport* viewport);

        public unsafe int ViewNumber
            {
            get
                {
                return Viewport_GetViewNumber(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        static extern Int32 Viewport_GetViewNumber(Bentley.DgnPlatform.Viewport* viewport);

        public unsafe int ScreenNumber
            {
            get
                {
                return Viewport_GetScreenNumber(m_native);
                }
            }
        [DllImport("DgnPlatformNET")]
        static extern Int32 Viewport_GetScreenNumber(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the Z value of the "origin of the active element display system."
        /// </summary>
        public unsafe double ActiveZRoot
            {
            get
                {
                return Viewport_GetActiveZRoot(m_native);
                }
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static double Viewport_GetActiveZRoot(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Adjusts a color so that it contrasts with another color. 
        /// </summary>
        /// <param name="thisColor">The color to adjust.</param>
        /// <param name="againstColor">The color against which the adjusted color must contrast.</param>
        /// <returns>The adjusted color.</returns>
        public unsafe uint AdjustColorForContrast(uint thisColor, uint againstColor)
            {
            // Both colours are passed as packed 32-bit values, unchanged.
            return Viewport_AdjustColorForContrast(m_native, thisColor, againstColor);
            }

        [DllImport("DgnPlatformNET")]
        static extern uint Viewport_AdjustColorForContrast(Bentley.DgnPlatform.Viewport* viewport, uint thisColor, uint againstColor);

        /// <summary>
        /// Make a transparency color with color and transparency
        /// </summary>
        public static uint MakeTrgbColor(int red, int green, int blue, int transparency)
            {
            // Each int is cast to UInt32 with no range check, so a negative value wraps, for
            // example -1 becomes 4294967295.
            return Viewport_MakeTrgbColor((UInt32)red, (UInt32)green, (UInt32)blue, (UInt32)transparency);
            }

        [DllImport("DgnPlatformNET")]
        static extern uint Viewport_MakeTrgbColor(uint red, uint green, uint blue, uint transparency);

        /// <summary>
        /// Apply transparency to a color.
        /// </summary>
        /// <param name="color">The color</param>
        /// <param name="transparency">The transparency</param>
        /// <returns>A transparency color.</returns>
        public static uint MakeColorTransparency(uint color, int transparency)
            {
            // A negative transparency wraps to a large unsigned value when cast.
            return Viewport_MakeColorTransparency(color, (System.UInt32)transparency);
            }

        [DllImport("DgnPlatformNET")]
        static extern uint Viewport_MakeColorTransparency(uint color, uint transparency);

        /// <summary>
        /// Apply transparency to a color if it is opaque.
        /// </summary>
        /// <param name="color">The color</param>
        /// <param name="transparency">The transparency</param>
        /// <returns>A transparency color.</returns>
        public static uint MakeTransparentIfOpaque(uint color, int transparency)
            {
            // Same cast as MakeColorTransparency; the native side decides whether the colour
            // counts as opaque.
            return Viewport_MakeTransparentIfOpaque(color, (System.UInt32)transparency);
            }

        [DllImport("DgnPlatformNET")]
        static extern uint Viewport_MakeTransparentIfOpaque(uint color, uint transparency);

        /// <summary>
        /// Ensure that this viewport's private color map is in sync with its file color map
        /// </summary>
        public unsafe void ResynchColorMap()
            {
            Viewport_ResynchColorMap(m_native);
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        static extern void Viewport_ResynchColorMap(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Set the overridden symbology color, weight and style.
        /// </summary>
        public unsafe void SetSymbologyRgb(int lineColorRGB, int fillColorRGB, int lineWeightIndex, int lineStyle)
            {
            // The two RGB ints are reinterpreted as unsigned, so values with the top bit set keep
            // their bit pattern.
            Viewport_SetSymbologyRgb(m_native, (UInt32)lineColorRGB, (UInt32)fillColorRGB, lineWeightIndex, lineStyle);
            }
        [DllImport("DgnPlatformNET")]
        extern static void Viewport_SetSymbologyRgb(Bentley.DgnPlatform.Viewport* viewport, UInt32 lineColorRGB, UInt32 fillColorRGB, Int32 lineWeightIndex, Int32 lineStyle);

        /// <summary>
        /// The root model for this viewport.
        /// </summary>
        /// <returns>DgnModel</returns>
        public unsafe DgnModel GetRootModel()
            {
            return Convert.DgnModelToManaged(Viewport_GetRootModel(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DgnModel* Viewport_GetRootModel(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the target model of this viewport.
        /// </summary>
        /// <returns>DgnModelRef</returns>
        public unsafe DgnModelRef GetTargetModel()
            {
            return Convert.DgnModelRefToManaged(Viewport_GetTargetModel(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DgnModelRef* Viewport_GetTargetModel(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get a structure that describes the mapping of this viewport.
        /// </summary>
        public unsafe ViewInformation GetViewInformation()
            {
            // The view information wrapper refers back to this viewport.
            return Convert.ViewInformationToManaged(Viewport_GetViewInformationP(m_native), this);
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static DgnPlatform.ViewInformation* Viewport_GetViewInformationP(Bentley.DgnPlatform.Viewport* viewport);

        /// <returns>DPoint3d</returns>
        public unsafe DPoint3d GetViewOrigin()
            {
            // The native point is copied into a managed DPoint3d value.
            return Convert.DPoint3dToManaged(Viewport_GetViewOrigin(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DPoint3d* Viewport_GetViewOrigin(DgnPlatform.Viewport* viewport);

        /// <returns>DPoint3d</returns>
        public unsafe DPoint3d GetViewDelta()
            {
            return Convert.DPoint3dToManaged(Viewport_GetViewDelta(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DPoint3d* Viewport_GetViewDelta(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get this viewport's ViewFlags.
        /// </summary>
        /// <returns>ViewFlags</returns>
        public unsafe ViewFlags GetViewFlags()
            {
            return Convert.ViewFlagsToManaged(Viewport_GetViewFlagsP(m_native));
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static DgnPlatform.ViewFlags* Viewport_GetViewFlagsP(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Marks a viewport for updating.
        /// </summary>
        public unsafe void SetNeedsRefresh()
            {
            // The bool returned by the native call is discarded.
            Viewport_SetNeedsRefresh(m_native);
            }
        [DllImport("DgnPlatformNET")]
        extern static bool Viewport_SetNeedsRefresh(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get active rotation (not root rotation!!) for a viewport.
        /// </summary>
        /// <returns>DMatrix3d</returns>
        public unsafe DMatrix3d GetRotation()
            {
            // This is the active rotation, not the root rotation; the two can differ.
            return Convert.DMatrix3dToManaged(Viewport_GetRotationP(m_native));
            }
        [DllImport("DgnPlatformNET")]
        static extern DgnPlatform.DMatrix3d* Viewport_GetRotationP(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get active scale (not root scale!!) for a viewport.
        /// </summary>
        /// <returns>DPoint3d</returns>
        public unsafe DPoint3d GetScale()
            {
            // This is the active scale, not the root scale.
            return Convert.DPoint3dToManaged(Viewport_GetScale(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DPoint3d* Viewport_GetScale(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the Root Camera parameters.
        /// </summary>
        public unsafe CameraParameters GetCameraRoot()
            {
            return Convert.MSCameraParamsToManaged(Viewport_GetCameraRoot(m_native));
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.MSCameraParams* Viewport_GetCameraRoot(DgnPlatform.Viewport* viewport);
        /// <summary>
        /// Get the ClipBound element currently attached to the viewport.
        /// </summary>
        /// <returns>The ClipBound element.</returns>
        public unsafe Element GetClipBoundElement()
            {
            // Converts whatever element the native side returns for the clip boundary.
            return Convert.ElementToManaged(Viewport_GetClipBoundElement(m_native));
            }
        [DllImport("DgnPlatformNET")]
        internal extern static DgnPlatform.Elements.Element* Viewport_GetClipBoundElement(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the ClipBound mask element currently attached to the viewport.
        /// </summary>
        /// <returns>The ClipBound mask element.</returns>
        public unsafe Element GetClipMaskElement()
            {
            return Convert.ElementToManaged(Viewport_GetClipMaskElement(m_native));
            }
        [DllImport("DgnPlatformNET")]
        internal extern static DgnPlatform.Elements.Element* Viewport_GetClipMaskElement(Bentley.DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the transformation from the root of this viewport's model to the viewing coordinate system.
        /// </summary>
        /// <returns>DMap4d The transformation matrix.</returns>
        public unsafe DMap4d GetRootToViewMap()
            {
            DMap4d managedObj;
            DgnPlatform.DMap4d* nativeObj = Viewport_GetRootToViewMap(m_native);
            // The assignment is replaced by the out argument on the next call.
            managedObj = new DMap4d();

            // Copies the native 4D map into the managed struct, so the result does not track later
            // view changes.
            Convert.DMap4dToManaged(out managedObj, nativeObj);

            return managedObj;
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DMap4d* Viewport_GetRootToViewMap(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the transformation from the root of this viewport's model to the normalized viewing coordinate system.
        /// </summary>
        /// <returns>DMap4d The transformation matrix.</returns>
        public unsafe DMap4d GetRootToNpcMap()
            {
            DMap4d managedObj;
            DgnPlatform.DMap4d* nativeObj = Viewport_GetRootToNpcMap(m_native);
            managedObj = new DMap4d();

            // Copies into the managed struct, as in GetRootToViewMap.
            Convert.DMap4dToManaged(out managedObj, nativeObj);

            return managedObj;
            }
        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DMap4d* Viewport_GetRootToNpcMap(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the transformation from active coordinates to root.
        /// </summary>
        public unsafe DMap4d GetActiveToRootMap()
            {
            DMap4d managedObj;
            DgnPlatform.DMap4d* nativeObj = Viewport_GetActiveToRootMap(m_native);
            managedObj = new DMap4d();

            // Copies into the managed struct, as in GetRootToViewMap.
            Convert.DMap4dToManaged(out managedObj, nativeObj);

            return managedObj;
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static DgnPlatform.DMap4d* Viewport_GetActiveToRootMap(DgnPlatform.Viewport* viewport);

        /// <summary>
        /// Get the value of a line width.
        /// </summary>
        /// <param name="index">The line width index.</param>
        /// <returns>An integer value for a line width</returns>
        public unsafe int GetIndexedLineWidth(int index)
            {
            // The index is passed on unchecked; the native side decides what an index outside its
            // range gives.
            return Viewport_GetIndexedLineWidth(m_native, index);
            }
        [DllImport("DgnPlatformNET")]
        extern static Int32 Viewport_GetIndexedLineWidth(Bentley.DgnPlatform.Viewport* viewport, Int32 index);

        /// <summary>
        /// Get the line pattern for an index.
        /// </summary>
        public unsafe uint GetIndexedLinePattern(int index)
            {
            return Viewport_GetIndexedLinePattern(m_native, index);
            }
        [DllImport("DgnPlatformNET")]
        extern static uint Viewport_GetIndexedLinePattern(Bentley.DgnPlatform.Viewport* viewport, Int32 index);

        /// <summary>
        /// Establish a viewport-specific minimum LOD for element display.
        /// </summary>
        /// <param name="minLOD">The minimum LOD</param>
        public unsafe void SetMinimumLOD(double minLOD)
            {
            Viewport_SetMinimumLOD(m_native, minLOD);
            }
        [DllImport("DgnPlatformNET")]
        extern static void Viewport_SetMinimumLOD(DgnPlatform.Viewport* viewport, Double minLOD);

        /// <summary>
        /// Synchs the viewport with its ViewInformation.
        /// </summary>
        /// <param name="saveInUndo">If true, the viewport's current definition is stored in the undo buffer.</param>
        /// <param name="updateViewTitle">If true, the viewport's title bar is updated.</param>
        /// <returns>SUCCESS if the view is updated.</returns>
        public unsafe BentleyStatus SynchWithViewInformation([MarshalAs(UnmanagedType.U1)] bool saveInUndo, [MarshalAs(UnmanagedType.U1)] bool updateViewTitle)
            {
            // The native int result is cast to BentleyStatus, so the two enums must keep the same
            // values.
            return (BentleyStatus) Viewport_SynchWithViewInformation(m_native, saveInUndo, updateViewTitle);
            }
        [DllImport("DgnPlatformNET")]
        extern static int Viewport_SynchWithViewInformation(DgnPlatform.Viewport* viewport, [MarshalAs(UnmanagedType.I1)] bool saveInUndo, [MarshalAs(UnmanagedType.I1)] bool updateViewTitle);
        }
}
