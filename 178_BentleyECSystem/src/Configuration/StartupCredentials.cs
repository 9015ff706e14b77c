using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECSystem.Repository;

namespace Bentley.ECSystem.Configuration
    {
        /// <summary>
        /// A data holder class to hold credentials that were supplied by a user.
        /// </summary>
    public class StartupCredentials
        {
            /// <summary>
            /// The Plugin Id intended for these credentials.
            /// </summary>
        public String PluginId              { get; private set; }

            /// <summary>
            /// The location to apply the credentials to post session start.
            /// </summary>
        public String Location              { get; private set; }

            /// <summary>
            /// The connection info associated with the Plugin Id.
            /// </summary>
        public ConnectionInfo ConnectionInfo { get; private set; }


            /// <summary>
            /// Returns the credentials in the configuration file at location /StartupCredentials/Credential
            /// </summary>
            /// <remarks>
            /// <para>
            ///  The XML Configuration has the following structure:
            ///
            ///  <StartupCredentials>
            ///   <Credential providerID="Bentley.ECPersistence.OracleECDbSchemaRegistry" location="global">
            ///    <Field name="Server">InJunctionServerName</Field>
            ///    <Field name="Database">InJunction</Field>
            ///    <Field name="USN">Plant</Field>
            ///    <Field name="Password">Plant</Field>
            ///   </Credential>
            ///   <Credential providerID="Bentley.NetIndex.NetIndexProvider, Bentley.NetIndex.NetIndexProvider, Version=3.2.0.0, Culture=neutral, PublicKeyToken=e79d9f989e42fe53, Custom=null" location="global">
            ///    <Field name="Credentials">Test</Field>
            ///    <Field name="TcpPort">161</Field>
            ///    <Field name="CommunicationBufferSize">401</Field>
            ///   </Credential>
            ///  </StartupCredentials>
            /// </para>
            ///  <para>
            /// The collection of fields is parsed into a ConnectionInfo and added to the StartupCredentials
            ///  </para>
            /// </remarks>
            /// <param name="pluginId">The desired plugin id</param>
            /// <returns>StartupCredentials object if found or null.</returns>
            public static StartupCredentials GetStartupCredentials(String pluginId)
            {
                // A whitespace-only id is rejected as well as null.
                if (pluginId == null) throw new ArgumentNullException("pluginId");
                if (String.IsNullOrWhiteSpace(pluginId)) throw new ArgumentException("Given value may not be an empty string", "pluginId");
                // The filtered parse stops at the id, so only the wanted Credential element is
                // fully read.
                var startupCredentials = GetStartupCredentialsFiltered(pluginId);
                // Null means no StartupCredentials element exists, not that the plugin is missing.
                if (startupCredentials == null) return null;
                if (startupCredentials.ContainsKey(pluginId))
                    return startupCredentials[pluginId];
                return null;
            }


            /// <summary>
            /// Returns the credentials in the configuration file at location /StartupCredentials/Credential
            /// </summary>
            /// <remarks>
            /// <para>
            ///  The XML Configuration has the following structure:
            ///
            ///  <StartupCredentials>
            ///   <Credential providerID="Bentley.ECPersistence.OracleECDbSchemaRegistry" location="global">
            ///    <Field name="Server">InJunctionServerName</Field>
            ///    <Field name="Database">InJunction</Field>
            ///    <Field name="USN">Plant</Field>
            ///    <Field name="Password">Plant</Field>
            ///   </Credential>
            ///   <Credential providerID="Bentley.NetIndex.NetIndexProvider, Bentley.NetIndex.NetIndexProvider, Version=3.2.0.0, Culture=neutral, PublicKeyToken=e79d9f989e42fe53, Custom=null" location="global">
            ///    <Field name="Credentials">Test</Field>
            ///    <Field name="TcpPort">161</Field>
            ///    <Field name="CommunicationBufferSize">401</Field>
            ///   </Credential>
            ///  </StartupCredentials>
            /// </para>
            ///  <para>
            /// The collection of fields is parsed into a ConnectionInfo and added to the StartupCredentials
            ///  </para>
            /// </remarks>
            /// <returns>Dictionary of StartupCredentials objects with the PluginId as the key.</returns>
            public static Dictionary<String, StartupCredentials> GetStartupCredentials()
            {
                // Returns null, not an empty dictionary, when the configuration has no
                // StartupCredentials element.
                return GetStartupCredentialsFiltered(null);
            }


        private static Dictionary<String, StartupCredentials> GetStartupCredentialsFiltered(String pluginId)
            {
            var credentials     =   new Dictionary<String, StartupCredentials>();
            // Searches the whole document from the ECConfiguration node, and uses only the first
            // StartupCredentials element found.
            var nodeList        =   ConfigurationRoot.SelectNode("//StartupCredentials") as XmlElement;
            if (nodeList == null) return null;
                
            // Only direct Credential children are read; nested ones are ignored.
            XmlNodeList startupCredentials   =   nodeList.SelectNodes("Credential");

            foreach(XmlNode node in startupCredentials)
                {
                var nodeElement     =   node as XmlElement;
                // SelectNodes("Credential") yields elements only, so nodeElement is never null
                // here.
                if ( node != null )
                    {
                    var credential  =   new StartupCredentials();

                    //It is mandetory to supply the Credential's providerID or name.
                    //Without a specifier we don't have a key to work with.
                    if (nodeElement.HasAttribute("providerID"))
                        {
                        // Ids are compared ordinally, so an assembly-qualified id must match the
                        // config text exactly, spaces included.
                        credential.PluginId     =   nodeElement.Attributes["providerID"].Value;
                        //This collection is based on PluginId, if the PluginId already exists we skip this one
                        if (!credentials.ContainsKey(credential.PluginId))
                            {
                            // The duplicate check runs first, so in filtering mode the first
                            // matching Credential wins.
                            if (pluginId != null && credential.PluginId != pluginId)
                                {
                                    //In filtering mode, if the PluginID's dont match then dont parse this node.
                                    continue;
                                }

                            if (nodeElement.HasAttribute("location"))
                            {
                                credential.Location = nodeElement.Attributes["location"].Value;
                            }

                            List<ConnectionFieldInfo> fieldsInfo   =   new List<ConnectionFieldInfo>();
                            //Now we check to see if there are Field definitions contributing to the credentials
                            foreach(XmlElement field in node.SelectNodes("Field"))
                                {
                                // Field elements without a name attribute are still added, with a
                                // null ID.
                                ConnectionFieldInfo fieldInfo      =   new ConnectionFieldInfo();
                                //Start by checking the attributes
                                if (field.HasAttribute("name"))
                                    fieldInfo.ID                    =   field.Attributes["name"].Value;
                                //The InnerText supplies the field value
                                fieldInfo.Value                    =   field.InnerText;
                                    
                                //Add to collection of connection fields within this credential element
                                fieldsInfo.Add(fieldInfo);
                                }

                            // A credential with no Field children is still returned, with
                            // ConnectionInfo left null.
                            if (fieldsInfo.Count > 0 )
                                {
                                ConnectionInfo connInfo    =   new ConnectionInfo(fieldsInfo.Count);
                                connInfo.Fields            =   fieldsInfo.ToArray();
                                credential.ConnectionInfo  =   connInfo;
                                }
                            //Add the credential to the collection of credentials
                            credentials.Add(credential.PluginId, credential);
                            }
                        }
                    }
                }
            return credentials;
            }

        /// <summary>
        /// Private so instances come only from the configuration parser.
        /// </summary>
        private StartupCredentials() {}
        }
    }
