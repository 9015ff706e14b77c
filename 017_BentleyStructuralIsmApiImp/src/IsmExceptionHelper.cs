using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// IsmExceptionHelper
    /// <para>Collection of helper methods that can be used for logging and exception generation.</para>
    /// </summary>
    /// <remarks>
    /// This class has no public constructors and therefore cannot be instantiated outside of the scope of the class.
    /// It only exposes a collection of static methods that can be used for logging and exception generation.
    /// </remarks>
    public static class IsmExceptionHelper
    {
        //-------------------------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------------------------
        static IsmExceptionHelper()
        {
        }

        //-------------------------------------------------------------------------------------------
        // Internally used methods
        //-------------------------------------------------------------------------------------------
        /// <summary>
        /// Logs an exception.
        /// </summary>
        private static void Log(Exception exception)
        {
            // Left null when the trace cannot be captured, so the error is still logged without
            // one.
            StackTrace stackTrace = null;
            try
            {
                // Skipping two frames drops Log and the public Throw helper that called it, so the
                // trace starts at the code that raised the error; true asks for file and line
                // information.
                stackTrace = new StackTrace(2, true);
            }
            catch (Exception)
            { }
            // Logging happens before the throw in every helper, so the record exists even if a
            // caller catches and discards the exception.
            IsmLogger.error(exception, stackTrace);
        }


        //-------------------------------------------------------------------------------------------
        // Public methods
        //-------------------------------------------------------------------------------------------

        /// <summary>
        /// Logs and throws the given exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Throw(Exception exception)
        {
            Log(exception);
            // Rethrowing the caller's own instance keeps its type, so catch blocks for the
            // specific exception type still match.
            throw exception;
        }

        /// <summary>
        /// Logs and throws an exception using the given message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Throw(string errorMessage)
        {
            // A plain Exception is raised here, so callers can only catch it as the base type.
            Exception exception = new Exception(errorMessage);
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws an exception using the given message and inner exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Throw(string errorMessage, Exception innerException)
        {
            // The inner exception is kept as the cause so its own stack trace survives.
            Exception exception = new Exception(errorMessage, innerException);
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws a <see cref="System.ArgumentNullException"/> exception with the given argument name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ThrowNullArgument(string argumentName)
        {
            Exception exception = new ArgumentNullException(argumentName);
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws a <see cref="System.ArgumentNullException"/> exception if the
        /// given argument is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CheckForNullArgument(object argument, string argumentName)
        {
            // Only null fails; empty strings, zero and other default values pass.
            if (argument == null)
            {
                Exception exception = new ArgumentNullException(argumentName);
                Log(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Logs and throws a <see cref="System.ArgumentException"/> exception with the given argument name
        /// and problem.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ThrowArgumentInvalid(string argumentName, string problem)
        {
            // Example: argumentName "scaleFactor" and problem "must be positive" give: The
            // argument "scaleFactor" is not valid. must be positive
            string message = "The argument \"" + argumentName + "\" is not valid. " + problem;
            Exception exception = new System.ArgumentException(message);
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws a <see cref="System.Exception"/> exception stating that the method has not been implemented.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ThrowUnimplemented()
        {
            // The message asks the user to report the call, so keep it wording that users can act
            // on.
            Exception exception = new Exception("This method or operation has not been implemented. Please notify us that you are using it.");
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws a <see cref="System.Exception"/> exception of generic type caused by internal error.
        /// </summary>
        public static void ThrowInternalError(string problem)
        {
            string message = "An internal error occurred. " + problem;
            Exception exception = new Exception(message);
            Log(exception);
            throw exception;
        }

        /// <summary>
        /// Logs and throws a <see cref="System.InvalidOperationException"/> exception with the given problem.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ThrowInvalidOperation(string problem)
        {
            string message = "An invalid operation was attempted. " + problem;
            Exception exception = new InvalidOperationException(message);
            Log(exception);
            throw exception;
        }
    }
}
