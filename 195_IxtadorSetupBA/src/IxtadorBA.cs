/*
 * Hosts the bootstrapper's user interface and shares its state through static members that views
 * and other code read. Run builds the model, starts detection, shows the root window only for full
 * or passive display, then blocks in the dispatcher loop and quits the engine with the model's
 * result once that loop ends. Plan and PlanLayout turn a chosen action into an engine plan, with
 * PlanLayout first settling the layout directory. Localized strings and file paths resolve in the
 * same order: exact culture, then its parent culture, then the default culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Ixtador.Setup.BA.View;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using MessageBox = System.Windows.MessageBox;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using Microsoft.Win32;

namespace Ixtador.Setup.BA
{
    public class IxtadorBA : BootstrapperApplication
    {
        /// <summary>
        /// Filled on the first string lookup. Maps each supported culture to a ResourceManager for
        /// the embedded resource set "Ixtador.Setup.BA.Resources.Strings-{LCID}" in this assembly.
        /// </summary>
        static Dictionary<CultureInfo, ResourceManager> resources_;

        protected override void Run()
        {
            this.Engine.Log(LogLevel.Standard, "Running GeoStudio Setup BA.");

            // Model and Dispatcher are assigned before Detect starts, so static members that read
            // them, such as Plan and PlanLayout, have values from that point on.
            Model = new Model(this);
            Dispatcher = Dispatcher.CurrentDispatcher;
            RootViewModel viewModel = new RootViewModel();

            this.Engine.Detect();

            if (Model.Command.Display == Display.Full || Model.Command.Display == Display.Passive)
            {
                this.Engine.Log(LogLevel.Standard, "Creating a UI.");

                // RootView stays null for any other display mode, so members that touch it, such
                // as LaunchUrl and PlanLayout's cancel branch, need a shown UI.
                RootView = new RootView(viewModel);
                RootView.Show();
            }

            // Start the Dispatcher processing
            Dispatcher.Run();

            // These lines run only after the dispatcher loop above has exited.
            Utility.DeleteFile(Model.LogFile);
            this.Engine.Quit(Model.Result);
        }

        public static Model Model { get; private set; }

        public static RootView RootView { get; private set; }

        public static Dispatcher Dispatcher { get; private set; }

        public static CultureInfo DefaultCulture
        {
            // Returns a new instance on every read. It still works as a dictionary key because
            // CultureInfo equality compares cultures, not references.
            get { return new CultureInfo(1033); }
        }

        /// <summary>
        /// Launches the given URI in an external web browser.
        /// </summary>
        /// <param name="uri">The URI to launch</param>
        public static void LaunchUrl(string uri)
        {
            // The cursor is restored in the finally block even if Process.Start throws. The
            // exception still reaches the caller. The wait cursor lasts only until Start returns,
            // not until the browser appears.
            Cursor oldCursor = RootView.Cursor;
            RootView.Cursor = Cursors.Wait;
            try
            {
                // With UseShellExecute, the URI is handed to the shell, which opens it in the
                // registered handler.
                var proc = new Process();

                proc.StartInfo.FileName = uri;
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.Verb = "open";
                proc.Start();
            }
            finally
            {
                RootView.Cursor = oldCursor;
            }
        }

        public static void Plan(LaunchAction action)
        {
            // Setting the planned action turns on visible marker on the UI to show that the state variables
            // are not necessarily synchronized with the planned action.
            Model.PlannedAction = action;

            // Plan.
            Model.Engine.Plan(Model.PlannedAction);
        }
               
        /// <summary>
        /// Each view getter creates its control on first read and returns that same instance
        /// afterwards. Being WPF controls, they belong to the thread that first reads them.
        /// </summary>
        static UserControl languageSelectionView;
        public static UserControl LanguageSelectionView { get { if (null == languageSelectionView) languageSelectionView = new LanguageSelectionView(); return languageSelectionView; } }

        static UserControl installView;
        public static UserControl InstallView { get { if (null == installView) installView = new InstallView(); return installView; } }

        static UserControl upgradeView;
        public static UserControl UpgradeView { get { if (null == upgradeView) upgradeView = new UpgradeView(); return upgradeView; } }

        static UserControl downgradeView;
        public static UserControl DowngradeView { get { if (null == downgradeView) downgradeView = new DowngradeView(); return downgradeView; } }

        static UserControl progressView;
        public static UserControl ProgressView { get { if (null == progressView) progressView = new ProgressView(); return progressView; } }

        static UserControl modifyView;
        public static UserControl ModifyView { get { if (null == modifyView) modifyView = new ModifyView(); return modifyView; } }

        static UserControl trustedStorageView;
        public static UserControl TrustedStorageView { get { if (null == trustedStorageView) trustedStorageView = new TrustedStorageView(); return trustedStorageView; } }

        static UserControl appliedView;
        public static UserControl AppliedView { get { if (null == appliedView) appliedView = new AppliedView(); return appliedView; } }

        static UserControl failedView;
        public static UserControl FailedView { get { if (null == failedView) failedView = new FailedView(); return failedView; } }

        public static void PlanLayout()
        {
            // There are three paths. With full UI, the user picks a folder, and cancelling closes
            // the window without planning. With other display modes, the current directory is
            // used. With a directory given on the command line, that value is used as is.
            if (string.IsNullOrEmpty(Model.Command.LayoutDirectory))
            {
                // If a default layout directory is not set, run setup from current directory.
                Model.LayoutDirectory = Directory.GetCurrentDirectory();

                // If showing UI, then allow the user to choose the layout location.
                if (Model.Command.Display == Display.Full)
                {
                    // Invoke runs the dialog synchronously on the UI thread and blocks the caller
                    // until the dialog is closed.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        FolderBrowserDialog dialog = new FolderBrowserDialog();
                        dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                        dialog.SelectedPath = Model.LayoutDirectory;

                        DialogResult result = dialog.ShowDialog();
                        if (DialogResult.OK == result)
                        {
                            Model.LayoutDirectory = dialog.SelectedPath;

                            // Plan the layout after the path is selected.
                            Plan(Model.Command.Action);
                        }
                        else
                        {
                            RootView.Close();
                        }
                    }));
                }
                else
                {
                    // Plan the layout with the default non-UI path.
                    Plan(Model.Command.Action);
                }
            }
            else
            {
                Model.LayoutDirectory = Model.Command.LayoutDirectory;

                // Plan the layout with the valid non-UI path.
                Plan(Model.Command.Action);
            }
        }

        private static string GetLocalizedString(string name, CultureInfo ci)
        {
            String s;

            // Every culture the table lists maps to a resource set whose base name embeds the same
            // LCID used to build the key.
            if (null == resources_)
            {
                resources_ = new Dictionary<CultureInfo, ResourceManager>();

                int[] cultures = { 1033, // Default language 1033
                                   10,   // Spanish
                                   12,   // French
                                   2052, // Chinese China
                                   1046, // Portuguese Brazil
                                   7 };  // German

                foreach (int culture in cultures)
                    resources_.Add(new CultureInfo(culture), new ResourceManager(string.Format("Ixtador.Setup.BA.Resources.Strings-{0}", culture), Assembly.GetExecutingAssembly()));
            }

            s = null;
            // Trace for fr-FR: it is not a key, so lookup is skipped. Its parent, fr, is key 12,
            // so that set is used. A culture whose parent is also absent falls through to the 1033
            // set. GetString returns null for a missing name, and that null is what drives each
            // fallback.
            if (resources_.ContainsKey(ci))
            {
                s = resources_[ci].GetString(name);
            }

            /* Fallback to primary language e.g. fr-Fr->fr */
            if (null == s && !ci.IsNeutralCulture && resources_.ContainsKey(ci.Parent))
            {
                s = resources_[ci.Parent].GetString(name);
            }

            /* Fallback to default language */
            if (null == s)
            {
                // 1033 is always in the table, so this lookup cannot miss a key. It can still
                // yield null if the default set lacks the name.
                s = resources_[DefaultCulture].GetString(name);
            }
            return s;
        }

        public static String GetLocalizedString(string name)
        {
            // Uses the calling thread's UI culture, so results depend on which thread asks.
            return GetLocalizedString(name, Thread.CurrentThread.CurrentUICulture);
        }

        private static String GetLocalizedFilePath(string folder, string filenamePattern, CultureInfo ci)
        {
            // The pattern's {0} receives the LCID. For example, "file-{0}.txt" becomes
            // "file-1033.txt" for the default culture.
            string path = System.IO.Path.Combine(folder, string.Format(filenamePattern, ci.LCID));
            if (File.Exists(path))
            {
                return path;
            }

            /* Fallback to primary language e.g. fr-Fr->fr */
            if (!ci.IsNeutralCulture)
            {
                path = System.IO.Path.Combine(folder, string.Format(filenamePattern, ci.Parent.LCID));
                if (File.Exists(path))
                {
                    return path;
                }
            }

            /* Fallback to default language */
            return System.IO.Path.Combine(folder, string.Format(filenamePattern, DefaultCulture.LCID));
        }

        public static String GetLocalizedFilePath(string folder, string filenamePattern)
        {
            // Like GetLocalizedString, this resolves against the calling thread's UI culture.
            return GetLocalizedFilePath(folder, filenamePattern, Thread.CurrentThread.CurrentUICulture);
        }
    }
}
