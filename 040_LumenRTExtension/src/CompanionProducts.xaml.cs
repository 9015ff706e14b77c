/*
 * Backs an installer page where three folder paths (program files, documents, user documents) are
 * edited and checked against bundle variables. CompanionProducts builds an
 * InstallDirectorySettings as its data context. Each path property reads its bundle variable,
 * passes it through ExpandStringVariables and strips trailing backslashes for display. On write,
 * the property checks the typed text before storing it back. A rejected value is never stored;
 * instead the matching Invalid...Text property gets a message, which is cleared on the next
 * accepted value. The variables in WixInstallBA.WixInstallBA.SetupModel are the only store for the
 * paths.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using LumenRTExtension.Properties;
using WixInstallBA;

namespace LumenRTExtension
{
    public partial class CompanionProducts : UserControlBase
    {
        public CompanionProducts()
        {
            this.InitializeComponent();
            // A fresh settings object per control instance; it holds only the three error
            // messages, so path values come from the setup model on every read.
            this.DataContext = new InstallDirectorySettings();
        }
    }

    public class InstallDirectorySettings : SetupNotifyPropertyChanged
    {
        #region Error Message for Filters
        private string _invalidInstallProgramFilesDirectoryText;
        /// <summary>
        /// Bound error text for the program-files path. It is set to Resources.InvalidPath or to
        /// the checker's message on rejection, and to an empty string on success; every set raises
        /// change notification, even when the text is the same.
        /// </summary>
        public string InvalidInstallProgramFilesDirectoryText
        {
            get => _invalidInstallProgramFilesDirectoryText;
            set
            {
                _invalidInstallProgramFilesDirectoryText = value;
                OnPropertyChanged("InvalidInstallProgramFilesDirectoryText");
            }
        }

        private string _invalidInstallDocDirectoryText;
        public string InvalidInstallDocDirectoryText
        {
            get => _invalidInstallDocDirectoryText;
            set
            {
                _invalidInstallDocDirectoryText = value;
                OnPropertyChanged("InvalidInstallDocDirectoryText");
            }
        }

        private string _invalidInstallUserDocDirectoryText;
        public string InvalidInstallUserDocDirectoryText
        {
            get => _invalidInstallUserDocDirectoryText;
            set
            {
                _invalidInstallUserDocDirectoryText = value;
                OnPropertyChanged("InvalidInstallUserDocDirectoryText");
            }
        }
        #endregion

        public string InstallDirectoryText
        {
            get
            {
                // Reads the variable through SafeStringVariable and then passes it through
                // ExpandStringVariables, so the box shows the expanded text rather than the raw
                // stored form.
                string installLocation = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("LumenRTInstallDirectory"));
                //Check if what is save in setup model registry after the @ end by '\', if yes, return it trim
                if (installLocation.EndsWith(@"\"))
                    installLocation = installLocation.TrimEnd('\\').Trim();
                // Example: a stored "C:\Apps\Tool\\" comes back as "C:\Apps\Tool"; TrimEnd removes
                // every trailing backslash, and Trim then drops surrounding whitespace.
                return installLocation;
            }

            set
            {
                //Keep entered value before end trim '\'
                string valueTextBox = value;
                // A value ending in a backslash is rejected rather than trimmed. For example,
                // "C:\Apps\Tool\" sets the error and leaves the stored variable unchanged.
                if (valueTextBox.EndsWith(@"\"))
                {
                    InvalidInstallProgramFilesDirectoryText = Resources.InvalidPath;
                    return;
                }

                //check if access to directory is granted 
                string errorMessage = string.Empty;
                // CheckIfLocalFullPathIsValid reports failure through its return value and fills
                // errorMessage by ref; that message is shown as it is.
                if (!WixInstallBA.WixInstallBA.CheckIfLocalFullPathIsValid(valueTextBox, ref errorMessage))
                {
                    InvalidInstallProgramFilesDirectoryText = errorMessage;
                    return;
                }

                // An accepted path always leaves the error empty, so the message and the stored
                // value never disagree.
                InvalidInstallProgramFilesDirectoryText = string.Empty;
                WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTInstallDirectory", valueTextBox);
                // Raised after the store so bindings read the stored value back through the
                // getter.
                OnPropertyChanged("InstallDirectoryText");
            }
        }

        /// <summary>
        /// Same read, check and store cycle as InstallDirectoryText, against the document-directory
        /// variable and InvalidInstallDocDirectoryText.
        /// </summary>
        public string DocPathDirectoryText
        {
            get
            {
                string installLocation = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("LumenRTDocumentDirectory"));
                //Check if what is save in setup model registry after the @ end by '\', if yes, return it trim
                if (installLocation.EndsWith(@"\"))
                    installLocation = installLocation.TrimEnd('\\').Trim();
                return installLocation;
            }

            set
            {
                //Keep entered value before end trim '\'
                string valueTextBox = value;
                if (valueTextBox.EndsWith(@"\"))
                {
                    InvalidInstallDocDirectoryText = Resources.InvalidPath;
                    return;
                }

                string errorMessage = string.Empty;
                if (!WixInstallBA.WixInstallBA.CheckIfLocalFullPathIsValid(valueTextBox, ref errorMessage))
                {
                    InvalidInstallDocDirectoryText = errorMessage;
                    return;
                }

                InvalidInstallDocDirectoryText = string.Empty;
                WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTDocumentDirectory", valueTextBox);
                OnPropertyChanged("DocPathDirectoryText");
            }
        }

        /// <summary>
        /// Same cycle again for the user-document directory, reporting into
        /// InvalidInstallUserDocDirectoryText.
        /// </summary>
        public string UserDocPathDirectoryText
        {
            get
            {
                string installLocation = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("LumenRTUserDocumentDirectory"));
                //Check if what is save in setup model registry after the @ end by '\', if yes, return it trim
                if (installLocation.EndsWith(@"\"))
                    installLocation = installLocation.TrimEnd('\\').Trim();
                return installLocation;
            }

            set
            {
                //Keep entered value before end trim '\'
                string valueTextBox = value;

                if (valueTextBox.EndsWith(@"\"))
                {
                    InvalidInstallUserDocDirectoryText = Resources.InvalidPath;
                    return;
                }

                //check if access to directory is granted 
                string errorMessage = string.Empty;
                if (!WixInstallBA.WixInstallBA.CheckIfLocalFullPathIsValid(valueTextBox, ref errorMessage))
                {
                    InvalidInstallUserDocDirectoryText = errorMessage;
                    return;
                }

                InvalidInstallUserDocDirectoryText = string.Empty;
                WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("LumenRTUserDocumentDirectory", valueTextBox);
                OnPropertyChanged("UserDocPathDirectoryText");
            }
        }

        /// <summary>
        /// Returns the name of the first companion product, in CompanionProductsList order, whose
        /// feature name appears inside the expanded install directory. Contains is a case-sensitive
        /// ordinal match. Example: with directory "C:\Program Files\Vendor\Tool" and products named
        /// "Viewer" then "Tool", the result is "Tool". A null or empty directory, an empty list or
        /// no match yields an empty string.
        /// </summary>
        public string CompanyProductTitle
        {
            get
            {
                string defaultInstallDirectory = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("LumenRTInstallDirectory"));

                //Check if main feature name is already in the Default Directory path
                foreach (CompanionProductViewModel companionProductView in WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList)
                {
                    //Check if main feature name is already in the Default Directory path
                    if (!string.IsNullOrEmpty(defaultInstallDirectory) && defaultInstallDirectory.Contains(companionProductView.FeatureViewModel.Name))
                    {
                        return companionProductView.FeatureViewModel.Name;
                    }
                }
                return string.Empty;
            }
        }
    }
}
