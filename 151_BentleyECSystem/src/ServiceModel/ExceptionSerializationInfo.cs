/*
 * Turns an exception into a data-contract object that can travel between processes, and rebuilds
 * it on the other side. The constructor writes the exception to an XML string with
 * DynamicXmlSerializer and records its category. Deserialize reads that string back into an
 * exception. If the string cannot be read and a message is supplied, Deserialize builds a plain
 * exception of the matching category instead. Both data members are set by the constructor or by
 * data-contract deserialization and are never changed afterwards.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.Xml;
using System.ServiceModel.Configuration;


using System.IO;
using System.Globalization;
using System.Text;

using System.Runtime.Serialization;
using Bentley.Exceptions;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Serialization;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Contains the necessary information to serialize and deserialize an exception.
    /// </summary>
    [DataContract]
    public class ExceptionSerializationInfo
        {
        /// <summary>
        /// The Name values are the wire names, so peers depend on them; renaming the C# field is
        /// harmless, but changing Name breaks exchange with existing peers.
        /// </summary>
        [DataMember(Name = "SerializationString")]
        private string                  m_serializationString;
        [DataMember(Name = "ExceptionCategory")]
        private ExceptionCategory       m_exceptionCategory;

        /// <summary>
        /// String that was created by serializing the exception.
        /// </summary>
        public string SerializationString
            {
            get {return m_serializationString;}
            }
        
        /// <summary>
        /// Gets the ExceptionCategory.
        /// </summary>
        public ExceptionCategory Category
            {
            get {return m_exceptionCategory;}
            }
        
        /// <summary>
        /// Initializes a new instance of the ExceptionSerializationInfo class.
        /// </summary>
        /// <param name="exception"></param>
        public ExceptionSerializationInfo (Exception exception)
            {
            StringBuilder stringBuilder = new StringBuilder();
            // InvariantCulture keeps the text written by the StringWriter the same whatever the
            // current thread culture is.
            using (StringWriter stringWriter = new StringWriter (stringBuilder, CultureInfo.InvariantCulture))
                {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter (stringWriter))
                    {
                    DynamicXmlSerializer.Serialize (xmlTextWriter, exception);
                    }
                }
            // The writers are disposed, and so flushed, before this point, so the builder holds
            // the complete XML.
            m_serializationString = stringBuilder.ToString();
                       
            // An exception not derived from BaseException is recorded as Environmental; for
            // example, an IOException gets that category.
            BaseException baseException = exception as BaseException;
            if (null != baseException)
                {
                m_exceptionCategory = baseException.Category;
                }
            else
                {
                m_exceptionCategory = ExceptionCategory.Environmental;
                }
            }
        
        /// <summary>
        /// Deserializes the SerializationString, attempts to cast the object into an exception and returns it.
        /// </summary>
        /// <returns>Exception</returns>
        public Exception Deserialize()
            {
            // A null message turns off the fallback, so a string that cannot be read gives null
            // here.
            return Deserialize (null);
            }

         /// <summary>
        /// Deserializes the SerializationString, attempts to cast the object into an exception and returns it.
        /// </summary>
        /// <returns>Exception</returns>
        public Exception Deserialize(string exceptionMessage)
            {
            if (null == this.SerializationString)
                {
                return null;
                }

            Exception exception = null;
            
            // Only XmlFormatError is caught; any other failure, including the cast when the stored
            // object is not an Exception, reaches the caller.
            try
                {
                using (StringReader stringReader = new StringReader (this.SerializationString))
                    {
                    using (XmlTextReader xmlTextReader = new XmlTextReader (stringReader))
                        {
                        exception = (Exception) DynamicXmlSerializer.Deserialize (xmlTextReader);
                        }
                    }
                }
            catch (XmlFormatError)
                {
                }
            // Example of the fallback: a Programmer category with message "x" yields new
            // ProgrammerException("x"), which loses the original type, inner exception and stack
            // trace.
            if (null == exception && null != exceptionMessage)
                {
                switch (this.Category)
                    {
                    case ExceptionCategory.Environmental:
                        exception = new EnvironmentalException (exceptionMessage);
                        break;
                    case ExceptionCategory.Programmer:
                        exception = new ProgrammerException (exceptionMessage);
                        break;
                    case ExceptionCategory.UserFriendly:
                        exception = new UserFriendlyException (exceptionMessage);
                        break;
                    // Reached by any category value other than the three named cases.
                    default:
                        exception = new Exception (exceptionMessage);
                        break;
                    }
                }
            return exception;
            }
        }
    }
