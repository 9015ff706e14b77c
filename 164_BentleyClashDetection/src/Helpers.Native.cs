// More of the C++/CLI half of the clash-detection assembly, written from its callers: units and caches of the job's
// file, the rule filter that the engine runs before detection, the EC helpers of the rule subjects, the feature
// checks (asked of the host's feature gate, which refuses), the markup model lookups and the element helpers of the
// results, over the host stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.PowerPlatform;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    /// <summary>Caches and distances of the host's files (one unit system in the stand-in: distances keep their value).</summary>
    internal static unsafe class DgnPlatformHelper
        {
        internal static int GetDefaultModelId (DgnFile* file) { return null == file ? -1 : ((DesignFileData)NativeObjects.Target (file)).Models.Select (m => m.Id).DefaultIfEmpty (-1).First (); }

        internal static DgnCache* GetDgnCache (DgnFile* file, int modelId, bool fillCache)
            {
            DesignFileData data = null == file ? null : (DesignFileData)NativeObjects.Target (file);
            ModelData model = null == data ? null : data.FindModel (modelId);
            return null == model ? null : NativeObjects.Ptr<DgnCache> (NativeObjects.ModelCache (model));
            }

        internal static DgnCache* GetModelCache (DgnModelRef* model) { return UstnNativeModule.mdlModelRef_getCache (model); }

        internal static double ConvertDistance (double distance, DgnCache* from, DgnCache* to)
            {
            return distance * UnitsHelper.GetUorPerMeter (to) / UnitsHelper.GetUorPerMeter (from);
            }
        }

    internal static unsafe class UnitsHelper
        {
        internal static double GetUorPerMeter (DgnCache* cache) { return Module1.UorPerMeter; }
        }

    public partial class InterferenceJob
        {
        void WriteDistanceElement (XmlWriter writer, string name, double uors)
            {
            writer.WriteElementString (name, XmlConvert.ToString (uors));
            }
        }

    public sealed unsafe partial class ClashItemRuleSubject
        {
        /// <summary>The EC instances of the element, loaded once and followed through relationships as deep as asked.</summary>
        public IList<IECInstance> GetInstances (uint relationDepth)
            {
            if (null == m_instanceListCache || m_relationDepthCache < relationDepth)
                {
                m_instanceListCache = QueryHelper.GetInstancesOnElement (m_elemRef, m_modelRef, false, (int)relationDepth);
                m_relationDepthCache = relationDepth;
                }
            return m_instanceListCache;
            }
        }

    public partial class InstanceHelper
        {
        static bool SameInstance (IECInstance a, IECInstance b)
            {
            return ReferenceEquals (a, b) || (null != a && null != b && a.InstanceId == b.InstanceId && a.ClassDefinition.Name == b.ClassDefinition.Name);
            }

        static IEnumerable<IECInstance> Related (IECInstance instance, IECClass[] relationshipClasses)
            {
            foreach (IECRelationshipInstance relationship in instance.GetRelationshipInstances ())
                if (null == relationshipClasses || relationshipClasses.Any (c => c.Is (relationship.ClassDefinition)))
                    yield return SameInstance (relationship.Source, instance) ? relationship.Target : relationship.Source;
            }

        /// <summary>True when a relationship (of one of the classes, or of any class) joins the two instances.</summary>
        public static bool InstancesAreRelated (IECInstance a, IECInstance b, params IECClass[] relationshipClasses)
            {
            if (null == a || null == b)
                return false;
            if (null != relationshipClasses && 0 == relationshipClasses.Length)
                relationshipClasses = null;
            return Related (a, relationshipClasses).Any (r => SameInstance (r, b));
            }

        /// <summary>True when a is related through the first class and b through the second to one same instance.</summary>
        public static bool InstancesAreRelatedToCommonInstance (IECInstance a, IECInstance b, IECRelationshipClass relationshipA, IECRelationshipClass relationshipB)
            {
            List<IECInstance> commonA = Related (a, new IECClass[] { relationshipA }).ToList ();
            return Related (b, new IECClass[] { relationshipB }).Any (r => commonA.Any (c => SameInstance (c, r)));
            }

        /// <summary>True when one value of the first equals one of the second (numbers within the tolerance).</summary>
        public static bool PropertyValuesHaveCommonValue (IECPropertyValue a, IECPropertyValue b, double tolerance)
            {
            if (null == a || null == b || a.IsNull || b.IsNull)
                return false;
            double x, y;
            if (double.TryParse (a.StringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
                && double.TryParse (b.StringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y))
                return Math.Abs (x - y) <= tolerance;
            return a.StringValue == b.StringValue;
            }
        }

    /// <summary>
    /// The pair filter that runs the rules which suppress before detection: the kernel asks it about each pair of
    /// elements, and a pair whose subject the rules suppress is not tested.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    internal unsafe struct PreDetectionRuleFilter
        {
        ContainerPairFilter m_base;
        IntPtr m_test;

        delegate bool PairTest (DisplayPath* a, DisplayPath* b);
        static readonly List<PairTest> s_tests = new List<PairTest> ();

        internal static PreDetectionRuleFilter* setup (PreDetectionRuleFilter* filter, DetectionEngine engine, RuleSetHandle ruleSet, DgnModelRef* rootModel)
            {
            PairTest test = (a, b) =>
                {
                InterferenceRuleSubject subject = new InterferenceRuleSubject (engine, a->GetElem (-1), a->GetPathRoot (), b->GetElem (-1), b->GetPathRoot (), rootModel);
                ruleSet.Execute (subject);
                return subject.Suppressed;
                };
            lock (s_tests)
                s_tests.Add (test);
            *(int*)filter = FilterFactory.Callback;
            filter->m_test = Marshal.GetFunctionPointerForDelegate (test);
            return filter;
            }
        }

    /// <summary>The features of the clash detection that the host's licence must allow; the host's feature gate answers.</summary>
    public static class FeatureAspectDependencies
        {
        public static bool CreateMarkupAllowed { get { return FeatureAspects.IsAllowed (AspectID.MARKUP_MANAGER_BROWSING); } }

        public static bool LevelFiltersAllowed { get { return FeatureAspects.IsAllowed ((AspectID)Enum.Parse (typeof (AspectID), "LevelFilters", true)); } }
        }

    public static partial class MarkupCreator
        {
        static unsafe ModelData ActiveFileModel (Func<ModelData, bool> match)
            {
            DgnModelRef* active = UstnNativeModule.mdlModelRef_getActive ();
            return null == active ? null : ((ModelData)NativeObjects.Target (active)).File.Models.FirstOrDefault (match);
            }

        internal static unsafe DgnModelRef* FindModelById (int id) { return DgnModelRef.FromModel (ActiveFileModel (m => m.Id == id)); }
        internal static unsafe DgnModelRef* FindModelByName (string name) { return DgnModelRef.FromModel (ActiveFileModel (m => string.Equals (m.Name, name, StringComparison.OrdinalIgnoreCase))); }
        internal static unsafe string GetModelName (DgnModelRef* model) { return ((ModelData)NativeObjects.Target (model)).Name; }

        /// <summary>The stand-in host has no item sets.</summary>
        static unsafe void AddElementToItemSet (DisplayPath* path, int itemSetHandle, int elementId) { }

        enum DgnModelFlag { Mode = 1 }
        enum DgnModelMode { Normal = 0, Viewing = 1 }

        static unsafe class ModelId
            {
            internal static int GetModelID (DgnModelRef* model) { return ((ModelData)NativeObjects.Target (model)).Id; }
            }

        /// <summary>Characters a model or a named view may not have in its name.</summary>
        static class DgnModel
            {
            internal static int nameCharIsValid (char c) { return char.IsControl (c) || "\\/:*?\"<>|".IndexOf (c) >= 0 ? 0 : 1; }
            }

        static class View
            {
            internal static int isNamedViewCharValid (char c) { return DgnModel.nameCharIsValid (c); }
            }
        }

    public static partial class InterferenceResultHelper
        {
        enum MsdElementType : ushort { CellHeader = 2, CellLibraryHeader = 1, SharedCellDefinition = 34, SharedCell = 35 }

        static unsafe string ElementLevelFromDisplayPath (DisplayPath* path)
            {
            ElementData element = path->Element;
            Dictionary<string, Dictionary<string, string>> levels;
            if (null != element.Model && element.Model.File.Tables.TryGetValue ("Level", out levels))
                foreach (KeyValuePair<string, Dictionary<string, string>> level in levels)
                    {
                    string id;
                    if (level.Value.TryGetValue ("Id", out id) && id == element.Level.ToString ())
                        return level.Key;
                    }
            return null;
            }

        static unsafe Bentley.Internal.MicroStation.Elements.Element GetElementFromDisplayPath (DisplayPath* path)
            {
            return null == path ? null : new Bentley.Internal.MicroStation.Elements.Element (path->Element);
            }

        static unsafe bool AreChildrenRenderable (Bentley.Ustn.Element.ElemHandle* handle) { return false; }

        static unsafe int ExtractLevelFromElement (uint* level, Bentley.Ustn.Element.ElemHandle* handle)
            {
            *level = ((ElementData)NativeObjects.Target (NativeMethods.GetElementRef (handle))).Level;
            return 0;
            }

        /// <summary>The host's element and display-path functions, over the stand-in file (no references, cells or display handlers).</summary>
        static unsafe class NativeMethods
            {
            internal static DgnModelRef* mdlDisplayPath_getPathRoot (DisplayPath* path) { return path->GetPathRoot (); }
            internal static int mdlModelRef_isReference (DgnModelRef* model) { return 0; }
            internal static Bentley.DgnFile* mdlModelRef_getDgnFile (DgnModelRef* model) { return NativeObjects.Ptr<Bentley.DgnFile> (((ModelData)NativeObjects.Target (model)).File); }
            internal static char* dgnFileObj_wGetName (Bentley.DgnFile* file) { return (char*)Marshal.StringToHGlobalUni (((DesignFileData)NativeObjects.Target (file)).Path); }
            internal static int mdlDisplayPath_getCount (DisplayPath* path) { return path->GetCount (); }
            internal static IElementRef* mdlDisplayPath_getElem (DisplayPath* path, int index) { return path->GetElem (index); }
            internal static IElementRef* GetElementRef (Bentley.Ustn.Element.ElemHandle* handle) { return handle->GetElementRef (); }
            internal static msElementUnion* GetElementPointer (Bentley.Ustn.Element.ElemHandle* handle) { return (msElementUnion*)GetElementRef (handle); }
            internal static Bentley.Ustn.Element.DisplayHandler* GetDisplayHandler (Bentley.Ustn.Element.ElemHandle* handle) { return null; }
            internal static bool IsHandlerRenderable (Bentley.Ustn.Element.DisplayHandler* handler, Bentley.Ustn.Element.ElemHandle* handle) { return false; }
            internal static bool IsGraphicElement (msElementUnion* element) { return ((ElementData)NativeObjects.Target (element)).IsGraphic; }
            internal static void* @new (uint size) { return (void*)Marshal.AllocHGlobal ((int)size); }
            internal static void delete (void* block) { Marshal.FreeHGlobal ((IntPtr)block); }
            internal static Bentley.Ustn.Element.ElemHandle* InitializeElemHandle (Bentley.Ustn.Element.ElemHandle* handle, IElementRef* element, DgnModelRef* model)
                {
                *handle = Bentley.Ustn.Element.ElemHandle.FromElementRef (element, model);
                return handle;
                }
            }
        }

    public partial class InterferenceResultCollection
        {
        /// <summary>The results of one collection that the other lacks, or whose status differs when asked, each named after the collection it came from.</summary>
        internal static InterferenceResultCollection GenerateDiff (ICollection<InterferenceResult> one, string oneName, ICollection<InterferenceResult> other, string otherName, bool compareStatus)
            {
            InterferenceResultCollection diff = new InterferenceResultCollection ();
            AddDiff (diff, one, oneName, other, compareStatus);
            AddDiff (diff, other, otherName, one, compareStatus);
            return diff;
            }

        static void AddDiff (InterferenceResultCollection diff, ICollection<InterferenceResult> from, string name, ICollection<InterferenceResult> to, bool compareStatus)
            {
            foreach (InterferenceResult result in from)
                if (!to.Any (r => 0 == r.CompareTo (result) && (!compareStatus || r.GetStatus () == result.GetStatus ())))
                    {
                    InterferenceResult copy = result.Clone ();
                    copy.SetName (name + ": " + result.GetName ());
                    diff.Add (copy);
                    }
            }
        }
    }

