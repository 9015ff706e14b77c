/*
 * Starts the viewer: loads per-user preferences from the application data folder, reads the
 * semicolon-separated primary schema names from the application config, builds the audit trail and
 * differencing handlers from them and runs the main form until it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using Bentley.DesignSync.DesignViewer.Starter.Properties;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    static class Program
    {
        const string PRIMARY_SCHEMA_NAMES = "PrimarySchemaNames";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The preference file name comes from the project settings and is resolved under the
            // per-user application data path.
            FileInfo prefsFilePath = new FileInfo(Application.UserAppDataPath + Path.DirectorySeparatorChar + Settings.Default.ApplicationSettingsPrefs);
            DesignViewerApplicationSettings viewerSettings = new DesignViewerApplicationSettings();
            // Runs before the settings reach the differencing handler; a missing file is skipped.
            viewerSettings.ReplaceAll(prefsFilePath);
            viewerSettings.ImageService = new DesignViewerImageService();
            String[] primarySchemaNames = GetPrimarySchemaNames();
            HostManagerDSAuditTrail auditTrail = new HostManagerDSAuditTrail(primarySchemaNames);
            // Objects and properties may be selected; the always-reject option is off.
            HostManagerDSDifferencing diffControlHandler = new HostManagerDSDifferencing(true, true, false, viewerSettings);
            // The form is disposed once Run returns after the window closes.
            using (DesignViewerForm mainForm = new DesignViewerForm(auditTrail, diffControlHandler))
            {
                mainForm.Text = DesignViewerStarterStrings.DESIGNVIEWER_STRING;
                Application.Run(mainForm);
            }
        }

        static string[] GetPrimarySchemaNames()
        {
            string text = ConfigurationManager.AppSettings[PRIMARY_SCHEMA_NAMES];
            // For example "A;B" gives two names; empty entries are kept, so "A;" gives "A" and an
            // empty name.
            string[] names = text.Split(';');
            return names;
        }
    }
}
