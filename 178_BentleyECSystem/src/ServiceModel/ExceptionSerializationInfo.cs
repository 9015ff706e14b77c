using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using System.Globalization;
using Bentley.Exceptions;
using Bentley.Serialization;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Encapsulates the serialization of any kind of exception as a XML fragment,
    /// for WCF client-server communication.
    /// </summary>
    [DataContract]
    public class ExceptionSerializationInfo
        {
        [DataMember (Name="SerializationString")]
        private String m_serializationString;

        [DataMember(Name="ExceptionCategory")]
        private ExceptionCategory m_exceptionCategory;
 
        /// <summary>
        /// The serialized representation of a <see cref="Exception" /> as a XML fragment.
        /// </summary>
        public String SerializationString
            {
            get { return m_serializationString; }
            }

        /// <summary>
        /// Categorizes the original <see cref="Exception" />.
        /// Only valid for exception types that inherit from 
        /// <see cref="BaseException" />.
        /// </summary>
        /// <seealso cref="ExceptionCategory" />
        public ExceptionCategory Category
            {
            get { return m_exceptionCategory; }
            }

        /// <summary>
        /// Creates a new instance of <see cref="ExceptionSerializationInfo" />
        /// for the provided exception.
        /// </summary>
        /// <param name="exception">Exception to be serialized</param>
        public ExceptionSerializationInfo (Exception exception)
            {
            // The exception is written as an XML string so it can travel in a WCF fault detail as
            // a plain data member.
            StringBuilder serBuilder = new StringBuilder ();
            // Uses the invariant culture so the text the server writes does not depend on its
            // regional settings.
            using (StringWriter strWriter = new StringWriter (serBuilder, CultureInfo.InvariantCulture))
                {
                using (XmlTextWriter writer = new XmlTextWriter (strWriter))
                    {
                    DynamicXmlSerializer.Serialize (writer, exception);
                    }
                }
            m_serializationString = serBuilder.ToString ();
            // Only BaseException carries a category; every other exception type is reported as
            // Environmental.
            BaseException baseException = exception as BaseException;
            if (null != baseException)
                {
                m_exceptionCategory = baseException.Category;
                }
            else
                {
                m_exceptionCategory = ExceptionCategory.EnvironmentalException;
                }
            }

        /// <summary>
        /// Deserializes the serialized structure into an instance of <see cref="Exception" />.
        /// </summary>
        /// <returns>Exception</returns>
        public Exception Deserialize ()
            {
            return Deserialize (null);
            }

        /// <summary>
        /// Deserializes the serialized structure into an instance of <see cref="Exception" />.
        /// </summary>
        /// <param name="exceptionMessage">Message with which to create an approximation of the original exception, in the event that full deserialization fails.</param>
        /// <returns>Exception</returns>
        public Exception Deserialize (String exceptionMessage)
            {
            // Yields null when there is no serialized string, even if a fallback message is
            // supplied.
            if (null == SerializationString)
                {
                return null;
                }
            Exception ex = null;
            try
                {
                using (StringReader strReader = new StringReader (SerializationString))
                    {
                    using (XmlTextReader reader = new XmlTextReader (strReader))
                        {
                        ex = (Exception)DynamicXmlSerializer.Deserialize (reader);
                        }
                    }
                }
            catch (XmlFormatError)
                {
                // Fall through and use a new exception created of the category and with the provided message
                }
            // Rebuilds an approximation only when a message is supplied; without one, a failed
            // parse returns null.
            if ((null == ex) && (null != exceptionMessage))
                {
                // Picks the exception type from the stored category, so the client at least keeps
                // the server's classification.
                switch (Category)
                    {
                    case ExceptionCategory.EnvironmentalException:
                        {
                        ex = new EnvironmentalException (exceptionMessage);
                        break;
                        }
                    case ExceptionCategory.ProgrammerException:
                        {
                        ex = new ProgrammerException (exceptionMessage);
                        break;
                        }
                    case ExceptionCategory.UserFriendlyException:
                        {
                        ex = new UserFriendlyException (exceptionMessage);
                        break;
                        }
                    default:
                        {
                        ex = new Exception (exceptionMessage);
                        break;
                        }
                    }
                }
            return ex;
            }
        }
    }
