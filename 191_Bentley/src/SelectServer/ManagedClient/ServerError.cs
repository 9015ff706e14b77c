namespace Bentley.SelectServer.ManagedClient
{
  using System;
  
  #region ServerError
  
  /// <summary>
  /// Service issue error state enumeration.
  /// </summary>
  public enum ServerError : int
  {
    /// <summary>
    /// Server unhandled exception.
    /// </summary>
    UnhandledException = -1,

    /// <summary>
    /// The call to the server was successful.
    /// </summary>
    Success = 0,

    /// <summary>
    /// Client error.
    /// </summary>
    /// <description>
    /// This error type is reserved for Client Error codes which are
    /// disjoint from the Server error codes occupying the sub 32768
    /// value space.  HTTP status codes for example are in the upper
    /// value range 32767+.
    /// </description>
    ClientError = 0x00008000,

    /// <summary>
    /// The request to connect to an Internet resource exceeded the maximum allowable time-out value.
    /// </summary>
    /// <remarks>The time-out value can be set with the <see cref="System.Net.HttpWebRequest.Timeout"/> property.</remarks>
    InternetTimeout = 12002,

    /// <summary>
    /// The URL is invalid.
    /// </summary>
    InternetInvalidURL = 12005,

    /// <summary>
    /// The Internet host name cannot be resolved.
    /// </summary>
    InternetHostNameNotResolved = 12007,

    /// <summary>
    /// No Internet protocol found.
    /// </summary>
    InternetProtocolNotFound = 12008,

    /// <summary>
    /// An incorrect state exists for the requested input or output operation.
    /// </summary>
    InternetIncorrectHandleState = 12019,

    /// <summary>
    /// An attempt to connect to an Internet resource failed.
    /// </summary>
    InternetCannotConnect = 12029,

    /// <summary>
    /// The connection with the Internet resource was reset.
    /// </summary>
    InternetConnectionReset = 12031,

    /// <summary>
    /// No web service endpoint is available. 
    /// </summary>
    NoServerName = -14001,

    /// <summary>
    /// An internal error occurred while deserializing the SOAP message.   
    /// 
    /// Check inner exceptions for details   
    /// Connection state is not changed
    /// </summary>
    SoapException = -14002,

    /// <summary>
    /// No license is available.
    /// </summary>
    NoLicenseAvailable = -14003,

    /// <summary>
    /// Client is not connected to a Select-enabled product.
    /// </summary>
    NoConnection = -14004,

    /// <summary>
    /// Unknown exception by low level library.
    /// </summary>
    UnknownInternetError = -14005,

    /// <summary>
    /// Invalid date format.
    /// </summary>
    InvalidDateFormat = -15001,

    /// <summary>
    /// The xml response from the server is neither Services response nor Services exception which ought to be.
    /// This issue can be caused by an endpoint misconfigured on the client or response html truncated by networking subsystem.
    /// </summary>
    InvalidXmlFormat = -15002,

    /// <summary>
    /// No records were returned from the server with the criteria given.
    /// </summary>
    EmptyRecordSet = -15004,

    /// <summary>
    /// Activation key is no longer supported by the server.
    /// </summary>
    ActivationKeyNotSupported = -15005,

    /// <summary>
    /// Usage log to send is missing.
    /// </summary>
    NullUsageLog = -15006,

    /// <summary>
    /// Version string is invalid. 
    /// It's expected to be in the format of Major.Minor.Submajor.Subminor, e.g 1.1.1.1
    /// </summary>
    InvalidVersionFormat = -15007,

    /// <summary>
    /// The product requires "check out" license.
    /// </summary>
    RequiresCheckoutLicense = -15008,

    /// <summary>
    /// Failed to send usage log version because it is not supported.
    /// </summary>
    UnsupportedLogVersion = -15009,

    /// <summary>
    /// The product does not support Select license, or cannot communicate with FlexNet server.
    /// </summary>
    NonSelectRequireCheckout = -15010,

    /// <summary>
    /// The client time offset is out of the accepted range.
    /// </summary>
    ClientTimeOffsetOutOfRange = -15021
  }

  #endregion ServerError
}
