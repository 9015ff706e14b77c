using Bentley.Connect.Client.Helpers;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
    {
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// </summary>
    public class MainViewModel : ViewModelBase
        {

        }
    }
