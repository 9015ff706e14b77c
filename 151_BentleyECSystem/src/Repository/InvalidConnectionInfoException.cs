using System;

namespace Bentley.ECSystem.Repository
{
	/// <summary>
	/// This exception is thrown when an implementation of an IECOpenRepositoryGUI or IECCreatRepositoryGUI
	/// detects an error in the ConnectionInfo.
	/// </summary>
	[System.Serializable]
    public class InvalidConnectionInfoException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// This is null unless one of the constructors that take a plugin ID was used.
        /// </summary>
        private string m_pluginID;
        
        /// <summary>
        /// Initializes a new instance of the InvalidConnectionInfoException class.
        /// </summary>
        public InvalidConnectionInfoException ()
            {
            }

        /// <summary>
        /// Initializes a new instance of the InvalidConnectionInfoException class.
        /// </summary>
        /// <param name="message"> that describes the error. </param>
        public InvalidConnectionInfoException (string message) : base (message)
            {
            }

	    /// <summary>
        /// Initializes a new instance of the InvalidConnectionInfoException class.
	    /// </summary>
	    /// <param name="message"> that describes the error. </param>
	    /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public InvalidConnectionInfoException(string message, Exception innerException) : base (message, innerException)
		    {
		    }

        /// <summary>
        /// Initializes a new instance of the InvalidConnectionInfoException class.
        /// </summary>
        /// <param name="pluginID"> The ECPlugin ID</param>
        /// <param name="message"> that describes the error. </param>
	    public InvalidConnectionInfoException(string pluginID, string message) : base (message)
		    {
            m_pluginID = pluginID;
            }

        /// <summary>
        /// Initializes a new instance of the InvalidConnectionInfoException class.
        /// </summary>
        /// <param name="pluginID"> The ECPlugin ID</param>
        /// <param name="message"> that describes the error. </param>
        /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public InvalidConnectionInfoException(string pluginID, string message, Exception innerException) : base (message, innerException)
            {
            m_pluginID = pluginID;
            }

        /// <summary>
        /// This constructor is required in the case that this exception is sent across an app domain. 
        /// The seralizationInfo contains everything required to make an InvalidConnectionInfoException.
        /// </summary>
        /// <param name="serializationInfo"> - context required to reconstruct an InvalidConnectionInfoException instance.</param>
        /// <param name="streamingContext"> - context required to reconstruct data that is serialized.</param>
        protected InvalidConnectionInfoException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                                System.Runtime.Serialization.StreamingContext streamingContext)
                                                : base(serializationInfo, streamingContext)
            {
            // The key "pluginId" must match the one used in GetObjectData. The other exceptions
            // use a different casing, "pluginID".
            m_pluginID = (string) serializationInfo.GetValue("pluginId", typeof(string));
            }

        /// <summary>
        /// The plugin ID
        /// </summary>
        public string ECPluginID
            {
            get
                {
                return m_pluginID;
                }
            }

        /// <summary>
        /// Using the passed in serialization information, this method writes the dependencies to the class and adds it to the serialization stream.
        /// </summary>
        /// <param name="info"> Describes the serialized stream to add this instance to.</param>
        /// <param name="context"> Streaming context information.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            // A null value is stored and is read back as null.
            info.AddValue("pluginId", ECPluginID);
            base.GetObjectData(info, context);
            }
        }
}
