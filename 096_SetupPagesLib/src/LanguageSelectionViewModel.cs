/*
 * Lets the user pick the installer's display language from a list configured in the bundle and
 * relaunch the bundle in that language. Languages is built lazily from the comma-separated
 * BeMultiLanguages variable and sorted by display name. SelectedLanguage is derived on each read
 * from the BeSelectedLanguage variable. Changing the selection writes that variable and checks
 * whether the source executable exists, which makes relaunch visible. Relaunch rebuilds the
 * current command line with a new BeBundleCulture argument, starts the executable and shuts down
 * the UI dispatcher.
 */
namespace SetupPagesLib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using WixInstallBA;

    internal class LanguageSelectionViewModel : SetupNotifyPropertyChanged
    {
        private const string BeSelectedLanguage = "BeSelectedLanguage";

        /// <summary>
        /// With a non-empty list, the fallback order is an existing BeSelectedLanguage match, then
        /// BeBundleCulture, then "en", then the first sorted entry, each compared
        /// case-insensitively. Example: BeMultiLanguages "fr,en" with BeBundleCulture "de" and no
        /// prior selection ends on "en". Every fallback goes through the setter, so it writes
        /// BeSelectedLanguage and may already reveal relaunch.
        /// </summary>
        public LanguageSelectionViewModel()
        {
            if (this.Languages.Count > 0)
            {
                if (this.SelectedLanguage == null)
                {
                    // Didn't find any match to BeSelectedLanguage, use current UI language
                    string currentUILanguage = WixInstallBA.SetupModel.SafeStringVariable("BeBundleCulture");
                    if (!string.IsNullOrEmpty(currentUILanguage))
                    {
                        Language foundLanguage = this.Languages.FirstOrDefault(l => l.BentleyName.ToLower() == currentUILanguage.ToLower());
                        if (foundLanguage != null)
                            this.SelectedLanguage = foundLanguage;
                    }
                }

                if (this.SelectedLanguage == null)
                {
                    // Current UI Language not in the list or none provided, use english as default
                    Language foundLanguage = this.Languages.FirstOrDefault(l => l.BentleyName.ToLower() == "en");
                    if (foundLanguage != null)
                        this.SelectedLanguage = foundLanguage;
                }

                if (this.SelectedLanguage == null)
                    this.SelectedLanguage = this.Languages[0]; // still not found, use first avaiable language
            }
        }

        /// <summary>
        /// Collapsed, taking no layout space, whenever BeMultiLanguages is empty.
        /// </summary>
        public Visibility IsMultiLingual => string.IsNullOrEmpty(WixInstallBA.SetupModel.SafeStringVariable("BeMultiLanguages")) ? Visibility.Collapsed : Visibility.Visible;

        public List<Language> Languages
        {
            get
            {
                // The list is built once under a lock on this instance, so concurrent first reads
                // share a single list and later reads return the same instance.
                lock (this)
                {
                    if (this._languages == null)
                    {
                        this._languages = new List<Language>();
                        string[] languages = WixInstallBA.SetupModel.SafeStringVariable("BeMultiLanguages").Split(',');
                        foreach (string str in languages)
                        {
                            // A name that CultureInfo rejects throws; the exception is logged and
                            // that entry is skipped, so the list may hold fewer entries than were
                            // configured.
                            try
                            {
                                this._languages.Add(new Language(str));
                            }
                            catch (Exception ex)
                            {
                                WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, String.Format("Failed to add language {0} to the list. Error {1}", str, ex));
                            }
                        }

                        // Sorting uses culture-sensitive String.Compare on display names, so
                        // Languages[0] in the constructor is the alphabetically first name.
                        this._languages.Sort((l1, l2) => String.Compare(l1.Name, l2.Name)); // Order by name
                    }

                    return this._languages;
                }
            }
        }

        public Language SelectedLanguage
        {
            // Matches the stored variable case-insensitively and returns null when no entry in the
            // list matches.
            get => this.Languages.FirstOrDefault(l => string.Equals(l.BentleyName, WixInstallBA.SetupModel.SafeStringVariable(BeSelectedLanguage), StringComparison.OrdinalIgnoreCase));
            set
            {
                // This comparison is case-sensitive, so a change of letter case alone counts as a
                // new selection. No change notification is raised for SelectedLanguage itself.
                if (WixInstallBA.SetupModel.SafeStringVariable(BeSelectedLanguage) != value.BentleyName)
                {
                    WixInstallBA.SetupModel.SetStringVariable(BeSelectedLanguage, value.BentleyName);
                    this.CheckRelaunchCapability();
                }
            }
        }

        public Visibility IsRelaunchAllowed { get => this._isRelaunchAllowed; private set { this._isRelaunchAllowed = value; this.OnPropertyChanged("IsRelaunchAllowed"); } }

        /// <summary>
        /// Relaunch becomes visible only when WixBundleSourceProcessPath names an existing file;
        /// otherwise only a log line is written, and nothing here sets it back to Hidden.
        /// </summary>
        private void CheckRelaunchCapability()
        {
            this._exeFilePath = WixInstallBA.SetupModel.SafeStringVariable("WixBundleSourceProcessPath");
            if (string.IsNullOrEmpty(this._exeFilePath))
            {
                WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "There is no value for WixBundleSourceProcessPath");
            }
            else
            {
                WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Value for WixBundleSourceProcessPath is " + this._exeFilePath);
                if (!File.Exists(this._exeFilePath))
                {
                    WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "WixBundleSourceProcessPath file do not exist here " + this._exeFilePath);
                }
                else
                    this.IsRelaunchAllowed = Visibility.Visible;
            }
        }

        private RelayCommand _relaunchCommand;
        private Visibility _isRelaunchAllowed = Visibility.Hidden;
        private string _exeFilePath = string.Empty;
        private List<Language> _languages;

        public RelayCommand RelaunchCommand
        {
            get
            {
                if (this._relaunchCommand == null)
                {
                    _relaunchCommand = new RelayCommand((param) =>
                    {
                        // Example: previous arguments /passive BeBundleCulture=fr, with selection
                        // en and log file setup.log, become /passive BeBundleCulture=en /l
                        // "setup.log".
                        string command = GetCommandWithoutLanguage();
                        command += " BeBundleCulture=" + this.SelectedLanguage.BentleyName;

                        // If we have log file, keep using the same one
                        string logFile = WixInstallBA.SetupModel.SafeStringVariable("WixBundleLog");
                        if (!string.IsNullOrEmpty(logFile))
                            command += " /l \"" + logFile + "\"";

                        Process p = new Process();
                        p.StartInfo.FileName = this._exeFilePath;
                        p.StartInfo.Arguments = command;
                        p.StartInfo.UseShellExecute = true;
                        WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Relaunch with " + this._exeFilePath + " " + command);
                        // The session mutex is released before the new process starts, so this
                        // process no longer holds it, and the dispatcher shutdown then ends this
                        // instance's UI.
                        SessionMutex.GetSessionMutex().ReleaseMutex();
                        p.Start();
                        WixInstallBA.WixInstallBADispatcher.InvokeShutdown();
                    });
                }

                return this._relaunchCommand;
            }
        }

        // The old command was already executing the bootstrapper. We are going to copy the command removing the language and adding the new one
        private string GetCommandWithoutLanguage()
        {
            string[] command = WixInstallBA.SetupModel.Command.GetCommandLineArgs();
            // With no arguments the result is empty, so the relaunch command holds only the new
            // culture and the optional log.
            if (command == null || command.Count() == 0)
                return string.Empty;

            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "GetCommandWithoutLanguage: Previous set of commands " + String.Join(" ", command.ToArray()));
            List<string> newCommand = new List<string>();
            foreach (string cmd in command)
            {
                // Arguments containing a space are wrapped in quotes to stay single tokens; for
                // example, Dir=C:\My Files becomes "Dir=C:\My Files".
                if (!cmd.StartsWith("BeBundleCulture=", StringComparison.InvariantCultureIgnoreCase)) // We're adding new BeBundleCulture with the new value
                    newCommand.Add(cmd.Contains(" ") ? "\"" + cmd + "\"" : cmd);
            }

            string result = string.Join(" ", newCommand.ToArray());
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "GetCommandWithoutLanguage: New set of commands " + result);
            return result;
        }
    }

    internal class Language
    {
        public string BentleyName { get; private set; }

        public CultureInfo CultureInfo { get; private set; }

        /// <summary>
        /// An unknown culture name makes the CultureInfo constructor throw, and Languages catches
        /// that.
        /// </summary>
        public Language(string languageName)
        {
            BentleyName = languageName;
            CultureInfo = new CultureInfo(languageName);
        }

        public string Name => this.CultureInfo.DisplayName;
    }
}
