using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// A simple implementation Bentley.Exceptions.IExceptionThrower that simply re-raises the exception to the
    /// calling code.
    /// </summary>
    internal class SilentExceptionThrower : IExceptionThrower
        {
        /// <summary> Name of the exception thrower policy. Defaults to 'SilentExceptionThrower'</summary>
        public const string PolicyName = "SilentExceptionThrower";

        /// <inheritdoc />
        public Exception Throwing( Exception e )
            {
            // Returns the exception unchanged so the caller throws it as is, with no extra logging
            // or wrapping.
            return e;
            }
        }
    }
