using System;
using System.Windows;

namespace Bentley.Connect.Project.UI
{
    /// <summary>
    /// The chooser's UI thread helper, not shipped with the part: written from its calls, which hand it the work that
    /// touches the chooser's controls.
    /// </summary>
    internal static class ProjectChooserDialog
    {
        /// <summary>Runs the action on the application's UI thread (at once when already on it, or with no application).</summary>
        public static void SyncUIElements(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (null == dispatcher || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
