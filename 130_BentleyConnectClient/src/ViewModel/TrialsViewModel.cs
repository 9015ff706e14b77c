/*
 * Lists the current user's product trials. TrialsViewModel rebuilds AvailableTrials from the trial
 * provider, and each TrialListItem holds one row's display values and its buy action. The first
 * load, each TrialsUpdated event and each login all queue Load on the UI scheduler captured in the
 * constructor, so the list is only changed on that thread. A row's icon comes from matching the
 * trial's product id against a fixed table of upgrade codes, then against products that Windows
 * Installer reports as installed, with the msiexec icon as fallback. Buying opens the address
 * URLManager returns for the product id.
 */
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.Trials;
using Bentley.QueryWindowsInstaller;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Drawing;
using System.Linq;
using Brush = System.Windows.Media.Brush;

namespace Bentley.Connect.Client.ViewModel
{
    public class TrialsViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of the trials and of the change event; set once in the constructor.
        /// </summary>
        private IProductTrials _trialProvider;
        private TaskFactory uiFactory;
        static readonly ILog s_logger = LogManager.GetLogger(typeof(TrialsViewModel));

        public TrialsViewModel(IProductTrials trialProvider)
        {
            _trialProvider = trialProvider;
            _trialProvider.TrialsUpdated += TrialsUpdated;
            // Captures the constructing thread's synchronization context, so the view model must
            // be created on the UI thread.
            uiFactory = new System.Threading.Tasks.TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            Manager.UserHasLoggedIn += OnUserLoggedIn;

            // The first load is queued rather than run inline, so it happens after the constructor
            // returns. Load does nothing until login has succeeded, and the login event runs it
            // again.
            uiFactory.StartNew(() =>
            {
                Load();
            });
        }

        /// <summary>
        /// The provider may raise this off the UI thread, so the reload is marshalled through
        /// uiFactory.
        /// </summary>
        private void TrialsUpdated(Object sender, EventArgs e)
        {
            uiFactory.StartNew(() =>
            {
                Load();
            });
        }

        /// <summary>
        /// Re-runs Load on login, which is when the UserLoginSucceeded guard in Load can first
        /// pass.
        /// </summary>
        private void OnUserLoggedIn(Object sender, EventArgs e)
        {
            uiFactory.StartNew(() =>
            {
                Load();
            });
        }

        /// <summary>
        /// For busy signal
        /// </summary>
        private Boolean m_loadingList;
        /// <summary>
        /// Set to true and back to false within one Load call on the UI thread.
        /// </summary>
        public Boolean LoadingList
        {
            get
            {
                return m_loadingList;
            }
            set
            {
                m_loadingList = value;
                s_logger.DebugFormat($"LoadingList = {value}");
                RaisePropertyChanged("LoadingList");
            }
        }

        public void Load()
        {
            // Before a successful login the list keeps whatever it already holds.
            if (!Manager.GetManager().UserLoginSucceeded)
                return;

            // The whole rebuild runs synchronously on the calling thread, including the installer
            // queries made for each row's icon.
            LoadingList = true;
            // Cleared in place so that bindings to the existing collection see the removals and
            // additions.
            AvailableTrials.Clear();
            foreach (ProductTrial trial in _trialProvider.GetTrials())
            {
                // DaysRemaining becomes text such as "3 " followed by the resource suffix. A count
                // of 0 or less marks the row expired, so 0 gives Expired true and the expired text
                // colour.
                TrialListItem listItem = new TrialListItem() { ProductId = trial.GprID, ProductName = trial.ProductName, DaysRemaining = trial.DaysRemaining + @" " + Resources.Trials_DaysLeft, Icon = QueryInstallerFxForIcon(trial.GprID), Expired = trial.DaysRemaining <= 0 };
                AvailableTrials.Add(listItem);
            }
            RaisePropertyChanged("AvailableTrials");
            LoadingList = false;
        }
        private ObservableCollection<TrialListItem> m_availableTrials;
        public ObservableCollection<TrialListItem> AvailableTrials
        {
            get
            {
                // Created on first read, so the getter returns null only if the setter was given
                // null.
                if (m_availableTrials == null)
                    m_availableTrials = new ObservableCollection<TrialListItem>();

                return m_availableTrials;
            }
            set
            {
                m_availableTrials = value;
                RaisePropertyChanged("AvailableTrials");
            }
        }

