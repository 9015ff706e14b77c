/*
 * Exports ISM models to IFC and imports IFC into ISM DGN or TXR files. Each export opens an
 * ExportSession, loads an IsmModel from TXR or from a DGN repository, deletes any existing target
 * and calls WriteIfc, logging start, finish and failure through the session's progress. The
 * dialog-driven DgnToIfc asks for a path, then runs the path overload, which wraps that path in
 * options. Imports set up the process-wide Settings.Default, through the import form or directly
 * in code, before ImportSession.Execute builds the model that is then written out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Bentley.Geometry;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.IfcIO
    {
    /// <summary>
    /// Holds per-export choices; the constructor turns IncludeRebar on, and IfcPath stays null
    /// until it is assigned.
    /// </summary>
    public class IsmIfcExportOptions
        {
        private bool m_includeRebar;
        private string m_ifcPath;

        public IsmIfcExportOptions()
            {
            IncludeRebar = true;
            }

        public bool IncludeRebar
            {
            get { return m_includeRebar; }
            set { m_includeRebar = value; }
            }

        public string IfcPath
            {
            get { return m_ifcPath; }
            set { m_ifcPath = value; }
            }

        public void Validate()
            {
            // Throws a plain Exception when no target path has been assigned.
            if (string.IsNullOrEmpty(IfcPath))
                throw new Exception("IFC file path must be defined");
            }

        public static string GetDefaultIfcPath(string ismDgnPath)
            {
            if (string.IsNullOrEmpty(ismDgnPath))
                return null;

            string dir = Path.GetDirectoryName(ismDgnPath);
            // The extension is stripped twice, so a double extension disappears: "bridge.i.dgn"
            // yields "bridge.ifc", and "bridge.dgn" also yields "bridge.ifc".
            string fileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(ismDgnPath)) + ".ifc";
            return Path.Combine(dir, fileName);
            }
        }
    /// <summary>
    /// Converts between txr, dgn and ifc export formats,
    /// providing a handful of useful methods.
    /// </summary>
    public static class IsmIfcIO
        {
        /// <summary>
        /// Converts txr to ifc, keeping ifc unit type and all the data possible.
        /// </summary>
        /// <param name="txrPath"></param>
        /// <param name="ifcPath"></param>
        public static void TxrToIfc (string txrPath, string ifcPath)
            {
            using (ExportSession exportSession = new ExportSession ())
                {
                // Any failure, including a null argument or a failed delete, is caught below and
                // only logged, so this method returns normally either way.
                try
                    {
                    IsmExceptionHelper.CheckForNullArgument (txrPath, "txrPath");
                    IsmExceptionHelper.CheckForNullArgument (ifcPath, "ifcPath");

                    exportSession.Progress.AddLogMessage (null, Resources.Log_Started, txrPath);
                    exportSession.Progress.StartPhase (Resources.Progress_ExpLoadISMModel, -1);

                    // Read the model from TXR source:
                    var ismModel = IsmModel.CreateFromTxr (txrPath, EcInstanceIdHandling.LeaveUntouched);

                    IsmIfcExportOptions option = new IsmIfcExportOptions ();
                    option.IfcPath = ifcPath;
                    // Setting true here repeats the constructor default.
                    option.IncludeRebar = true;

                    // Delete the target ifc file if it exists
                    if (File.Exists (option.IfcPath))
                        {
                        try
                            {
                            File.Delete (option.IfcPath);
                            }
                        catch(Exception exc)
                            {
                            IsmExceptionHelper.Throw (string.Format("Failed to delete IFC file '{0}'", option.IfcPath), exc);
                            }
                        }

                    // Write the IFC file:
                    exportSession.WriteIfc (ismModel, option);
                    exportSession.Progress.AddLogMessage (null, Resources.Log_Finished, option.IfcPath);
                    }
                catch(Exception exc)
                    {
                    exportSession.Progress.AddLogMessage (null, Resources.Log_FatalException, exc.Message);
                    }
                }
            }

        /// <summary>
        /// User interface method: asks for the target IFC file and exports the dgn file to it.
        /// </summary>
        /// <param name="dgnPath"></param>
        /// <param name="createdIfcPath"></param>
        /// <returns></returns>
        public static bool DgnToIfc(string dgnPath, out string createdIfcPath)
            {
            // The source is checked before any dialog opens, so a missing file throws instead of
            // returning false.
            if (!File.Exists (dgnPath))
                IsmExceptionHelper.Throw (string.Format ("File '{0}' does not exist.", dgnPath));
            createdIfcPath = null;

            // Seeds the save dialog with the DGN's folder and name; a null result lets the dialog
            // fall back to the last exported path.
            string defFilePath = IsmIfcExportOptions.GetDefaultIfcPath (dgnPath);
            if (!SelectIfcFileForExport (ref defFilePath))
                return false;

            // Export errors are logged and rethrown inside, so true means the export
            // completed.
            DgnToIfc (dgnPath, defFilePath);
            createdIfcPath = defFilePath;
            return true;
            }

        public static void DgnToIfc(string dgnPath, string ifcPath)
            {
            // All other options keep their defaults, so rebar is included.
            IsmIfcExportOptions options = new IsmIfcExportOptions () { IfcPath = ifcPath };
            DgnToIfc (dgnPath, options);
            }

        public static void DgnToIfc (string dgnPath, IsmIfcExportOptions options)
            {
            using (ExportSession exportSession = new ExportSession ())
                {
                // Unlike TxrToIfc, this overload rethrows after logging, so callers see failures.
                try
                    {
                    if (string.IsNullOrEmpty (dgnPath))
                        IsmExceptionHelper.ThrowNullArgument ("dgnPath");
                    // Only the path is checked; options itself must not be null.
                    if (string.IsNullOrEmpty (options.IfcPath))
                        IsmExceptionHelper.ThrowNullArgument ("ifcPath");

                    if (!File.Exists (dgnPath))
                        IsmExceptionHelper.Throw (string.Format ("File '{0}' does not exist.", dgnPath));

                    exportSession.Progress.Start ();
                    exportSession.Progress.AddLogMessage (null, Resources.Log_Started, dgnPath);
                    exportSession.Progress.StartPhase (Resources.Progress_ExpLoadISMModel, -1);

                    // Delete the target ifc file if it exists
                    if (File.Exists (options.IfcPath))
                        {
                        try
                            {
                            File.Delete (options.IfcPath);
                            }
                        catch (Exception exc)
                            {
                            IsmExceptionHelper.Throw (string.Format ("Failed to delete IFC file '{0}'", options.IfcPath), exc);
                            }
                        }

                    // Read the SBuilder design model:
                    IsmModel ismModel;
                    // The repository is disposed as soon as the model is read; writing uses only
                    // the in-memory model.
                    using (var repo = new IsmDgnRepository (dgnPath))
                        {
                        ismModel = IsmModel.CreateFromRepository (repo, null, EcInstanceIdHandling.LeaveUntouched);
                        }

                    // Write the IFC file:
                    exportSession.WriteIfc (ismModel, options);
                    exportSession.Progress.AddLogMessage (null, Resources.Log_Finished, options.IfcPath);
                    }
                catch (Exception exc)
                    {
                    exportSession.Progress.AddLogMessage (null, Resources.Log_FatalException, exc.Message);
                    throw;
                    }
                }
            }

        /// <summary>
        /// Imports an IFC file, displaying UI windows for user input. Aborts import when user cancels the window.
        /// </summary>
        /// <param name="ifcPath">Path to IFC file to import from.</param>
        /// <param name="importedDgnPath">Output: absolute path to the imported ISM .dgn file.</param>
        /// <param name="openInViewer">Output: true if user requested to open the imported model in Structural Synchronizer.</param>
        /// <param name="txrFilePath">Optional path to create .txr file.</param>
        /// <returns>true if import was successful, false if user canceled the import request.</returns>
        public static bool IfcToDgnWithUI (string ifcPath, out string importedDgnPath, out bool openInViewer, string txrFilePath = null)
            {
            // Reload discards unsaved in-memory setting changes so that the form starts from
            // stored values.
            Settings.Default.Reload ();
            openInViewer = false;
            importedDgnPath = null;

            // A null or empty path leaves the last stored import path in the form.
            if (!string.IsNullOrEmpty (ifcPath))
                Settings.Default.ImportFromIfcFile = ifcPath;

            // The session is disposed in the finally block on every exit, including cancel and the
            // early false return.
            ImportSession importSession = new ImportSession ();
            try
                {
                var form = new FormImport (importSession);
                if (form.ShowDialog () != System.Windows.Forms.DialogResult.OK)
                    return false;

                // Take values from UI temporary model to actual session model
                importSession.IfcFilePath = Settings.Default.ImportFromIfcFile;
                string dgnFilePath = Settings.Default.ImportToDgnFile;


                importSession.Progress.Start ();
                importSession.AddLogMessage (null, Resources.Log_Started, importSession.IfcFilePath);

                importSession.Execute ();
                // The model is updated after Execute and before writing, so the DGN receives the
                // updated model.
                importSession.IsmModel.UpdateModel ();

                importSession.Progress.StartPhase (Resources.Progress_WriteFile, -1);
                // An existing DGN at the target is deleted without another prompt; accepting the
                // form is the only confirmation.
                if (File.Exists (dgnFilePath))
                    File.Delete (dgnFilePath);

                using (var repo = new IsmDgnRepository (dgnFilePath))
                    {
                    importSession.IsmModel.Write (repo);
                    }
                importSession.AddLogMessage (null, Resources.Log_Finished, dgnFilePath);

                // Optionally write a TXR file
                if (!string.IsNullOrEmpty (txrFilePath))
                    {
                    importSession.IsmModel.WriteTxr (txrFilePath);
                    }

                openInViewer = Settings.Default.OpenInStructuralSynchronizer;
                importedDgnPath = dgnFilePath;

                return true;
                }
            catch (OperationCanceledException)
                {
                // A cancellation raised during the import is logged and reported as false, the
                // same result as a cancelled dialog.
                importSession.AddLogMessage (null, Resources.Log_Canceled);
                return false;
                }
            catch (Exception exc)
                {
                importSession.AddLogMessage (null, Resources.Log_FatalException, exc.Message);
                // The new Exception carries only the formatted message and no inner exception, so
                // the original type and stack trace are not passed on.
                throw new Exception (string.Format (Resources.Log_FatalException, exc.Message));
                }
            finally
                {
                importSession.Dispose ();
                }
            }

        /// <summary>
        /// Imports an IFC file into a .txr file without user interface.
        /// </summary>
        /// <param name="ifcPath"></param>
        /// <param name="targetTxrPath"></param>
        /// <param name="tableSectionStandards"></param>
        public static bool IfcToTxr (string ifcPath, string targetTxrPath, IList<string> tableSectionStandards)
            {
            // An empty source is the only case that returns false; later failures propagate as
            // exceptions after the session is disposed.
            if (string.IsNullOrEmpty (ifcPath))
                return false;
            // These assignments change Settings.Default in memory without saving it, so they stay
            // in effect for later imports in the same process until a reload.
            Settings.Default.ImportFromIfcFile = ifcPath;

            if (string.IsNullOrEmpty (targetTxrPath))
                targetTxrPath = IsmUtilities.GenerateRandomTempPath (null, ".txr");

            // Null standards means section names come from the IFC file; a non-null list, even an
            // empty one, replaces the stored standards list.
            if (tableSectionStandards == null)
                Settings.Default.UseTableSectionStandards = ImportTableSectionMode.UseIfcTableSectionName;
            else
                {
                Settings.Default.UseTableSectionStandards = ImportTableSectionMode.UseSelectedStandards;
                Settings.Default.TableSectionsStandards = new System.Collections.Specialized.StringCollection ();
                foreach (string standard in tableSectionStandards)
                    Settings.Default.TableSectionsStandards.Add (standard);
                }

            // Turns off the material mapping dialog so that the run opens no window.
            Settings.Default.ShowMaterialMappingsDialog = false;
            Settings.Default.UpdateMaterialMappingTemplates = false;
            Settings.Default.ImportPropertySets = false;
            Settings.Default.VerifyTableSectionGeometry = true;
            Settings.Default.TableSectionGeometryTolerance = 0.05;
            // The session takes its path from the setting just assigned, which equals ifcPath.
            ImportSession importSession = new ImportSession () { IfcFilePath = Settings.Default.ImportFromIfcFile };
            try
                {
                importSession.Materials.ReplaceMaterialMappingTemplates (null);

                importSession.Execute ();

                // An existing TXR target is replaced only after the import succeeds.
                if (File.Exists (targetTxrPath))
                    File.Delete (targetTxrPath);

                importSession.IsmModel.WriteTxr (targetTxrPath);

                return true;
                }
            finally
                {
                importSession.Dispose ();
                }
            }

        #region IFC UI Helpers

        /// <summary>
        /// Returns false on cancel; even then ifcFilePath may already hold the last exported path
        /// instead of the caller's value.
        /// </summary>
        private static bool SelectIfcFileForExport (ref string ifcFilePath)
            {
            using (System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog ())
                {
                fileDialog.Title = Resources.DialogTitle_SelectIfcFile;
                fileDialog.SupportMultiDottedExtensions = true;
                fileDialog.DefaultExt = Resources.FileExtension_IfcFile;
                fileDialog.Filter = Resources.FileFilter_IfcFile;
                fileDialog.OverwritePrompt = true;
                fileDialog.RestoreDirectory = true;
                // The documents folder is only the fallback; a given or remembered path overrides
                // it below.
                fileDialog.InitialDirectory = Environment.GetFolderPath (Environment.SpecialFolder.Personal);

                if (string.IsNullOrEmpty (ifcFilePath))
                    {
                    ifcFilePath = Settings.Default.LastIfcFileToExport;
                    }

                if (!string.IsNullOrEmpty (ifcFilePath))
                    {
                    fileDialog.InitialDirectory = Path.GetDirectoryName (ifcFilePath);
                    fileDialog.FileName = ifcFilePath;
                    }

                if (System.Windows.Forms.DialogResult.OK != fileDialog.ShowDialog ())
                    return false;

                ifcFilePath = fileDialog.FileName;
                // Storing and saving the choice makes it the default the next time an empty path
                // is passed.
                Settings.Default.LastIfcFileToExport = ifcFilePath;
                Settings.Default.Save ();
                }

            return true;
            }

        #endregion
        }
    }
