using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using LumenRTExtension.Properties;
using WixInstallBA;

namespace LumenRTExtension
{
    public partial class LumenRtUserInformation : UserControlBase
    {
        private readonly UserInfoViewModel _userInfoViewModel;

        public LumenRtUserInformation()
        {
            _userInfoViewModel = new UserInfoViewModel();
            this.InitializeComponent();
            this.DataContext = _userInfoViewModel;
        }
    }

    public class UserInfoViewModel : SetupNotifyPropertyChanged
    {
        private string _userName;
        private string _companyName;

        /// <summary>
        /// The getter returns the UserName environment variable until a value is set, and
        /// returns null if that variable is undefined. LumenRTUserName is written with that default
        /// on first read and whenever the field is edited.
        /// </summary>
        public string UserName
        {
            get
            {
                if (_userName == null)
                {
                    _userName = Environment.GetEnvironmentVariable("UserName");
                    WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTUserName", _userName);
                }
                return _userName;
            }

            set
            {
                WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTUserName", value);
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Same pattern with USERDOMAIN: LumenRTCompanyName is written with the default on first
        /// read and whenever the field is edited.
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (_companyName == null)
                {
                    _companyName = Environment.GetEnvironmentVariable("USERDOMAIN");
                    WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTCompanyName", _companyName);
                }
                return _companyName;
            }

            set
            {
                WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTCompanyName", value);
                _companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        /// <summary>
        /// Same lookup as InstallDirectorySettings.CompanyProductTitle, with the same first-match
        /// rule and no change notification.
        /// </summary>
        public string CompanyProductTitle
        {
            get
            {
                 string defaultInstallDirectory = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("LumenRTInstallDirectory"));
               
                //Check if main feature name is already in the Default Directory path
                foreach(CompanionProductViewModel companionProductView in WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList)
                {
                    //Check if main feature name is already in the Default Directory path
                    if(!string.IsNullOrEmpty(defaultInstallDirectory) && defaultInstallDirectory.Contains(companionProductView.FeatureViewModel.Name))
                    {
                        return companionProductView.FeatureViewModel.Name;
                    }
                }
                return string.Empty;
            }
        }
    }
}