        /// <summary>
        /// Returns the icon of an installed product matching the given id. It returns the msiexec
        /// icon when no table entry for the id matches an installed product, or when anything
        /// throws.
        /// </summary>
        private Icon QueryInstallerFxForIcon(int productID)
        {
            try
            {
                // Pairs product ids with upgrade codes. An id may appear several times, and its
                // entries are tried in table order.
                List<(int Prd, Guid Upg)> prdUpgTuples = new List<(int prd, Guid upg)>
                {
                    (1934,	Guid.Parse("8502b76e-bad8-44fd-8c5e-968b791dd0e6")),
                    (2251,	Guid.Parse("cf4ed9bd-7665-4a25-9c1f-57b3824bb011")),
                    (1052,	Guid.Parse("8315fed8-572c-4435-82f7-31f211a20fa5")),
                    (1207,	Guid.Parse("3739f72a-ed5e-43f7-aa8e-ccba1cf7ddaf")),
                    (2169,	Guid.Parse("61222a61-cea6-419c-9ab5-8eec302a6324")),
                    (1941,	Guid.Parse("47c767b4-d4fc-416c-bc2d-098f8bae865a")),
                    (1942,	Guid.Parse("4b94f8bf-b821-448c-a965-b0b14b3f64c4")),
                    (1940,	Guid.Parse("d8d43141-a2a1-4b31-b66a-b26c3fbe41b8")),
                    (2923,	Guid.Parse("433e707d-f801-42cd-bb1b-adfe666a6c24")),
                    (2922,	Guid.Parse("fde2b935-7c8e-47ed-8040-7b8b4d07c5b6")),
                    (2569,	Guid.Parse("61efb262-0e7e-48b6-b1ae-09a2389e8e57")),
                    (1887,	Guid.Parse("7a11604d-0edd-4df7-a907-dd867bf6e860")),
                    (1243,	Guid.Parse("ef97d6a3-e60a-43f6-b030-d0aa540a7f5e")),
                    (1244,	Guid.Parse("5047a93c-8fc7-4c37-8061-dbfff209d884")),
                    (1246,	Guid.Parse("c20617c5-8daf-49de-b229-f098689cbdf2")),
                    (2793,	Guid.Parse("e78cdad7-ac15-43d4-9798-e914d091aca1")),
                    (2474,	Guid.Parse("b9b44145-d1ae-4147-ad33-c78425a9fe17")),
                    (2477,	Guid.Parse("c5091cfe-858a-4c56-8dfb-15f517a28832")),
                    (2211,	Guid.Parse("03e664c3-eb9f-424d-bf51-4485cbf1cc85")),
                    (2646,	Guid.Parse("9765f919-7cf6-40bb-b3be-3bd70e43f399")),
                    (2452,	Guid.Parse("0d84be1b-99b6-4416-829a-04b19e49bec8")),
                    (1210,	Guid.Parse("3b5f1ee9-2117-4824-b23f-df63658f0ac4")),
                    (1222,	Guid.Parse("88617789-12d2-4764-9ebf-4abde6f12456")),
                    (2823,	Guid.Parse("662a901c-a312-4aae-89c8-d7a7d17fbbd2")),
                    (2619,	Guid.Parse("4f1fba5b-2437-4c3b-9f62-9c892f3ee761")),
                    (2620,	Guid.Parse("d819c49d-51f9-4e9a-9ceb-1cd67b4b9959")),
                    (1225,	Guid.Parse("d2600e87-f75a-4a40-b82f-0dd60cd3a59f")),
                    (1963,	Guid.Parse("879c3fe4-5805-4911-90ba-a9aaedc155ca")),
                    (1951,	Guid.Parse("855d8bef-ed1a-46d8-ac7f-4f8a3dc782cd")),
                    (1951,	Guid.Parse("3b3929d1-55e7-411e-9955-7314eedf6920")),
                    (1951,	Guid.Parse("c76f8b36-9c87-45b0-aee8-19f4c9e49f00")),
                    (2310,	Guid.Parse("bf3cca87-2f9a-48e3-9c4d-ffcd02ef2297")),
                    (2310,	Guid.Parse("95e5e4b9-9651-4809-bb35-5db2b3e26d07")),
                    (2310,	Guid.Parse("4133fd04-a6f1-4e74-a80e-fb3b75c44aa7")),
                    (2982,	Guid.Parse("1df83adf-d95c-4c63-8851-1b8cfbb9bb2b")),
                    (2813,	Guid.Parse("f432b79a-1c21-4353-bb62-0ec1ce141876")),
                    (2813,	Guid.Parse("b564a3b7-2e9e-4a5d-a7b3-f71e43b80ade")),
                    (2076,	Guid.Parse("88c16116-917e-4fe8-98d3-c828fe0a1cc6")),
                    (2076,	Guid.Parse("17c6d0ec-05cd-4928-b142-6d0c85785516")),
                    (1000,	Guid.Parse("ed65dd81-e82b-485a-8975-4e780513843d")),
                    (1038,	Guid.Parse("44d33bc8-038a-4fe0-96f9-516bf581ae12")),
                    (2311,	Guid.Parse("3478ee03-0243-48d9-96ed-f894a3426401")),
                    (2379,	Guid.Parse("b587bdd3-0c94-4782-ac9e-57ae7530d80b")),
                    (2379,	Guid.Parse("39c0c7fc-40b6-45a9-979c-38db063e66a5")),
                    (2075,	Guid.Parse("d62076aa-6425-4364-898a-6872617b1bbf")),
                    (2075,	Guid.Parse("2577c17d-1c98-430c-8972-de252445988e")),
                    (2075,	Guid.Parse("98c248e3-43cd-4b0f-b3b4-99b69d87b892")),
                    (2750,	Guid.Parse("be62a05e-0dcc-4d40-8846-a92728adf544")),
                    (2714,	Guid.Parse("804b5de5-dca9-4657-a004-326eca2f0b0a")),
                    (1936,	Guid.Parse("35f42010-c00d-4981-8790-f4c224b0e453")),
                    (2848,	Guid.Parse("f5ba5dac-27ee-496f-aecb-15ea14ca1967")),
                    (2769,	Guid.Parse("4ac95fdd-d1d1-4b6e-a0ae-cc041d51d955")),
                    (1828,	Guid.Parse("dffe7a77-7a39-43f9-9ddb-58ead1a0c859")),
                    (1830,	Guid.Parse("cde2d150-0273-4dc1-a8e2-7941bfbfbcb3")),
                    (2309,	Guid.Parse("0765de01-0331-4da0-8502-d1581a552172")),
                    (1786,	Guid.Parse("44982204-a4a7-431e-9a50-ea32dd7d34cd")),
                    (2405,	Guid.Parse("75a748da-e438-4dc9-8bee-5252c5ec574f")),
                    (2190,	Guid.Parse("f996378d-9f0e-4a8a-8cae-f1559105c1b5")),
                    (2580,	Guid.Parse("9c456382-fb82-413b-a1e9-4862fee379ce")),
                    (2641,	Guid.Parse("e322f5a4-3572-4912-9173-443f3fbf36d7")),
                    (2641,	Guid.Parse("7c57d6c4-5fce-4fe9-9513-fc7dab58c510")),
                    (2427,	Guid.Parse("2df3d051-fafb-40e3-9031-44f2e385c8a8")),
                    (2515,	Guid.Parse("109e9d05-d49e-4072-b40e-079332258698")),
                    (2515,	Guid.Parse("deb2a60e-4425-4e9a-b316-6ac29e47046d")),
                    (2942,	Guid.Parse("fbe1affb-611f-4a6c-b3a8-03cf8d4d45c1")),
                    (2988,	Guid.Parse("d4152cee-a3a9-499f-99b4-344337ff40f6")),
                    (1661,	Guid.Parse("c991fd05-e6b7-43a5-84b9-c3643ab4dff8")),
                    (1852,	Guid.Parse("e37000b3-d86f-4d82-9916-4a3212b67d81")),
                    (2800,	Guid.Parse("9ea4ef93-4926-4345-bdf2-ccd6853bf035")),
                    (3065,	Guid.Parse("a673990d-2f12-49a6-8a0e-5d495fd50486")),
                    (2804,	Guid.Parse("5e05ce61-e561-482c-860f-8457041cbd1e")),
                    (3064,	Guid.Parse("9c78b712-0070-40d6-aeb4-3b8089df337d")),
                    (2840,	Guid.Parse("c552333d-cbc5-41ae-8da5-25abb62f418e")),
                    (1233,	Guid.Parse("fc42bc1a-ae46-4c39-b342-92af7589a8d6")),
                    (1241,	Guid.Parse("65430c6f-e258-4ac7-8bb2-727148fb35b8")),
                    (2560,	Guid.Parse("36a89d8f-dad7-4eae-be00-b2ea2631cc18")),
                    (2459,	Guid.Parse("3d182999-f70f-4f39-8a9d-936d6b4d96a1")),
                    (2270,	Guid.Parse("cf9db1f1-c349-47e9-9834-0e42be12e919")),
                    (1477,	Guid.Parse("d2bafff4-edc4-4e8f-b087-2a70f7365e70")),
                    (1477,	Guid.Parse("8000a73d-c40d-4bb6-8357-2ae116a36ebd")),
                    (1481,	Guid.Parse("606eb389-32cc-4f8e-80b3-eb82df994402")),
                    (1481,	Guid.Parse("fb5b59fe-e2be-483a-964e-236e142233a7")),
                    (1487,	Guid.Parse("99aaf00b-2570-4de5-aabc-308b3e3a1494")),
                    (1487,	Guid.Parse("f853cc54-7465-4bd3-be8c-bf84fe275aec")),
                    (1580,	Guid.Parse("75e0c0de-b8cb-467f-b08b-8bda6a38df59")),
                    (2009,	Guid.Parse("91ccd144-91da-467d-aafa-c73209186e34")),
                    (2009,	Guid.Parse("57b4c44e-2c3b-4f42-adfe-b5f1a1d38b2c")),
                    (2009,	Guid.Parse("9f273c73-bb83-45a7-9020-374dbde586df")),
                    (2009,	Guid.Parse("5e95ca19-5b6b-4907-82c6-c3af367ff2c1")),
                    (2864,	Guid.Parse("0c92385e-a92b-47e9-ba7a-311e7b2c7525")),
                    (1983,	Guid.Parse("f3a1ab43-a24f-4017-b7d5-de5eef26e620")),
                    (1983,	Guid.Parse("a44e7e0f-3d1e-41f9-91b7-147892ef0481")),
                    (1562,	Guid.Parse("99e59cd9-513b-4143-8a80-a7b1ddf91aa1")),
                    (1562,	Guid.Parse("bd2c0fab-f5f3-4353-8fb6-4797b5ecf851")),
                    (2589,	Guid.Parse("aa8a4a96-ff5a-4807-9a65-9654ad08c4cf")),
                    (1858,	Guid.Parse("f3a040a5-67cf-4c3d-b852-71b2bd5e7e13")),
                    (1858,	Guid.Parse("d6e03217-05f4-4472-9167-0b1b9fd6c052")),
                    (1248,	Guid.Parse("3cd716f7-42ad-405c-937f-5e1d2e489756")),
                    (1249,	Guid.Parse("7397dde2-ce45-4aa4-8f34-ef60bf132206")),
                    (2546,	Guid.Parse("81adbfda-6ae6-46f3-ac91-6673034470e3")),
                };

                //BentleyRegistration bundles come first, get those from when the Window's Apps & Features says is installed
                List<IProduct> allPossibleIProducts = new List<IProduct>();
                allPossibleIProducts.AddRange(QueryWindowsInstaller.QueryWindowsInstaller.GetBentleyBundles("BentleyRegistration"));

                // Component clients are appended after the bundles, so when both share an upgrade
                // code the bundle is the one found below.
                allPossibleIProducts.AddRange(QueryWindowsInstaller.QueryWindowsInstaller.GetComponentClients("{474CE8D8-15C9-4AFB-B916-17963EFB9F46}"));
                
                // Scans the whole table on every call. For an id with several entries, the first
                // entry whose upgrade code belongs to an installed product decides the result.
                foreach (var tup in prdUpgTuples)
                {
                    if (tup.Prd == productID)
                    {
                        // Every installed product's upgrade code is parsed. One that is not a
                        // valid GUID string throws, and the catch turns that into the fallback
                        // icon.
                        IProduct iProduct = allPossibleIProducts.Where(bp => Guid.Parse(bp.GetUpgradeCode()) == tup.Upg).FirstOrDefault();
                        if (iProduct != null)
                        {
                            // If the product property is not an Icon, the as cast yields null and
                            // that null is returned instead of the fallback.
                            return iProduct.GetProperty(ProductPropertyEx.PRODUCT_ICON) as Icon;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the product id together with the exception text built by
                // LinqExtensions.PrintAllExceptions, then falls through to the fallback.
                s_logger.ErrorFormat("Unable to load icon for product {0}: {1}", productID, LinqExtensions.PrintAllExceptions(ex));
            }

            //Finally, return msiexec.exe icon if no other product found
            return QueryWindowsInstaller.Util.GetMsiExecIcon();
        }

    }

    public class TrialListItem
    {
        /// <summary>
        /// The two brushes TextColor chooses between, created once and shared by all rows.
        /// </summary>
        private static Brush _redBrush = (Brush)new BrushConverter().ConvertFromString("#C92020");
        private static Brush _blackBrush = (Brush)new BrushConverter().ConvertFromString("#000000");

        public TrialListItem()
        {
            // The buy command is always enabled.
            TrialsBuyCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnBuyTrial, ()=>{ return true; });
        }

        public Int32 ProductId { get; set; }
        public String ProductName { get; set; }
        public String DaysRemaining { get; set; }
        public Icon Icon { get; set; }
        public Boolean Expired { get; set; }
        /// <summary>
        /// Computed from Expired on each read. The class raises no change notifications, so a
        /// binding shows Expired as it was when the binding last read it.
        /// </summary>
        public Brush TextColor
        {
            get
            {
                return Expired ? _redBrush : _blackBrush;
            }
        }
        public RelayCommand TrialsBuyCommand { get; private set; }
        //Buy Trial button
        private void OnBuyTrial()
        {
            Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TrialsBuyNowClick);
            // No browser is opened when URLManager returns null for the id.
            String buyTrialsURL = URLManager.GetBuyNowUrl(ProductId);
            if (buyTrialsURL != null)
            {
                Process.Start(buyTrialsURL);
            }
        }
    }
}
