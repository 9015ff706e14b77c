/*
 * Runs a one-shot diagnostic of the local licensing setup and exposes each result as bindable
 * properties for a WPF window. RunCheck works on a background task and goes through the checks in
 * order: installation, folder permissions, service state, proxy and network reachability, the CC
 * session and its token, then ULAS and entitlement. Each bool result setter also raises change
 * notices for its derived colour and text properties, and each Show flag turns true only once its
 * check has produced a value. Every step appends a timestamped line to one shared StringBuilder,
 * which is republished as Messages and copied by CopyText. The ULAS and entitlement checks read
 * the token fields that HandleToken fills earlier in the same run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.Client.API.V1;
using Common.Logging;
using Bentley.Licensing.Client.API.V1.Interface;
using Bentley.Licensing.CloudServices.Authentication.Client;
using Bentley.Licensing.Common;
using Bentley.Licensing.Helpers;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.Providers;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;
using Bentley.Entitlement.PolicyEntities;
using Newtonsoft.Json;
using Bentley.Licensing.ActivationWizard.ViewModels;
using Bentley.Licensing.LicenseManagement.Utils;
using BuddiProvider = Bentley.Licensing.LicenseManagement.Providers.BuddiProvider;
using JwtSecurityTokenHandler = System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler;
using TokenValidationParameters = Microsoft.IdentityModel.Tokens.TokenValidationParameters;
using SecurityTokenSignatureKeyNotFoundException = Microsoft.IdentityModel.Tokens.SecurityTokenSignatureKeyNotFoundException;

namespace HealthCheck
{
    /// <summary>
    /// View model that the health-check window binds to. The constructor creates both commands as
    /// enabled, and the Title property is the only state it changes apart from the first log line.
    /// </summary>
    internal class HealthViewModel : BaseViewModel
    {
        private ICommand _runCheckCommand;
        /// <summary>
        /// Text of the current run. Log and LogAppendSameLine edit it and then copy the whole text
        /// into Messages. RunCheck clears it at the start of each run, so CopyText always copies
        /// only the latest run.
        /// </summary>
        private StringBuilder _log = new StringBuilder();
        private ICommand _copyCommand;
        /// <summary>
        /// Product id sent in the ULAS usage query and in the entitlement request. CheckEntitlement
        /// also looks for it again among the returned policy's requested securables.
        /// </summary>
        private int ProductId = 1805;
        /// <summary>
        /// Resolves the service URLs that CheckDomains pings. It also supplies the policy issuer,
        /// the relying party and the client options used by the ULAS and entitlement checks.
        /// </summary>
        private readonly IBuddiProvider _buddiProvider;
        /// <summary>
        /// Shared brushes returned by every Color property: red when the backing flag is false,
        /// green when it is true.
        /// </summary>
        private readonly Brush _greenBrush = new SolidColorBrush(Colors.Green);
        private readonly Brush _redBrush = new SolidColorBrush(Colors.Red);
        private bool _isNetworkAvailable;
        private bool _showNetworkStatus;

        /// <summary>
        /// The Show flags hide their matching indicator until the current run has set a result. The
        /// bool results themselves are not reset between runs.
        /// </summary>
        private bool _showInstalledStatus;
        private bool _permissionsCorrect;
        private bool _isInstalled;

        private bool _showRunningStatus;
        private bool _isRunning;
        private bool _showCCInstalledStatus;
        private bool _ccInstalled;
        private bool _ccActive;
        private bool _showCCActive;
        private bool _showUlas;
        /// <summary>
        /// NotLoggedIn and ExpiredToken only affect UlasText and EntitlementText, which report a
        /// skipped check instead of an error when either is set.
        /// </summary>
        private bool _notLoggedIn;
        private bool _expiredToken;
        private bool _ulasAvailable;
        private bool _showEntitlement;
        private bool _showPermissions;
        private bool _entitlementAvailable;
        private string _messages;
        /// <summary>
        /// File names joined to the install folders read from the registry. An installation counts
        /// as present only if the resulting file exists.
        /// </summary>
        private string ExecutableName = "Bentley.Licensing.Service.exe";
        private string CCExecutableName = "Bentley.Connect.Client.exe";
        /// <summary>
        /// Token state filled by HandleToken and read by CheckUlas and CheckEntitlement. It holds
        /// values from an earlier run until HandleToken overwrites them, and it stays unset if no
        /// run has reached HandleToken.
        /// </summary>
        private string _tokenString = string.Empty;
        private IMSUserInfo _userInfo;
        private SecurityToken _securityToken;
        /// <summary>
        /// When true, the ULAS and gateway clients are given the raw token with the Bearer scheme.
        /// When false, they get a base64 of its UTF-8 bytes with the SAML scheme or the gateway's
        /// default scheme.
        /// </summary>
        private bool _ISOIDC;

        private string m_title = Properties.Resources.Main_AppTitle;

        /// <summary>
        /// Both commands are created able to execute. RunCheck later switches RunCommand off and on
        /// again through CommandHandler.SetCanExecute.
        /// </summary>
        public HealthViewModel()
        {
            RunCommand = new CommandHandler(RunCheck, true);
            CopyCommand = new CommandHandler(CopyText, true);
            _buddiProvider = new BuddiProvider();

            Log(Properties.Resources.ReadyToTest);
            // When the configured region code is a non-production code, it is appended to the
            // title in parentheses. Production codes leave the title unchanged.
            int code = UrlCache.GetBUDDIRegionCode();
            if (CCBuddiRegion.IsNonProductionCode(code))
            {
                Title += $" ({code})";
            }
        }

        /// <summary>
        /// Setter raises a change notice only when a different command instance is assigned.
        /// </summary>
        public ICommand RunCommand
        {
            get
            {
                return _runCheckCommand;
            }
            set
            {
                if (_runCheckCommand != value)
                {
                    _runCheckCommand = value;
                    OnPropertyChanged("RunCommand");
                }
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                return _copyCommand;
            }
            set
            {
                if (_copyCommand != value)
                {
                    _copyCommand = value;
                    OnPropertyChanged("CopyCommand");
                }
            }
        }

        /// <summary>
        /// Has no backing field or change notice of its own. It refreshes only because the
        /// IsNetworkAvailable setter raises NetworkColor.
        /// </summary>
        public Brush NetworkColor
        {
            get
            {
                if (!IsNetworkAvailable)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        /// <summary>
        /// Reports the network result as Error when the flag is false and Good when it is true.
        /// </summary>
        public string NetworkText
        {
            get
            {
                if (!IsNetworkAvailable)
                {
                    return Properties.Resources.Error;
                }
                return Properties.Resources.Good;
            }
        }

        /// <summary>
        /// Besides its own name, the setter raises the two derived properties, NetworkColor and
        /// NetworkText. A new property derived from this flag must be added here too, or the view
        /// will not refresh it.
        /// </summary>
        public bool IsNetworkAvailable
        {
            get
            {
                return _isNetworkAvailable;
            }
            set
            {
                if (_isNetworkAvailable != value)
                {
                    _isNetworkAvailable = value;
                    OnPropertyChanged("IsNetworkAvailable");
                    OnPropertyChanged("NetworkColor");
                    OnPropertyChanged("NetworkText");
                }
            }
        }

        public bool ShowNetworkStatus
        {
            get
            {
                return _showNetworkStatus;
            }
            set
            {
                if (_showNetworkStatus != value)
                {
                    _showNetworkStatus = value;
                    OnPropertyChanged("ShowNetworkStatus");
                }
            }
        }

        /// <summary>
        /// Reflects the combined result: RunCheck leaves IsInstalled true only when both the
        /// service and the CC client were found.
        /// </summary>
        public Brush InstalledColor
        {
            get
            {
                if (!IsInstalled)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        public string InstalledText
        {
            get
            {
                if (!IsInstalled)
                {
                    return Properties.Resources.No;
                }
                return Properties.Resources.Yes;
            }
        }

        public bool ShowInstalledStatus
        {
            get
            {
                return _showInstalledStatus;
            }
            set
            {
                if (_showInstalledStatus != value)
                {
                    _showInstalledStatus = value;
                    OnPropertyChanged("ShowInstalledStatus");
                }
            }
        }

        /// <summary>
        /// The setter also raises PermissionsCorrectColor and PermissionsCorrectText, which are
        /// defined further down and read this flag.
        /// </summary>
        public bool PermissionsCorrect
        {
            get
            {
                return _permissionsCorrect;
            }
            set
            {
                if (_permissionsCorrect != value)
                {
                    _permissionsCorrect = value;
                    OnPropertyChanged("PermissionsCorrect");
                    OnPropertyChanged("PermissionsCorrectColor");
                    OnPropertyChanged("PermissionsCorrectText");
                }
            }
        }

        /// <summary>
        /// Raises InstalledColor and InstalledText so the indicator follows every change, including
        /// the second assignment that combines it with the CC result.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                return _isInstalled;
            }
            set
            {
                if (_isInstalled != value)
                {
                    _isInstalled = value;
                    OnPropertyChanged("IsInstalled");
                    OnPropertyChanged("InstalledColor");
                    OnPropertyChanged("InstalledText");
                }
            }
        }

        /// <summary>
        /// Red when the service is not running. RunCheck also skips the network test in that case.
        /// </summary>
        public Brush RunningColor
        {
            get
            {
                if (!IsRunning)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        public string RunningText
        {
            get
            {
                if (!IsRunning)
                {
                    return Properties.Resources.No;
                }
                return Properties.Resources.Yes;
            }
        }

        public bool ShowRunningStatus
        {
            get
            {
                return _showRunningStatus;
            }
            set
            {
                if (_showRunningStatus != value)
                {
                    _showRunningStatus = value;
                    OnPropertyChanged("ShowRunningStatus");
                }
            }
        }

        /// <summary>
        /// The setter raises the derived colour and text, following the same pattern as the other
        /// result flags.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged("IsRunning");
                    OnPropertyChanged("RunningColor");
                    OnPropertyChanged("RunningText");
                }
            }
        }

        public Brush CCInstalledColor
        {
            get
            {
                if (!IsCCInstalled)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        public string CCInstalledText
        {
            get
            {
                if (!IsCCInstalled)
                {
                    return Properties.Resources.No;
                }
                return Properties.Resources.Yes;
            }
        }

        public bool ShowCCInstalledStatus
        {
            get
            {
                return _showCCInstalledStatus;
            }
            set
            {
                if (_showCCInstalledStatus != value)
                {
                    _showCCInstalledStatus = value;
                    OnPropertyChanged("ShowCCInstalledStatus");
                }
            }
        }

        /// <summary>
        /// Holds only the CC client file check. IsInstalled is what combines it with the service
        /// result.
        /// </summary>
        public bool IsCCInstalled
        {
            get
            {
                return _ccInstalled;
            }
            set
            {
                if (_ccInstalled != value)
                {
                    _ccInstalled = value;
                    OnPropertyChanged("IsCCInstalled");
                    OnPropertyChanged("CCInstalledColor");
                    OnPropertyChanged("CCInstalledText");
                }
            }
        }

        /// <summary>
        /// Reads IsCCLoggedIn, so the CCActive names and the logged-in flag describe the same
        /// state.
        /// </summary>
        public Brush CCActiveColor
        {
            get
            {
                if (!IsCCLoggedIn)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        public string CCActiveText
        {
            get
            {
                if (!IsCCLoggedIn)
                {
                    return Properties.Resources.No;
                }
                return Properties.Resources.Yes;
            }
        }

        public bool ShowCCActiveStatus
        {
            get
            {
                return _showCCActive;
            }
            set
            {
                if (_showCCActive != value)
                {
                    _showCCActive = value;
                    OnPropertyChanged("ShowCCActiveStatus");
                }
            }
        }

        /// <summary>
        /// The backing field is named _ccActive. The setter raises the CCActive colour and text
        /// properties, which read this flag.
        /// </summary>
        public bool IsCCLoggedIn
        {
            get
            {
                return _ccActive;
            }
            set
            {
                if (_ccActive != value)
                {
                    _ccActive = value;
                    OnPropertyChanged("IsCCLoggedIn");
                    OnPropertyChanged("CCActiveColor");
                    OnPropertyChanged("CCActiveText");
                }
            }
        }

        /// <summary>
        /// Colour depends only on availability, so a skipped check still shows red while UlasText
        /// shows the reason it was skipped.
        /// </summary>
        public Brush UlasColor
        {
            get
            {
                if (!IsULASAvailable)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        /// <summary>
        /// Checks run in a fixed order. NotLoggedIn wins over ExpiredToken, which wins over the
        /// result. For example, a logged-out run shows the not-logged-in skip text, even though
        /// IsULASAvailable is also false.
        /// </summary>
        public string UlasText
        {
            get
            {
                if (NotLoggedIn)
                {
                    return Properties.Resources.SkippedNotLoggedIn;
                }
                if (ExpiredToken)
                {
                    return Properties.Resources.SkippedExpiredToken;
                }
                if (!IsULASAvailable)
                {
                    return Properties.Resources.Error;
                }
                return Properties.Resources.Working;
            }
        }

        public bool ShowUlas
        {
            get
            {
                return _showUlas;
            }
            set
            {
                if (_showUlas != value)
                {
                    _showUlas = value;
                    OnPropertyChanged("ShowUlas");
                }
            }
        }

        /// <summary>
        /// Raises both UlasText and EntitlementText, because both of those getters test this flag
        /// first.
        /// </summary>
        public bool NotLoggedIn
        {
            get
            {
                return _notLoggedIn;
            }
            set
            {
                if (_notLoggedIn != value)
                {
                    _notLoggedIn = value;
                    OnPropertyChanged("NotLoggedIn");
                    OnPropertyChanged("UlasText");
                    OnPropertyChanged("EntitlementText");
                }
            }
        }

        /// <summary>
        /// Raises the same two texts as NotLoggedIn. HandleToken returning false for any reason
        /// sets this flag, not only an expired token.
        /// </summary>
        public bool ExpiredToken
        {
            get
            {
                return _expiredToken;
            }
            set
            {
                if (_expiredToken != value)
                {
                    _expiredToken = value;
                    OnPropertyChanged("ExpiredToken");
                    OnPropertyChanged("UlasText");
                    OnPropertyChanged("EntitlementText");
                }
            }
        }

        /// <summary>
        /// The setter raises UlasColor and UlasText. The text still gives precedence to the two
        /// skip flags.
        /// </summary>
        public bool IsULASAvailable
        {
            get
            {
                return _ulasAvailable;
            }
            set
            {
                if (_ulasAvailable != value)
                {
                    _ulasAvailable = value;
                    OnPropertyChanged("IsULASAvailable");
                    OnPropertyChanged("UlasColor");
                    OnPropertyChanged("UlasText");
                }
            }
        }

        public Brush EntitlementColor
        {
            get
            {
                if (!IsEntitlementAvailable)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        /// <summary>
        /// Uses the same precedence as UlasText: not logged in, then expired token, then the
        /// entitlement result.
        /// </summary>
        public string EntitlementText
        {
            get
            {
                if (NotLoggedIn)
                {
                    return Properties.Resources.SkippedNotLoggedIn;
                }
                if (ExpiredToken)
                {
                    return Properties.Resources.SkippedExpiredToken;
                }
                if (!IsEntitlementAvailable)
                {
                    return Properties.Resources.Error;
                }
                return Properties.Resources.Working;
            }
        }

        /// <summary>
        /// Wrong or Correct, depending on the result of CheckFolderPermissions.
        /// </summary>
        public string PermissionsCorrectText
        {
            get
            {
                if (!PermissionsCorrect)
                {
                    return Properties.Resources.Wrong;
                }
                return Properties.Resources.Correct;
            }
        }

        public Brush PermissionsCorrectColor
        {
            get
            {
                if (!PermissionsCorrect)
                {
                    return _redBrush;
                }
                return _greenBrush;
            }
        }

        public bool ShowEntitlement
        {
            get
            {
                return _showEntitlement;
            }
            set
            {
                if (_showEntitlement != value)
                {
                    _showEntitlement = value;
                    OnPropertyChanged("ShowEntitlement");
                }
            }
        }

        public bool ShowPermissions
        {
            get
            {
                return _showPermissions;
            }
            set
            {
                if (_showPermissions != value)
                {
                    _showPermissions = value;
                    OnPropertyChanged("ShowPermissions");
                }
            }
        }

        public bool IsEntitlementAvailable
        {
            get
            {
                return _entitlementAvailable;
            }
            set
            {
                if (_entitlementAvailable != value)
                {
                    _entitlementAvailable = value;
                    OnPropertyChanged("IsEntitlementAvailable");
                    OnPropertyChanged("EntitlementColor");
                    OnPropertyChanged("EntitlementText");
                }
            }
        }

        /// <summary>
        /// The whole log text, replaced on every Log call. Because the comparison is by string
        /// value, assigning identical text raises nothing.
        /// </summary>
        public string Messages
        {
            get
            {
                return _messages;
            }
            set
            {
                if (_messages != value)
                {
                    _messages = value;
                    OnPropertyChanged("Messages");
                }
            }
        }
        /// <summary>
        /// Starts from the resource title. The constructor may append a region code, and the setter
        /// notifies only on a real change.
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set
            {
                if (m_title != value)
                {
                    m_title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Prefixes each entry with the local date and short time, reading DateTime.Now once for
        /// each part. AppendLine ends the entry with the environment newline, which
        /// LogAppendSameLine relies on.
        /// </summary>
        private void Log(string content)
        {
            _log.AppendLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " " + content);
            Messages = _log.ToString();
        }

        /// <summary>
        /// Removes the last two characters, the carriage return and line feed written by AppendLine
        /// on Windows, so the content continues the previous entry. For example, "... Testing X"
        /// followed by the Pass text becomes one line. A logged entry must exist first, because
        /// Remove throws when the log is shorter than two characters.
        /// </summary>
        private void LogAppendSameLine(string content)
        {
            _log.Remove(_log.Length - 2, 2);
            _log.AppendLine(content);
            Messages = _log.ToString();
        }

        /// <summary>
        /// Copies the full text of the current log, including lines still being added if a check is
        /// in progress.
        /// </summary>
        public void CopyText()
        {
            System.Windows.Forms.Clipboard.SetText(_log.ToString());
        }

        /// <summary>
        /// The whole check runs on a thread-pool task, so the window stays responsive. Property
        /// setters therefore raise their change notices from that task. Only the command's enabled
        /// state is pushed through the application Dispatcher.
        /// </summary>
        public void RunCheck()
        {
            Task.Factory.StartNew(() =>
            {
                // Both clients live for the whole run and are disposed after the culture lines and
                // the final Done line have been logged.
                using (var ccApi = new CCLicenseClient())
                using (var api = new ServiceClientAPI())
                {
                    // Clearing before the first Log makes the log start fresh for this run.
                    // Messages is updated by the Log call that follows.
                    _log.Clear();
                    Log(Properties.Resources.StartingCheck);
                    try
                    {
                        // Disables the Run button for the duration of the checks. The matching
                        // re-enable comes after the outer catch, so it also runs when a check
                        // throws.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            ((CommandHandler)RunCommand).SetCanExecute(false);
                        });

                        // Hides every indicator before the checks start. Each one reappears only
                        // once its check has assigned a new result.
                        ShowInstalledStatus = false;
                        ShowRunningStatus = false;
                        ShowNetworkStatus = false;
                        ShowCCInstalledStatus = false;
                        ShowCCActiveStatus = false;
                        ShowUlas = false;
                        ShowEntitlement = false;
                        ShowPermissions = false;
                        // Resets the skip flags, so skip texts from a previous logged-out or
                        // expired run do not carry over.
                        NotLoggedIn = false;
                        ExpiredToken = false;

                        // The registry and file lookups are wrapped separately, so a failure here
                        // logs installation and permission hints and the run carries on.
                        // IsInstalled keeps whatever value it had before the throw.
                        try
                        {
                            Log(Properties.Resources.CheckingService);
                            var clientLocation = GetClientLocation();
                            // GetClientLocation returns null for a missing key, an empty value or
                            // a missing file. Any of these gives false.
                            IsInstalled = !String.IsNullOrEmpty(clientLocation);
                            if (!IsInstalled)
                            {
                                Log(Properties.Resources.License_Missing);
                            }
                            Log(Properties.Resources.CheckingCC);
                            var ccClientLocation = GetCCClientLocation();
                            IsCCInstalled = !String.IsNullOrEmpty(ccClientLocation);
                            if (!IsCCInstalled)
                            {
                                Log(Properties.Resources.CC_Missing);
                            }
                            // From here on, IsInstalled means that both the service and the CC
                            // client were found. For example, service present and CC missing gives
                            // false.
                            IsInstalled = IsInstalled && IsCCInstalled;
                        }
                        catch
                        {
                            Log(Properties.Resources.Verify_Install);
                            Log(Properties.Resources.Exception_Folder_Permissions);
                        }
                        ShowInstalledStatus = true;

                        Log(Properties.Resources.CheckingFilePermissions);
                        // Permission state comes from the ACL of the service's install folder as
                        // reported by the service API.
                        PermissionsCorrect = CheckFolderPermissions(api);
                        Log(PermissionsCorrect ? Properties.Resources.Folder_Permissions_True : Properties.Resources.Folder_Permissions_False);
                        ShowPermissions = true;

                        // Are we running
                        IsRunning = api.IsRunning();
                        // The running flag was set on the line above from the service API.
                        ShowRunningStatus = true;
                        // Check server mode and access keys
                        try
                        {
                            // Server-mode details are logged for information only. Exceptions from
                            // the access-key calls are logged and the run continues.
                            Log(MachineConfiguration.ServerModeEnabled ? Properties.Resources.ServerModeOn : Properties.Resources.ServerModeOff);
                            if (MachineConfiguration.ServerModeEnabled)
                            {
                                // The access key is masked before logging, so only its last four
                                // characters appear in the log.
                                Log(string.Format(Properties.Resources.AccessKeyValue, MaskSecret(api.GetAccessKey())));
                                Log(api.HasValidAccessKey() ? Properties.Resources.AccessKeyValid : Properties.Resources.AccessKeyInvalid);
                            }

                        }
                        catch (Exception ex)
                        {
                            Log(Properties.Resources.AccessKeyException + ex.PrintAllExceptions());
                        }

                        // Check CC variable
                        if (MachineConfiguration.CCNeverLaunch)
                        {
                            // This only logs the machine setting. It does not change which checks
                            // run.
                            Log(Properties.Resources.CCNeverLaunchON);
                        }

                        // Network testing relies on proxy details fetched from the service, so it
                        // runs only when the service is up.
                        Log(Properties.Resources.CheckingNetwork);
                        // If we are running lets check network connectivity with our proxy
                        if (IsRunning)
                        {
                            // The shared client gets a User-Agent built from this tool's name and
                            // its file version before CheckNetwork uses it for every request.
                            var httpClient = NetworkHelper.GetClient();
                            var versionString = GetApplicationVersion();
                            var productVersion = new ClientUserAgent("Bentley-LicenseClient-HealthCheck", versionString);
                            httpClient.DefaultRequestHeaders.Add("User-Agent", productVersion.ToString());
                            IsNetworkAvailable = CheckNetwork(httpClient);
                        }
                        else
                        {
                            // When the service is not running, the network result is forced to
                            // false, so the indicator shows Error rather than a stale value.
                            IsNetworkAvailable = false;
                            Log(Properties.Resources.SkippingNetwork);
                        }
                        ShowNetworkStatus = true;

                        // The CC session state decides whether the token, ULAS and entitlement
                        // checks run at all.
                        IsCCLoggedIn = ccApi.IsUserSessionActive();
                        ShowCCActiveStatus = true;

                        if (IsCCLoggedIn)
                        {
                            // Logs which region the CC client is configured with, for the log
                            // reader.
                            var buddiRegion = ccApi.GetBuddiRegion();
                            Log(string.Format(Properties.Resources.CCConfiguredWith, buddiRegion));
                        }
                        else
                        {
                            // Being logged out sets NotLoggedIn, so the ULAS and entitlement texts
                            // report a skip instead of an error.
                            NotLoggedIn = true;
                        }

                        if (IsCCLoggedIn)
                        {
                            // HandleToken returns false for no token, no user info or an expired
                            // token. All three cases end up as ExpiredToken being true.
                            ExpiredToken = !HandleToken(ccApi);
                        }

                        Log(Properties.Resources.CheckingULAS);
                        // CheckUlas reads the token, the user info and the OIDC flag stored by
                        // HandleToken. It therefore runs only when HandleToken succeeded in this
                        // run.
                        if (IsCCLoggedIn && !ExpiredToken)
                        {
                            IsULASAvailable = CheckUlas(ccApi, api);
                        }
                        else
                        {
                            // A skipped ULAS check is stored as unavailable. UlasText then shows
                            // the skip reason, because the skip flags take precedence.
                            IsULASAvailable = false;
                            Log(Properties.Resources.SkippingULAS);
                        }
                        ShowUlas = true;

                        Log(Properties.Resources.CheckingEntitlement);
                        if (IsCCLoggedIn && !ExpiredToken)
                        {
                            // Gated on the same condition as the ULAS check, because it uses the
                            // same stored token and OIDC flag.
                            IsEntitlementAvailable = CheckEntitlement(ccApi);
                        }
                        else
                        {
                            // Stored as unavailable when skipped. EntitlementText shows the skip
                            // reason.
                            IsEntitlementAvailable = false;
                            Log(Properties.Resources.SkippingEntitlement);
                        }
                        ShowEntitlement = true;
                    }
                    catch (Exception ex)
                    {
                        // An exception from any unguarded step lands here. The remaining checks in
                        // the block are skipped and their Show flags stay false.
                        Log(string.Format(Properties.Resources.Failure_StatusCheck, ex.ToString()));
                    }

                    // Re-enables the Run button whether the checks finished or threw.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        ((CommandHandler)RunCommand).SetCanExecute(true);
                    });

                    // The culture lines have their own handler, so a failure here still lets the
                    // run log Done.
                    try
                    {
                        Log(Properties.Resources.CheckingCulture);
                        // The null-conditional gives a null name instead of throwing if no culture
                        // is available.
                        string currentCultureName = CultureInfo.CurrentCulture?.Name;
                        Log(Properties.Resources.CurrentCulture + CultureInfo.CurrentCulture);
                        Log(Properties.Resources.CurrentCultureName + currentCultureName);
                    }
                    catch (Exception ex)
                    {
                        Log(string.Format(Properties.Resources.CultureFailure, ex.ToString()));
                    }
                    // Final entry of every run that reaches the end of the task body.
                    Log(Properties.Resources.Done);
                }
            });
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Up to four characters become all asterisks,
        /// for example "abc" becomes "***". Longer values keep only their last four characters, for
        /// example "abcdefgh" becomes "****efgh".
        /// </summary>
        private static string MaskSecret(string secret)
        {
            if (string.IsNullOrEmpty(secret))
            {
                return secret;
            }

            if (secret.Length <= 4)
            {
                return new string('*', secret.Length);
            }

            return new string('*', secret.Length - 4) + secret.Substring(secret.Length - 4);
        }

        /// <summary>
        /// Removes every "LicService" occurrence from the reported install location to reach the
        /// folder whose ACL is read. Explicit and inherited rules are returned as SIDs and matched
        /// against the current Windows token's group list. The result is true as soon as a matching
        /// rule includes all the ReadAndExecute bits. No match, or any exception, gives false.
        /// </summary>
        private static bool CheckFolderPermissions(ServiceClientAPI api)
        {
            try
            {
                var relativeClientLocation = api.GetInstallLocation();
                WindowsIdentity current = WindowsIdentity.GetCurrent();
                IdentityReferenceCollection belongGroup = current.Groups;
                var users = Directory.GetAccessControl(relativeClientLocation.Replace("LicService", ""))
                            .GetAccessRules(true, true, typeof(SecurityIdentifier));
                foreach (FileSystemAccessRule user in users)
                {
                    if (belongGroup.Contains(user.IdentityReference))
                    {
                        if (user.FileSystemRights.HasFlag(FileSystemRights.ReadAndExecute))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {

            }

            return false;
        }

        public static string GetApplicationVersion()
        {
            var path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(path);
            return string.Format("{0}.{1}.{2}.{3}", version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, version.FilePrivatePart);
        }

        /// <summary>
        /// Test the network connections
        /// </summary>
        private bool CheckNetwork(HttpClient httpClient)
        {
            // Status starts true, and every later step can only set it to false. So a failure
            // reported by CheckDomains survives even when the discovery request succeeds.
            bool status = true;
            try
            {
                // The proxy must be configured before any request is sent, because SetProxy
                // installs the process-wide default proxy and the UrlCache proxy.
                SetProxy();

                // First check which domains are allowed
                status = CheckDomains(httpClient);

                // A 407 response is reported as needing proxy configuration. Any other non-success
                // status logs the full response. A thrown exception, such as a DNS or connection
                // failure, is logged separately. Each case sets status to false.
                try
                {
                    // Lets see if we can connect to buddi
                    HttpResponseMessage response = httpClient.GetAsync("https://discovery.example").Result;
                    if (HttpStatusCode.ProxyAuthenticationRequired == response.StatusCode)
                    {
                        Log(Properties.Resources.ProxyConfigRequired);
                        status = false;

                    }
                    else if (!response.IsSuccessStatusCode)
                    {
                        Log(string.Format(Properties.Resources.Failure_NetworkRequest, response.ToString()));
                        status = false;
                    }
                }
                catch (Exception ex)
                {
                    Log(string.Format(Properties.Resources.Failure_NetworkRequestEx, ex.ToString()));
                    status = false;
                }

            }
            catch (Exception ex)
            {
                Log(string.Format(Properties.Resources.Failure_NetworkCheck, ex.ToString()));
                status = false;
            }

            return status;
        }


        /// <summary>
        /// Opens the key read-only, and the null-conditional treats a missing key like a missing
        /// value. A full path is returned only when the executable exists in the recorded folder.
        /// The one logged case is a recorded folder without the file.
        /// </summary>
        private string GetClientLocation()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Bentley\LicenseService\Install", false))
            {
                var location = key?.GetValue("Location") as string;
                if (string.IsNullOrEmpty(location))
                {
                    return null;
                }

                var executable = Path.Combine(location, ExecutableName);

                if (!File.Exists(executable))
                {
                    var msg = $"{ExecutableName} was not found at location \"{executable}\" ";
                    Log(msg);
                    return null;
                }

                return executable;
            }
        }

        /// <summary>
        /// Same lookup as GetClientLocation for the CC client, with an explicit null check on the
        /// key. It returns the full path or null.
        /// </summary>
        private string GetCCClientLocation()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Bentley\BentleyDesktopClient\Install", false))
            {
                if (key == null)
                {
                    return null;
                }

                var location = key.GetValue("Location") as string;
                if (string.IsNullOrEmpty(location))
                {
                    return null;
                }

                var executable = Path.Combine(location, CCExecutableName);

                if (!File.Exists(executable))
                {
                    var msg = $"{CCExecutableName} was not found at location \"{executable}\" ";
                    Log(msg);
                    return null;
                }

                return executable;
            }
        }

        /// <summary>
        /// Asks the running service for its proxy settings, using a handshake generated from the
        /// machine name. A custom proxy built by ConfigureProxy takes priority, with the system
        /// proxy reported by the service as the fallback. If neither exists, nothing is changed.
        /// Exceptions are logged and never stop the network check.
        /// </summary>
        private void SetProxy()
        {
            try
            {
                using (var api = new ServiceClientAPI())
                {
                    var machineName = api.GetMachineName();
                    IProxyInfo serviceProxyInfo = api.GetProxyInformation(BentleyLicensingHelper.GenerateProxyHandshake(machineName));

                    System.Net.WebProxy webProxy = null;
                    ConfigureProxy(serviceProxyInfo, out webProxy);
                    if (null != webProxy)
                    {
                        Log(Properties.Resources.CustomProxyFound);
                    }
                    else
                    {
                        webProxy = api.InternalGetSystemProxy();
                        if (null != webProxy)
                        {
                            Log(Properties.Resources.SystemProxyFound);
                        }
                    }

                    if (webProxy != null)
                    {
                        // Default Windows credentials are attached only when the service settings
                        // explicitly say True. Otherwise any credentials from ConfigureProxy stay
                        // in place.
                        if (serviceProxyInfo.UseDefaultCredentials == OptionalBool.True)
                        {
                            Log(Properties.Resources.DefaultCredentials);
                            webProxy.UseDefaultCredentials = true;
                            webProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                        }

                        // Installing the proxy in both places makes it affect every later request
                        // in this process, not only the requests of this check.
                        System.Net.WebRequest.DefaultWebProxy = webProxy;
                        UrlCache.Proxy = webProxy;
                        Log(string.Format(Properties.Resources.ProxySet, webProxy.Address));
                    }
                }
            }
            catch (Exception ex)
            {
                Log(string.Format(Properties.Resources.Failed_SetProxy, ex.ToString()));
            }
        }

        /// <summary>
        /// Builds a list of ten addresses: the fixed discovery address followed by nine service
        /// URLs resolved by the provider. The provider calls sit outside the loop's handler, so an
        /// exception from one of them propagates to CheckNetwork's outer catch. Each GET counts as
        /// a pass whenever a response arrives, whatever its status code. Only exceptions count as
        /// failures and set the result to false.
        /// </summary>
        private bool CheckDomains(HttpClient httpClient)
        {
            var urls = new List<string>();
            string urlAttempted = string.Empty;
            bool status = true;
            Log(Properties.Resources.GettingBuddiDomains);

            urls.Add("https://discovery.example");
            urls.Add(_buddiProvider.GetIMSFederatedAuthenticationUrl());
            urls.Add(_buddiProvider.GetIMSSearchServiceUrl());
            urls.Add(_buddiProvider.GetConnectAgreementServiceURL());
            urls.Add(_buddiProvider.GetUsageLoggingServicesURL());
            urls.Add(_buddiProvider.GetConnectPortalUrl());
            urls.Add(_buddiProvider.GetDownloadURL());
            urls.Add(_buddiProvider.GetConnectedContextServiceURL());
            urls.Add(_buddiProvider.GetEvaluationsEntitlementURL());
            urls.Add(_buddiProvider.GetNotificationServiceURL());

            Log(Properties.Resources.PingingDomains);
            foreach (var url in urls)
            {
                try
                {
                    // The URL replaces the "{0}" placeholder of the resource text. Pass or Fail is
                    // then appended to this same line once the request ends.
                    Log(Properties.Resources.TestingDomain.Replace("{0}", url));
                    // Keeps the URL being tried, so the failure message can name it inside the
                    // catch.
                    urlAttempted = url;
                    HttpResponseMessage response = httpClient.GetAsync(url).Result;
                    LogAppendSameLine(Properties.Resources.Pass);
                }
                catch (Exception ex)
                {
                    LogAppendSameLine(Properties.Resources.Fail);
                    Log(string.Format(Properties.Resources.UnableToConnect, urlAttempted, ex.ToString()));
                    status = false;
                }
            }
            return status;
        }


        /// <summary>
        /// Produces a proxy only when settings exist, UseProxy is explicitly True and a proxy name
        /// is given. Otherwise the out value is null and the method returns false. SetProxy checks
        /// the out value rather than the returned bool.
        /// </summary>
        private bool ConfigureProxy(IProxyInfo proxy, out System.Net.WebProxy webProxy)
        {
            var proxyName = proxy?.ProxyName;
            var user = proxy?.Username;
            var password = proxy?.Password;
            bool requiresAuth = proxy != null && proxy.NeedsAuthentication == OptionalBool.True;
            bool usesProxy = proxy != null && proxy.UseProxy == OptionalBool.True;
            if (usesProxy && !string.IsNullOrEmpty(proxyName))
            {
                if (requiresAuth)
                {
                    var creds = new NetworkCredential();

                    // A user name with a backslash after its first character is split at the first
                    // backslash. For example, "dom\name" gives domain "dom" and user "name", while
                    // "\name" is not split.
                    if (user.IndexOf('\\') > 0)
                    {
                        // Need to split them.
                        string domain = user.Substring(0, user.IndexOf('\\'));
                        user = user.Substring(user.IndexOf('\\') + 1);
                        // The stored password is decrypted with the Decrypt extension before it is
                        // placed in the credential.
                        creds = new NetworkCredential(user, password.Decrypt(), domain);
                        Log(string.Format(Properties.Resources.SettingProxyInfoWithCredsAndDomain, domain, user));
                    }
                    else
                    {
                        // Without a domain, an empty or null password is passed as is, and only a
                        // non-empty one is decrypted.
                        creds = new NetworkCredential(user, string.IsNullOrEmpty(password) ? password : password.Decrypt());
                    }

                    Log(Properties.Resources.SettingProxyInfoWithCreds);
                    // The proxy is built with local addresses not bypassed, no bypass list and the
                    // credentials built above.
                    webProxy = new System.Net.WebProxy(proxyName, false, null, creds);
                }
                else
                {
                    webProxy = new System.Net.WebProxy(proxyName);
                    Log(string.Format(Properties.Resources.SettingProxyInfoWithName, proxyName));
                }

                return true;
            }
            else
            {
                webProxy = null;
                return false;
            }
        }

        /// <summary>
        /// Fetches the user's token for the IMS search service URL from the CC client. An empty
        /// result returns false. The raw token is stored for the later checks and decoded into
        /// _securityToken, and the OIDC flag decides how user info is obtained. _securityToken must
        /// be set before DisplayTokenInfo reads its expiry. The method returns false when user info
        /// is missing or the token has expired.
        /// </summary>
        private bool HandleToken(CCLicenseClient ccApi)
        {
            var url = UrlCache.GetURLFromBUDDI("IMS.SearchService.URL");
            string accessToken = ccApi.GetUserSecurityToken(url);
            if (string.IsNullOrEmpty(accessToken))
            {
                Log(Properties.Resources.NoToken);
                return false;
            }
            else
            {
                Log(Properties.Resources.TokenGrabbed);
            }

            _tokenString = accessToken;

            var ccAuthenticator = new CCAuthenticator();
            _securityToken = ccAuthenticator.DecryptToken(accessToken);
            _ISOIDC = ccAuthenticator.IsTokenOIDC();
            if (_ISOIDC)
            {
                Log(Properties.Resources.OIDC);
                // On the OIDC path, user info comes directly from the authenticator for the same
                // token.
                _userInfo = ccAuthenticator.GetOIDCUserInfo(accessToken);
                var status = DisplayTokenInfo();
                if (!status)
                {
                    return status;
                }
            }
            else
            {
                Log(Properties.Resources.SAML);
                // On the SAML path, the token is deserialized through a REST helper tied to the
                // search URL, and the user info is extracted from the result.
                using (var restAuth = new RESTAuthHelper(url))
                {
                    _userInfo = SearchAPIHelper.GetIMSUserInfo(restAuth.DeserializeToken(accessToken));
                    var status = DisplayTokenInfo();
                    if (!status)
                    {
                        return status;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Logs the user's email, account id and user id. It returns false when no user info was
        /// obtained, or when the token's ValidTo, converted to local time, is earlier than now.
        /// </summary>
        private bool DisplayTokenInfo()
        {
            if (null == _userInfo)
            {
                Log(Properties.Resources.UnableToGetUserInfo);
                return false;
            }

            Log(string.Format(Properties.Resources.User, _userInfo.Email));
            Log(string.Format(Properties.Resources.AccountId, _userInfo.AccountId));
            Log(string.Format(Properties.Resources.UserId, _userInfo.UserId));
            var localTime = _securityToken.ValidTo.ToLocalTime();
            if (localTime < DateTime.Now)
            {
                Log(string.Format(Properties.Resources.TokenExpiredAt + "{0}", localTime.ToString()));
                return false;
            }
            else
            {
                Log(string.Format(Properties.Resources.TokenValidUntil + "{0}", localTime.ToString()));
            }

            return true;
        }

        /// <summary>
        /// The usage query runs on a separate task while the service posts a sample CC usage
        /// record, and the method waits for both. The result is true only when the query returned a
        /// non-null response and the posting response says Success. An empty posting reply leaves
        /// the result false. A non-numeric account id, or a failure inside the task, surfaces as an
        /// exception and is logged as a failed check.
        /// </summary>
        private bool CheckUlas(CCLicenseClient ccApi, ServiceClientAPI lcApi)
        {
            try
            {
                string machineName = null;
                using (var api = new ServiceClientAPI())
                {
                    machineName = api.GetMachineName();
                }

                // Get token from CC
                string accessToken = _tokenString;

                // Only the OIDC branch receives this client with the User-Agent header. The SAML
                // branch lets the ULAS options create their own.
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Desktop-LC " + LicenseManager.GetApplicationVersion());
                UlasClient ulas;
                if (_ISOIDC)
                {
                    var ulasClientOptions = new UlasClientOptions(_buddiProvider) { Client = httpClient };
                    ulas = new UlasClient(accessToken, Bentley.UsageLogging.Client.TokenAuthScheme.Bearer, ulasClientOptions);
                }
                else
                {
                    // For SAML, the client is given the base64 of the token's UTF-8 bytes, with a
                    // null token treated as empty.
                    accessToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(accessToken ?? ""));
                    ulas = new UlasClient(accessToken, Bentley.UsageLogging.Client.TokenAuthScheme.SAML, new UlasClientOptions(_buddiProvider));
                }

                var t = Task.Run(async () =>
                {
                    // The account id must parse as a long. The query also passes the product id,
                    // machine name, country and current culture.
                    AvailableUsageResponse result = await ulas.GetAvailableUsageAsync(
                        long.Parse(_userInfo.AccountId), ProductId, machineName, _userInfo.CountryISO, "", Thread.CurrentThread.CurrentCulture.ToString());
                    return result;
                });

                var res = lcApi.SendExampleCcUsage();
                bool statusResult = false;
                if (!string.IsNullOrEmpty(res))
                {
                    // The reply is parsed as a posting response to read its status, request id and
                    // message. The message is then turned into a localized text by
                    // TranslateUsageMessage.
                    var obj = JsonConvert.DeserializeObject<LogPostingResponse>(res);
                    statusResult = obj.Status == LogPostingResponseStatus.Success ? true : false;
                    Log(string.Format(Properties.Resources.UsageRequest, obj.RequestId));
                    var msg = TranslateUsageMessage(obj.Message);
                    Log(string.Format(Properties.Resources.UsageMessage, msg));
                }

                // Reading t.Result blocks until the usage query ends. If the task failed, its
                // exception is rethrown here and handled by the catch below.
                return t.Result != null && statusResult;
            }
            catch (Exception ex)
            {
                Log(string.Format(Properties.Resources.Failed_ULASCheck, ex.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Validate the policy token with its signing certificate and return the policy JSON it carries
        /// </summary>
        private string GetJsonFromToken(string policyToken, X509Certificate2 signingCertificate, string audience)
        {
            // Removes every double quote before validation, so a token delivered as a quoted
            // string becomes the bare token. Without a certificate the method returns null. After
            // validation, the policy claim's value is base64-decoded from UTF-8 text and returned.
            // Null is returned when the claim is absent, and a message text is returned when
            // validation or decoding throws.
            try
            {
                policyToken = policyToken.Replace("\"", "");
                if (signingCertificate != null)
                {
                    // The expected issuer comes from the provider, and the certificate is passed
                    // on as its raw bytes.
                    var issuer = _buddiProvider.GetPolicyTokenIssuer();
                    var principal = ValidateTokenWithX509SecurityToken(new X509RawDataKeyIdentifierClause(signingCertificate.RawData), policyToken, issuer);
                    if (principal == null)
                    {
                        return "ValidatePolicyToken() could not extract claims principal to validate token";
                    }

                    IEnumerable<Claim> claims = principal.Claims;
                    var claim = principal.Claims.FirstOrDefault(c => c.Type == "http://schemas.bentley.com/ws/2011/03/identity/claims/policy");
                    if (claim != null)
                    {
                        return Encoding.UTF8.GetString(Convert.FromBase64String(claim.Value));
                    }
                }
            }
            catch (Exception ex)
            {
                return "ValidatePolicyToken () - An error occurred trying to validate policy token - " + ex.PrintAllExceptions();
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the certificate from its raw bytes and uses it as the only signing key, with
        /// the issuer required to match. It returns the validated principal. A signing-key mismatch
        /// is logged with a separate message for non-production regions, any other validation error
        /// is logged, and both cases return null.
        /// </summary>
        private ClaimsPrincipal ValidateTokenWithX509SecurityToken(X509RawDataKeyIdentifierClause x509DataClause, string token, string tokenIssuerName)
        {
            var handler = new JwtSecurityTokenHandler();
            var securityToken = new X509SecurityToken(new X509Certificate2(x509DataClause.GetX509RawData()));
            var parameters = new TokenValidationParameters()
            {
                ValidateAudience = false,
                IssuerSigningKey = new Microsoft.IdentityModel.Tokens.X509SecurityKey(securityToken.Certificate),
                ValidIssuer = tokenIssuerName
            };
            try
            {
                Microsoft.IdentityModel.Tokens.SecurityToken securitytoken;
                var principal = handler.ValidateToken(token, parameters, out securitytoken);
                return principal;
            }
            catch (SecurityTokenSignatureKeyNotFoundException ex)
            {
                if (CCBuddiRegion.IsNonProductionCode(UrlCache.GetBUDDIRegionCode()))
                {
                    Log(Properties.Resources.PolicyInvalidSigQA);
                }
                else
                {
                    Log(string.Format(Properties.Resources.PolicyInvalidSig, ex.Message));
                }
            }
            catch (Exception ex)
            {
                Log(string.Format(Properties.Resources.Failed_PolicyInvalid, ex.PrintAllExceptions()));
            }

            return null;
        }

        /// <summary>
        /// Builds one entitlement request for the product id, with an empty feature string, the
        /// local time, culture, relying party and machine name. It fetches the signed policy token
        /// and then the signing certificate, each as a blocking call. The policy is accepted only
        /// if it decodes, is not expired in UTC, carries request and user data, and lists the
        /// product id among its requested securables. Any exception is logged and returns false.
        /// </summary>
        private bool CheckEntitlement(CCLicenseClient api)
        {
            try
            {
                var requestData = new RequestData();
                requestData.ClientDateTime = DateTime.Now;
                requestData.Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
                requestData.AppliesTo = _buddiProvider.GetEntitlementServiceRP();
                using (var api1 = new ServiceClientAPI())
                {
                    requestData.MachineName = api1.GetMachineName();
                }

                requestData.RequestedSecurables = new List<RequestedSecurable>();
                var feature = new RequestedSecurable()
                {
                    ProductId = ProductId,
                    FeatureString = ""
                };
                requestData.RequestedSecurables.Add(feature);

                string accessToken = _tokenString;
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Desktop-LC " + LicenseManager.GetApplicationVersion());
                GatewayClient<BuddiProvider> gatewayApi;
                // The token is handled as in CheckUlas: Bearer for OIDC, otherwise the base64 of
                // its UTF-8 bytes with the gateway client's default scheme.
                if (_ISOIDC)
                {
                    gatewayApi = new GatewayClient<BuddiProvider>(accessToken, Bentley.Entitlement.Gateway.Client.TokenAuthScheme.Bearer, httpClient: httpClient);
                }
                else
                {
                    accessToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(accessToken ?? ""));
                    gatewayApi = new GatewayClient<BuddiProvider>(accessToken, httpClient: httpClient);
                }

                var policyToken = Task.Run(async () =>
                {
                    string result = await gatewayApi.GetPolicyTokenAsync(requestData);
                    return result;
                }).Result;
                var certificate = Task.Run(async () =>
                {
                    X509Certificate2 result = await gatewayApi.GetPolicyTokenSigningCertificate();
                    return result;
                }).Result;
                // An empty or null result means no certificate was returned or the policy claim
                // was missing. Either case fails the check before any parsing.
                var policyJson = GetJsonFromToken(policyToken, certificate, _buddiProvider.GetEntitlementServiceRP());
                if (string.IsNullOrEmpty(policyJson))
                {
                    Log(Properties.Resources.PolicyJSONEmpty);
                    return false;
                }

                var policy = JsonConvert.DeserializeObject<Policy>(policyJson);
                // Expiry is compared in UTC. For example, a policy whose PolicyExpiresOn is one
                // minute in the past fails here.
                if ((policy == null) || (policy.PolicyExpiresOn < DateTime.UtcNow))
                {
                    Log(Properties.Resources.PolicyNullOrExpired);
                    return false;
                }

                if (policy.RequestData == null)
                {
                    Log(Properties.Resources.PolicyRequestNull);
                    return false;
                }

                if (policy.UserData == null)
                {
                    Log(Properties.Resources.PolicyUserNull);
                    return false;
                }

                // Confirms that the returned policy covers the requested product id, not just any
                // product.
                if (!policy.RequestData.RequestedSecurables.Any(s => s.ProductId == ProductId))
                {
                    Log(Properties.Resources.ProductNotFound);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log(string.Format(Properties.Resources.Failed_CheckEntitlements, ex.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Matches known server message prefixes without regard to case, and the first match picks
        /// the localized text. Unknown messages are returned unchanged. A null message throws,
        /// which CheckUlas catches and logs as a failed ULAS check.
        /// </summary>
        private string TranslateUsageMessage(string originalMessage)
        {
            var retMsg = string.Empty;
            if (originalMessage.StartsWith("Accepted", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_Accepted;
            }
            else if (originalMessage.StartsWith("Request data is invalid", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_Invalid;
            }
            else if (originalMessage.StartsWith("The following required fields are missing", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_MissingFields;
            }
            else if (originalMessage.StartsWith("Empty Payload", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_EmptyPayload;
            }
            else if (originalMessage.StartsWith("Invalid payload format", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_InvalidPayload;
            }
            else if (originalMessage.StartsWith("The usage log batch contains", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_BatchMissingFields;
            }
            else if (originalMessage.StartsWith("Authorization has been denied", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_AuthorizationDenied;
            }
            else if (originalMessage.StartsWith("User's ultimate ID and ultimate ID in request do not match", StringComparison.OrdinalIgnoreCase))
            {
                retMsg = Properties.Resources.UsageMessage_IDMismatch;
            }
            else
            {
                retMsg = originalMessage;
            }
            return retMsg;
        }
    }
}
