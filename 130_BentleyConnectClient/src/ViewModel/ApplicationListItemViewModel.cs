/*
 * Holds display data for one installed product and keeps its UpdateInProgress flag in step with
 * package download and install events raised by the shared static update client model. The
 * constructor subscribes three handlers to that model, and Dispose removes them, so an item stays
 * referenced by the model and keeps reacting until it is disposed. Each handler recomputes the
 * flag through IsThisProductUpdating on the raising thread, then posts only the assignment to the
 * synchronization context captured at construction. Construction therefore has to happen on a
 * thread that has a synchronization context, such as the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Properties;
using Common.Logging;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Controls;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// Represents an application item.
    /// </summary>
    public class ApplicationListItemViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Get logger for this class.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ApplicationListItemViewModel));

        /// <summary>
        /// Schedules work onto the synchronization context that was current when the constructor
        /// ran, so writes made from event handlers land there rather than on the thread that raised
        /// the event.
        /// </summary>
        private TaskFactory uiFactory = null;

        /// <summary>
        /// Gets or sets application name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets application icon.
        /// </summary>
        public Icon Icon { get; set; }

        /// <summary>
        /// Gets or sets application upgrade code.
        /// </summary>
        public Guid UpgradeCode { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether new updates are available.
        /// </summary>
        public bool UpdateAvailable { get; set; }

        /// <summary>
        /// Is installation of this product allowed in the user's environment.
        /// </summary>
        public bool IsInstallationAllowed { get; set; }

        /// <summary>
        /// Have updates for this product begun being made.
        /// </summary>
        public bool UpdateInProgress { get; set; }

        /// <summary>
        /// Guards Dispose so the handlers are detached at most once and repeated calls do nothing.
        /// </summary>
        private bool m_disposed = false;

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="ApplicationListItemViewModel"/> class.
        /// </summary>
        public ApplicationListItemViewModel ()
            : base()
        {
            // Created before the subscriptions because every handler posts through it;
            // FromCurrentSynchronizationContext throws InvalidOperationException when the
            // constructing thread has no synchronization context.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            // The static model keeps a reference to this item through these delegates until
            // Dispose removes the same three handlers.
            Bentley.Update.Client.UpdateClientModel.Model.DownloadPackageBegin += Model_DownloadPackageBegin;
            Bentley.Update.Client.UpdateClientModel.Model.InstallPackageBegin += Model_InstallPackageBegin;
            Bentley.Update.Client.UpdateClientModel.Model.InstallPackageComplete += Model_InstallPackageComplete;
        }

        #endregion

        #region Events

        private void Model_DownloadPackageBegin(object sender, Bentley.Update.Client.DownloadBeginPackageArgs e)
        {
            // The state is read from the update list on the event's thread, and only the resulting
            // bool is carried into the posted task.
            bool updateInProgress = IsThisProductUpdating(e.PackageId);
            s_logger.Debug($"{System.Reflection.MethodBase.GetCurrentMethod().Name} - Install {e.PackageId} Status: {updateInProgress}");
            // The returned task is not awaited, so the handler returns before the flag actually
            // changes.
            uiFactory.StartNew(() =>
            {
                UpdateInProgress = updateInProgress;
            });
        }

        private void Model_InstallPackageBegin(object sender, Bentley.Update.Client.InstallPackageBeginArgs e)
        {
            bool updateInProgress = IsThisProductUpdating(e.PackageId);
            s_logger.Debug($"{System.Reflection.MethodBase.GetCurrentMethod().Name} - Install {e.PackageId} Status: {updateInProgress}");
            uiFactory.StartNew(() =>
            {
                UpdateInProgress = updateInProgress;
            });
        }

        private void Model_InstallPackageComplete(object sender, Bentley.Update.Client.InstallPackageCompleteArgs e)
        {
            // At completion the flag follows the package's current state in the update list, so a
            // package that is no longer downloading or installing clears it to false.
            bool updateInProgress = IsThisProductUpdating(e.PackageId);
            s_logger.Debug($"{System.Reflection.MethodBase.GetCurrentMethod().Name} - Install {e.PackageId} Status: {updateInProgress}");
            uiFactory.StartNew(() =>
            {
                UpdateInProgress = updateInProgress;
            });
        }


        #endregion

        /// <summary>
        /// Narrows the model's update list in two steps, first to entries whose upgrade code parses
        /// to this item's UpgradeCode, then to those whose PackageId equals updateId, and reports
        /// whether any survivor is downloading or installing. Example: two entries share the code,
        /// package "A" INSTALLING and "B" DOWNLOADING; asking for "A" gives true, asking for "C"
        /// gives false. Guid.Parse throws if an entry's UpgradeCode is null or not a GUID string.
        /// </summary>
        public bool IsThisProductUpdating(string updateId)
        {
            // With no model there is no update data, which is reported as not updating.
            if (Bentley.Update.Client.UpdateClientModel.Model == null)
                return false;

            IEnumerable<Bentley.Update.Client.ProductUpdateItem> matches = Bentley.Update.Client.UpdateClientModel.Model.UpdatesList.Where(u => Guid.Parse(u.UpgradeCode) == UpgradeCode);
            if (!matches.Any())
                return false;

            IEnumerable<Bentley.Update.Client.ProductUpdateItem> ulMatches = matches.Where(ulmatch => ulmatch.PackageId == updateId);
            if (!ulMatches.Any())
                return false;

            // Any state other than DOWNLOADING or INSTALLING counts as not updating.
            return ulMatches.Any(pu => (pu.State == Bentley.Update.Client.State.DOWNLOADING) || (pu.State == Bentley.Update.Client.State.INSTALLING));

        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Removes the same handler methods added in the constructor, so the model
                    // stops calling into this item.
                    Bentley.Update.Client.UpdateClientModel.Model.DownloadPackageBegin -= Model_DownloadPackageBegin;
                    Bentley.Update.Client.UpdateClientModel.Model.InstallPackageBegin -= Model_InstallPackageBegin;
                    Bentley.Update.Client.UpdateClientModel.Model.InstallPackageComplete -= Model_InstallPackageComplete;
                }

                m_disposed = true;
            }
        }

        #endregion
    }
}
