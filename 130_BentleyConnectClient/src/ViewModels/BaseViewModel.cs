// Written from its callers (the view models under ViewModels): the client's view model base (MVVM Light's, whose
// RaisePropertyChanged the view models call) and the name/value pair the About page lists.
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModels
{
    public class BaseViewModel : ViewModelBase
    {
    }
}

namespace Bentley.Connect.Client.Helpers
{
    /// <summary>A label and its value (About page rows).</summary>
    public class Pair
    {
        public Pair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