namespace Bentley.ClashDetection
    {
    public partial class InterferenceViewerSettings
        {
        void SetClashDisplayStyle (string displayStyle) { m_clashDisplayStyle = displayStyle; }
        }

    /// <summary>
    /// The host's interference-job elements of the active file: the stand-in file keeps no job or report elements
    /// (no version is present), and the host's iModel synchronisation is not rebuilt (it does nothing here).
    /// </summary>
    internal static unsafe class DgneCommonFunctions
        {
        internal static MSDgnFile* GetActiveFileHandle ()
            {
            DgnModelRef* model = UstnNativeModule.mdlModelRef_getActive ();
            return null == model ? null : NativeObjects.Ptr<MSDgnFile> (((ModelData)NativeObjects.Target (model)).File);
            }

        internal static Version getHighestVersionPresent (MSDgnFile* file, Bentley.Ustn.Element.InterferenceJobElementHandler.ElementSubtype subtype) { return new Version (0, 0); }

        internal static void PerformIModelSync (InterferenceReport report, bool force) { }
        }
    }

namespace Bentley.Ustn.Element
    {
    public partial struct InterferenceJobElementHandler
        {
        /// <summary>The kinds of the host's interference elements.</summary>
        public enum ElementSubtype { InterferenceJob = 1, InterferenceReport = 2 }
        }
    }
