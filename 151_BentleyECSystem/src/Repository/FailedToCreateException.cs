using System;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Serializable so the exception can cross remoting and WCF boundaries; the plug-in ID and
    /// error code travel only because GetObjectData writes them and the deserialization constructor
    /// reads them back.
    /// </summary>
    [Serializable]    
    public class FailedToCreateException : EnvironmentalException
        {
        /// <summary>
        /// Null unless one of the plug-in constructors was used.
        /// </summary>
        private string          m_pluginID;
        /// <summary>
        /// Zero unless one of the plug-in constructors was used, so zero cannot tell "no code
        /// given" apart from a real code of zero.
        /// </summary>
        private int             m_errorCode;
        
        /// <summary>
        /// Public constructor
        /// </summary>
        public FailedToCreateException ()   : base() { }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="message"></param>
        public FailedToCreateException (string message) : base (message) { }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public FailedToCreateException (string message, Exception innerException) : base (message, innerException) { }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        public FailedToCreateException (string pluginID, string message, int errorCode) : base (message) { m_pluginID = pluginID; m_errorCode = errorCode; }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        /// <param name="innerException"></param>
        public FailedToCreateException (string pluginID, string message, int errorCode, Exception innerException) :
            base (message, innerException) { m_pluginID = pluginID; m_errorCode = errorCode; }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected FailedToCreateException (SerializationInfo serializationInfo, StreamingContext streamingContext) :
            base (serializationInfo, streamingContext) 
            { 
            // The keys here must match the ones written in GetObjectData exactly; renaming one
            // side breaks deserialization of every stream that carries this exception.
            m_pluginID  = (string)serializationInfo.GetValue ("pluginID", typeof (string));
            m_errorCode = (int)serializationInfo.GetValue ("errorCode", typeof (int));
            }

        /// <summary>
        /// Gets the string identifier of the EC plugin that was unable to create the repository.
        /// </summary>        
        public string ECPluginID
            { get { return m_pluginID; } }

        /// <summary>
        /// Gets the integer code returned by the ProviderDelegate.CreateRepository method .
        /// </summary>
        public int ErrorCode
            { get { return m_errorCode; } }

        /// <summary>
        /// Performs serialization needed for Remoting and Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // The extra fields are added before the base data and under the same keys the
            // deserialization constructor reads.
            info.AddValue ("pluginID", this.ECPluginID);
            info.AddValue ("errorCode", this.ErrorCode);
            base.GetObjectData (info, context);
            }

        } // endof FailedToCreateException class declaration
    } // endof Bentley.ECSystem.Repository namespace
