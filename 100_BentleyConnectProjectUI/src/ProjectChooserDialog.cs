using System;
using System.Windows;
using System.Windows.Threading;

namespace Bentley.Connect.Project.UI
{
    /// <summary>
    /// The chooser's UI thread helper, not shipped with the part: written from its calls, which hand it the work that
    /// touches the chooser's controls, the control whose thread owns them, and the user action behind the work.
    /// </summary>
    internal static class ProjectChooserDialog
    {
        /// <summary>
        /// Runs the action on the owner's thread (at once when already on it). The feature names the user action that
        /// led to the update; no usage tracking is joined to the chooser, so it is not reported.
        /// </summary>
        public static void SyncUIElements(Action action, DispatcherObject owner, FeatureItem feature = FeatureItem.None)
        {
            var dispatcher = owner?.Dispatcher ?? Application.Current?.Dispatcher;
            if (null == dispatcher || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>Runs the filter handler with the filter on the owner's thread; userAction tells a user's filter choice
        /// from a reload, and like the feature it is not reported.</summary>
        public static void SyncUIElements(Action<ViewFilterType> handler, DispatcherObject owner, ViewFilterType filterType, bool userAction)
        {
            SyncUIElements(() => handler(filterType), owner);
        }
    }
}
