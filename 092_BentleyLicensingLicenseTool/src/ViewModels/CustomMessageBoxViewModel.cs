/*
 * Holds the text of a custom message box for binding; setting Message, directly or through
 * SetMessage, raises change notification every time, even for an equal value.
 */
using GalaSoft.MvvmLight;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    internal class CustomMessageBoxViewModel : ViewModelBase
    {
        public string Message
        {
            get => _message;
            set 
            { 
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private string _message = "";

        public CustomMessageBoxViewModel()
        {

        }

        public void SetMessage(string message)
        {
            Message = message;
        }
    }
}
