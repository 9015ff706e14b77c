/*
 * Runs the wizard page that creates a named access key for this machine. The field initializers
 * start the account ID lookup as a background task and fetch the organization name and the valid
 * usage countries when the instance is built, and CanAdvance repeats all three lookups while the
 * account ID is 0. Entering the page builds the country list from an embedded resource, filtered
 * to the valid usage countries, and preselects the activated country. OnExitToNext checks the key
 * name and the login, asks the service to create the key, and returns a DataMessage tagged
 * NamedAccessKey whose Data holds a bool success flag.
 */
using Bentley.Cloud.ThickClient.Util.YACLAP;
using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.Properties;
using Bentley.Licensing.Client.API.V1;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
	internal class GenerateNamedAccessKeyViewModel : BaseViewModel
	{
		#region Instance Fields
		/// <summary>
		/// Built once per process from the command line, with '-' or '/' as switch prefixes and ':'
		/// before values. Only switch existence is checked here.
		/// </summary>
		private static ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(), new[] { '-', '/', }, ':');
		private static ILog s_logger = LogManager.GetLogger<GenerateNamedAccessKeyViewModel>();
		private readonly List<CountryIsoInfo> m_countryIsoCodes = new List<CountryIsoInfo>();

		/// <summary>
		/// Starts at construction. The task yields 0 when the lookup fails, and AccountId treats 0
		/// as "no account".
		/// </summary>
		private Task<int> m_accountID = GetUltimateAccountIDAsync();
		private List<string> validUsageCountries = GetValidUsageCountries();
		private string orgName = GetOrgName();
		#endregion

		/// <summary>
		/// Logs the error and returns an empty string on any exception, so OrganizationName then
		/// fills its placeholder with nothing.
		/// </summary>
		private static string GetOrgName()
		{
			try
			{
				using (var api = new ServiceClientAPI())
				{
					return api.GetOrganizationName();
				}
			}
			catch (Exception ex)
			{
				s_logger.Error("Could not get Organization Name, is user logged into CC ? " + ex.Message);
				return "";
			}
		}
		private List<string> ValidCountries
		{
			get { return this.validUsageCountries; }
			set { this.validUsageCountries = value; }
		}
		private static List<string> GetValidUsageCountries() 
		{
			using (var api = new ServiceClientAPI())
			{
				return api.GetAllValidUsageCountries();
			}
		}

		// The machine name is shown in the view in highlighted text block to identify the server that is about to be registered.
		public string MachineName { get { return Environment.MachineName; } }

		private string m_accessKeyName = string.Empty;

		// This is the property that gets bound to the accessKeyName textbox in the View.
		public string AccessKeyName
        {
			get
            {
				return this.m_accessKeyName;
            }
			set
            {
				this.m_accessKeyName = value;
				this.RaisePropertyChanged(()=>AccessKeyName);
            }
        }

		public string OrganizationName
		{
			get
			{
				// The stored name is not returned as is. It replaces the "{OrgName}" placeholder
				// in the AllowOrgName resource text.
				return Bentley.Licensing.ActivationWizard.Properties.Resources.AllowOrgName.Replace("{OrgName}", orgName);
			}
			set
			{
				this.orgName = value;
				this.RaisePropertyChanged(() => OrganizationName);
			}

		}

		public int AccountId 
		{ 
			get 
			{ 
				// Result blocks the caller until the background lookup finishes.
				return this.m_accountID.Result;
			} 
			set
			{
				// Wrapping the value in a completed task makes later reads return at once.
				this.m_accountID = System.Threading.Tasks.Task.FromResult(value);
				this.RaisePropertyChanged(() => AccountId);
			} 
		}
		
		public List<CountryIsoInfo> CountryIsoCodes { get { return this.m_countryIsoCodes; } } 

		public string SelectedCountryIso { get; set; }

		private bool m_canQueryAcrossAccounts = false;
		public bool CanQueryAcrossAccounts 
		{
			get
			{
				return this.m_canQueryAcrossAccounts; 
			}
			set
			{
				if (value != this.m_canQueryAcrossAccounts)
				{
					this.m_canQueryAcrossAccounts = value;
					this.RaisePropertyChanged(() => CanQueryAcrossAccounts);
				}
			} 
		}

		public bool GenerationSucceeded { get; set; }
		
		public class CountryIsoInfo
		{
			public string FullName { get; set; }

			public string IsoCode { get; set; }
		}

		public GenerateNamedAccessKeyViewModel(BaseViewModel parentViewModel, string title, string description)
			: base(parentViewModel, title, description) 
		{
			// Only prefills the key name. The country list is loaded later, by OnEnterFromPrev.
			CheckAccessKeyNameParameters();
		}

		public override bool CanAdvance
        {
            get
            {
				// Reading this property can redo network lookups and show a message box. For
				// example, if the first lookup gave 0 and the retry gives 42, it returns true. If
				// the retry gives 0 again, the user is warned and it returns false. Any exception
				// during the retry returns false without a message.
				if (AccountId == 0)
                {
					try
                    {
						AccountId = GetUltimateAccountIDAsync().Result;
						OrganizationName = GetOrgName();
						ValidCountries = GetValidUsageCountries();
						// Rebuilds the country list against the ValidCountries that were just
						// refetched.
						OnEnterFromPrev(null);
                    }
					catch
                    {
						return false;
                    }
					if (AccountId != 0)
					{
						return true;
					}
					MessageBox.Show("Unable to register the server, could not fetch contract information. Contact Administrator to register server", Resources.RegisterServerFailedMessageTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return false;
                }
				return true;
            }
        }

		public override void OnEnterFromPrev(object data)
		{
			base.OnEnterFromPrev(data);

			// Handle grabbing the list of valid country ISO codes the first time through.
			HandleValidUsageCountryISO();
		}

		#region Private helper methods

		private void HandleValidUsageCountryISO()
		{
			try
			{
				BusyWork(() =>
				{
					// Read in the available ISO codes from stream resource embedded in the assembly.
					const string cCOUNTRY_ISO_DOT_CSV_RESOURCE_NAME = "Bentley.Licensing.ActivationWizard.Country_ISO_Codes.txt";

					string userCountry;

					Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(cCOUNTRY_ISO_DOT_CSV_RESOURCE_NAME);
					if (stream == null)
					{
						s_logger.Error("GetManifestFromResourceStream() returned null");
						return;
					}
					using (StreamReader rdr = new StreamReader(stream))
					{
						int lineNumber = 0;
						// Cleared first, so entering the page again, including through the
						// CanAdvance retry, does not add duplicates.
						this.m_countryIsoCodes.Clear();
						while (!(rdr.EndOfStream))
						{
							string strLine = rdr.ReadLine();
							if (!string.IsNullOrEmpty(strLine))
							{
								// lineNumber counts only non-empty lines, so the first non-empty
								// line is skipped as a header. Each later line is "name;iso", and
								// quotes are trimmed from the name. For example, "Canada";CA gives
								// FullName Canada and IsoCode CA.
								if (lineNumber++ != 0)
								{
									string[] split = strLine.Split(';');
									// The match is exact and case-sensitive against the codes from
									// the service. Countries the service does not return never
									// appear.
									if (ValidCountries.Contains(split[1]))
									{
										this.m_countryIsoCodes.Add(new CountryIsoInfo
										{
											FullName = split[0].Trim('"'),
											IsoCode = split[1],
										});
									}
								}
							}
						}
					}

					// Get the user's country ISO and set it as currently selected.
					using (var api = new ServiceClientAPI())
					{
						userCountry = api.GetActivatedCountry();
					}
					// Uses the activated country when the filtered list has it, and otherwise the
					// first entry. If the list is empty, indexing [0] throws.
					if (this.m_countryIsoCodes.Any(countryIso => countryIso.IsoCode == userCountry))
					{
						this.SelectedCountryIso = userCountry;
					}
					else
					{
						this.SelectedCountryIso = this.m_countryIsoCodes[0].IsoCode;
					}
					this.RaisePropertyChanged(() => this.SelectedCountryIso);
				});
			}
			catch (Exception ex)
			{
				s_logger.Error($"HandleValidUsageCountryISO() Method threw an exception : {ex.ToString()}");
			}
		}
		#endregion
		
		#region Public Method(s)

		/// <summary>
		/// Gets the Ultimate Account Id from the client service api
		/// </summary>
		public static Task<int> GetUltimateAccountIDAsync()
		{
			// Runs on a thread-pool thread with its own ServiceClientAPI instance.
			return Task.Run(() =>
			{
				using (var api = new ServiceClientAPI())
				{
					try
					{
						// The returned ID is discarded.
						api.GetUserId();
						var info = api.GetUserContractInformation();
						if (info != null)
						{
							// If UltimateSAPId is not a valid integer, int.Parse throws. The catch
							// below then turns that into 0, the same result as missing contract
							// info.
							return int.Parse(info.UltimateSAPId);
						}
						else
						{
							return 0;
						}
					}
					catch (Exception ex)
					{
						s_logger.Error($"OnExitToNext:  Exception occurred attempting to retrieve user's ultimate ID\n{ex}");
						return 0;
					}
				}
			});
		}

		public override object OnExitToNext()
		{
			// A blank name returns a plain false instead of a DataMessage, and base.OnExitToNext
			// is not called.
			if(string.IsNullOrEmpty(this.AccessKeyName))
            {
				MessageBox.Show(Resources.AccessKeyName_CannotBeBlank);
				return false;
			}
			base.OnExitToNext();

			using (ServiceClientAPI api = new ServiceClientAPI())
			{
				// Reset first, so every early return reports a failure for this attempt.
				this.GenerationSucceeded = false;

				// First, make sure we're logged in
				if (!(IsLoggedIn()))
				{
					MessageBox.Show("User is not logged in, so the named access key can't be generated", "User Not Logged In", MessageBoxButton.OK);
					return new DataMessage()
					{
						Data = this.GenerationSucceeded,
						RequestType = WizardRequest.NamedAccessKey,
						Sender = this
					};
				}
				
				Guid imsId;
				try
				{
					// From the client API, get the IMS ID of the user that is logged in.
					imsId = api.GetUserId();
				}
				catch (Exception ex)
				{
					s_logger.Error($"OnExitToNext:  Exception occurred attempting to retrieve user information\n{ex}");
					MessageBox.Show("Could not get contract info or contract ID, so the named access key can't be generated", "Could not get contract information", MessageBoxButton.OK);
					return new DataMessage()
					{
						Data = this.GenerationSucceeded,
						RequestType = WizardRequest.NamedAccessKey,
						Sender = this
					};
				}

				// No metadata is sent; the empty string is passed through as is.
				string optionalMetadata = "";

				s_logger.Debug(string.Format("Attempting to generate named access key for machine:\n\timsId = {0}," +
					"\n\taccountId = {1},\n\tcountryIso = {2}", imsId, this.AccountId, this.SelectedCountryIso));

				try
				{
					// Reading AccountId here waits for any account lookup that is still running.
					if (!api.CreateNamedAccessKey(this.AccessKeyName, imsId, this.AccountId, this.SelectedCountryIso, this.CanQueryAcrossAccounts ,optionalMetadata))
					{
						s_logger.Error("OnExitToNext:  ServiceClientAPI.CreateNamedAccessKey returned false");
						MessageBox.Show("Unable to generate named access key", Resources.NamedAccessKeyFailedMessage, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						return new DataMessage()
						{
							Data = this.GenerationSucceeded,
							RequestType = WizardRequest.NamedAccessKey,
							Sender = this
						};
					}
					else
					{
						s_logger.Info("OnExitToNext: Named Access Key generation succeeded.");
						// The flag is set before the credentials are cleared. If
						// ClearIMSCredentials throws, the catch below leaves the flag true, and
						// the final message reports success.
						this.GenerationSucceeded = true;

						// Clear imsId and password that are cached in the local bcs
						api.ClearIMSCredentials();
					}
				}
				catch (Exception ex)
				{
					s_logger.Error($"OnExitToNext:  Exception thrown when attempting to call ServiceClientAPI.CreateNamedAccessKey() - {ex}");
					// After this, control falls through to the final return, which carries
					// whatever GenerationSucceeded holds.
					MessageBox.Show($"Named Access Key generation failed.  Exception thrown = {ex}", Resources.NamedAccessKeyFailedMessage, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}

			return new DataMessage()
			{
				Data = this.GenerationSucceeded,
				RequestType = WizardRequest.NamedAccessKey,
				Sender = this
			};
		}
		private void CheckAccessKeyNameParameters()
        {
			// argParser only confirms that the switch is present. The regex then takes the value
			// from the raw argument, so "/SNAK:MyKey" gives "MyKey". The regex needs the colon, so
			// "-snak" with no value leaves the name empty. If the switch appears more than once,
			// the last match wins.
			if (argParser.Exists("snak") || argParser.Exists("shownamedaccesskey"))
			{
				var reg = new System.Text.RegularExpressions.Regex($@"^(-|/)(shownamedaccesskey|snak):", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				var args = Environment.GetCommandLineArgs();
				foreach (var arg in args)
				{
					if (reg.IsMatch(arg))
					{
						this.AccessKeyName = reg.Replace(arg, string.Empty).Trim();
					}
				}
			}
		}
		#endregion Public Method(s)
	}
}
