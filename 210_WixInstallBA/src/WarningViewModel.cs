namespace WixInstallBA
{
    /// <summary>
    /// A warning the setup shows on the warning page (096's WarningUserControl), which holds the engine's progress
    /// while the user's answer is pending.
    /// </summary>
    public class WarningViewModel : SetupNotifyPropertyChanged
    {
        private bool _resultIsPending = true;

        public bool ResultIsPending
        {
            get { return _resultIsPending; }
            set
            {
                _resultIsPending = value;
                OnPropertyChanged("ResultIsPending");
            }
        }
    }
}
