// The conversions from native values to managed ones that 088's own classes call.
// Named groups, model refs, model infos, fonts and character streams are wrapped for real; views' camera and
// map values and materials' previews and palette lists stay plain (the stand-in has no views or renderer).
using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    partial class Convert
        {
        internal static unsafe Point2d Point2dToManaged (void* native) { return default (Point2d); }
        internal static unsafe PaletteInfo[] PaletteListToManaged (void* native) { return new PaletteInfo[0]; }
        internal static unsafe SheetDefinition SheetDefToManaged (Bentley.DgnPlatform.SheetDef* native, ModelInfo container) { return null == native ? null : new SheetDefinition (native, container); }
        internal static unsafe ModelInfo ModelInfoToManaged (Bentley.DgnPlatform.ModelInfo* native) { return null == native ? null : new ModelInfo (native); }
        internal static unsafe ReferencedByCollection ReferencedByArrayToManaged (void* native) { return new ReferencedByCollection (new List<DgnAttachment> ()); }
        internal static unsafe NamedGroupMember NamedGroupMemberToManaged (Bentley.DgnPlatform.NamedGroupMember* native, NamedGroup container) { return null == native ? null : new NamedGroupMember (native, container); }
        internal static NamedGroupFlags NamedGroupFlagsToManaged (uint native) { return new NamedGroupFlags (native); }
        internal static NamedGroupMemberFlags NamedGroupMemberFlagsToManaged (uint native) { return new NamedGroupMemberFlags (native); }
        internal static unsafe DgnModelRef ModelRefToManaged (Bentley.DgnPlatform.DgnModelRef* native) { return DgnModelRefToManaged (native); }
        internal static unsafe Bentley.GeometryNET.DTransform3d TransformToManaged (Bentley.Transform* native)
            {
            if (null == native)
                return Bentley.GeometryNET.DTransform3d.Identity;
            double* f = native->form3d;
            return new Bentley.GeometryNET.DTransform3d (f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11]);
            }
        internal static unsafe CharStream CharStreamToManaged (Bentley.DgnPlatform.CharStream* native, object container) { return null == native ? null : new CharStream (native, container); }
        internal static unsafe DgnFont NullableDgnFontToManaged (Bentley.DgnPlatform.DgnFont* native, object container) { return null == native ? null : new DgnFont (native, container); }
        internal static unsafe ViewGroup ViewGroupToManaged (Bentley.DgnPlatform.ViewGroup* native) { return null == native ? null : new ViewGroup (native); }
        internal static unsafe ViewInformation ActiveViewInfoToManaged (Bentley.DgnPlatform.ViewInfo* native, object container) { return null == native ? null : new ViewInformation (native, container); }
        internal static unsafe ViewportInformation ActiveViewPortInfoToManaged (Bentley.DgnPlatform.ViewPortInfo* native, object container) { return null == native ? null : new ViewportInformation (native, container); }
        internal static unsafe ValueType CameraInfoToManaged (Bentley.DgnPlatform.CameraInfo* native) { return default (CameraInfo); }
        internal static unsafe DgnModel pzl (Bentley.DgnPlatform.DgnModel* native) { return DgnModelToManaged (native); }
        internal static unsafe DgnFile pzk (Bentley.DgnPlatform.DgnFile* native) { return DgnFileToManaged (native); }
        internal static unsafe ViewInformation ViewInformationToManaged (Bentley.DgnPlatform.ViewInformation* native, object container) { return null == native ? null : new ViewInformation ((Bentley.DgnPlatform.ViewInfo*)native, container); }
        internal static unsafe Bentley.GeometryNET.DMatrix3d DMatrix3dToManaged (Bentley.DgnPlatform.DMatrix3d* native) { return Bentley.GeometryNET.DMatrix3d.Identity; }
        internal static unsafe CameraParameters MSCameraParamsToManaged (Bentley.DgnPlatform.MSCameraParams* native) { return null; }
        internal static unsafe void DMap4dToManaged (out DMap4d managed, Bentley.DgnPlatform.DMap4d* native) { managed = default (DMap4d); }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ElementToManaged (Bentley.DgnPlatform.EditElementHandle* native) { return EditElementToManaged (native); }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ElementToManaged (Bentley.DgnPlatform.Elements.Element* native) { return null; }
        internal static unsafe Bentley.GeometryNET.DPoint3d DPoint3dToManaged (Bentley.DgnPlatform.DPoint3d* native) { return DPoint3dToManaged ((Bentley.DPoint3d*)native); }
        internal static unsafe Bentley.GeometryNET.DMatrix3d RotMatrixToManaged (Bentley.GeometryNET.Structs.RotMatrix* native) { return Bentley.GeometryNET.DMatrix3d.Identity; }
        internal static unsafe string ToManaged (StdWString* native) { return null == native ? null : Bentley.DgnPlatform.Store.NativeBag.Get<string> (native, "Value"); }
        internal static unsafe string WStringToManaged (StdWString* native) { return ToManaged (native); }
        internal static unsafe string WStringToManaged (Bentley.WString* native) { return null == native ? null : Bentley.DgnPlatform.Store.NativeBag.Get<string> (native, "Value"); }
        internal static unsafe DgnModel ToManaged (Bentley.DgnPlatform.DgnModel* native) { return DgnModelToManaged (native); }
        }

    public partial class NamedGroupFlags { internal NamedGroupFlags (uint bits) { m_native = BitConverter.GetBytes (bits); } }
    public partial class NamedGroupMemberFlags { internal NamedGroupMemberFlags (uint bits) { m_native = BitConverter.GetBytes (bits); } }
    public unsafe partial class ModelInfo { internal ModelInfo (Bentley.DgnPlatform.ModelInfo* native) { m_native = native; } }

    partial class WrapperHelper
        {
        internal static unsafe Bentley.GeometryNET.DPoint3d ConvertDPoint3dToManaged (Bentley.DPoint3d* native) { return Convert.DPoint3dToManaged (native); }
        internal static unsafe Bentley.GeometryNET.DMatrix3d ConvertRotMatrixToManaged (Bentley.GeometryNET.Structs.RotMatrix* native) { return Bentley.GeometryNET.DMatrix3d.Identity; }
        internal static unsafe DisplayStyle ConvertDisplayStyleToManaged (Bentley.DgnPlatform.DisplayStyle* native) { return Convert.DisplayStyleToManaged (native); }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ConvertElementToManaged (Bentley.DgnPlatform.ElementRefBase* native) { return Convert.ElementToManaged (native); }
        }
    }
