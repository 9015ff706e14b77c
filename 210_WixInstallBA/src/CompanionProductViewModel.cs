namespace WixInstallBA
{
    /// <summary>
    /// A companion product offered with the setup (a feature of the bundle shown on the companion product
    /// pages): whether it can be and is selected, and the messages its page shows.
    /// </summary>
    public class CompanionProductViewModel : SetupNotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isCompanionProductSelecatable = true;
        private bool _isCompanionFeatureSelecatable = true;
        private bool _errorMessageVisibility;
        private string _errorMessage;
        private bool _companionUpgradeMessageVisibility;
        private string _companionUpgradeMessage;

        public CompanionProductViewModel(FeatureViewModel featureViewModel, string packageId, string checkBoxContent, string secSeqName)
        {
            FeatureViewModel = featureViewModel;
            PackageID = packageId;
            CheckBoxContent = checkBoxContent;
            SecSeqName = secSeqName;
        }

        public FeatureViewModel FeatureViewModel { get; private set; }

        public string PackageID { get; private set; }

        /// <summary>The product's label on its check box.</summary>
        public string CheckBoxContent { get; private set; }

        /// <summary>The UI sequence of the product's own settings pages.</summary>
        public string SecSeqName { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public bool IsCompanionProductSelecatable
        {
            get { return _isCompanionProductSelecatable; }
            set { _isCompanionProductSelecatable = value; OnPropertyChanged("IsCompanionProductSelecatable"); }
        }

        public bool IsCompanionFeatureSelecatable
        {
            get { return _isCompanionFeatureSelecatable; }
            set { _isCompanionFeatureSelecatable = value; OnPropertyChanged("IsCompanionFeatureSelecatable"); }
        }

        public bool ErrorMessageVisibility
        {
            get { return _errorMessageVisibility; }
            set { _errorMessageVisibility = value; OnPropertyChanged("ErrorMessageVisibility"); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public bool CompanionUpgradeMessageVisibility
        {
            get { return _companionUpgradeMessageVisibility; }
            set { _companionUpgradeMessageVisibility = value; OnPropertyChanged("CompanionUpgradeMessageVisibility"); }
        }

        public string CompanionUpgradeMessage
        {
            get { return _companionUpgradeMessage; }
            set { _companionUpgradeMessage = value; OnPropertyChanged("CompanionUpgradeMessage"); }
        }
    }
}
