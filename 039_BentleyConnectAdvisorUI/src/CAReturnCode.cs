namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Written from UIController: the codes that its entry points return (as int) to the products that host the
    /// advisor; success is 0.
    /// </summary>
    public enum CAReturnCode
    {
        CA_Success = 0,
        CA_InitializationFailure,
        CA_UiIsAlreadyOpen,
        CA_invalidoperation,
        CA_inputerror,
        CA_UiClassException,
        CA_UiDestroyException
    }
}
