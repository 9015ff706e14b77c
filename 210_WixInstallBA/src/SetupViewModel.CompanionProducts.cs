using System.Collections.ObjectModel;

namespace WixInstallBA
{
    public partial class SetupViewModel
    {
        /// <summary>The companion products the companion product pages offer.</summary>
        public ObservableCollection<CompanionProductViewModel> CompanionProductsList { get; } = new ObservableCollection<CompanionProductViewModel>();

        /// <summary>The companion products' features that the companion feature page offers.</summary>
        public ObservableCollection<CompanionProductViewModel> CompanionProductFeatureList { get; } = new ObservableCollection<CompanionProductViewModel>();

        /// <summary>The product's title (the bundle's name), which the deployment image page shows.</summary>
        public string ProductTitle
        {
            get { return WixInstallBA.SetupModel.SafeStringVariable("WixBundleName"); }
        }

        /// <summary>Sets the companion product edition to install (bundle variable CcEdition; "0" for none).</summary>
        public void SetCcEdition(string edition)
        {
            WixInstallBA.SetupModel.SetStringVariable("CcEdition", edition);
        }

        /// <summary>Whether the package cache can be redefined: the layout holds the package cache page.</summary>
        public bool IsPackageCacheButtonAvailable
        {
            get { return WixInstallBA.SetupModel.LayoutSettings.Pages != null && WixInstallBA.SetupModel.LayoutSettings.Pages.Exists(page => page.Name == "RedefineWixPackageCachePage"); }
        }

        /// <summary>The datasets the dataset page offers.</summary>
        public ObservableCollection<DatasetViewModel> BeDatasetPackagesList { get; } = new ObservableCollection<DatasetViewModel>();
    }
}
