namespace Ixtador.Setup.BA
{
  /// <summary>
  /// Represents several different states that the bootstrapper application utilizes.
  /// </summary>
  public enum InstallationState
  {
    /// <summary>
    /// The state of the application before the engine has been initialized.
    /// </summary>
    Initializing,
    /// <summary>
    /// The state while the user picks a setup language.
    /// </summary>
    LanguageSelection,
    /// <summary>
    /// The product has not been installed (package scan is complete).
    /// </summary>
    DetectedAbsent,
    /// <summary>
    /// The product has been installed (package scan is complete).
    /// </summary>
    DetectedPresent,
    /// <summary>
    /// The product has been installed but a newer version is now available (package scan is complete).
    /// </summary>
    DetectedNewer,
    /// <summary>
    /// An older version of the product has been installed (package scan is complete).
    /// </summary>
    DetectedOlder,
    /// <summary>
    /// The bundle is actively installing packages triggered by the package scan.
    /// </summary>
    Applying,
    /// <summary>
    /// The bundle has finished applying changes.
    /// </summary>
    Applied,
    /// <summary>
    /// Failed to initialize, download, install or uninstall or a non-recoverable error occurred.
    /// </summary>
    Failed,
    /// <summary>
    /// A check step run before the wizard proceeds.
    /// </summary>
    TrustedStorageCheck
  }
}
