// Stands in for the parts of the CAD host's V8-era native core that Bentley.IfcIO (172) calls besides those 103
// uses: element descriptor and geometry buffer layouts, the progress dialog, message output, dependency tracking,
// the clock and a model's units. Over the in-memory design file of stubs/DgnPlatform, whose coordinates are in
// meters (one unit of resolution a meter). No dialogs are shown: progress and messages go to standard output.
using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Store;

namespace Bentley
    {
    /// <summary>The host's completion-bar dialog.</summary>
    public partial struct guidialog { internal int handle; }
    }

namespace Bentley.Ustn
    {
    /// <summary>An element descriptor: a chain of descriptors, each holding an element and, for a complex element, its components.</summary>
    public unsafe partial struct msElementDescr
        {
        public MSElementDescrH h;
        public msElementUnion el;
        }

    public unsafe partial struct MSElementDescrH
        {
        public msElementDescr* next, previous, myHeader, firstElem;
        public int isHeader, isValid;
        public DgnModelRef* dgnModelRef;
        public IElementRef* elementRef;
        }

    /// <summary>An element's data as the host lays it out; only its header is read here.</summary>
    public partial struct msElementUnion { public Elm_hdr ehdr; }

    public partial struct Elm_hdr { public int type, level; public ulong uniqueId; }

    public partial struct _dPoint2d { public double x, y; }

    /// <summary>A B-spline's parameters.</summary>
    public partial struct bSplineParam { public int order, closed, numPoles, numKnots, numRules; }

    /// <summary>A link of a parameter-space boundary across a surface seam.</summary>
    public unsafe partial struct seamLink
        {
        public _dPoint2d start, endNext;
        public _dPoint2d* startPrev, end;
        }

    public unsafe partial class UstnNativeModule
        {
        static bool s_dependencyTrackingDisabled;
        static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew ();

        /// <summary>Units of resolution per meter of a model: the stand-in's design files hold meters.</summary>
        public static double mdlModelRef_getUorPerMeter (DgnModelRef* modelRef) { return null == modelRef ? 0.0 : 1.0; }

        /// <summary>Switches the host's dependency tracking off (nonzero) or on; nothing depends on it in the stand-in.</summary>
        public static void mdlDependency_setTrackingDisabled (int disabled) { s_dependencyTrackingDisabled = 0 != disabled; }

        /// <summary>1 when the host runs with graphics; the stand-in host has none.</summary>
        public static int mdlSystem_isGraphicsInitialized () { return 0; }

        /// <summary>Milliseconds of the host's clock.</summary>
        public static double osTime_getCurrentMillis () { return s_clock.Elapsed.TotalMilliseconds; }

        /// <summary>Writes a printf-style message (%% gives %) to the host's message output (standard output here).</summary>
        public static void mdlOutput_printf (int priority, sbyte* message)
            {
            if (null != message)
                Console.WriteLine (Marshal.PtrToStringAnsi ((IntPtr)message).Replace ("%%", "%"));
            }

        /// <summary>Updates the completion bar of a progress dialog with its message and percent.</summary>
        public static void mdlDialog_updateCompletionBar (guidialog* dialog, sbyte* message, int percent)
            {
            if (null != dialog)
                Console.WriteLine ("{0} {1}%", null == message ? "" : Marshal.PtrToStringAnsi ((IntPtr)message), percent);
            }

        /// <summary>Attaches a rendering material to an element descriptor; the stand-in design file keeps no materials on elements.</summary>
        public static int mdlElmdscr_setMaterialId (msElementDescr** ppDescr, ulong materialId)
            {
            return null == ppDescr || null == *ppDescr || 0 == materialId ? 32768 : 0;
            }

        /// <summary>Appends a point to a growing buffer of points, doubling the buffer when it is full.</summary>
        public static int mdlBuffer_typeDpoint2d (_dPoint2d** buffer, int* bufferSize, int* count, _dPoint2d* point)
            {
            if (*count >= *bufferSize)
                {
                int size = Math.Max (16, 2 * *bufferSize);
                *buffer = (_dPoint2d*)(null == *buffer ? Marshal.AllocHGlobal (size * sizeof (_dPoint2d)) : Marshal.ReAllocHGlobal ((IntPtr)(*buffer), (IntPtr)(size * sizeof (_dPoint2d))));
                *bufferSize = size;
                }
            (*buffer)[(*count)++] = *point;
            return 0;
            }

        /// <summary>A new element of that type in the model; a non-graphic one carries data (such as EC instances) but is not drawn.</summary>
        public static IElementRef* AddElement (DgnModelRef* modelRef, int type, bool isGraphic)
            {
            ModelData model = null == modelRef ? null : (ModelData)NativeObjects.Target (modelRef);
            if (null == model)
                return null;
            ElementData e = model.AddElement (new ElementData { Type = type, IsGraphic = isGraphic });
            return NativeObjects.Ptr<IElementRef> (e);
            }
        }
    }
