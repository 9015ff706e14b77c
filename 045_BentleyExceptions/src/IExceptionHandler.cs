using System;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Handles exceptions caught by the handling policy.
    /// <para>The handling policy class will run 0 or more IExceptionHandlers that were registered with it as exceptions
    /// are caught off of a try block. You can register your own handler by using
	/// ExceptionPolicyConfiguration.RegisterExceptionHandler.</para>
    /// </summary>
    public interface IExceptionHandler
        {
        /// <summary>
        /// Handles an exception
        /// </summary>
        /// <param name="e">exception to handle</param>
        /// <returns>return true to allow the default handler to process the exception, returning
        /// false will halt processing, but may insert new exceptions into the queue.</returns>
        bool HandleException(Exception e);
        }

    /// <summary>
    /// IExceptionHandler that accepts an additional message
    /// </summary>
    public interface IExceptionHandlerWithMessage : IExceptionHandler
        {
        /// <summary>
        /// The message may be null or empty; LastChanceExceptionHandler then shows and logs only
        /// the text built from the exception.
        /// </summary>
        bool HandleException(string message, Exception exception);
        }


    }
