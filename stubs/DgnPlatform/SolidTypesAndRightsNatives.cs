// Stands in for the CAD platform's native solid-modelling containers and element structures as far as the ISM
// design-file repository's support assembly (200: SolidGeometryHelper, MemberFeature, FeaturesHelper, BooleanHelper,
// IsmCurveMemberGraphics) names them.
namespace Bentley.bentley_containers
    {
    /// <summary>A native list of solids (bvector of solid-kernel entities).</summary>
    public unsafe partial struct DVectorList { }
    /// <summary>A native list of solid entities.</summary>
    public unsafe partial struct SolidEntityList { }
    /// <summary>A native vector of member solids.</summary>
    public unsafe partial struct SolidVector { }
    /// <summary>A native deque of section solids.</summary>
    public unsafe partial struct dq { }
    }

namespace Bentley
    {
    /// <summary>A native 3d face (plane) entity of the solid kernel.</summary>
    public unsafe partial struct Dt3dface { }
    /// <summary>A native element buffer.</summary>
    public unsafe partial struct DgnElementNative { }
    /// <summary>One operand of a native Boolean operation.</summary>
    public unsafe partial struct BooleanOperand { }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>
    /// The host's digital-rights calls that the ISM repository (200, IsmDigitalRights) binds from DgnPlatform.dll, over
    /// the protection kept by <see cref="DigitalRightsManager"/> (entry "DigitalRights/Protection" of the design file).
    /// A file that is protected with a password grants no write permission and cannot be made writeable; a read-only
    /// file neither.
    /// </summary>
    public static unsafe class IsmDigitalRightsNatives
        {
        public static bool mdlDgnFileObj_checkDigitalRightPermission (DgnFile* dgnFile, DgnFile.DigitalRight right)
            {
            Store.DesignFileData d = NativeStore.File (dgnFile);
            if (null == d)
                return false;
            if (DgnFile.DigitalRight.WRITABLE_ON_WRITABLE_PERMISSION == right && d.ReadOnly)
                return false;
            if (!DigitalRightsManager.IsProtected (dgnFile))
                return true;
            string mode;
            d.Entry ("DigitalRights", "Protection").TryGetValue ("Mode", out mode);
            return "Password" != mode;
            }

        public static int mdlDrm_makeWriteable (DgnFileBase* dgnFile)
            {
            DgnFile* f = (DgnFile*)dgnFile;
            if (!mdlDgnFileObj_checkDigitalRightPermission (f, DgnFile.DigitalRight.WRITABLE_ON_WRITABLE_PERMISSION))
                return DgnPlatformNativeModule.ERROR;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> t;
            if (NativeStore.File (f).Tables.TryGetValue ("DigitalRights", out t))
                t.Remove ("Protection");
            f->m_dirty = true;
            return DgnPlatformNativeModule.SUCCESS;
            }

        public static void mdlDrm_notifyFileRightsAboutToChange (DgnFileBase* dgnFile, DgnSaveReasons saveReasons, double percentComplete)
            {
            ((DgnFile*)dgnFile)->m_dirty = true;
            }
        }
    }
