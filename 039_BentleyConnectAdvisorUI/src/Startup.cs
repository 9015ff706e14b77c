/*
 * Prepares the host process for the UI. It ensures a WPF Application exists, logs the trust level,
 * registers a resource entry and starts caching on a background task. The returned flag reflects
 * only the Application step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Documents;
using Bentley.Connect.Advisor.Logging;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.UI;

namespace Bentley.Connect.Advisor.UI
{
    public static class Startup
    {
        public static bool Initialize()
        {
            bool initializeSucess = true;
            try
            {
                // A host that already has an Application keeps it. OnExplicitShutdown keeps a new
                // one alive when its windows close, so it ends only on an explicit shutdown call.
                if (null == System.Windows.Application.Current)
                {
                    Application currentApplication = new Application();
                    currentApplication.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Initialize", e);
                initializeSucess = false;
            }

            CALogger.Instance.Debug("Communities Feeds polling Initialization Starting");
            // Trust level is only logged; initialization goes on either way.
            if (System.AppDomain.CurrentDomain.IsFullyTrusted)
            {
                CALogger.Instance.Debug("Communities Feeds polling running under full trust (IsFullyTrusted == true)");
            }
            else
            {
                CALogger.Instance.Error("Communities Feeds polling running under partial trust (IsFullyTrusted == false)");
            }

            Application app = System.Windows.Application.Current;
            // Checked first because ResourceDictionary.Add throws on a duplicate key, as on a
            // second call.
            if (!app.Resources.Contains("Telerik.Windows.Controls.Key"))
            {
                app.Resources.Add("Telerik.Windows.Controls.Key", "Telerik RadControls for WPF Support. Bentley Systems, Incorporated.");
            }
            CALogger.Instance.Info("Communities Feeds polling Initialization Started");
            // Not awaited, so Initialize returns before caching finishes, and the caller never
            // sees its exceptions.
            Task.Run(() => StartupCaching.StartCaching());
            return initializeSucess;
        }
    }
}
