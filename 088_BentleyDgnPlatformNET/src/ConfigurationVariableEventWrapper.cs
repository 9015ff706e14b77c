namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// The delegate used to report that a configuration variable has changed.
    /// </summary>
    /// <param name="variableName">The name of the configuration variable that has changed.</param>
    public delegate void ConfigurationVariableChangedDelegate (string variableName);
    }
