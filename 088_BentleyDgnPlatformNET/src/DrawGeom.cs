/*
 * Declares the geometry-output contract. IDrawGeom takes line and point strings, arcs, shapes,
 * solids, B-spline curves and surfaces, text, meshes and kernel bodies, along with symbology, view
 * flags, sweep and complex brackets, and a transform/clip stack. ICachedDraw inherits IDrawGeom
 * and IDisposable and redeclares every IDrawGeom member; only the view-flag pair changes type, to
 * ValueType. Each bool parameter and return carries UnmanagedType.U1, so it crosses to native code
 * as a single byte.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Provides the draw geometry methods.
    /// </summary>
    public interface IDrawGeom
        {
        bool IsOutputQuickVision { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// enableCap is an int, not a bool, so unlike the other flags it gets no one-byte
        /// marshalling, and how a nonzero value is read is up to the implementer.
        /// </summary>
        void BeginSweepProject(int enableCap);
        void BeginSweepExtrude(DVector3d extrusionP, int enableCap);
        void BeginSweepRevolve(DVector3d rPrimary, DVector3d rSecondary, DPoint3d rOrigin, double rPrimaryRadius, double rSecondaryRadius, DVector3d revAxis, double rSweep, int enableCap);
        /// <summary>
        /// Closes any of the three sweep begins; no begin call returns a handle, so only the
        /// implementer tracks which sweep is open and what was drawn since it began.
        /// </summary>
        void EndSweep();
        void BeginComplexString();
        void BeginComplexShape([MarshalAs(UnmanagedType.U1)] bool filled);
        /// <summary>
        /// Shared end for both complex begins; only BeginComplexShape carries a filled flag, so
        /// fill is fixed when the shape is opened, not when it is closed.
        /// </summary>
        void EndComplex();
        void AddDisconnect();
        ViewFlags GetDrawViewFlags();
        void SetDrawViewFlags(ViewFlags viewFlags);
        void ActivateMatSymb(ElementMatSymbology matSymb, uint subElemIndex);
        void ActivateOverrideMatSymb(OverrideMaterialSymbology ovrMatSymb);
        void DrawLineString3d(int numPoints, DPoint3d points, DPoint3d range);
        void DrawLineString2d(int numPoints, DPoint2d points, double zDepth, DPoint2d range);
        void DrawPointString3d(int numPoints, DPoint3d points, DPoint3d range);
        void DrawPointString2d(int numPoints, DPoint2d points, double zDepth, DPoint2d range);
        void DrawArc3d(DPoint3d origin, double quaternion, DVector3d primary, DVector3d secondary, double r0, double r1, double start, double sweep, [MarshalAs(UnmanagedType.U1)] bool fill, DPoint3d range);
        /// <summary>
        /// Unlike DrawArc3d, the 2d arc takes one primary vector plus an orientation value and a
        /// zDepth, and calls its fill flag filled.
        /// </summary>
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
        /// Both push forms pair with the same PopTransClip: one takes a ClipPlaneSet and a
        /// display-cut flag, the other a ClipDescr. PopAll takes no count.
        /// </summary>
        void PushTransClip(DTransform3d trans, ClipPlaneSet clipPlaneSet, [MarshalAs(UnmanagedType.U1)] bool displayCut);
        void PushTransClipDescr(DTransform3d trans, ClipDescr clip);
        void PopTransClip();
        void PopAll();
        void AddIndexPolys(PolyfaceHeader meshData);
        /// <summary>
        /// faceCount is an out parameter, so C# forces every implementation to assign it even when
        /// the returned StatusInt signals failure; read the status before relying on the count.
        /// </summary>
        StatusInt DrawBody(SolidKernelEntity entity, out int faceCount, double pixelSize);
        void BeginMultiSymbologyBody();
        /// <summary>
        /// BeginMultiSymbologyBody returns nothing, so a failure anywhere in the multi-symbology
        /// bracket surfaces only in this StatusInt.
        /// </summary>
        StatusInt EndMultiSymbologyBody();
        [return: MarshalAs(UnmanagedType.U1)]
        bool WantEdgeId();
        }

    /// <summary>
    /// Provides the draw geometry methods for cached graphics.
    /// </summary>
    public interface ICachedDraw : IDisposable, IDrawGeom
        {
        /// <summary>
        /// This has the same signature as the IDrawGeom member it hides, as does every ICachedDraw
        /// member except the view-flag pair, so one public implementation serves both interfaces.
        /// </summary>
        bool IsOutputQuickVision { [return: MarshalAs(UnmanagedType.U1)] get; }

        void BeginSweepProject(int enableCap);
        void BeginSweepExtrude(DVector3d extrusionP, int enableCap);
        void BeginSweepRevolve(DVector3d rPrimary, DVector3d rSecondary, DPoint3d rOrigin, double rPrimaryRadius, double rSecondaryRadius, DVector3d revAxis, double rSweep, int enableCap);
        void EndSweep();
        void BeginComplexString();
        void BeginComplexShape([MarshalAs(UnmanagedType.U1)] bool filled);
        void EndComplex();
        void AddDisconnect();
        /// <summary>
        /// This differs from the inherited GetDrawViewFlags only by return type, so an implementing
        /// class cannot expose both as public methods of that name; at least one must be an
        /// explicit interface implementation. Callers receive a ValueType and must cast it.
        /// </summary>
        ValueType GetDrawViewFlags();
        /// <summary>
        /// This takes ValueType, a different parameter type from the inherited
        /// SetDrawViewFlags(ViewFlags), so ICachedDraw carries both overloads and an implementer
        /// has to provide both.
        /// </summary>
        void SetDrawViewFlags(ValueType viewFlags);
        void ActivateMatSymb(ElementMatSymbology matSymb, uint subElemIndex);
        void ActivateOverrideMatSymb(OverrideMaterialSymbology ovrMatSymb);
        void DrawLineString3d(int numPoints, DPoint3d points, DPoint3d range);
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
        void PushTransClip(DTransform3d trans, ClipPlaneSet clipPlaneSet, [MarshalAs(UnmanagedType.U1)] bool displayCut);
        void PushTransClipDescr(DTransform3d trans, ClipDescr clip);
        void PopTransClip();
        void PopAll();
        void AddIndexPolys(PolyfaceHeader meshData);
        StatusInt DrawBody(SolidKernelEntity entity, out int faceCount, double pixelSize);
        void BeginMultiSymbologyBody();
        StatusInt EndMultiSymbologyBody();
        [return: MarshalAs(UnmanagedType.U1)]
        bool WantEdgeId();
        }
    }
