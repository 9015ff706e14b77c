// Conversions between the native core's values and 088's managed ones that Convert's callers use:
// points, colors, strings and vectors are copied; native objects are wrapped in (or looked up as) their managed peers.
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    unsafe internal abstract partial class Convert
        {
        internal static Bentley.GeometryNET.RgbFactor RgbFactorToManaged (Bentley.RgbFactor native) { return new Bentley.GeometryNET.RgbFactor (native.red, native.green, native.blue); }

        internal static string WStringToManaged (char* native) { return null == native ? null : new string (native); }

        internal static Bentley.GeometryNET.DPoint2d DPoint2dToManaged (Bentley.DPoint2d* native) { return null == native ? default (Bentley.GeometryNET.DPoint2d) : new Bentley.GeometryNET.DPoint2d (native->x, native->y); }
        internal static Bentley.GeometryNET.DPoint2d[] DPoint2dToManaged (Bentley.DPoint2d* native, int count)
            {
            Bentley.GeometryNET.DPoint2d[] values = new Bentley.GeometryNET.DPoint2d[null == native ? 0 : count];
            for (int i = 0; i < values.Length; ++i)
                values[i] = DPoint2dToManaged (native + i);
            return values;
            }
        internal static Bentley.GeometryNET.DPoint3d DPoint3dToManaged (Bentley.DPoint3d* native) { return null == native ? default (Bentley.GeometryNET.DPoint3d) : new Bentley.GeometryNET.DPoint3d (native->x, native->y, native->z); }
        internal static Bentley.GeometryNET.DPoint3d[] DPoint3dToManaged (Bentley.DPoint3d* native, int count)
            {
            Bentley.GeometryNET.DPoint3d[] values = new Bentley.GeometryNET.DPoint3d[null == native ? 0 : count];
            for (int i = 0; i < values.Length; ++i)
                values[i] = DPoint3dToManaged (native + i);
            return values;
            }
        internal static double[] DoubleVectorToManaged (double* native, int count)
            {
            double[] values = new double[null == native ? 0 : count];
            for (int i = 0; i < values.Length; ++i)
                values[i] = native[i];
            return values;
            }

        internal static BitMask BitMaskToManaged (Bentley.BitMask* native) { return null == native ? null : new BitMask (native); }
        internal static DgnFont DgnFontPtrToManaged (Bentley.DgnPlatform.DgnFont* native, DgnFile dgnFile) { return null == native ? null : new DgnFont (native, dgnFile); }
        internal static DgnLink DgnLinkToManaged (Bentley.DgnPlatform.DgnLink* native) { return null == native ? null : new DgnLink ((Bentley.DgnPlatform.NativeLink*)native); }
        internal static DgnGlyph DgnGlyphToManaged (Bentley.DgnPlatform.DgnGlyph* native) { return null == native ? null : new DgnGlyph (native); }
        internal static DgnFile ToDgnFileNET (Bentley.DgnPlatform.DgnFile* native) { return null == native ? null : DgnFile.GetManagedDgnFile (native); }
        internal static DgnFile ofn (Bentley.DgnPlatform.DgnFile* native) { return ToDgnFileNET (native); }
        /// <summary>A native model reference of the stand-in core is a model: its managed model.</summary>
        internal static DgnModelRef DgnModelRefToManaged (Bentley.DgnPlatform.DgnModelRef* native) { return null == native ? null : DgnModel.GetManagedDgnModel ((Bentley.DgnPlatform.DgnModel*)native); }
        internal static DgnModelRef pzm (Bentley.DgnPlatform.DgnModelRef* native) { return DgnModelRefToManaged (native); }
        internal static DisplayStyle DisplayStyleToManaged (Bentley.DgnPlatform.DisplayStyle* native) { return null == native ? null : DisplayStyle.CreateFromNative (new IntPtr (native)); }
        internal static Bentley.DgnPlatformNET.Elements.Element ElementToManaged (Bentley.DgnPlatform.ElementRefBase* native) { return PersistentElementRefToManaged ((Bentley.DgnPlatform.PersistentElementRef*)native); }
        internal static Bentley.DgnPlatformNET.Elements.Element ElementHandleToManaged (Bentley.DgnPlatform.ElementHandle* native) { return null == native ? null : PersistentElementRefToManaged (Bentley.DgnPlatform.NativeStore.RefOf (native)); }
        internal static LevelCache WrapLevelCache (Bentley.DgnPlatform.LevelCache* native, object container) { return null == native ? null : new LevelCache ((Bentley.DgnPlatform.PersistentLevelCache*)native, container); }
        internal static Viewport ViewportToManaged (Bentley.DgnPlatform.Viewport* native, object container) { return null == native ? null : new Viewport (native, container); }
        internal static AuxiliaryCoordinateSystem IAuxCoordSysToManaged (Bentley.DgnPlatform.IAuxCoordSys* native, object container) { return null == native ? null : new AuxiliaryCoordinateSystem (native, container); }
        internal static LsEntry LsEntryToManaged (Bentley.DgnPlatform.LsEntry* native, object container) { return null == native ? null : new LsEntry (native, container); }
        internal static LineStyleSymbology LineStyleSymbToManaged (Bentley.DgnPlatform.LineStyleSymb* native) { return null == native ? null : new LineStyleSymbology (native); }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class DisplayStyle
        {
        /// <summary>The managed display style over a native one.</summary>
        internal static unsafe DisplayStyle CreateFromNative (IntPtr native)
            {
            return IntPtr.Zero == native ? null : new DisplayStyle { m_native = (Bentley.DgnPlatform.DisplayStyle*)native };
            }
        }
    }
