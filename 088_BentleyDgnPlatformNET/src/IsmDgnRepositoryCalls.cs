// Members the ISM design-file repository (018) and its support assembly (200) call.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;

[assembly: InternalsVisibleTo ("Bentley.Structural.Ism.DgnRepository.Support")]
[assembly: InternalsVisibleTo ("Bentley.Structural.Ism.DgnRepository")]

namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract partial class Element
        {
        /// <summary>The managed element of a native element handle; null for none.</summary>
        public static unsafe Element GetFromEditElementHandle (Bentley.DgnPlatform.EditElementHandle* eeh)
            {
            return WrapperHelper.ConvertElementToManaged (eeh);
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial struct RgbColorDef
        {
        /// <summary>From a packed value, red in the low byte.</summary>
        public RgbColorDef (int rgb) { R = (byte)(rgb & 0xff); G = (byte)((rgb >> 8) & 0xff); B = (byte)((rgb >> 16) & 0xff); }
        }

    public unsafe partial class DgnColorMap
        {
        /// <summary>
        /// An element colour for a true colour, beyond the file's 256 indexed colours: the file's table "ElementColors"
        /// keeps one entry per colour, so the same colour gives the same element colour.
        /// </summary>
        public static uint CreateElementColor (ref RgbColorDef colorDef, string bookName, string colorName, DgnFile dgnFile)
            {
            DesignFileData data = null == dgnFile ? null : NativeStore.File ((Bentley.DgnPlatform.DgnFile*)dgnFile.GetNative ().ToPointer ());
            if (null == data)
                return 0;
            string key = colorDef.ToInt ().ToString ();
            Dictionary<string, Dictionary<string, string>> table;
            int count = data.Tables.TryGetValue ("ElementColors", out table) ? table.Count : 0;
            Dictionary<string, string> entry = data.Entry ("ElementColors", key);
            string index;
            if (!entry.TryGetValue ("Index", out index))
                entry["Index"] = index = (256 + count).ToString ();
            return uint.Parse (index);
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionHandle
        {
        /// <summary>The level handle of a level definition (200's LevelHelper removes unused levels by it).</summary>
        public static unsafe implicit operator LevelHandle (LevelDefinitionHandle level)
            {
            return null == level ? null : new LevelHandle ((Bentley.DgnPlatform.LevelHandle*)level.GetNativeP (), level.m_cache);
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public static partial class DesignHistoryRestore
        {
        /// <summary>Restores the file to the revision (018's rollback passes the first flag only).</summary>
        public static StatusInt Restore (DgnFile file, RevisionNumber targetRevision, bool a2)
            {
            return Restore (file, targetRevision, a2, false);
            }
        }
    }

// The host's views as the ISM repository's default and standard views (018, IsmDgnModelViews) use them. The stand-in
// core keeps no view settings: a view group holds eight views, a named view is named in the file, geometry set on a
// view is not kept. A model's range is the range of its elements.
namespace Bentley.DgnPlatformNET
    {
    using System;
    using Bentley.GeometryNET;

    public partial class DgnModel
        {
        /// <summary>The range of the model's elements (a null range for none).</summary>
        public unsafe StatusInt GetRange (out DRange3d range)
            {
            range = DRange3d.NullRange;
            ModelData model = NativeStore.Model ((Bentley.DgnPlatform.DgnModel*)GetNative ().ToPointer ());
            if (null == model)
                return StatusInt.Error;
            foreach (ElementData e in model.LiveElements)
                if (e.IsGraphic && e.Range[0] <= e.Range[3])
                    {
                    range.Extend (new[] { new DPoint3d (e.Range[0], e.Range[1], e.Range[2]), new DPoint3d (e.Range[3], e.Range[4], e.Range[5]) });
                    }
            return StatusInt.Success;
            }
        }

    public unsafe partial class ViewGroup
        {
        /// <summary>A new view group of the model's file, holding its eight views.</summary>
        public static ViewGroup Create (DgnModel rootModel, bool makeActive, string name, bool useDefaultPresentation)
            {
            if (null == rootModel)
                return null;
            return new ViewGroup ((Bentley.DgnPlatform.ViewGroup*)NativeHeapBlock (64));
            }

        /// <summary>View viewNumber (0 to 7) of the group; null for another number.</summary>
        public ViewInfo GetViewInfo (int viewNumber)
            {
            if (viewNumber < 0 || viewNumber > 7)
                return null;
            return new ViewInfo (NewViewInfoBlock (), this);
            }

        /// <summary>Puts the view at that number (the stand-in keeps no view settings).</summary>
        public ViewGroupStatus SetViewInfo (ViewInfo viewInfo, int viewNumber)
            {
            return null == viewInfo || viewNumber < 0 || viewNumber > 7 ? ViewGroupStatus.BadArgument : ViewGroupStatus.Success;
            }

        /// <summary>A view's native block, with the block of its geometry (origin, delta, active depth) beside it.</summary>
        internal static Bentley.DgnPlatform.ViewInfo* NewViewInfoBlock ()
            {
            Bentley.DgnPlatform.ViewInfo* viewInfo = (Bentley.DgnPlatform.ViewInfo*)NativeHeapBlock (64);
            Bentley.DgnPlatform.Store.NativeBag.Set (viewInfo, "ViewGeomInfo", (IntPtr)NativeHeapBlock (512));
            return viewInfo;
            }

        internal static void* NativeHeapBlock (int size)
            {
            IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal (size);
            for (int i = 0; i < size; i++)
                ((byte*)p)[i] = 0;
            return p.ToPointer ();
            }
        }

    public unsafe partial class ViewInfo
        {
        public static ViewInfo Create (bool is3d)
            {
            return new ViewInfo (ViewGroup.NewViewInfoBlock (), null);
            }

        /// <summary>The name of a standard view: its enum name.</summary>
        public static string GetStandardViewName (StandardView standardView)
            {
            return standardView.ToString ();
            }

        /// <summary>The rotation (rows: the view's x, y and z axes in world coordinates) of a standard view by name; 0, or ERROR for no such view.</summary>
        public static int GetStandardViewByName (out DMatrix3d rotation, out StandardView standardView, string viewName)
            {
            rotation = DMatrix3d.Identity;
            if (!Enum.TryParse (viewName, true, out standardView) || StandardView.User == standardView || StandardView.NotInitialized == standardView)
                return 0x8000;
            double r = Math.Sqrt (0.5), s = Math.Sqrt (1.0 / 3.0), t = Math.Sqrt (1.0 / 6.0);
            switch (standardView)
                {
                case StandardView.Bottom: rotation = new DMatrix3d (1, 0, 0, 0, -1, 0, 0, 0, -1); break;
                case StandardView.Front: rotation = new DMatrix3d (1, 0, 0, 0, 0, 1, 0, -1, 0); break;
                case StandardView.Back: rotation = new DMatrix3d (-1, 0, 0, 0, 0, 1, 0, 1, 0); break;
                case StandardView.Left: rotation = new DMatrix3d (0, -1, 0, 0, 0, 1, -1, 0, 0); break;
                case StandardView.Right: rotation = new DMatrix3d (0, 1, 0, 0, 0, 1, 1, 0, 0); break;
                case StandardView.Iso: rotation = new DMatrix3d (r, r, 0, -t, t, 2 * t, s, -s, s); break;
                case StandardView.RightIso: rotation = new DMatrix3d (r, -r, 0, t, t, 2 * t, -s, -s, s); break;
                }
            return 0;
            }

        /// <summary>Sets origin, size and rotation of the view (the stand-in keeps no view settings).</summary>
        public StatusInt SetGeometry (DPoint3d origin, DPoint3d delta, DMatrix3d rotation)
            {
            return StatusInt.Success;
            }
        }

    public unsafe partial class ViewGeomInfo
        {
        public void SetRotation (ref DMatrix3d rotation) { }
        public void SetOrigin (ref DPoint3d origin) { }
        }

    public unsafe partial class NamedView
        {
        /// <summary>A new named view of the file; NameTooShort for an empty name.</summary>
        public static NamedViewStatus Create (out NamedView namedView, DgnFile dgnFile, string viewName)
            {
            namedView = null;
            if (String.IsNullOrEmpty (viewName))
                return NamedViewStatus.NameTooShort;
            namedView = new NamedView ((Bentley.DgnPlatform.NamedView*)ViewGroup.NativeHeapBlock (64));
            return NamedViewStatus.Success;
            }

        public NamedViewStatus SetViewInfo (ViewInfo viewInfo)
            {
            return NamedViewStatus.Success;
            }
        }
    }
