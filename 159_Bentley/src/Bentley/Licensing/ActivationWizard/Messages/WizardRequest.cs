/*
 * Names the wizard's request kinds with fixed integer codes; only PrefetchMissingRow is negative.
 */
namespace Bentley.Licensing.ActivationWizard.Messages
{
    internal enum WizardRequest
    {
        PrefetchMissingRow = -1,
        Prefetch = 1,
        Reserve = 2,
        ImportReserved = 3,
        Register = 4,
        ServerActivate = 5,
        NamedAccessKey = 6
    }
}
