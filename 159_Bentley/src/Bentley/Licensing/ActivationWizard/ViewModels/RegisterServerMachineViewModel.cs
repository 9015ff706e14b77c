/*
 * Drives the wizard step that registers this machine as a licensing server. When the view model is
 * built, it starts a background lookup of the user's ultimate account ID and synchronously loads
 * the organization name and the valid usage countries. Entering the step builds the country
 * choices from an embedded table, filtered by those countries, and preselects one. CanAdvance
 * repeats the lookups while the account ID is 0. OnExitToNext submits the registration and reports
 * the outcome in a DataMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.Properties;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.ServiceInterface;
using Common.Logging;

namespace Bentley.Licensing.ActivationWizard.ViewModels
    {
    internal class RegisterServerMachineViewModel : BaseViewModel
        {
        public class CountryIsoInfo
            {
            public string FullName { get; set; }
            public string IsoCode { get; set; }
            }

        /// <summary>
        /// Backs CountryIsoCodes; this one instance is cleared and refilled whenever the country
        /// table is read, so the property always returns the same list.
        /// </summary>
        private readonly List<CountryIsoInfo> m_countryIsoCodes = new List<CountryIsoInfo>();
        /// <summary>
        /// The initializer starts this task, so the account lookup runs in the background from
        /// construction; a result of 0 means the ID could not be obtained.
        /// </summary>
        private System.Threading.Tasks.Task<int> m_accountID = GetUltimateAccountIDAsync();
        /// <summary>
        /// Loaded synchronously at construction; HandleValidUsageCountryISO filters against this
        /// field, so it must be current before the country list is rebuilt.
        /// </summary>
        private List<string> validUsageCountries = GetValidUsageCountries();
        private bool m_canQueryAcrossAccounts;
        /// <summary>
        /// Raw organization name, empty when the lookup failed; OrganizationName wraps it in the
        /// resource sentence.
        /// </summary>
        private string orgName = GetOrgName();

        /// <summary>
        /// Any exception from the client is logged and turned into an empty name, so callers
        /// continue without the name instead of failing.
        /// </summary>
        private static string GetOrgName()
            {
            try
                {
                using (ServiceClientAPI licensingClient = new ServiceClientAPI())
                    {
                    return licensingClient.GetOrganizationName();
                    }
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not get Organization Name, is user logged into CC ? " + ex.Message);
                return "";
                }
            }
        /// <summary>
        /// Get the valid countries for usage
        /// </summary>
        private List<String> ValidCountries
            {
            get
                {
                return validUsageCountries;
                }
            set { validUsageCountries = value; }
            }

        /// <summary>
        /// Get the valid countries for usage
        /// </summary>
        private static List<string> GetValidUsageCountries()
            {
            // This lookup has no catch, so a failure reaches the caller; in CanAdvance that makes
            // the step refuse to advance.
            using (ServiceClientAPI licensingClient = new ServiceClientAPI())
                {
                return licensingClient.GetAllValidUsageCountries();
                }
            }

        /// <summary>
        /// Get the name of the machine
        /// </summary>
        public string MachineName
            {
            get { return Environment.MachineName; }
            }
        
        /// <summary>
        /// Get the name of the Organization
        /// </summary>
        public string OrganizationName
            {
            // Returns a display sentence rather than the name: the "{OrgName}" placeholder in the
            // resource text is replaced by the stored name, while the setter takes the raw name.
            get { return Resources.AllowOrgName.Replace("{OrgName}", orgName); }
            set
                {
                orgName = value;
                RaisePropertyChanged(() => OrganizationName);
                }
            }

        /// <summary>
        /// Get the no-prompt warning
        /// </summary>
        public string NoPromptWarning
            {
            get { return Resources.NoPromptWarning; }
            }

        /// <summary>
        /// Get or set the account ID
        /// </summary>
        public int AccountId
            {
            // Result blocks the calling thread until the background lookup finishes; because the
            // task catches its own errors and returns 0, most failures appear here as 0 rather
            // than as an exception.
            get { return m_accountID.Result; }
            set
                {
                // Swapping in a completed task makes later reads return the assigned value
                // immediately.
                m_accountID = System.Threading.Tasks.Task<int>.FromResult(value);
                RaisePropertyChanged(() => AccountId);
                }
            }

        public List<CountryIsoInfo> CountryIsoCodes
            {
            get { return m_countryIsoCodes; }
            }
        /// <summary>
        /// Holds an ISO code taken from CountryIsoCodes, not a full name; OnExitToNext passes it to
        /// RegisterServer as the country.
        /// </summary>
        public string SelectedCountryIso { get; set; }

        /// <summary>
        /// Get or set whether queries are allowed across accounts containing this machine
        /// </summary>
        public bool CanQueryAcrossAccounts
            {
            get { return m_canQueryAcrossAccounts; }
            set
                {
                // Change notification is raised only when the value actually changes.
                if (value == m_canQueryAcrossAccounts)
                    return;

                m_canQueryAcrossAccounts = value;
                RaisePropertyChanged(() => CanQueryAcrossAccounts);
                }
            }

        /// <summary>
        /// Set only by OnExitToNext: false at the start of each attempt, true after RegisterServer
        /// returns true.
        /// </summary>
        public bool RegisterSucceeded { get; set; }

        /// <summary>
        /// Being static, the logger is already initialized when the instance field initializers
        /// call the static lookups that log through it.
        /// </summary>
        private static ILog s_logger = LogManager.GetLogger<RegisterServerMachineViewModel>();


        public RegisterServerMachineViewModel( BaseViewModel parentViewModel, string title, string description )
            : base( parentViewModel, title, description )
            {
            }

        public override bool CanAdvance
            {
            get
                {
                // An ID of 0 marks a failed lookup, so the step retries everything it depends on
                // before letting the user on; a nonzero ID advances without further calls. Each
                // evaluation made while the ID stays 0 repeats these service calls and may show
                // the warning again.
                if (AccountId == 0)
                    {
                    try
                        {
                        // ValidCountries is refreshed before OnEnterFromPrev runs, because the
                        // rebuilt country list is filtered against it.
                        AccountId = GetUltimateAccountIDAsync().Result;
                        OrganizationName = GetOrgName();
                        ValidCountries = GetValidUsageCountries();
                        this.OnEnterFromPrev(null);
                        }
                    catch
                        {
                        // A faulted lookup task, or an exception from the other lookups, ends up
                        // here and blocks advancing without a message.
                        return false;
                        }
                    if (AccountId != 0)
                        {
                        return true;
                        }
                    else
                        {
                        MessageBox.Show("Unable to register the server, could not fetch contract information. Contact Administrator to register server",
                            Resources.RegisterServerFailedMessageTitle,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                        }
                    }
                else
                    {
                    return true;
                    }
                }
            }

        public override void OnEnterFromPrev( object data )
            {
            base.OnEnterFromPrev(data);
            // Every entry into the step rebuilds the country list and the selection.
            HandleValidUsageCountryISO();
            }

        private void HandleValidUsageCountryISO()
            {
            try
                {
                // The whole parse-and-select sequence is handed to BusyWork; the outer catch logs
                // any exception that escapes that call.
                BusyWork(() =>
                                          {
                    System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();

                    Stream manifestModuleResourceStream = a.GetManifestResourceStream("Bentley.Licensing.ActivationWizard.Country_ISO_Codes.txt");

                    if (manifestModuleResourceStream == null)
                        {
                        s_logger.Error("GetManifestFromResourceStream() returned null");
                        return;
                        }

                    using (StreamReader sr = new StreamReader(manifestModuleResourceStream))
                        {
                        int lineCount = 0;
                        // Cleared first so re-entering the step, including the retry from
                        // CanAdvance, does not duplicate entries.
                        m_countryIsoCodes.Clear();
                        while (!sr.EndOfStream)
                            {
                            string line = sr.ReadLine();
                            if (string.IsNullOrEmpty(line))
                                continue;

                            // Only non-empty lines reach this counter, so the skipped header is
                            // the first non-empty line.
                            if (0 == lineCount++) //ignore first line
                                continue;

                            // Each row holds a possibly quoted name and an ISO code separated by a
                            // semicolon. For example, the row "Canada";CA gives FullName Canada
                            // and IsoCode CA, and is kept only if CA appears among the valid usage
                            // countries, matched exactly.
                            string[] parts = line.Split(';');
                            if (validUsageCountries.Contains(parts[1]))
                                {
                                m_countryIsoCodes.Add(new CountryIsoInfo { FullName = parts[0].Trim('"'), IsoCode = parts[1] });
                                }
                            }
                        }

                    string userCountry;
                    using (ServiceClientAPI licensingClient = new ServiceClientAPI())
                        {
                        userCountry = licensingClient.GetActivatedCountry();
                        }

                    //update the combo dropbox
                    if (m_countryIsoCodes.Any(countryIso => countryIso.IsoCode == userCountry))
                        {
                        this.SelectedCountryIso = userCountry;
                        }
                    else
                        {
                        // Falls back to the first listed country when the activated country is not
                        // in the filtered list.
                        this.SelectedCountryIso = m_countryIsoCodes[0].IsoCode;
                        }
                    // Raised by hand because SelectedCountryIso is an auto-property that sends no
                    // notification on its own.
                    RaisePropertyChanged(() => SelectedCountryIso);

                                          });
                }
            catch (Exception e)
                {
                s_logger.Error("HandleValidUsageCountryISO() Method threw an exception : " + e.ToString());
                }
            }
        /// <summary>
        /// Retrieve the user's ultimate SAP ID
        /// </summary>
        /// <returns></returns>
        public static System.Threading.Tasks.Task<int> GetUltimateAccountIDAsync()
            {
            // Runs on the thread pool. Any failure inside the try, such as a null contract or an
            // UltimateSAPId that int.Parse rejects, yields 0 rather than a faulted task.
            return System.Threading.Tasks.Task.Run(() =>
                                        {
                              using (ServiceClientAPI licensingClient = new ServiceClientAPI())
                                   {
                        try
                            {
                            // The returned ID is discarded here; if the call throws, the catch
                            // returns 0.
                            licensingClient.GetUserId();

                            //retrieve the contract information using the API
                            var contractInfo = licensingClient.GetUserContractInformation();
                            if (contractInfo != null)
                                return int.Parse(contractInfo.UltimateSAPId);
                            else
                                return 0;
                            }
                        catch (Exception e)
                            {
                            s_logger.Error($@"OnExitToNext:  Exception occurred attempting to retrieve user's ultimate ID
{e}");
                            return 0;
                            }
                                   }
                                        });
            }

        public override object OnExitToNext()
            {
            base.OnExitToNext();

            using (ServiceClientAPI licensingClient = new ServiceClientAPI())
                {
                // Reset on every exit so an earlier success is not reported again; every return
                // below sends this flag as the message data with a Register request.
                RegisterSucceeded = false;
                if(!IsLoggedIn())
                    {
                    MessageBox.Show("User is not logged in, so the server can't be registered", "User Not Logged In", MessageBoxButton.OK);
                    return new DataMessage { Data = RegisterSucceeded, RequestType = WizardRequest.Register, Sender = this };
                    }
                Guid userImsId;
                try
                    { 
                    // The user ID is the identity passed to RegisterServer; if it cannot be read,
                    // registration is abandoned with a false result.
                    userImsId = licensingClient.GetUserId();
                    }
                catch (Exception e)
                    {
                    s_logger.Error($@"OnExitToNext:  Exception occurred attempting to retrieve user information
{e}");
                    MessageBox.Show("Could not get contract info or contract ID, so the server can't be registered", "Could not get contract information", MessageBoxButton.OK);
                    return new DataMessage { Data = RegisterSucceeded, RequestType = WizardRequest.Register, Sender = this };
                    }

                string accessKeyValue = "";
                
                // Reading AccountId here can block until the background lookup completes.
                s_logger.Debug($"Attempting to register server machine:\n\timsId = {userImsId},\n\taccountId = {AccountId},\n\tcountryIso = {SelectedCountryIso},\n\tcanQueryCrossUlt = {CanQueryAcrossAccounts},\n\taccessKey = '{accessKeyValue}'");

                try
                    {
                    // A false return and an exception are both reported to the user; only the
                    // exception path falls through to the final return, which still carries false.
                    if (!licensingClient.RegisterServer(userImsId, AccountId, SelectedCountryIso, CanQueryAcrossAccounts, accessKeyValue))
                        {
                        s_logger.Error($"OnExitToNext:  ServiceClientAPI.RegisterServer returned false");
                        MessageBox.Show("Unable to register the server", Resources.RegisterServerFailedMessageTitle,
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        return new DataMessage { Data = RegisterSucceeded, RequestType = WizardRequest.Register, Sender = this };
                        }
                    else
                        {
                        s_logger.Info($"OnExitToNext:  Server registration succeeded.");
                        RegisterSucceeded = true;
                        // IMS credentials are cleared only after a successful registration.
                        licensingClient.ClearIMSCredentials();
                        }
                    }
                catch (Exception e)
                    {
                    s_logger.Error($"OnExitToNext:  Exception thrown when attempting to call ServiceClientAPI.RegisterServer() - {e}");
                    MessageBox.Show($"Server registration failed.  Exception thrown = {e}", Resources.RegisterServerFailedMessageTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            return new DataMessage { Data = RegisterSucceeded, RequestType = WizardRequest.Register, Sender = this };
            }
        }
    }
