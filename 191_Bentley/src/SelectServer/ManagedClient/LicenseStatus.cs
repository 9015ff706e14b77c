namespace Bentley.SelectServer.ManagedClient
{
  /// <summary>
  /// This codes define the license status, read the return value of the method to execute the relevant handling routine.
  /// </summary>
  public enum LicenseStatus : int
  {
    /// <summary>
    /// This status represents a general error. It is maybe temporary and therefore not triggering an unreachable or error condition.
    /// </summary>
    Error = -1,
    /// <summary>
    /// User is logged in with a valid seat, no other action required. 
    /// </summary>
    Ok = 101,
    /// <summary>
    /// User is connected to a local server,not in disconnect mode or insight mode. No further action is required.
    /// </summary>
    Offline = 102,
    /// <summary>
    /// User is not logged, no other action required. 
    /// </summary>
    PreActivation = 104,
    /// <summary>
    /// User is logged in but license has expired, launch renewal wizard to renew license.
    /// </summary>
    Expired = 105,
    /// <summary>
    /// User does not have access to certain features of the product which is enabled via an optional license,
    /// or if access is denied, then launch the renewal wizzard to 
    /// purchase sufficient license for the full availability of the software.
    /// </summary>
    AccessDenied = 106,
    /// <summary>
    /// not used
    /// </summary>
    DisabledByLogSend = 107,
    /// <summary>
    /// not used
    /// </summary>
    DisabledByPolicy = 108,
    /// <summary>
    /// User is in trial mode and not logged in, use is allowed.
    /// </summary>
    Trial = 109,
    /// <summary>
    /// not used
    /// </summary>
    NotEntitled = 110,
  }
}
