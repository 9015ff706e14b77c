using System;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// An error whose message is meant for the user: Utilities.RunOperation shows it as it is,
    /// where any other exception gets the generic "An error occurred" wrapper.
    /// </summary>
    public class ErrorMessageException : Exception
    {
        public ErrorMessageException(string message)
            : base(message)
        {
        }
    }
}
