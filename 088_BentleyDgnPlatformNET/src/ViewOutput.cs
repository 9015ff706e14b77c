/*
 * Declares the contracts for sending drawing output to a view: ISprite exposes an image's hotspot
 * and size through out parameters, and IViewOutput takes geometry primitives, sweeps, complex
 * strings and shapes, clip transforms, symbology and sprites. Many IViewOutput members are
 * declared in Begin/End and Push/Pop pairs, such as BeginSweepExtrude with EndSweep,
 * BeginComplexShape with EndComplex, and PushTransClip with PopTransClip. Both interfaces extend
 * IDisposable, so callers are expected to dispose of instances when done.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A sprite that can be drawn into a view.
    /// </summary>
    public interface ISprite : IDisposable
        {
        /// <summary>
        /// Gets the hotspot of the sprite.
        /// </summary>
        /// <param name="hotspot">The hotspot</param>
        void GetHotspot(out Point hotspot);

        /// <summary>
        /// Gets the size of the sprite.
        /// </summary>
        /// <param name="size">The size</param>
        void GetSize(out Point size);
        }

    /// <summary>
    /// The IViewOutput interface extends IViewDraw with the draw geometry methods and view output methods.
    /// </summary>
    /// <see cref="IViewDraw"/>
    public interface IViewOutput : IDisposable
        {
        /// <summary>
        /// The U1 attribute marshals the result as a one-byte boolean across the interop boundary
        /// instead of the default four-byte Win32 BOOL, so a native one-byte bool is read
        /// correctly. The same attribute appears on every bool parameter and result below.
        /// </summary>
        bool IsOutputQuickVision { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// enableCap is passed as a plain int, unlike the bool flags elsewhere that use one-byte
        /// marshaling, so any nonzero value is left for the implementation to interpret.
        /// </summary>
        void BeginSweepProject(int enableCap);
        void BeginSweepExtrude(DVector3d extrusionP, int enableCap);
        void BeginSweepRevolve(DVector3d rPrimary, DVector3d rSecondary, DPoint3d rOrigin, double rPrimaryRadius, double rSecondaryRadius, DVector3d revAxis, double rSweep, int enableCap);
        void EndSweep();
        void BeginComplexString();
        void BeginComplexShape([MarshalAs(UnmanagedType.U1)] bool filled);
        void EndComplex();
        void AddDisconnect();
        ViewFlags GetDrawViewFlags();
        void SetDrawViewFlags(ViewFlags viewFlags);
        void ActivateMatSymb(ElementMatSymbology matSymb, uint subElemIndex);
        void ActivateOverrideMatSymb(OverrideMaterialSymbology ovrMatSymb);
        /// <summary>
        /// The point count travels separately in numPoints, while points and range are each typed
        /// as a single DPoint3d.
        /// </summary>
        void DrawLineString3d(int numPoints, DPoint3d points, DPoint3d range);
        /// <summary>
        /// The 2d variants take 2d points plus a zDepth, which supplies the depth that planar
        /// coordinates lack.
        /// </summary>
        void DrawLineString2d(int numPoints, DPoint2d points, double zDepth, DPoint2d range);
        void DrawPointString3d(int numPoints, DPoint3d points, DPoint3d range);
        void DrawPointString2d(int numPoints, DPoint2d points, double zDepth, DPoint2d range);
        void DrawArc3d(DPoint3d origin, double quaternion, DVector3d primary, DVector3d secondary, double r0, double r1, double start, double sweep, [MarshalAs(UnmanagedType.U1)] bool fill, DPoint3d range);
        void DrawArc2d(DPoint2d origin, double orientation, DVector2d primary, double r0, double r1, double start, double sweep, [MarshalAs(UnmanagedType.U1)] bool filled, double zDepth, DPoint2d range);
        void DrawShape3d(int numPoints, DPoint3d points, [MarshalAs(UnmanagedType.U1)] bool filled, DPoint3d range);
        void DrawShape2d(int numPoints, DPoint2d points, [MarshalAs(UnmanagedType.U1)] bool filled, double zDepth, DPoint2d range);
        void DrawCone(DVector3d primary, DVector3d secondary, DPoint3d center0, DPoint3d center1, double r0, double r1, [MarshalAs(UnmanagedType.U1)] bool cap);
        void DrawBox(DVector3d primary, DVector3d secondary, DPoint3d basePoint, DPoint3d topPoint, double baseWidth, double baseLength, double topWidth, double topLength, [MarshalAs(UnmanagedType.U1)] bool cap);
        void DrawSphere(DVector3d primary, DVector3d secondary, DPoint3d center, double radius, double height, double startAngle, double sweepAngle);
        void DrawBSplineCurve(MSBsplineCurve curve, [MarshalAs(UnmanagedType.U1)] bool filled);
        void DrawTorus(DVector3d primary, DVector3d secondary, DPoint3d origin, double radius, double tubeRadius, double sweep, [MarshalAs(UnmanagedType.U1)] bool cap);
        void DrawTextString(TextString text, double zDepth);
        void DrawBSplineSurface(MSBsplineSurface surface);
        /// <summary>
        /// trans and clipPlaneSet are pushed together as one entry, and displayCut is a one-byte
        /// bool.
        /// </summary>
        void PushTransClip(DTransform3d trans, ClipPlaneSet clipPlaneSet, [MarshalAs(UnmanagedType.U1)] bool displayCut);
        void PushTransClipDescr(DTransform3d trans, ClipDescr clip);
        void PopTransClip();
        void PopAll();
        void AddIndexPolys(PolyfaceHeader meshData);
        /// <summary>
        /// The StatusInt result reports success or failure, while the number of faces comes back
        /// through the out parameter faceCount. pixelSize is passed in as a double.
        /// </summary>
        StatusInt DrawBody(SolidKernelEntity entity, out int faceCount, double pixelSize);
        void BeginMultiSymbologyBody();
        StatusInt EndMultiSymbologyBody();
        [return: MarshalAs(UnmanagedType.U1)]
        bool WantEdgeId();

        void SetToViewCoords([MarshalAs(UnmanagedType.U1)] bool yesNo);
        void SetSymbology(int lineColorRGB, int fillColorRGB, int lineWidth, int linePattern);
        /// <summary>
        /// repetitions is passed by reference but marked [In], which declares it as input only for
        /// marshaling. gridsPerRef is unsigned, so it cannot be negative.
        /// </summary>
        void DrawGrid([MarshalAs(UnmanagedType.U1)] bool doIsoGrid, [MarshalAs(UnmanagedType.U1)] bool drawDots, DPoint3d gridOrigin, DVector3d xVector, DVector3d yVector, uint gridsPerRef, [In] ref Point repetitions);
        /// <summary>
        /// The bool result is marshaled as one byte, and transparency is passed as a plain int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DrawSprite(ISprite sprite, DPoint3d location, DPoint3d xVec, int transparency);
        void PopRenderOverrides();
        }
    }
