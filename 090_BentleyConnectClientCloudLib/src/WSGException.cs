using System;

namespace Bentley.Connect.Client.CloudLib
{
    /// <summary>
    /// A cloud service answered with a status the caller did not accept; Code is the HTTP status code.
    /// </summary>
    public class WSGException : Exception
    {
        public WSGException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }

        public override string ToString()
        {
            return string.Format("WSGException [{0}]: {1}", Code, base.ToString());
        }
    }
}
