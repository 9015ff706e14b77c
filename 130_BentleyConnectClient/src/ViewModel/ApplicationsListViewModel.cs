/*
 * Builds the observable list of installed products shown to the user and fills in each item's
 * update flags from the update query service. The constructor captures the current synchronization
 * context, runs Load once, and reruns Load on that context each time the service raises
 * UpdatesFound. Load replaces the Applications collection wholesale with fresh item view models
 * from the installer query, queues a pass that matches each item to a pending update by upgrade
 * code, and takes a name-sorted default view of the new collection. GetProducts runs the same
 * installer query without touching Applications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using Bentley.QueryWindowsInstaller;
using Bentley.Update.Client;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using System.Diagnostics;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// Represents applications list view model.
    /// </summary>
    public class ApplicationsListViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Get logger for this class.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ApplicationsListViewModel));

        /// <summary>
        /// Supplies the current update list and the UpdatesFound event that triggers reloads.
        /// </summary>
        IClientUpdateQueryService m_clientUpdateQueryService = null;
        /// <summary>
        /// Posts work to the synchronization context of the thread that constructed this view
        /// model.
        /// </summary>
        TaskFactory m_uiFactory = null;


        /// <summary>
        /// Gets/Sets the collection of applications.
        /// </summary>
        public ObservableCollection<ApplicationListItemViewModel> Applications
        {
            get
            {
                // Lazily creates an empty collection so a binding that reads before Load sees an
                // empty list rather than null.
                if (m_applications == null)
                    m_applications = new ObservableCollection<ApplicationListItemViewModel>();

                return m_applications;
            }
            set
            { 
                m_applications = value; 
                RaisePropertyChanged("Applications"); 
            }
        }
        ObservableCollection<ApplicationListItemViewModel> m_applications = null;

        /// <summary>
        /// Gets/sets the collection view of the applications list.
        /// </summary>
        public CollectionView ApplicationsCollectionView { get; set; }

        private bool m_disposed = false;


        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="ApplicationsListViewModel"/> class.
        /// </summary>
        public ApplicationsListViewModel(IClientUpdateQueryService clientUpdateQueryService)
            : base()
        {
            // Must be created before Load, which queues its update-flag pass through this factory.
            m_uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            m_clientUpdateQueryService = clientUpdateQueryService;

            // The first load runs inline on the constructing thread.
            Load();
            // Each UpdatesFound event queues a full reload on the captured context, whichever
            // thread raises it.
            m_clientUpdateQueryService.UpdatesFound += (object sender, EventArgs args) =>
                m_uiFactory.StartNew(() => { Load(); });
        }

        #endregion
        
        #region Methods
        private void Load()
        {
            //This if the list of installed products.
            //It gets set to Applications possibly before its filled with updates downloaded.
            //Avoids a flicker if we don't write to Applications.
            ObservableCollection<ApplicationListItemViewModel> installedProducts =
                new ObservableCollection<ApplicationListItemViewModel>(GetInstalledProducts());

            // The update list is fetched once per Load, and the queued pass works from this
            // result.
            IEnumerable<ProductUpdateItem> productUpdates = m_clientUpdateQueryService.GetUpdates();
           
            // Queued rather than run inline, so when Load runs on the captured context the list is
            // assigned and shown first and the update flags fill in after Load returns.
            m_uiFactory.StartNew(() =>
            {
                installedProducts.ForEach(ip =>
                {
                    // Takes the first update whose upgrade code parses to the item's code; a
                    // malformed code makes Guid.Parse throw inside the queued task, outside any
                    // catch here.
                    ProductUpdateItem matchUpdateItem = (productUpdates.Where(ui => Guid.Parse(ui.UpgradeCode) == ip.UpgradeCode)).FirstOrDefault();
                    ip.UpdateAvailable = (matchUpdateItem != null);
                    ip.UpdateInProgress = (matchUpdateItem != null && 
                        ((matchUpdateItem.State == State.DOWNLOADING) || (matchUpdateItem.State == State.INSTALLING)));
                    // Example: with no match the item gets false for all three flags, since
                    // Convert.ToBoolean of a null object is false; a match in INSTALLING with
                    // IsEnabled true sets all three to true.
                    ip.IsInstallationAllowed = Convert.ToBoolean(matchUpdateItem?.IsEnabled);
                });
            });

            //Update the display
            Applications = installedProducts;
            // The collection is new on each Load, so its default view is also new and the Name
            // sort is added exactly once to each view.
            ApplicationsCollectionView = (CollectionView)CollectionViewSource.GetDefaultView(Applications);
            ApplicationsCollectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Each call builds new item view models, separate from the ones
        /// in Applications.
        /// </summary>
        public IEnumerable<ApplicationListItemViewModel> GetProducts()
        {
            return GetInstalledProducts();
        }

        /// <summary>
        /// Copies the installer's product list, logs a summary of every product, then keeps only
        /// entries of type Product and maps them to item view models. Any exception from the query,
        /// the logging or Guid.Parse of an upgrade code is logged and yields an empty list, so one
        /// malformed product empties the whole result.
        /// </summary>
        private IEnumerable<ApplicationListItemViewModel> GetInstalledProducts()
        {
            try
            {
                List<IProduct> installedProducts = new List<IProduct>();
                installedProducts.AddRange(Utils.GetInstalledProductList());
                // The summary string is built before the call, whether or not debug logging is
                // enabled.
                s_logger.Debug("Installed Products:\n  {0}", string.Join("\n  ", installedProducts.Select(p =>
                {
                    string s = p.GetInfo();
                    // With the DumpFullInstalledAppInfo setting on, each product's parents and
                    // children are listed too; a null or empty collection adds nothing.
                    if (ApplicationSettings.GetBoolSetting("DumpFullInstalledAppInfo"))
                    {
                        string parents = null;
                        if (p.GetParents()?.Count() > 0)
                            parents = string.Join("\n      ", p.GetParents()?.Select(parent => parent?.GetInfo()));
                        if (!string.IsNullOrEmpty(parents))
                            s += "\n  Parents:\n       " + parents;

                        string children = null;
                        if (p.GetChildren()?.Count() > 0)
                            children = string.Join("\n      ", p.GetChildren()?.Select(child => child?.GetInfo()));
                        if (!string.IsNullOrEmpty(children))
                            s += "\n  Children:\n      " + children;
                        s += "\n";
                    }

                    return s;
                })));

                // ToList forces the mapping inside the try, so parse failures are caught here
                // rather than when the caller enumerates; each item's constructor also subscribes
                // it to the static update model.
                IEnumerable<ApplicationListItemViewModel> installedProductCollection = installedProducts.Where(p => p.GetProductType() == TargetType.Product)
                    .Select(p => new ApplicationListItemViewModel
                {
                    Name = p.GetName(),
                    Icon = p.GetProperty(ProductPropertyEx.PRODUCT_ICON) as System.Drawing.Icon,
                    UpgradeCode = Guid.Parse(p.GetUpgradeCode())
                }).ToList();

                return installedProductCollection;
            }
            catch (Exception e)
            {
                // Logs the whole exception chain, then falls through to the empty result below.
                s_logger.ErrorFormat("{0}() encountered an error - {1}", MethodBase.GetCurrentMethod().Name, e.PrintAllExceptions());
            }

            return new List<ApplicationListItemViewModel>();
        }

        #endregion
        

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

                }

                // Marks the object disposed; nothing else is released here.
                m_disposed = true;
            }
        }

        #endregion
    }
}
