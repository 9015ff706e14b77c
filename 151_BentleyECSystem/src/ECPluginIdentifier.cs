using Bentley.Exceptions;
using Bentley.Collections;
using System.Runtime.Serialization;
using Bentley.ECObjects;
using System.IO;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// object that identifies a given EC plugin in the system. The ECPluginID is just
    /// a string that identifies the plugin id. This object, however, allows a distinguished
    /// string display name to be associated with it.
    /// 
    /// ALso, perhaps at some point we may wish to loosen the requirement that IDs be
    /// strings and allow them to be other kinds of objects.
    /// </summary>
    [DataContract]
    public class ECPluginIdentifier: IECDump
        {
        string m_pluginID, m_displayName, m_imageMoniker;
        /// <summary>
        /// Constructs an instance of this class with the specified ecPluginId and displayName.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="displayName"></param>
        public ECPluginIdentifier(string pluginID, string displayName)
            {
            m_pluginID = pluginID;
            m_displayName = displayName;
            }

        /// <summary>
        /// gets/sets the EC plugin id that must be unique across the entire application using
        /// a given ec plugin    
        /// </summary>
        [DataMember]
        public string ECPluginID { get { return m_pluginID;} set { m_pluginID = value;} } 
        /// <summary>
        /// gets/sets the display name
        /// </summary>
        [DataMember]
        public string DisplayLabel { get { return m_displayName;} set { m_displayName = value;} }
        /// <summary>
        /// gets/sets the image moniker
        /// </summary>
        [DataMember]
        public string ImageMoniker { get { return m_imageMoniker;} set { m_imageMoniker = value;} }

        /// <summary>
        /// Used to write to a trace
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="indent"></param>
	    public virtual void Dump(TextWriter writer, string indent)
		    {
            // A null writer is a no-op rather than an error.
            if (null == writer)
                return;
            if (null == indent)
                indent = "";

            writer.WriteLine(indent + "ID: " + m_pluginID);
            writer.WriteLine(indent + "DisplayName: " + m_displayName);
            writer.WriteLine(indent + "ImageMoniker: " + m_imageMoniker);
		    }
        /// <summary>
        /// Returns the display name, which may be used as part of some GUI tree views.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            return m_displayName;
            }

        /// <summary>
        /// gets whether this identifier is the same as the other object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
            {
            // Identity is ECPluginID alone; display label and image moniker are ignored.
            if(obj == null) return false;
            ECPluginIdentifier pi = obj as ECPluginIdentifier;
            // A null ID never equals anything, not even itself, so such identifiers break
            // dictionary lookups.
            if (pi == null || pi.ECPluginID == null || this.ECPluginID == null) return false;
            
            if (pi.ECPluginID == this.ECPluginID)
                return true;

            return false;
            }
        /// <summary>
        /// gets hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
            {
           // Matches Equals: identifiers with null IDs all hash to 0.
           if (ECPluginID == null)
               return 0;
           return ECPluginID.GetHashCode();
            }
        }
    }
