// The C++/CLI half of the engine and its results, written from their callers: the detection run over the host's
// interference kernel (stubs/Bentley.ClashDetection.Native, which tests element ranges, not exact solids), the clash
// and error callbacks, the results' display-path helpers, and the report's stream form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    public sealed partial class DetectionEngine
        {
        unsafe void NativeClashCallback (NativeDetectionEngine* engine, ClashInfo* clash)
            {
            InterferenceResult result = new InterferenceResult (clash->pathA, clash->pathB);
            result.Type = (InterferenceType)clash->type;
            result.Clearance = clash->clearance;

            if (null != m_ruleSetSuppressAfterDetection && m_ruleSetSuppressAfterDetection.EcfRuleSet.Rules.Count > 0)
                {
                InterferenceRuleSubject subject = new InterferenceRuleSubject (this, result, clash, m_rootModel);
                if (!m_ruleSetSuppressAfterDetection.Execute (subject))
                    m_hasRuleExecutionErrors = true;
                if (subject.Suppressed)
                    {
                    m_suppressed++;
                    return;
                    }
                }

            if (null != m_previousInterferences)
                foreach (InterferenceResult previous in m_previousInterferences)
                    if (0 == result.CompareTo (previous))
                        {
                        result.CopyExtendedData (previous);
                        break;
                        }

            if (InterferenceStatus.New == result.GetStatus ())
                m_needReview++;
            m_interferences.Add (result);
            if (0 != m_job.DiscoveryLimit && m_interferences.Count >= m_job.DiscoveryLimit)
                m_status = EngineStatus.TooManyInterferences;
            }

        unsafe void NativeErrorCallback (NativeDetectionEngine* engine, DisplayPath* path1, DisplayPath* path2)
            {
            InterferenceResult failure = new InterferenceResult (path1, path2);
            failure.Type = InterferenceType.Error;
            m_failures.Add (failure);
            }

        /// <summary>Runs the job in the viewport's model: elements of sets A and B go to the native engine, each clash it finds becomes a result.</summary>
        public unsafe InterferenceReport Process (InterferenceReport previousReport, Viewport* viewport, int flags)
            {
            m_elapsedWatch.Reset ();
            m_elapsedWatch.Start ();
            m_viewport = viewport;
            m_rootModel = ViewportUtility.GetRootModel (viewport);
            ModelData model = (ModelData)NativeObjects.Target (m_rootModel);
            m_fileName = model.File.Path;
            m_modelName = model.Name;
            m_interferences = new InterferenceResultCollection ();
            m_failures = new InterferenceResultCollection ();
            m_needReview = m_suppressed = 0;
            if (null != previousReport)
                {
                m_previousInterferences = new InterferenceResult[previousReport.Interferences.Count];
                previousReport.Interferences.CopyTo (m_previousInterferences, 0);
                }

            DateTime startedAt = DateTime.UtcNow;
            m_status = EngineStatus.Success;
            // The clearances of both sets add up: each element keeps its own distance from the other.
            double clearance = m_job.GetClearanceA (m_rootModel) + m_job.GetClearanceB (m_rootModel);
            m_engine = NativeDetectionEngine.create (clearance, Marshal.GetFunctionPointerForDelegate (m_clashDelegate),
                Marshal.GetFunctionPointerForDelegate (m_updateDelegate),
                m_job.UseElementClearance ? Marshal.GetFunctionPointerForDelegate (m_clearanceDelegate) : IntPtr.Zero);
            LogJobStart ();
            if (!SetupPreDetectionFilters ())
                m_hasRuleExecutionErrors = true;

            m_identificationWatch.Start ();
            ElementSetHelper.Traverse (m_job, model, (path, inA, inB, arg) => { NativeDetectionEngine.addElement (m_engine, path, inA, inB); return 0; });
            m_identificationWatch.Stop ();

            if (!NativeDetectionEngine.run (m_engine) && EngineStatus.Success == m_status)
                m_status = EngineStatus.Aborted;
            m_elapsedWatch.Stop ();

            InterferenceReport report = new InterferenceReport (m_job, m_interferences, startedAt, DateTime.UtcNow, m_status);
            LogJobEnd (report, ProcessTime);
            CleanupAfterRun ();
            return report;
            }
        }

    /// <summary>Walks the elements of a model that the criteria of a job's sets A and B select.</summary>
    internal static class ElementSetHelper
        {
        static bool Matches (ElementSet set, ElementData element)
            {
            foreach (Criteria criteria in set.Criteria)
                switch (criteria.Type)
                    {
                    case CriteriaType.Level:
                        Dictionary<string, Dictionary<string, string>> levels;
                        Dictionary<string, string> level;
                        string id;
                        if (element.Model.File.Tables.TryGetValue ("Level", out levels) && levels.TryGetValue (criteria.Identifier, out level)
                            && level.TryGetValue ("Id", out id) && id == element.Level.ToString ())
                            return true;
                        break;
                    case CriteriaType.Reference:
                        if (string.Equals (criteria.Identifier, element.Model.Name, StringComparison.OrdinalIgnoreCase)
                            || string.Equals (criteria.Identifier, Path.GetFileName (element.Model.File.Path), StringComparison.OrdinalIgnoreCase))
                            return true;
                        break;
                    // The stand-in file has no named groups.
                    }
            return false;
            }

        /// <summary>Calls back for each graphic element in set A and/or B; a self-check set is tested against itself too.</summary>
        internal static unsafe void Traverse (InterferenceJob job, ModelData model, ElementSetTraverseDelegate callback)
            {
            foreach (ElementData element in model.LiveElements)
                {
                if (!element.IsGraphic)
                    continue;
                bool inA = Matches (job.ElementSetA, element), inB = Matches (job.ElementSetB, element);
                if (inA || inB)
                    callback (DisplayPath.FromElement (element), inA || (inB && job.SelfCheckB), inB || (inA && job.SelfCheckA), null);
                }
            }
        }

    /// <summary>The host's active view.</summary>
    internal static unsafe class ViewportUtility
        {
        /// <summary>The stand-in host has one view, of the active model; none when no file is open.</summary>
        internal static Viewport* GetActiveViewport ()
            {
            DgnModelRef* model = UstnNativeModule.mdlModelRef_getActive ();
            return null == model ? null : (Viewport*)model;
            }

        internal static DgnModelRef* GetRootModel (Viewport* viewport) { return (DgnModelRef*)viewport; }
        }

    /// <summary>Whether the process has room left: a 32-bit process keeps the buffer free below 2 GB of managed memory; a 64-bit one has the room.</summary>
    internal static class MemoryUtility
        {
        internal static bool IsAddressSpaceAvailable (ulong bytes) { return Environment.Is64BitProcess || GC.GetTotalMemory (false) + (long)bytes < int.MaxValue; }
        internal static bool IsMemoryAvailable (ulong megabytes) { return IsAddressSpaceAvailable (megabytes << 20); }
        }

    /// <summary>Sets an element's clearance from its EC property (in master units) when it has one.</summary>
    internal static unsafe class ClearanceCalculator
        {
        internal static void SetElementClearance (double* uors, string propertyName, IElementRef* elemRef, DgnModelRef* modelRef)
            {
            if (string.IsNullOrEmpty (propertyName))
                return;
            IList<IECInstance> instances = QueryHelper.GetInstancesOnElement (elemRef, modelRef, false, 0);
            if (null == instances)
                return;
            foreach (IECInstance instance in instances)
                {
                IECPropertyValue value = instance.GetPropertyValue (propertyName);
                if (null != value && !value.IsNull)
                    {
                    *uors = value.DoubleValue * Module1.mdlModelRef_getUorPerMaster (modelRef);
                    return;
                    }
                }
            }
        }

    public sealed unsafe partial class InterferenceResult
        {
        internal InterferenceResult (DisplayPath* a, DisplayPath* b) { InitializeFromPaths (a, b); }

        InterferenceResult (InterferenceResult other)
            {
            m_rootModel = other.m_rootModel;
            m_clashingIndexesA = other.m_clashingIndexesA;
            m_clashingIndexesB = other.m_clashingIndexesB;
            SetECInstance (other.GetECInstance ().Clone () as IECInstance);
            }

        internal InterferenceResult (IECInstance instance, DgnModelRef model)
            {
            m_rootModel = DgnModelRef.FromModel ((ModelData)NativeObjects.Target (&model));
            SetECInstance (instance);
            }

        /// <summary>A path as text: the model's id and the element's id.</summary>
        internal static string StringFromDisplayPath (DisplayPath* path)
            {
            ElementData element = path->Element;
            return element.Model.Id + ":" + element.Id;
            }

        DisplayPath* DisplayPathFromString (string text)
            {
            DgnModelRef* root = null != m_rootModel ? m_rootModel : UstnNativeModule.mdlModelRef_getActive ();
            string[] ids = (text ?? "").Split (':');
            if (null == root || 2 != ids.Length)
                return null;
            ModelData model = ((ModelData)NativeObjects.Target (root)).File.FindModel (int.Parse (ids[0]));
            return null == model ? null : DisplayPath.FromElement (model.FindElement (ulong.Parse (ids[1])));
            }

        static void orderForComparison (ref string first, ref string second, string a, string b)
            {
            bool ordered = string.CompareOrdinal (a, b) <= 0;
            first = ordered ? a : b;
            second = ordered ? b : a;
            }

        void UpdateElementInfo (DisplayPath* pathA, DisplayPath* pathB)
            {
            IECInstance instance = GetECInstance ();
            instance[ElementIdAPropertyName].StringValue = ElementIdFromDisplayPath (pathA).ToString ();
            instance[ElementIdBPropertyName].StringValue = ElementIdFromDisplayPath (pathB).ToString ();
            instance[ElementLabelAPropertyName].StringValue = Label (pathA->Element);
            instance[ElementLabelBPropertyName].StringValue = Label (pathB->Element);
            }

        static string Label (ElementData element) { return string.IsNullOrEmpty (element.Text) ? "Element " + element.Id : element.Text; }

        static void SetRange (IECInstance instance, string name, double[] range)
            {
            IECStructValue value = instance[name] as IECStructValue;
            if (null == value)
                return;
            value[InterferenceSchemaHelper.RangeLowPropertyName].StringValue = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", range[0], range[1], range[2]);
            value[InterferenceSchemaHelper.RangeHighPropertyName].StringValue = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", range[3], range[4], range[5]);
            }

        void UpdateElementRanges (DisplayPath* pathA, DisplayPath* pathB)
            {
            SetRange (GetECInstance (), ElementRangeAPropertyName, pathA->Element.Range);
            SetRange (GetECInstance (), ElementRangeBPropertyName, pathB->Element.Range);
            }

        static _dRange3d RangeOf (DisplayPath* path)
            {
            double[] r = path->Element.Range;
            return new _dRange3d { low = new _dPoint3d { x = r[0], y = r[1], z = r[2] }, high = new _dPoint3d { x = r[3], y = r[4], z = r[5] } };
            }

        bool EvaluateLocation (_dPoint3d* location, DisplayPath* pathA, DisplayPath* pathB)
            {
            if (null == pathA || null == pathB)
                return false;
            _dRange3d rangeA = RangeOf (pathA), rangeB = RangeOf (pathB);
            return EvaluateLocationFromRanges (location, &rangeA, &rangeB);
            }

        void UpdateLocation (DisplayPath* pathA, DisplayPath* pathB)
            {
            _dPoint3d location;
            if (EvaluateLocation (&location, pathA, pathB))
                GetECInstance ()[LocationPropertyName].StringValue = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", location.x, location.y, location.z);
            }

        /// <summary>Relates the result to the element's EC instances (the stand-in's elements carry them as XML, and relate none here).</summary>
        void SetupElementRelationships (DisplayPath* path, Bentley.ECObjects.Schema.IECRelationshipClass relationshipClass)
            {
            }
        }

    public partial class InterferenceReport
        {
        /// <summary>A finished run's report.</summary>
        public unsafe InterferenceReport (InterferenceJob job, IList<InterferenceResult> results, DateTime startedAt, DateTime endedAt, EngineStatus status)
            {
            m_job = job;
            m_interferences = new ReadOnlyInterferenceResultCollection (new List<InterferenceResult> (results));
            SetECInstance (CreateECInstance ());
            SetStatus (status);
            SetStartedAt (&startedAt);
            SetEndedAt (&endedAt);
            m_interferenceResultView = new InterferenceResultView (this);
            }

        /// <summary>Writes the report: its times and status, then each interference's EC instance, then its views.</summary>
        public unsafe void WriteToStream (Stream stream)
            {
            XmlWriter writer = Utility.CreateXmlWriter (stream, false);
            writer.WriteStartElement (s_reportXmlNode);
            writer.WriteAttributeString (s_versionAttribute, CurrentVersion.ToString ());
            EngineStatus status;
            if (TryGetStatus (&status))
                writer.WriteElementString (s_statusXmlNode, ((int)status).ToString ());
            DateTime at;
            if (TryGetStartedAt (out at))
                writer.WriteElementString (s_startedAtXmlNode, XmlConvert.ToString (at, XmlDateTimeSerializationMode.Utc));
            if (TryGetEndedAt (out at))
                writer.WriteElementString (s_endedAtXmlNode, XmlConvert.ToString (at, XmlDateTimeSerializationMode.Utc));
            writer.WriteStartElement (s_interferencesXmlNode);
            InterferenceResultCollection.WriteXml (m_interferences, writer);
            writer.WriteEndElement ();
            WriteXmlViews (writer);
            writer.WriteEndElement ();
            writer.Flush ();
            }

        unsafe void ReadFromStream (Stream stream, DgnModelRef* modelRef)
            {
            if (null != stream)
                ReadXml (XmlReader.Create (stream), modelRef);
            }

        unsafe ReadStatus ReadXmlUnprotected (XmlReader reader, DgnModelRef* modelRef)
            {
            XmlDocument document = new XmlDocument ();
            document.Load (reader);
            XmlElement root = document.DocumentElement;
            if (null == root || s_reportXmlNode != root.Name)
                return ReadStatus.Error;
            XmlNode node = root[s_statusXmlNode];
            if (null != node)
                SetStatus ((EngineStatus)int.Parse (node.InnerText));
            DateTime at;
            if (null != (node = root[s_startedAtXmlNode]))
                {
                at = XmlConvert.ToDateTime (node.InnerText, XmlDateTimeSerializationMode.Utc);
                SetStartedAt (&at);
                }
            if (null != (node = root[s_endedAtXmlNode]))
                {
                at = XmlConvert.ToDateTime (node.InnerText, XmlDateTimeSerializationMode.Utc);
                SetEndedAt (&at);
                }
            List<InterferenceResult> results = new List<InterferenceResult> ();
            if (null != (node = root[s_interferencesXmlNode]))
                InterferenceResultCollection.ReadXml (results, XmlReader.Create (new StringReader (node.InnerXml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }), *modelRef, false);
            m_interferences = new ReadOnlyInterferenceResultCollection (results);
            m_interferenceResultView = new InterferenceResultView (this);
            if (null != (node = root[s_viewsXmlNode]))
                ReadXmlViews (XmlReader.Create (new StringReader (node.OuterXml)));
            return ReadStatus.Success;
            }
        }

    public sealed partial class InterferenceResultGroup
        {
        InterferenceResultGroup (InterferenceResultView view)
            {
            m_view = view;
            m_childResults = new List<InterferenceResult> ();
            m_childGroups = new List<InterferenceResultGroup> ();
            m_childPropertyValueChangedHandler = OnChildPropertyValueChanged;
            SetECInstance (CreateECInstance ());
            }
        }

    public partial class CommonElementGroupProvider
        {
        readonly bool m_groupByElementA, m_groupByElementB;

        public CommonElementGroupProvider (InterferenceGroupingOptions options)
            {
            m_groupByElementA = 0 != (options & InterferenceGroupingOptions.ByElementA);
            m_groupByElementB = 0 != (options & InterferenceGroupingOptions.ByElementB);
            }
        }

    /// <summary>Lets the host go on with a long job (it has memory left).</summary>
    internal static class MicroStationDLLWrapper
        {
        internal static bool ContinueProcessing (int step) { return MemoryUtility.IsAddressSpaceAvailable ((ulong)ConfigHelper.AddressSpaceBuffer); }
        }
    }
