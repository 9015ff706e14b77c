using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bentley.Licensing.ActivationWizard.Utils.Model;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
	internal class FinalMessageOnlyViewModel : BaseViewModel
	{
		#region Data Members

		private string _finalDisplayMessage = string.Empty;

		#endregion Data Members

		#region Properties
		public string FinalDisplayMessage
		{
			get { return _finalDisplayMessage; }
		}
		#endregion Properties

		#region Constructor
		public FinalMessageOnlyViewModel(BaseViewModel parentViewModel, string title, string description)
			: base(parentViewModel, title, description)
		{
		}
		#endregion Constructor

		#region Public Method(s)

		/// <summary>
		/// The closing text depends on RequestType and on Data, which must be a bool for Register
		/// and NamedAccessKey, or the import's statuses for ImportReserved, or the cast throws. Other request types
		/// leave the message empty.
		/// </summary>
		public override void OnEnterFromPrev(object msgObj)
		{
			base.OnEnterFromPrev(msgObj);

			try
			{
				// A null message leaves the previous text, initially empty.
				if (msgObj == null)
				{
					return;

				}

				DataMessage msg = msgObj as DataMessage;
				_prevViewModel = msg.Sender;

				// This will allow the UI to show a busy indicator
				IsBusy = true;				

				var availableProducts = new ObservableCollection<AvailableProduct>();

				BusyWork(() =>
				{
					// Set text for final display message
					switch (msg.RequestType)
					{
						case WizardRequest.Register:
							{
								if ((bool)msg.Data)
								{
									_finalDisplayMessage = Resources.AccessKeySucceededMessage;
								}
								else
								{
									_finalDisplayMessage = Resources.AccessKeyFailedMessage;
								}
							}

							break;
						case WizardRequest.NamedAccessKey:
							{
								if ((bool)msg.Data)
								{
									_finalDisplayMessage = Resources.NamedAccessKeySucceededMessage;
								}
								else
								{
									_finalDisplayMessage = Resources.NamedAccessKeyFailedMessage;
								}
							}

							break;
						case WizardRequest.ImportReserved:
							{
								// The import page's statuses, worded as the import switch words them.
								var statuses = (List<ImportPolicyStatus>)msg.Data;
								int succeeded = statuses.Count(status => status == ImportPolicyStatus.Success);
								if (statuses.Count > 1)
								{
									_finalDisplayMessage = string.Format(Resources.CheckoutImport_Batch, succeeded, statuses.Count - succeeded);
								}
								else
								{
									switch (statuses.FirstOrDefault(status => status != ImportPolicyStatus.Success))
									{
										case ImportPolicyStatus.Success: _finalDisplayMessage = statuses.Any() ? Resources.CheckoutImport_Success : Resources.CheckoutImport_Fail; break;
										case ImportPolicyStatus.FileNotFound: _finalDisplayMessage = Resources.CheckoutImport_FileNotFound; break;
										case ImportPolicyStatus.Expired: _finalDisplayMessage = Resources.CheckoutImport_Expired; break;
										case ImportPolicyStatus.InvalidMachine: _finalDisplayMessage = Resources.CheckoutImport_InvalidMachine; break;
										default: _finalDisplayMessage = Resources.CheckoutImport_Fail; break;
									}
								}
							}

							break;
					}
					OnPropertyChanged(nameof(FinalDisplayMessage));
				});
			}
			catch
			{
				// Clearing the busy flag on failure keeps the page from being left showing the
				// busy indicator.
				SetBusy(false);
			}
		}
		#endregion Public Method(s)

	}
}
