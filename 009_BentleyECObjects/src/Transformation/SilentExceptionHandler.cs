using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// A simple implementation of Bentley.Exceptions.IExceptionHandler that never handles an exception.
    /// </summary>
    internal class SilentExceptionHandler : IExceptionHandler
        {
        /// <summary>
        /// Name of the exception handler policy. Defaults to 'SilentExceptionHandler'
        /// </summary>
        public const string PolicyName = "SilentExceptionHandler";

        /// <inheritdoc />
        public bool HandleException(Exception e)
            {
            // Always reports the exception as unhandled, so it keeps propagating.
            return false;
            }
        }
    }
