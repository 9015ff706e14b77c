using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace Bentley.Exceptions
{
    /// <summary>
    /// This is the main exception that the pipeline will throw when trying to interact with an external resource.
    /// Examples would be not being able to obtain a validated connection to a database, or the connenction
    /// was lost in the middle of the process. This is similar to a <see cref="System.IO.IOException" />.
    /// </summary>
    [Serializable]
    public class EnvironmentalException : BaseException
    {
        ///	<summary>
        ///	Default constructor for a <see cref="EnvironmentalException"/>. Also sets the category to EnvironmentalException.
        ///	</summary>
        public EnvironmentalException()
            : base()
        {
            // Redundant with the inherited default today, but keeps this type's category correct
            // if the BaseException default ever changes.
            Category = ExceptionCategory.EnvironmentalException;
        }

        /// <summary>
        /// Overridden method using dynamic arguments for a <see cref="EnvironmentalException" />. Formats the message with the parameters provided.
        /// </summary>
        /// <param name="message">User readable message to be assigned to the exception.</param>
        /// <param name="args">Optional dynamic parameter set for the message.</param>
        public EnvironmentalException(string message, params object[] args)
            : base(string.Format(CultureInfo.CurrentCulture, message, args), ExceptionCategory.EnvironmentalException)
        {
        }

        /// <summary>
        /// This method overload allows you to pass only a user friendly message. It also sets the category to EnvironmentalException.
        /// </summary>
        /// <param name="message">Message that will be visible in the UI or log.</param>
        public EnvironmentalException(string message)
            : base(message, ExceptionCategory.EnvironmentalException)
        {
        }


        ///	<summary>
        ///	Constructor that allows you to pass in a message, and inner exception. Assigns the message to the exception.
        ///	</summary>
        ///	<param name="message">User readable message that will be visible in the UI or log.</param>
        ///	<param name="innerException">The inner exception being wrapped.</param>
        public EnvironmentalException(string message, Exception innerException)
            : base(message, innerException, ExceptionCategory.EnvironmentalException)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="serializationInfo">Serialized information.</param>
        /// <param name="streamingContext">Streaming context from which data is desired.</param>
        protected EnvironmentalException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
