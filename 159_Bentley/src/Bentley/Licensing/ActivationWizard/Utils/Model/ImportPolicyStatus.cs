namespace Bentley.Licensing.ActivationWizard.Utils.Model
{
    /// <summary>
    /// The licensing service's answer for one imported policy file, as the numbers its import calls return.
    /// </summary>
    public enum ImportPolicyStatus
    {
        Error = -1,
        Success = 0,
        Expired,
        InvalidMachine,
        InvalidSignature,
        FileNotFound,
    }
}
