/*
 * An exception that carries an integer Code beside its message. The shorter constructors chain to
 * the full one, so a message-only exception has Code 0 and no inner exception.
 */
using System;
using System.Linq;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// An exception from the IMS process
    /// </summary>
    public class IMSException : System.Exception
    {
        public IMSException(string message) : this(0, message)
        {
        }

        public IMSException(int code, string message) : this(code, message, null)
        {
        }

        public IMSException(int code, string message, Exception innerException) : base(message, innerException)
        {
            this.Code = code;
        }

        public int Code { get; set; }
    }
}
