namespace Bentley.SelectServer.ManagedClient
{
  /// <summary>
  /// Status integer codes returned by some of the methods.
  /// </summary>
  public enum StatusInt
  {
    /// <summary>
    /// General client error.
    /// </summary>
    CLIENT_ERROR = 0x8000, // ClientGeneralError

    /// <summary>
    /// Insufficient memory.
    /// </summary>
    CLIENT_INSFMEMORY = -116, 

    /// <summary>
    /// A passed in argument is invalid.
    /// </summary>
    CLIENT_BADARG = -126,

    /// <summary>
    /// A name is too long.
    /// </summary>
    CLIENT_NAMETOOLONG = -169,

    /// <summary>
    /// Can't find server name in database. (bad install)
    /// </summary>
    CLIENT_NOSERVER = -50001,

    /// <summary>
    /// The data has been tampered with.
    /// </summary>
    CLIENT_TAMPEREDDATA = -50002, 

    /// <summary>
    /// The requested item could not be found.
    /// </summary>
    CLIENT_NOTFOUND = -50003,

    /// <summary>
    /// The client is not deactivated.
    /// </summary>
    CLIENT_NOTDEACTIVATED = -50004,

    /// <summary>
    /// The client is not in trial mode.
    /// </summary>
    CLIENT_NOTINTRIALMODE = -50005,

    /// <summary>
    /// The status is invalid.
    /// </summary>
    CLIENT_INVALIDSTATUS = -50006,

    /// <summary>
    /// "usage ID" is an ID for a given reporting event started with FtrOnStart or StartTimedUsage and ending with FtrOnEnd or EndTimedUsage. 
    /// Normally \param pid_usage is obtained as an output from FtrOnStart or StartTimedUsage.
    /// </summary>
    CLIENT_USAGEIDNOTFOUND = -50007,

    /// <summary>
    /// Transmitted 'feature instance ID could not be found in the local feature instance cache.
    /// This could happen when the client has re-initialized (FTRClientInit), and feature instance ID's from the previous host application execution are used.
    /// </summary>
    CLIENT_FTRINSTANCEIDNOTFOUND = -50008,

    /// <summary>
    /// Feature service client has not been initialized.
    /// </summary>
    CLIENT_UNINITIALIZED = -50009,

    /// <summary>
    /// Attempt to initialize when already initialized.
    /// </summary>
    CLIENT_BADREINITIALIZE = -50010,
  }
}
