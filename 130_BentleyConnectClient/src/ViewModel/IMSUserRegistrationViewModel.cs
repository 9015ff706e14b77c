// The registration window's view model, written from its one caller (Views/IMSUserRegistration), which hands it
// the action that closes the window.
using System;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class IMSUserRegistrationViewModel : ViewModelBase
    {
        public Action CloseAction { get; set; }
    }
}
