using System;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// This exception should be thrown by the OpenRepository function of any repository driver that was unable to open the location/repository.   
    /// </summary>
    [System.Serializable]
    public class LocationNotFoundException : Bentley.Exceptions.UserFriendlyException
        {
        /// <summary>
        /// This derives from UserFriendlyException, not EnvironmentalException as the other
        /// exceptions here do.
        /// </summary>
        private string m_pluginID;
        private string m_location;

        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class.
        /// </summary>
        public LocationNotFoundException()
            {
            }

        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class.
        /// </summary>
        /// <param name="message">that describes the location access error.</param>
        public LocationNotFoundException(string message)
            : base(message)
            {
            }

        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class.
        /// </summary>
        /// <param name="message">that describes the location access error.</param>
        /// <param name="innerException">If the current exception is the a result of a previous exception, this is that the inner exception</param>
        public LocationNotFoundException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class.
        /// </summary>
        /// <param name="pluginID"> The ECPlugin ID</param>
        /// <param name="location"> The location that was unable to be accessed</param>
        /// <param name="message"> that describes the location access error.</param>
        public LocationNotFoundException(string pluginID, string location, string message) : base(message)
            {
            m_pluginID = pluginID;
            m_location = location;
            }

        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class.
        /// </summary>
        /// <param name="pluginID"> The ECPlugin ID</param>
        /// <param name="location"> The location that was unable to be accessed</param>
        /// <param name="message"> that describes the location access error.</param>
        /// <param name="innerException">If the current exception is the a result of a previous exception, this is that the inner exception</param>
        public LocationNotFoundException(string pluginID, string location, string message, Exception innerException) : base(message, innerException)
            {
            m_pluginID = pluginID;
            m_location = location;
            }


        /// <summary>
        /// Initializes a new instance of the LocationNotFoundException class with default message for location not accessible.
        /// </summary>
        /// <param name="pluginID"> The ECPlugin ID</param>
        /// <param name="location"> The location that was unable to be accessed</param>
        public LocationNotFoundException(string pluginID, string location) : base("The location: " + location + " was not found. PluginId (" + pluginID + ")")
            {
            // The default message embeds both values, so a null location or plugin ID shows up as
            // empty text in the message.
            m_pluginID = pluginID;
            m_location = location;
            }

        /// <summary>
        /// This constructor is required in the case that this exception is sent across an app domain. 
        /// The serializationInfo contains everything required to make a LocationNotFoundException.
        /// </summary>
        /// <param name="serializationInfo"> - context required to reconstruct a LocationNotFoundException instance.</param>
        /// <param name="streamingContext"> - context required to reconstruct data that is serialized.</param>
        protected LocationNotFoundException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                                System.Runtime.Serialization.StreamingContext streamingContext)
                                                : base(serializationInfo, streamingContext)
            {
            // The key "pluginID" must match the one used in GetObjectData.
            m_pluginID = (string) serializationInfo.GetValue("pluginID", typeof(string));
            m_location = (string) serializationInfo.GetValue("location", typeof(string));
            }

        /// <summary>
        /// The ECPluginID
        /// </summary>
        public string ECPluginID
            {
            get
                {
                return this.m_pluginID;
                }
            }

        /// <summary>
        /// The Location that could not be accessed.
        /// </summary>
        public string Location
            {
            get
                {
                return this.m_location;
                }
            }

        /// <summary>
        /// Using the passed in serialization information, this method writes the dependancies to the class and adds it to the serialization stream.
        /// </summary>
        /// <param name="info"> Describes the serialized stream to add this instance to.</param>
        /// <param name="context"> Streaming context information.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            info.AddValue("pluginID", ECPluginID);
            info.AddValue("location", Location);
            base.GetObjectData(info, context);
            }
        }
    
}
