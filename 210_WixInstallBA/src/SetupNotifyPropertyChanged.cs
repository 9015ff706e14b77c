/*
 * Base class that raises PropertyChanged for a named property. VerifyPropertyName is a debug-only
 * hook, because calls to it are dropped from builds without DEBUG defined.
 */
using System.Diagnostics;
using System.ComponentModel;


namespace WixInstallBA
{
    public class SetupNotifyPropertyChanged : INotifyPropertyChanged
    {
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Look up the named public instance property on this object.
            var descriptor = TypeDescriptor.GetProperties(this)[propertyName];
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed. Subclasses pass in the name of the property
        /// that changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
