namespace Bentley.Connect.Client.Service.Server
{
  /// <summary>
  /// Class that stores details required by to callbacks by the main server
  /// </summary>
  internal class CallbackDetails
  {
    public NORLANIAVersion ClientVersion { get; set; }
    public bool IsActive { get; set; }

    /// <summary>
    /// The version string is parsed here, so a bad string fails at construction.
    /// </summary>
    public CallbackDetails(string version, bool isActive)
    {
      ClientVersion = new NORLANIAVersion(version);
      IsActive = isActive;
    }
  }
}
