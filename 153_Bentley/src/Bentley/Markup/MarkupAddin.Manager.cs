// The markup add-in's API that the markup manager (166) calls: markups of the master and overlay files listed, opened,
// renamed and deleted, their overlay files committed, names checked and made, templates and previews.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.Markup
{
    public partial class MarkupAddin
    {
        static int s_batchFileAccess;
        static bool s_previewShown;

        static unsafe ModelData ActiveModelData()
        {
            DgnModelRef* active = Module1.mdlModelRef_getActive();
            return null == active ? null : (ModelData)NativeObjects.Target(active);
        }

        static string MasterFileName()
        {
            ModelData active = ActiveModelData();
            return null == active ? null : active.File.Path;
        }

        static bool IsMasterFile(string file)
        {
            return string.IsNullOrEmpty(file) || string.Equals(Path.GetFullPath(file), Path.GetFullPath(MasterFileName() ?? file), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether the markup is attached for display.</summary>
        public static bool IsMarkupAttached(string file, string markup)
        {
            return s_attachedMarkups.Contains(AttachedKey(IsMasterFile(file) ? null : file, markup), StringComparer.OrdinalIgnoreCase)
                || s_attachedMarkups.Contains(AttachedKey(file, markup), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Whether the markup's model is the active model.</summary>
        public static bool IsMarkupModelActive(string file, string markup)
        {
            ModelData active = ActiveModelData();
            return null != active && IsMasterFile(file) && string.Equals(active.Name, markup, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether the model of that name in the master file (the active model for null) is a markup.</summary>
        public static unsafe bool IsMarkupModel(string modelName)
        {
            if (null == modelName)
            {
                DgnModelRef* active = Module1.mdlModelRef_getActive();
                return null != active && null != MarkupData.FromModel(active).Id;
            }
            return null != GetMarkupData(null, modelName);
        }

        /// <summary>Whether the active model is three-dimensional.</summary>
        public static bool IsActiveModel3D()
        {
            ModelData active = ActiveModelData();
            return null != active && active.Is3d;
        }

        public static unsafe bool IsValidMarkupName(string name)
        {
            fixed (char* n = name ?? string.Empty)
                return 0 != Module1.markup_isValidName(n);
        }

        public static unsafe bool IsUniqueMarkupName(string name)
        {
            fixed (char* n = name ?? string.Empty)
                return 0 != Module1.markup_isUniqueName(n);
        }

        /// <summary>
        /// A new markup name: "Markup" and the lowest free number of digits digits (the stand-in host defines no named
        /// expressions, so an expression given is not evaluated); 0, or ERROR when none is found.
        /// </summary>
        public static unsafe int GenerateNewMarkupName(out string name, string expression, int digits)
        {
            char* buffer = stackalloc char[512];
            name = null;
            fixed (char* stem = "Markup")
                if (0 != Module1.markup_getUniqueName2(stem, digits, buffer, 512))
                    return Module1.ERROR;
            name = new string(buffer);
            return 0;
        }

        /// <summary>
        /// Adds an entry "folder;file;markup;reviewed file" for each markup of the file to the list: a markup reviews a
        /// model of its own file (the stand-in host attaches no overlays).
        /// </summary>
        public static void GetMarkupsInOverlay(string folder, string file, StringCollection markups)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            DesignFileData data;
            try
            {
                data = DesignFileData.Open(file);
            }
            catch (IOException)
            {
                return;
            }
            foreach (ModelData model in data.Models)
            {
                MarkupData markup = GetMarkupData(file, model.Name);
                if (null != markup)
                    markups.Add(string.Join(";", folder, file, model.Name, file));
            }
        }

        /// <summary>The stand-in host is integrated with no document management system: none of its overlay searches run.</summary>
        public static bool IsGetRelatedDmsOverlayFilesSupported() { return false; }

        public static bool IsPWIntegratedSession() { return false; }

        /// <summary>The design files of the folders (and their sub-folders when asked) that hold markups: 0, or ERROR when none.</summary>
        public static int GetRelatedDmsOverlayFiles(out StringCollection files, string masterFile, StringCollection folders, bool includeSubfolders)
        {
            files = new StringCollection();
            foreach (string folder in folders.Cast<string>().Where(Directory.Exists))
                foreach (string file in Directory.GetFiles(folder, "*.dgn", includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    if (string.Equals(Path.GetFullPath(file), Path.GetFullPath(masterFile ?? string.Empty), StringComparison.OrdinalIgnoreCase))
                        continue;
                    StringCollection markups = new StringCollection();
                    GetMarkupsInOverlay(folder, file, markups);
                    if (0 != markups.Count)
                        files.Add(file);
                }
            return 0 == files.Count ? Module1.ERROR : 0;
        }

        /// <summary>The file the active overlay reviews: the master file.</summary>
        public static string GetReviewedFileNameOfActiveOverlay() { return MasterFileName(); }

        /// <summary>Whether a file other than the master is read-only.</summary>
        public static bool IsNonactiveOverlayReadonly(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return true;
            try
            {
                return DesignFileData.Open(file).ReadOnly;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>Opened files stay open between BeginBatchFileAccess and EndBatchFileAccess.</summary>
        public static void BeginBatchFileAccess() { s_batchFileAccess++; }
        public static void EndBatchFileAccess() { if (s_batchFileAccess > 0) s_batchFileAccess--; }

        public static void AddUpdatedOverlayFileToList(string file)
        {
            if (null == m_updatedOverlayFiles)
                m_updatedOverlayFiles = new List<string>();
            if (!m_updatedOverlayFiles.Contains(file, StringComparer.OrdinalIgnoreCase))
                m_updatedOverlayFiles.Add(file);
        }

        /// <summary>Saves the overlay files with updates (keeping those that can't be written); closes them unless keepOpen.</summary>
        public static void CommitUpdatedOverlayFiles(bool keepOpen)
        {
            if (null == m_updatedOverlayFiles)
                return;
            foreach (string file in m_updatedOverlayFiles.ToList())
            {
                DesignFileData data = DesignFileData.Open(file);
                if (data.ReadOnly)
                    continue;
                data.Save();
                m_updatedOverlayFiles.Remove(file);
            }
        }

        /// <summary>The models of a template library (each one a template), or null when it can't be read.</summary>
        public static unsafe IList<TemplateInfo> GetTemplatesInFile(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return null;
            DesignFileData data;
            try
            {
                data = DesignFileData.Open(file);
            }
            catch (IOException)
            {
                return null;
            }
            List<TemplateInfo> templates = new List<TemplateInfo>();
            foreach (ModelData model in data.Models)
                fixed (char* name = model.Name)
                fixed (char* description = model.Description ?? string.Empty)
                    templates.Add(new TemplateInfo(name, description));
            return templates;
        }

        /// <summary>Opens a template of a library as the active model; false when it is not found.</summary>
        public static bool OpenTemplate(string dgnLib, string templateName)
        {
            try
            {
                Bentley.MicroStation.Session.Instance.OpenDesignFile(dgnLib, templateName);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>MARKUP RENAME "old" "new": renames a markup of the master file (its model and its name).</summary>
        public static unsafe void CmdRename(string unparsed)
        {
            if (IsActiveFileOriginallyReadonly())
            {
                Module1.displayErrorMessage(121u);
                return;
            }
            string[] args = GetStringArgs(unparsed);
            if (2 != args.Length || !IsValidMarkupName(args[1]) || !IsUniqueMarkupName(args[1]))
                return;
            using (MarkupModel model = new MarkupModel(null, args[0], false, true))
            {
                if (!model.IsValid)
                {
                    fixed (char* name = args[0])
                        Module1.DisplayNameError(name, 124u);
                    return;
                }
                s_renameInProgress = true;
                try
                {
                    MarkupData data = new MarkupData();
                    data.Name = args[1];
                    if (SetDataStatus.Success == SetMarkupData(model.ModelRef, data, true))
                        ((ModelData)NativeObjects.Target(model.ModelRef)).Name = args[1];
                }
                finally
                {
                    s_renameInProgress = false;
                }
            }
        }

        /// <summary>MARKUP DELETE "name": deletes a markup of the master file (its model).</summary>
        public static unsafe void CmdDelete(string unparsed)
        {
            if (IsActiveFileOriginallyReadonly())
            {
                Module1.displayErrorMessage(121u);
                return;
            }
            string[] args = GetStringArgs(unparsed);
            if (1 != args.Length)
                return;
            ModelData active = ActiveModelData();
            ModelData markup = null == active ? null : active.File.FindModel(args[0]);
            if (null == markup || null == GetMarkupData(null, args[0]))
            {
                fixed (char* name = args[0])
                    Module1.DisplayNameError(name, 124u);
                return;
            }
            if (markup.File.ReadOnly)
            {
                Module1.displayErrorMessage(121u);
                return;
            }
            s_deleteInProgress = true;
            try
            {
                DetachMarkup(null, args[0]);
                markup.File.Models.Remove(markup);
                markup.File.Save();
            }
            finally
            {
                s_deleteInProgress = false;
            }
        }

        /// <summary>MARKUP OPEN "name" ["file"]: makes a markup's model the active model.</summary>
        public static unsafe void CmdOpen(string unparsed)
        {
            string[] args = GetStringArgs(unparsed);
            if (0 == args.Length)
                return;
            using (MarkupModel model = new MarkupModel(args.Length > 1 ? args[1] : null, args[0], true, false))
            {
                if (!model.IsValid)
                {
                    fixed (char* name = args[0])
                        Module1.DisplayNameError(name, 124u);
                    return;
                }
                Module1.ActivateModelIfInactive(model.ModelRef);
            }
            TrackMarkupFeatureUsage();
        }

        /// <summary>MARKUP APPLYSAVEDVIEW "name" ["file"]: shows the markup's saved view; the stand-in host has no views, so the markup's reviewed model is activated.</summary>
        public static unsafe void CmdApplySavedView(string unparsed)
        {
            string[] args = GetStringArgs(unparsed);
            MarkupData data = 0 == args.Length ? null : GetMarkupData(args.Length > 1 ? args[1] : null, args[0]);
            if (null == data)
            {
                fixed (char* name = 0 == args.Length ? string.Empty : args[0])
                    Module1.DisplayNameError(name, 124u);
                return;
            }
            using (MarkupModel model = new MarkupModel(null, data.ReviewedModelName, true, false))
                if (model.IsValid)
                    Module1.ActivateModelIfInactive(model.ModelRef);
        }

        /// <summary>MARKUP SHOWPREVIEW / HIDEPREVIEW: shows or hides the markup view's preview raster.</summary>
        public static void CmdShowPreview(string unparsed) { s_previewShown = 0 == Module1.renderMarkupRasterAndSaveToDgn(0); }
        public static void CmdHidePreview(string unparsed) { s_previewShown = false; }

        /// <summary>MARKUP RASTERIZE: captures the view of the active markup and saves its raster to the markup.</summary>
        public static void CmdRasterize(string unparsed)
        {
            Module1.captureViewInfoForMarkupRaster();
            if (0 != Module1.renderMarkupRasterAndSaveToDgn(0))
                Module1.displayErrorMessage(145u);
        }
    }

    public partial class MarkupData
    {
        /// <summary>A date as the due-date key-in takes it (yyyy/M/d); empty for none.</summary>
        public static string StringFromDate(ValueType date)
        {
            return null == date || NullDateTimeValue.Equals(date) ? string.Empty : ((DateTime)date).ToString("yyyy/M/d", CultureInfo.InvariantCulture);
        }
    }

    public sealed partial class PersistentSettings
    {
        /// <summary>Writes the settings to their file (read back when the settings are next created).</summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_file)));
            new XElement("Settings", m_dictionary.Select(p => new XElement("Setting", new XAttribute("Key", p.Key), p.Value))).Save(m_file);
        }

        static Dictionary<string, string> Load(string file)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (XElement setting in XElement.Load(file).Elements("Setting"))
                    settings[(string)setting.Attribute("Key")] = setting.Value;
            return settings;
        }
    }
}

namespace Bentley.Markup
{
    public partial class MarkupAddin
    {
        /// <summary>
        /// The addresses a file was fetched from (what its overlays name as the reviewed file): with no document
        /// management system behind the stand-in host, a file's only address is its own path. 0 (PWStatus OK).
        /// </summary>
        public static int GetSourceURLs(out StringCollection fileNames, string file)
        {
            fileNames = new StringCollection();
            if (!string.IsNullOrEmpty(file))
                fileNames.Add(file);
            return 0;
        }
    }
}
