/*
 * Holds the publish, package and transform settings of a publishing session and loads them from an
 * XML settings file. SettingsManager creates one instance of each settings object and keeps it for
 * its lifetime. LoadSettings parses the file, lets the package, publish and schema-mapping loaders
 * fill those objects, binds each loaded mapping to a live schema, then raises LoadingSettings with
 * the parsed document so listeners can read their own sections. ClearSettings resets the same
 * objects and raises ResetUISettings. PublishSettings keeps a content-mode enum in step with three
 * boolean flags, and PackageSettings converts strings to Base64 ciphertext and back through one
 * lazily built Triple DES instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Bentley.ECObjects.Schema;
using Bentley.MicroStation.PublishDgn.TransformationControls;
using Bentley.MicroStation.Application;

namespace Bentley.MicroStation.PublishDgn
{
    /// <summary>
    /// Carries a single validity flag that is fixed when the object is constructed, since the
    /// property has no setter.
    /// </summary>
    public class PublishSettingsEventArgs : EventArgs
    {
        private bool m_isValidPublishSettings;

        public bool IsValidPublishSettings
        {
            get { return this.m_isValidPublishSettings; } 
        }
        
        public PublishSettingsEventArgs(bool isValidPublishSettings)
        {
            this.m_isValidPublishSettings = isValidPublishSettings;
        }
    }

    

    public partial class PublishSettings
    {
        /// <summary>
        /// Backs both GetContentSettings and the string-typed ContentSettings property, so the two
        /// always report the same mode; it starts as AllContent.
        /// </summary>
        private PublishContent m_contentSettings;

        public PublishSettings()
        {
            m_contentSettings = PublishContent.AllContent;
        }

        public PublishContent GetContentSettings()
        {
            return m_contentSettings;
        }

        public String ContentSettings
        {
            get
            {
                // Enum.GetName returns null when the stored value matches no named member of
                // PublishContent.
                return System.Enum.GetName(typeof(PublishContent), m_contentSettings);
            }
            set 
            {
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts numeric strings, so "1"
                    // parses to whichever member has that value, or to an unnamed value.
                    System.Object objContent = System.Enum.Parse(typeof(PublishContent), value);
                    int content = (int)((PublishContent)objContent);
                    m_contentSettings = (PublishContent)content;
                    // All three flags are cleared before the switch so that at most one of them
                    // ends up true; a parsed value matching none of the three cases leaves all of
                    // them false.
                    PublishAllContent = false;
                    PublishDisplayAttachmentsOnly = false;
                    PublishActiveView = false;
                    switch(content)
                    {
                        case (int)PublishContent.AllContent:
                            PublishAllContent = true;
                            break;
                        case (int)PublishContent.DisplayedAttachmentsOnly:
                            PublishDisplayAttachmentsOnly = true;
                            break;
                        case (int)PublishContent.ActiveView:
                            PublishActiveView = true;
                            break;
                     }
                }
                catch(System.ArgumentException)
                {
                    m_contentSettings = PublishContent.AllContent;
                }
            }
        }
    }

    public partial class PackageSettings
    {
        /// <summary>
        /// Built on the first call to GetSymmetricAlgorithm and then shared by every Encrypt and
        /// DecryptString call for the life of the process.
        /// </summary>
        private static System.Security.Cryptography.SymmetricAlgorithm s_SymmetricAlgorithm = null;

        /// <summary>
        /// The string is taken as ASCII bytes, encrypted with Triple DES using the default CBC mode
        /// and PKCS7 padding, then Base64-encoded. For example, "hello" gives 5 bytes, is padded to
        /// one 8-byte block, and yields 8 cipher bytes, which become 12 Base64 characters. Because
        /// the key and IV never change, the same input always produces the same output string.
        /// </summary>
        private static string Encrypt(System.String inputString)
        {
            ICryptoTransform transform = GetSymmetricAlgorithm().CreateEncryptor();

            ASCIIEncoding  ascii = new System.Text.ASCIIEncoding();
            byte[] inputBytes = ascii.GetBytes(inputString);
            return System.Convert.ToBase64String(transform.TransformFinalBlock(inputBytes, 0, inputBytes.Length));
        }

        /// <summary>
        /// Reverses Encrypt: Base64 to bytes, decrypt, ASCII to string. Input that is not valid
        /// Base64 throws FormatException, and ciphertext that does not decrypt with this key and
        /// padding throws CryptographicException; neither is caught here.
        /// </summary>
        private static string DecryptString(string InputText)
        {
            ICryptoTransform des = GetSymmetricAlgorithm().CreateDecryptor();
            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            byte[] desBytes = System.Convert.FromBase64String(InputText);

            return ascii.GetString(des.TransformFinalBlock(desBytes, 0, desBytes.Length));
        }

        /// <summary>
        /// Get the symmetric algorithm 
        /// </summary>
        private static SymmetricAlgorithm GetSymmetricAlgorithm()
        {
            // The key is derived from this string, so changing it makes every previously encrypted
            // value impossible to decrypt.
            String salt = "<SALT_PLACEHOLDER>";

            // Once the instance has been built, later calls return it unchanged and skip the key
            // derivation below.
            if (s_SymmetricAlgorithm != null)
            {
                return s_SymmetricAlgorithm;
            }

            byte[] IV = 
                { 
                    (byte)101, (byte)19, (byte)45, (byte)29, (byte)0, (byte)75, (byte)171, (byte)44
                };

            s_SymmetricAlgorithm = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            ASCIIEncoding ascii = new ASCIIEncoding();

            // MD5 yields 16 bytes, which Triple DES accepts as a two-part key.
            s_SymmetricAlgorithm.Key = hashMD5.ComputeHash(ascii.GetBytes(salt));

            // The IV must be 8 bytes to match the Triple DES block size; together with the fixed
            // key it makes the output repeatable across runs.
            s_SymmetricAlgorithm.IV = IV;

            return s_SymmetricAlgorithm;
        }

    }  


     public class TransformSettings
    {
        /// <summary>
        /// Created empty by the constructor; both the setter and LoadSettings can replace it with
        /// another list instance.
        /// </summary>
        List<TransformationControls.MapSchemaSettings> m_mapSchemaSettingsList;

        /// <summary>
        /// A non-null value switches UsingMergeSchemaTransform on.
        /// </summary>
        IECSchema m_mergedSchema = null;

        /// <summary>
        /// Gets/Sets whether or not the Filter/Rename transform is enabled.
        /// </summary>
        public bool IsFilterRenameEnabled
        {
            get { return m_isFilterRenameEnabled; }
            set { m_isFilterRenameEnabled = value; }
        }
        bool m_isFilterRenameEnabled = false;

        public bool HideItemTypesWithNoItems
        {
            get { return m_hideItemTypesWithNoItems; }
            set { m_hideItemTypesWithNoItems = value; }
        }
        bool m_hideItemTypesWithNoItems = true;

        /// <summary>
        /// Gets the list of mappings from source schema to evolved schema.
        /// </summary>
        public List<TransformationControls.MapSchemaSettings> MapSchemaSettingsList
        {
            get { return m_mapSchemaSettingsList; }
            set { m_mapSchemaSettingsList = value; }
        }


        /// <summary>
        /// Reports true as soon as one entry has both schemas set and their full names differ,
        /// ignoring case. For example, a source of "Plant.01.00" with an evolved schema of
        /// "plant.01.00" does not count as a mapping, while "Plant.01.00" to "Plant.02.00" does. An
        /// empty list gives false.
        /// </summary>
        public bool MapingExist
        {
            get
            {
                for (int index = 0; index < m_mapSchemaSettingsList.Count; index ++)
                {
                    TransformationControls.MapSchemaSettings mapSchemaSettings = m_mapSchemaSettingsList[index];
                    if ((mapSchemaSettings.SourceSchema != null) && (mapSchemaSettings.EvolvedSchema != null) && (String.Compare(mapSchemaSettings.SourceSchema.FullName, mapSchemaSettings.EvolvedSchema.FullName, true) != 0))
                       return true;
                }
                return false;
            }
        }
       
        /// <summary>
        /// Gets whether or not the merge transformation is being used.
        /// </summary>
        public bool UsingMergeSchemaTransform
        {
            get 
            {
                return (null != m_mergedSchema);
            }
        }

        /// <summary>
        /// Gets/Sets the merged schema, the result generated by merging N schemas
        /// </summary>
        public IECSchema MergedSchema
        {
            get { return m_mergedSchema; }
            set { m_mergedSchema = value; }
        }
        


        /// <summary>
        /// Only the merged schema comes from the caller; the mapping list always starts empty and
        /// hiding item types with no items starts enabled.
        /// </summary>
        public TransformSettings(IECSchema mergedSchema)
        {
            m_mapSchemaSettingsList = new List<MapSchemaSettings>();
            m_mergedSchema = mergedSchema;
            m_hideItemTypesWithNoItems = true;
        }
    }

    /// <summary>
    /// Wraps the XmlDocument that LoadSettings parsed, so LoadingSettings listeners can read their
    /// own sections without loading the file again.
    /// </summary>
    public class SettingsEventArgs
        {
            private System.Xml.XmlDocument m_document;

            public SettingsEventArgs(XmlDocument document)
            {
                m_document = document;
            }

            public XmlDocument Document
            {
                get 
                {
                    return this.m_document;
                }
            }
        }

    public partial class SettingsManager
    {
        private TransformSettings m_transformSettings;
        private PackageSettings m_packageSettings;
        private PublishSettings m_publishSettings;

        private string m_WorkingDirectory;
        /// <summary>
        /// Null until LoadSettings accepts a file name with an .xml extension, and set back to null
        /// when a load reports failure; the time-stamp members and ClearSettings depend on it.
        /// </summary>
        private string m_settingFileName;

        private bool m_isDirty;
        /// <summary>
        /// Gates the schema-mapping part of LoadSettings; when false, the transform settings are
        /// left untouched on load.
        /// </summary>
        private bool m_transformationsAvailable;

        public delegate void SettingsEventHandler(object sender, SettingsEventArgs e);
        public event SettingsEventHandler LoadingSettings;
        public event SettingsEventHandler SavingSettings;

        public delegate void ResetUISettingsEventHandler(object sender, EventArgs e);
        public event ResetUISettingsEventHandler ResetUISettings;

        /// <summary>
        /// The package and publish settings are built fresh here, and this manager keeps those same
        /// instances for its whole lifetime.
        /// </summary>
        public SettingsManager(string workingDirectory, IECSchema mergedSchema, bool transformationsAvailable)
        {
            m_packageSettings = new PackageSettings();
            m_publishSettings = new PublishSettings();
            this.m_WorkingDirectory = workingDirectory;
            this.m_settingFileName = null;
            this.m_isDirty = false;
            m_transformationsAvailable = transformationsAvailable;
            m_transformSettings = new TransformSettings(mergedSchema);
        }

        protected void raise_LoadingSettings(object sender, SettingsEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            SettingsEventHandler handler = LoadingSettings;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected void raise_SavingSettings(object sender, SettingsEventArgs e)
        {
            SettingsEventHandler handler = SavingSettings;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected void raise_ResetUISettings(object sender, EventArgs e)
        {
            ResetUISettingsEventHandler handler = ResetUISettings;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public TransformSettings CurrentTransformSettings
        {
            get { return this.m_transformSettings;}
        }

        public PackageSettings CurrentPackageSettings
        {
            get { return this.m_packageSettings;}
        }

        public string WorkingDirectory
        {
            get { return this.m_WorkingDirectory;}
        }

        public String SettingsFileName
        {
            get { return this.m_settingFileName; }
        }

        public bool IsDirty
        {
            get { return this.m_isDirty; }
            set 
            {
                this.m_isDirty = value;
            }
        }

        public bool TransformationsAvailable
        {
            get { return m_transformationsAvailable; }
            set { m_transformationsAvailable = value; }
        }

        public PublishSettings CurrentPublishSettings
        {
            get { return this.m_publishSettings;}
        }

        /// <summary>
        /// Re-reads the file on every access instead of caching it, and returns null when no file
        /// is set, the file is missing, or it has no TimeStamp element. Exceptions from Load on
        /// malformed XML reach the caller.
        /// </summary>
        public string SettingsFileTimeStamp
        {
            get 
            {
                if ((string.IsNullOrEmpty(m_settingFileName)) || (!System.IO.File.Exists(m_settingFileName)))
                {
                    return null;    
                }

                XmlDocument doc = new XmlDocument();
                // With no resolver, external references such as DTDs are not fetched while
                // loading.
                doc.XmlResolver = null;
                doc.Load(m_settingFileName);
                XmlElement root = doc.DocumentElement;
                if (null == root)
                {
                    return null;
                }
                
                // "//TimeStamp" matches at any depth, and SelectSingleNode returns the first match
                // in document order.
                XmlNode timeStampNode = root.SelectSingleNode("//TimeStamp");
                if (null == timeStampNode)
                {
                    return null;
                }
                else
                {
                    return timeStampNode.InnerText;
                }
            }
        }
        
         public void LoadSettings(string fileName)
         {
             // The extension check ignores case, so "a.XML" passes; any other extension shows a
             // message and leaves the current settings and file name unchanged.
             if (String.Compare(System.IO.Path.GetExtension(fileName), ".xml", StringComparison.InvariantCultureIgnoreCase) != 0)
             {
                 GetMessageFromStringList(2);
                 string strMessage = string.Format(GetMessageFromStringList(7), fileName);
                 MessageCenter.ShowInfoMessage(strMessage, strMessage, true);
                 return;
             }

             // The name is recorded before parsing, so it is already set if an exception occurs
             // below.
             m_settingFileName = fileName;
             
             try
             {
                // open the document
                 XmlDocument doc = new XmlDocument();
                 doc.XmlResolver = null;
                 doc.Load(fileName);

                 XmlElement root = doc.DocumentElement;
                 // A document without a root returns silently, with no events or messages.
                 if (null == root)
                 {
                     return;
                 }

                 // Stays false unless LoadMapSchemaSettings sets it, and is copied into the
                 // transform settings whenever transformations are available.
                 bool filterOrRenameSchemaDlg_hideItemTypesWithNoItems = false;

                 // load the publisher settings
                 bool bSaveSettings = false;
                 bSaveSettings = Bentley.MicroStation.PublishDgn.PackageSettings.LoadPackageSettings(doc, m_packageSettings);
                 bSaveSettings = Bentley.MicroStation.PublishDgn.PublishSettings.LoadPublishSettings(doc, m_publishSettings);

                 if (m_transformationsAvailable)
                 {
                     List<TransformationControls.MapSchemaSettings> mapSchemaSettingsList = new List<TransformationControls.MapSchemaSettings>();

                     // The schemas handled by registered strategies limit which mappings the
                     // loader accepts; the wider set, which adds referenced schemas, is what each
                     // mapping is matched against below.
                     List<IECSchema> handledSchemas = TransformUtility.GetSchemasHandledByRegisteredStrategies(this);

                     List<IECSchema> schemasRelatedToHandledSchemas = TransformUtility.GetAllHandledAndReferencedSchemas(handledSchemas);

                     // The loader fills the existing MapSchemaSettingsList in place and sets the
                     // hide flag through the ref argument.
                     if (TransformationControls.MapSchemaSettings.LoadMapSchemaSettings(doc, m_transformSettings.MapSchemaSettingsList, handledSchemas, ref filterOrRenameSchemaDlg_hideItemTypesWithNoItems))
                     {
                         foreach (TransformationControls.MapSchemaSettings mapSchemaSettings in m_transformSettings.MapSchemaSettingsList)
                         {
                             bool foundSchemaOnServer = false;

                             foreach (IECSchema serverSchema in schemasRelatedToHandledSchemas)
                             {
                                 // Standard schemas are never bound as a mapping source, even when
                                 // their names match.
                                 if (MapSchemaSettings.IsStandardSchema(serverSchema))
                                 {
                                     continue;
                                 }

                                 // The name match is case-sensitive, unlike MapingExist; the first
                                 // match binds the source schema and ends the search through the
                                 // break below.
                                 if (0 == String.Compare(serverSchema.FullName, mapSchemaSettings.SourceSchemaFullName))
                                 {
                                     foundSchemaOnServer = true;
                                     mapSchemaSettings.SourceSchema = serverSchema;

                                     // Source supplementals are gathered only for mappings that
                                     // already carry evolved supplemental schemas.
                                     if (mapSchemaSettings.EvolvedSupplementalSchemas != null)
                                     {
                                         SupplementalSchemaInfo info = serverSchema.SupplementalInformation;
                                         if (null != info)
                                         {
                                             foreach (string name in info.SupplementalSchemaNames)
                                             {
                                                 IECSchema supplementalSchema = null;
                                                 // A supplemental is looked up first among the
                                                 // related schemas, and only when it is absent there
                                                 // is it searched for globally by exact name.
                                                 foreach (IECSchema existingSchema in schemasRelatedToHandledSchemas)
                                                 {
                                                     if (0 == String.Compare(existingSchema.FullName, name))
                                                     {
                                                         supplementalSchema = existingSchema;
                                                         break;
                                                     }
                                                 }
                                                 if (null == supplementalSchema)
                                                 {
                                                     supplementalSchema = Bentley.ECObjects.ECObjects.LocateSchema(name, SchemaMatchType.Exact, null, null);
                                                     if (null == supplementalSchema)
                                                     {
                                                         // A supplemental that cannot be found anywhere is
                                                         // skipped without a message, so the list may hold
                                                         // fewer entries than the names listed.
                                                         continue;
                                                     }
                                                 }
                                                 if (null == mapSchemaSettings.SourceSupplementalSchemas)
                                                 {
                                                     mapSchemaSettings.SourceSupplementalSchemas = new List<IECSchema>();
                                                 }
                                                 mapSchemaSettings.SourceSupplementalSchemas.Add(supplementalSchema);
                                             }
                                         }
                                     }
                                     break;
                                 }
                             }
                             // A missing source schema produces one error per mapping, but the
                             // loop goes on and the entry stays in the list with its SourceSchema
                             // unset.
                             if (!foundSchemaOnServer)
                             {
                                 string strMessage = String.Format(
                                     GetMessageFromStringList(6),
                                     mapSchemaSettings.SourceSchemaFullName);
                                 MessageCenter.ShowErrorMessage(strMessage, strMessage, false);
                             }
                         }

                     }
                     else
                     {
                         // When the loader reports failure, the mapping list is replaced with a
                         // new empty list.
                         m_transformSettings.MapSchemaSettingsList = mapSchemaSettingsList;
                     }
                     m_transformSettings.HideItemTypesWithNoItems = filterOrRenameSchemaDlg_hideItemTypesWithNoItems;
                 }
                 // create a SettingsEventArgs and notify the listeners that
                 // the settings have been loaded from file. 
                 SettingsEventArgs setting = new SettingsEventArgs(doc);
                 // Raised after the package, publish and transform settings are filled, and before
                 // success or failure is reported, so listeners see the document in both cases.
                 raise_LoadingSettings(this, setting);

                 // A false result clears the remembered file name, so the time-stamp members then
                 // report nothing and ClearSettings will not mark the settings dirty.
                 if (!bSaveSettings)
                 {
                     string strMessage = GetMessageFromStringList(5);
                     MessageCenter.ShowErrorMessage(strMessage, strMessage, true);	
                     this.m_settingFileName = null;
                 }
                 else
                 {
                     // A successful load makes the in-memory settings match the file, hence not
                     // dirty.
                     this.m_isDirty = false;
                     string strMessage = String.Format(GetMessageFromStringList(86), this.m_settingFileName);
                     MessageCenter.ShowInfoMessage(strMessage,strMessage,false);
                 }
             }
             catch(System.Exception)
             {
				 // Any exception during parsing or loading ends here; the dirty flag and the
				 // recorded file name are left as they were.
				 string strMessage = GetMessageFromStringList(5);
				 MessageCenter.ShowErrorMessage(strMessage, strMessage, true);		
             }   
         }

         /// <summary>
         /// Returns true only when both out values were found. settingFileName is written once the
         /// file exists, even if the method later returns false, while timeStamp is written only on
         /// success. Load exceptions reach the caller.
         /// </summary>
         public bool GetSettingsFileNameAndTimeStamp(ref string settingFileName, ref string timeStamp)
         {

                if ((string.IsNullOrEmpty(m_settingFileName)) || (!System.IO.File.Exists(m_settingFileName)))
                {
                    return false;    
                }

                settingFileName = m_settingFileName;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(settingFileName);
                XmlElement root = doc.DocumentElement;
                if (null == root)
                {
                    return false;
                }
                
                // Uses the same first-match lookup as SettingsFileTimeStamp, so both report the
                // same value for a given file.
                XmlNode timeStampNode = root.SelectSingleNode("//TimeStamp");
                if (null == timeStampNode)
                {
                     return false;
                 }
                else
                {
                    timeStamp = timeStampNode.InnerText;
                    return true;
                }
 
         }

        /// <summary>
        /// Resets the global publish state, empties the mappings, then notifies the UI through
        /// ResetUISettings so it can reload from the cleared values.
        /// </summary>
        public void ClearSettings()
        {
            Module1.publishState_init();

            this.m_transformSettings.MapSchemaSettingsList.Clear();
            // Unlike the TransformSettings constructor, which enables hiding, clearing turns it
            // off.
            this.m_transformSettings.HideItemTypesWithNoItems = false;

            EventArgs arg = new EventArgs();
            this.raise_ResetUISettings(this, arg);

            // The cleared state is flagged dirty only when a settings file is associated, because
            // it now differs from that file; with no file loaded the flag is left as it was.
            if (!String.IsNullOrEmpty(this.m_settingFileName))
            {
                this.m_isDirty = true;
            }
        }

    }

}
