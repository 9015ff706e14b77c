// Members of the engine's classes (164) that the results viewer calls and that the engine's files lack, written from
// the viewer's calls: the report's status summary, the result grid's saved column layout, the selected clashes put in
// the host's selection set or a named group of the active file, and markup creation behind the host's feature gate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Bentley.DgnPlatform.Store;
using Bentley.EC.Presentation.View;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    public partial class InterferenceReport
        {
        /// <summary>The localized text of the run's status, when the report has one.</summary>
        public unsafe bool TryGetStatusSummary (out string statusSummary)
            {
            EngineStatus status;
            statusSummary = TryGetStatus (&status) ? GetStatusSummary (status) : null;
            return null != statusSummary;
            }
        }

    public sealed partial class InterferenceSchemaHelper
        {
        /// <summary>The file of the saved grid layout, in the host's user preference folder; null when it has none.</summary>
        static string ResultContentGroupStatePath ()
            {
            string folder = ConfigHelper.GetCfgVar ("_USTN_USERINTPREFS");
            return string.IsNullOrEmpty (folder) ? null : Path.Combine (folder, ResultContentGroupStateFile);
            }

        /// <summary>The grid layout that the viewer saved last, or null when there is none (or it can't be read).</summary>
        public static ContentGroup OpenResultContentGroup ()
            {
            string path = ResultContentGroupStatePath ();
            if (null == path || !File.Exists (path))
                return null;
            try
                {
                using (XmlReader reader = XmlReader.Create (path))
                    return (ContentGroup)new DataContractSerializer (typeof (ContentGroup)).ReadObject (reader);
                }
            catch (Exception)
                {
                return null;
                }
            }

        /// <summary>Saves the grid layout (columns, widths, filters) for the next viewer.</summary>
        public static void SaveResultContentGroup (ContentGroup contentGroup)
            {
            string path = ResultContentGroupStatePath ();
            if (null == path || null == contentGroup)
                return;
            Directory.CreateDirectory (Path.GetDirectoryName (path));
            using (XmlWriter writer = XmlWriter.Create (path, new XmlWriterSettings { Indent = true }))
                new DataContractSerializer (typeof (ContentGroup)).WriteObject (writer, contentGroup);
            }

        /// <summary>Applies the feature gate to a created or saved layout: no Markups column where markups are not allowed.</summary>
        public static void InitializeResultContentGroup (ContentGroup contentGroup)
            {
            if (null == contentGroup || null == contentGroup.FieldDisplayInfos || FeatureAspectDependencies.CreateMarkupAllowed)
                return;
            contentGroup.FieldDisplayInfos.RemoveAll (f => "Markups" == f.Name);
            }
        }

    public sealed partial class InterferenceViewer
        {
        /// <summary>The elements of both sides of the clashes, each once.</summary>
        static unsafe List<ElementData> ClashElements (InterferenceResult[] results)
            {
            List<ElementData> elements = new List<ElementData> ();
            foreach (InterferenceResult result in results ?? new InterferenceResult[0])
                foreach (DisplayPathPtr path in new[] { result.GetDisposablePathA (), result.GetDisposablePathB () })
                    using (path)
                        if (path.IsValid && !elements.Contains (path.DisplayPath->Element))
                            elements.Add (path.DisplayPath->Element);
            return elements;
            }

        /// <summary>Adds the elements of the clashes to the host's selection set.</summary>
        public static bool AddResultsToSelectionSet (InterferenceResult[] results)
            {
            List<ElementData> elements = ClashElements (results);
            List<ElementData> selection = Bentley.MicroStation.Session.Instance.SelectionSet;
            selection.AddRange (elements.Where (e => !selection.Contains (e)));
            return elements.Count > 0;
            }

        /// <summary>Adds the elements of the clashes to the named group of the active file (created when missing).</summary>
        public static bool AddResultsToNamedGroup (InterferenceResult[] results, string groupName)
            {
            List<ElementData> elements = ClashElements (results);
            if (0 == elements.Count)
                return false;
            Dictionary<string, string> group = elements[0].Model.File.Entry ("NamedGroup", groupName);
            string members;
            List<string> ids = group.TryGetValue ("Members", out members) ? members.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList () : new List<string> ();
            ids.AddRange (elements.Select (e => e.Id.ToString ()).Where (id => !ids.Contains (id)));
            group["Members"] = string.Join (" ", ids);
            return true;
            }
        }

    public static partial class MarkupCreator
        {
        /// <summary>
        /// Creates a markup of the clash or group (a model of the active file named after the clash and the job) and links
        /// it to the result, where the host's feature gate allows markups.
        /// </summary>
        public static unsafe bool CreateMarkup (InterferenceResultBase resultOrGroup, ClashSelectionSet selectionSet, InterferenceJob job, InterferenceViewerSettings settings)
            {
            if (null == resultOrGroup || null == job)
                return false;
            if (!FeatureAspectDependencies.CreateMarkupAllowed)
                {
                Utility.ShowErrorMessage ("Message_MarkupNotAllowed", null, false);
                return false;
                }
            DgnModelRef* active = UstnNativeModule.mdlModelRef_getActive ();
            if (null == active)
                return false;
            ModelData markup = ((ModelData)NativeObjects.Target (active)).File.AddModel (GetNextAvailableMarkupName (resultOrGroup, job), true);
            resultOrGroup.AddMarkup (markup.Id, true);
            return true;
            }

        /// <summary>Whether the host's markup preview window is open: the stand-in host has none.</summary>
        public static bool IsMarkupPreviewWindowOpen ()
            {
            return false;
            }
        }
    }
