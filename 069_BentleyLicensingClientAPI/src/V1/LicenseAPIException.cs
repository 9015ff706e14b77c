using System;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// Client API failures reported to callers: a service that is not installed or did not start,
    /// and rejected parameters.
    /// </summary>
    [ComVisible(true)]
    public enum ConnectAClientError
    {
        UNKNOWN_ERROR = -1,
        LICENSE_SERVICE_NOT_INSTALLED = 1,
        LICENSE_SERVICE_NOT_STARTED = 2,
        PARAMETER_FAILURE = 3,
    }

    /// <summary>
    /// Event ids the client raises to its native listeners.
    /// </summary>
    public enum ConnectClientCallbackEventId
    {
        RE_REGISTER = LicensingEvent.ReRegisterEvent,
    }

    /// <summary>
    /// The exception the client API throws; GetErrorCode gives its ConnectAClientError value.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LicenseAPIException : Exception, ILicenseAPIException
    {
        public ConnectAClientError Error { get; }

        public LicenseAPIException(ConnectAClientError error) : this(error, error.ToString()) { }

        public LicenseAPIException(ConnectAClientError error, string message) : base(message)
        {
            Error = error;
        }

        public LicenseAPIException(string message) : this(ConnectAClientError.UNKNOWN_ERROR, message) { }

        public LicenseAPIException(string message, Exception inner) : base(message, inner)
        {
            Error = ConnectAClientError.UNKNOWN_ERROR;
        }

        public LicenseAPIException(Exception inner) : this(inner.Message, inner) { }

        public int GetErrorCode()
        {
            return (int)Error;
        }

        public string GetErrorMessage()
        {
            return Message;
        }
    }
}
