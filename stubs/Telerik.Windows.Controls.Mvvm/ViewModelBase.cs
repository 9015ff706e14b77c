// Stand-in for Telerik's WPF ViewModelBase (the connection client program, 130): change notification by name. Kept out of
// stubs/Telerik.Windows.Controls because the advisor UI (039) imports that namespace beside a ViewModelBase of its own.
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
