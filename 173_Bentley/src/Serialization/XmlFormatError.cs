using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Globalization;
using Bentley.Exceptions;

namespace Bentley.Serialization
    {
    /// <summary>
    /// Exception to be thrown when unexpected XML is encountered when deserializing an object.
    /// </summary>
    [Serializable]
    public class XmlFormatError : ProgrammerException
        {
        #region Private
        /// <summary>
        /// Static because it runs inside the constructor initializers, before the base exception
        /// exists. The reader must not be null, or reading its Name fails in the else branch.
        /// </summary>
        private static string FormatExceptionMessage (string message, XmlReader reader)
            {
            // Only an XmlTextReader is asked for line and position, so any other reader type gets
            // name and node type only.
            var textReader = reader as XmlTextReader;
            if (null != textReader)
                {
                // Invariant culture keeps numbers in the message the same on every machine, e.g.
                // "Bad tag. Reader: Name='Item', NodeType='Element', LineNumber=12, Position=5".
                return string.Format (CultureInfo.InvariantCulture, 
                    "{0} Reader: Name='{1}', NodeType='{2}', LineNumber={3}, Position={4}", message, 
                    textReader.Name, textReader.NodeType, textReader.LineNumber, textReader.LinePosition);
                }
            else
                {
                // Without line information the message still names the node the reader stopped on.
                return string.Format (CultureInfo.InvariantCulture,
                    "{0} Reader: Name='{1}', NodeType='{2}'", message, reader.Name, reader.NodeType);
                }
            }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public XmlFormatError()
            : base()
            {
            }

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">Error message</param>
        public XmlFormatError (string message)
            : base (message)
            {
            }

        /// <summary>
        /// Constructor with inner exception
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Inner exception</param>
        public XmlFormatError(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Constructor with XML reader that was invalid
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="reader">Current reader</param>
        public XmlFormatError(string message, XmlReader reader)
            : base(FormatExceptionMessage(message, reader))
            {
            }

        /// <summary>
        /// Constructor with reader and inner exception
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="reader">Current reader</param>
        /// <param name="innerException">Inner exception</param>
        public XmlFormatError(string message, XmlReader reader, Exception innerException)
            : base(FormatExceptionMessage(message, reader), innerException)
            {
            }

        /// <summary>
        /// Stream Serializable constructor.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected XmlFormatError(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            }
        #endregion
        }
    }
