/*
 * Exceptions that carry an integer error code next to the message, with a subtype used for
 * user-registration failures.
 */
using System;

namespace Bentley.Connect.Client.Framework
{
    public class IMSException : Exception
    {
        /// <summary>
        /// A message-only exception gets code 0, and every constructor chains to the three-argument
        /// one, which sets Code.
        /// </summary>
        public IMSException(string message) : this(0, message)
        {
        }

        public IMSException(int code, string message) : this(code, message, null)
        {
        }

        public IMSException(int code, string message, System.Exception innerException)
            : base(message, innerException)
        {
            this.Code = code;
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public int Code { get; set; }
    }

    public class IMSUserRegistrationException : IMSException
    {
        public IMSUserRegistrationException(int code, string message) : base(code, message)
        {
        }
    }
}
