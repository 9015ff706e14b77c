namespace WixInstallBA
{
    /// <summary>A dataset the dataset page offers: one of the setup's features, which the user checks to install.</summary>
    public class DatasetViewModel : SetupNotifyPropertyChanged
    {
        public DatasetViewModel(FeatureViewModel featureViewModel)
        {
            FeatureViewModel = featureViewModel;
        }

        public FeatureViewModel FeatureViewModel { get; private set; }

        public bool IsChecked
        {
            get { return FeatureViewModel.IsChecked; }
            set
            {
                FeatureViewModel.IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
