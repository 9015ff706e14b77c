using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Exceptions used by classes implementing IECTransformationExpression which stop execution when a violation of
    /// one of the rules that all transformation expressions commit not to act on would occur.
    /// </summary>
    [Serializable]
    public class TransformationExpressionFailureException : UserFriendlyException
        {
        /// <summary>
        /// Constructs this exception.
        /// </summary>
        public TransformationExpressionFailureException () { }

        /// <summary>
        /// Constructs this exception.
        /// </summary>
        public TransformationExpressionFailureException (string message) : base (message) { }

        /// <summary>
        /// Constructs this exception.
        /// </summary>
        public TransformationExpressionFailureException (string message, Exception innerException) : base (message, innerException) { }

        /// <summary>
        /// Constructs this exception.
        /// </summary>
        protected TransformationExpressionFailureException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext) { }
        }
    /// <summary>
    /// An exception thrower registered under the silent exception policy; it passes every exception through unchanged.
    /// </summary>
    internal class SilentExceptionThrower : IExceptionThrower
        {
        /// <summary>
        /// The policy name that should be used to register this IExceptionThrower.
        /// </summary>
        public const string PolicyName = "SilentExceptionThrower";

        /// <summary>
        /// Returns the given exception unchanged.
        /// </summary>
        public Exception Throwing (Exception e)
            {
            // The exception is returned rather than thrown, so what happens to it is left entirely
            // to the caller of the policy.
            return e;
            }
        }

    /// <summary>
    /// An exception handler registered under the silent exception policy; it handles no exception.
    /// </summary>
    internal class SilentExceptionHandler : IExceptionHandler
        {
        /// <summary>
        /// The policy name that should be used to register this IExceptionHandler.
        /// </summary>
        public const string PolicyName = "SilentExceptionHandler";

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool HandleException (Exception e)
            {
            // Returning false reports every exception as not handled, so it is never swallowed
            // here.
            return false;
            }
        }
    }
