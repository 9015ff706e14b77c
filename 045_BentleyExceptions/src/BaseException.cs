using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;

namespace Bentley.Exceptions
{
    /// <summary>
    /// This class is what all of our other exceptions derive from. You choose which type it by supplying one
    /// of the values from the enumeration <see cref="ExceptionCategory" />. This is of help to the error/exception reporting
    /// system, because depending on the category, inspection can be performed to display additional information or gather
    /// data unique to that category of exception. The default category is EnvironmentalException.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        ///	<summary>
        ///	Gets or sets the category that this exception represents.
        ///	</summary>
        public ExceptionCategory Category
        {
            get
            {
                return m_exceptionCategory;
            }
            set
            {
                m_exceptionCategory = value;
            }
        }

        /// <summary>
        /// Field initializer runs before any constructor body, so every instance starts as
        /// EnvironmentalException unless a constructor or caller overwrites it.
        /// </summary>
        private ExceptionCategory m_exceptionCategory = ExceptionCategory.EnvironmentalException;

        #region Constructors
        /// <summary>
        /// Default exception constructor.
        /// </summary>
        public BaseException()
        {
        }

        /// <summary>
        /// This is a copy ofthe constructor with a string parameter. This constructor assigns the message.
        /// </summary>
        /// <param name="message">The message to show to the user interface, or log.</param>
        public BaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Overload of the constructor to also support the type of exception that is being created.
        /// </summary>
        /// <param name="message">The message to show the user interface, or log.</param>
        /// <param name="type">The type of exception that is being thrown.</param>
        public BaseException(string message, ExceptionCategory type) : base(message)
        {
            // Runs after the base Exception constructor, replacing the default category set by the
            // field initializer.
            Category = type;
        }

        /// <summary>
        /// Constructor for the exceptons.
        /// </summary>
        /// <param name="message">User friendly message that will be visible in the UI or log.</param>
        /// <param name="innerException">Inner exception being wrapped.</param>
        public BaseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Overload of the constructor to also support the type of exception being thrown.
        /// </summary>
        /// <param name="message">Message that will be visible in the UI or log.</param>
        /// <param name="innerException">Inner exception being wrapped.</param>
        /// <param name="type">The type of exception that is being created.</param>
        public BaseException(string message, Exception innerException, ExceptionCategory type) : base(message, innerException)
        {
            // Same rule as the two-argument overload: the explicit category always wins over the
            // initializer default.
            Category = type;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="serializationInfo">Serialized information.</param>
        /// <param name="streamingContext">Streaming context from which data is desired.</param>
        protected BaseException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // The key "category" must match the one written in GetObjectData exactly; a mismatch
            // makes GetValue throw SerializationException when the exception is deserialized.
            Category = (ExceptionCategory)serializationInfo.GetValue("category", typeof (ExceptionCategory));
        }
        #endregion

        /// <summary>
        /// Gets the serializatino object information.
        /// </summary>
        /// <param name="info">SerializationInfo object.</param>
        /// <param name="context">StreamingContext object.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Every subclass that adds state must add its own values and then call this method, or
            // the category and the base Exception fields are lost on the way across a
            // serialization boundary.
            info.AddValue("category", Category);
            base.GetObjectData(info, context);
        }
    }
}
