using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;

namespace Bentley.Exceptions
{
    /// <summary>
    /// This class is intended to be used to convey messages that are intended to be understood by the 'dumb user'. Another name that can be used
    /// is the Method exception (because when you are using a method or application, if you make a typo, or an error of some kind, the user has
    /// gotten something wrong, its not anothers fault).
    /// </summary>
    [Serializable]
    public class UserFriendlyException : BaseException
    {
        /// <summary>
        /// Defaults to false, so only the bool constructor or the setter marks an instance as
        /// informational; every other constructor leaves it as a normal error.
        /// </summary>
        private bool m_displayAsInformational;

        #region Constructors
        /// <summary>
        /// Default constructor for a <see cref="UserFriendlyException" />
        /// </summary>
        public UserFriendlyException() : base()
        {
            // Without this line the default constructor would keep the inherited
            // EnvironmentalException category.
            Category = ExceptionCategory.UserFriendlyException;
        }

        /// <summary>
        /// Overridden method using dynamic arguments for a <see cref="UserFriendlyException" />. Formats the message with the parameters provided.
        /// </summary>
        /// <param name="message">User readable message to be assigned to the exception.</param>
        /// <param name="args">Optional dynamic parameter set for the message.</param>
        public UserFriendlyException(string message, params object[] args)
            : base(string.Format(CultureInfo.CurrentCulture, message, args), ExceptionCategory.UserFriendlyException)
        {
        }

        /// <summary>
        /// This method overload allows you to pass only a message. It also sets the category to UserFriendlyException.
        /// </summary>
        /// <param name="message">Message that will be visible in the UI or log.</param>
        public UserFriendlyException(string message)
            : base(message, ExceptionCategory.UserFriendlyException)
        {
        }

        /// <summary>
        /// Constructor that allows you to pass in a message, and inner exception. Assigns the message to the exception.
        /// </summary>
        /// <param name="message">User readable message that will be visible in the UI or log.</param>
        /// <param name="innerException">The inner exception being wrapped.</param>
        public UserFriendlyException(string message, Exception innerException)
            : base(message, innerException, ExceptionCategory.UserFriendlyException)
        {
        }

        /// <summary>
        /// Constructor that allows you to pass in a message, and control if the message should be displayed as an information message. Assigns the message to the exception.
        /// </summary>
        /// <param name="message">User readable message that will be visible in the UI or log.</param>
        /// <param name="displayAsInformational">This is used to control if the message should be displayed as an information message.</param>
        public UserFriendlyException(string message, bool displayAsInformational)
            : base(message, ExceptionCategory.UserFriendlyException)
        {
            // Set after the base constructor completes; no other constructor assigns this field,
            // so message plus inner exception cannot be combined with the informational flag
            // except through the setter.
            m_displayAsInformational = displayAsInformational;
        }


        ///<summary>
        /// Serialization constructor.
        ///</summary>
        ///<param name="serializationInfo">Serialized information.</param>
        ///<param name="streamingContext">Streaming context from which data is desired.</param>
        protected UserFriendlyException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // Key "displayasinformational" must match GetObjectData exactly, including case;
            // GetBoolean throws SerializationException if the value is absent, so data written by
            // a type lacking this field cannot be read back as a UserFriendlyException.
            m_displayAsInformational = serializationInfo.GetBoolean("displayasinformational");
        }

        #endregion

        ///<summary>
        /// Gets a Boolean value that represents whether the message is informational, or not.
        ///</summary>
        public bool DisplayAsInformational
        {
            get
            {
                return m_displayAsInformational;
            }
            // Settable after construction so a caller can mark an already created exception as
            // informational before it is thrown or reported.
            set
            {
                m_displayAsInformational = value;
            }
        }

        ///<summary>
        /// Gets the serialization object information.
        ///</summary>
        ///<param name="info">SerializationInfo object.</param>
        ///<param name="context">StreamingContext object.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Added before calling the base, which then writes the category and the Exception
            // fields; both parts are needed for the serialization constructor above to succeed.
            info.AddValue("displayasinformational", DisplayAsInformational);
            base.GetObjectData(info, context);
        }
    }
}
