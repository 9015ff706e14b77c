using Bentley.Licensing.ActivationWizard.ViewModels;

namespace Bentley.Licensing.ActivationWizard.Messages
{
    /// <summary>
    /// What a page hands to the next one when the wizard moves on: the request it ran, its result and itself.
    /// </summary>
    internal class DataMessage
    {
        public object Data { get; set; }

        public WizardRequest RequestType { get; set; }

        public BaseViewModel Sender { get; set; }
    }
}
