namespace Bentley.IModel.Core.IMSLogin
{

    /// <summary>
    /// A convenient place to store configurable data
    /// </summary>
    internal interface IIMSConfig
    {
        /// <summary>
        /// Read-only sign-in settings; there are no setters, so implementations supply fixed
        /// values.
        /// </summary>
        string Root { get; }

        string PasswordResetLink { get; }

        string ProductName { get; }

        string RelyingParty { get; }
    }
}
