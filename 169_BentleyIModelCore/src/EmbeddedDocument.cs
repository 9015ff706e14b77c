using System;
using System.Collections.Generic;
using Bentley.IModel.Core.Native;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Xml;
using System.Xml.XPath;


namespace Bentley.IModel.Core
{
    /// <summary>
    /// Represents a set of meta data items describing an embedded document.
    /// </summary>
    public class EmbeddedDocument
    {
        internal string _name;
        internal string _lastModifiedTimeStamp;
        internal string _md5Hash;
        internal string _embeddedBy;
        internal string _embedTimeStamp;
        internal string _pathName;

        internal const string NAME = "Name";
        internal const string DESCRIPTION = "Description";
        internal const string PROJECTID = "ProjectID";
        internal const string LASTMODIFIEDTIMESTAMP = "LastModifiedTimeStamp";
        internal const string MD5HASH = "MD5Hash";
        internal const string EMBEDDEDBY = "EmbeddedBy";
        internal const string EMBEDTIMESTAMP = "EmbedTimeStamp";
        internal const string MIMETYPE = "MimeType";

        /// <summary>
        /// Gets the name of the document (i.e. filename with no pathname or path separators).
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the filesys last modified timestamp of the document.
        /// </summary>
        public string LastModifiedTimeStamp
        {
            get { return _lastModifiedTimeStamp; }
        }

        /// <summary>
        /// Gets the MD5 Hash of the contents of the document.
        /// </summary>
        public string MD5Hash
        {
            get { return _md5Hash; }
        }

        /// <summary>
        /// Gets the identification of the embedding.
        /// </summary>
        public string EmbeddedBy
        {
            get { return _embeddedBy; }
        }

        /// <summary>
        /// Gets the timestamp of the embedding.
        /// </summary>
        public string EmbedTimeStamp
        {
            get { return _embedTimeStamp; }
        }

        /// <summary>
        /// Gets the filesys pathname of the document.
        /// </summary>
        public string PathName
        {
            get { return _pathName; }
        }

        /// <summary>
        /// Gets the filesys fullname of the document (PathName + Path Separator + Name).
        /// </summary>
        public string FullName
        {
            get { return Path.Combine(_pathName, Name); }
        }

        /// <summary>
        /// Describes the document by means of metadata name/value pairs. 
        /// </summary>
        /// <example>"Document Type", "Reference File"</example>
        public Dictionary<string, string> DocumentInfo = new Dictionary<string, string> ();

        /// <summary>
        /// Gets/Sets the Description of the document.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets/Sets the ProjectId of the document.
        /// </summary>
        public string ProjectID;
        
        /// <summary>
        /// Gets/Sets the MIME type of the document.
        /// </summary>
        public string MimeType;

        /// <summary>
        /// Gets/Sets the fully qualified path of the i-model the document is embedded in.
        /// </summary>
        public string IModelName;

        /// <summary>
        /// Only used when listing embedded documents. The fields are filled afterwards from the
        /// list and then from the stored metadata.
        /// </summary>
        internal EmbeddedDocument()
        {           
        }

        /// <summary>
        /// Constructs an instance of an EmbeddedDocument object from a document file.  Calling this constructor
        /// initializes the object's filesys properties, but does not populate the object's metadata.
        /// </summary>
        /// <param name="documentFilePathName">Fully qualified path of a file embedded in an i-model.</param>
        public EmbeddedDocument(string documentFilePathName)
        {
            Utilities.CheckIfFileExists (documentFilePathName);
            Utilities.CheckIfFileIsNotIModel (documentFilePathName);
            Utilities.CheckIfFileIsAccessible (documentFilePathName, FileOpenOption.READONLY);

            this._pathName = Path.GetDirectoryName (documentFilePathName);
            this._name = Path.GetFileName (documentFilePathName);

            // The current Windows account name is recorded as the embedder, and the embed time is
            // the local time in the "u" sortable format.
            this._embeddedBy = WindowsIdentity.GetCurrent().Name;
            this._embedTimeStamp = DateTimeOffset.Now.ToString ("u");

            // The last write time is read in UTC and formatted with "u", so the stored value has
            // no local offset.
            DateTime lastModDate = File.GetLastWriteTimeUtc (documentFilePathName);
            this._lastModifiedTimeStamp = lastModDate.ToString ("u");
            
            // The hash is taken over the whole file and stored as Base64. An MD5 digest is 16
            // bytes, so this gives a 24-character string.
            MD5 md5Service = MD5.Create();
            FileStream fs = File.OpenRead(documentFilePathName);
            byte[] digest = md5Service.ComputeHash(fs);
            this._md5Hash = Convert.ToBase64String(digest);
            fs.Close ();
        }

        /// <summary>
        /// Gets a list of the documents embedded in an i-model.  
        /// </summary>
        /// <param name="imodelFilePathName">Fully qualified path of an i-model.</param>
        /// <returns>The list of embedded documents.  If the i-model does not contain any embedded documents, an empty list will be returned.</returns>
        public static List<EmbeddedDocument> GetEmbeddedDocuments (string imodelFilePathName)
        {
            List<EmbeddedDocument> retList = new List<EmbeddedDocument> ();

            List<string> documentNameList = DocumentAttachment.GetEmbeddedDocumentList (imodelFilePathName);

            foreach (string documentName in documentNameList)
            {
                // Each list item uses the i-model's directory as its PathName, so FullName points
                // beside the i-model and not at the document's original location.
                EmbeddedDocument embeddedDocument = new EmbeddedDocument ();

                embeddedDocument.IModelName = imodelFilePathName;
                embeddedDocument._name = documentName;
                embeddedDocument._pathName = Path.GetDirectoryName (imodelFilePathName);

                // The item is added before its metadata is read, so the list stays complete even
                // when reading the metadata fails.
                retList.Add (embeddedDocument);

                // Call successful return value is ignored here, in the unlikey event that the call fails,
                // the object's metadata will be missing, but will still be a valid list item.
                EmbeddedDocument.RetrieveDocumentMetaData(imodelFilePathName, embeddedDocument);
            }

            return (retList);
        }

        /// <summary>
        /// Embeds a document in an i-model.
        /// </summary>
        /// <param name="imodelFilePathName">Fully qualified path of an i-model.</param>
        /// <param name="document">Embedded document object describing the embedding document.</param>
        /// <returns>True if the embed operation succeeded, false otherwise.</returns>
        public static bool EmbedDocument (string imodelFilePathName, EmbeddedDocument document)
        {
            bool retVal = false;
            string documentFilePathName = document.FullName;

            Utilities.CheckIfFileExists (imodelFilePathName);
            // Exclusive storage access is checked before anything is embedded. Without it the call
            // throws StorageAccessException instead of returning false.
            CheckForExclusiveStorageAccess (imodelFilePathName);
            Utilities.CheckIfFileExists (documentFilePathName);
            Utilities.CheckIfFileIsAccessible(documentFilePathName, FileOpenOption.READONLY);

            string documentName = Path.GetFileName (documentFilePathName);
            // Documents are matched by file name alone, so a document with the same name from
            // another directory counts as already embedded and returns false.
            if (IsDocumentAlreadyEmbedded (imodelFilePathName, documentName))
            {
                return false;
            }

            if (1 == DocumentAttachment.EmbedDocument (imodelFilePathName, documentFilePathName))
            {
                document.IModelName = imodelFilePathName;
                // This returns true only if both the content embed, which reports success as 1,
                // and the metadata embed, which reports success as 0, succeed. If the metadata
                // step fails, the content stays embedded even though false is returned.
                retVal = (0 == EmbedDocumentMetaData (imodelFilePathName, document));
            }

            return retVal;
        }

        internal static void CheckForExclusiveStorageAccess (string imodelFilePathName)
        {
            if (false == DocumentAttachment.HasExclusiveStorageAccess(imodelFilePathName))
            {
                throw new StorageAccessException (imodelFilePathName);
            }
        }

        private static bool IsDocumentAlreadyEmbedded (string imodelFilePathName, string documentName)
        {
            bool isEmbedded = false;

            List<EmbeddedDocument> embeddedDocumentList = GetEmbeddedDocuments (imodelFilePathName);

            foreach (EmbeddedDocument embeddedDocument in embeddedDocumentList)
            {
                if (embeddedDocument.Name == documentName)
                {
                    isEmbedded = true;
                    break;
                }
            }

            return isEmbedded;
        }

        /// <summary>
        /// Removes an embedded document from an i-model.
        /// </summary>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool Remove ()
        {
            CheckForExclusiveStorageAccess(this.IModelName);

            int retVal = DocumentAttachment.DeleteDocument (this.IModelName, this.Name);
            if (retVal == 0)
            {
                // Clearing IModelName marks the object as no longer embedded. A later Remove,
                // Retrieve or UpdateMetaData would then check access on an empty path.
                this.IModelName = "";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the contents of an embedded document and writes it to the filesys as a new file.
        /// </summary>
        /// <returns>True if the retrieve operation succeeded, false if the document name already exists on the filesys or an error occured.</returns>
        public bool Retrieve ()
        {
            string directory = Path.GetDirectoryName(this.IModelName);

            return (Retrieve (directory));
        }

        /// <summary>
        /// Retrieves the contents of an embedded document and writes it to the filesys as a new file.
        /// </summary>
        /// <param name="extractionDirectory">Fully qualified path of a base directory where extracted document file will be recreated on the filesys.</param>
        /// <returns>True if the retrieve operation succeeded, false if the document name already exists on the filesys or an error occured.</returns>
        public bool Retrieve (string extractionDirectory)
        {
            return Retrieve (extractionDirectory, this.Name);
        }

        /// <summary>
        /// Retrieves the contents of an embedded document and writes it to the filesys as a new file.
        /// </summary>
        /// <param name="extractionDirectory">Fully qualified path of a base directory where extracted document file will be recreated on the filesys.</param>
        /// <param name="extractedFileName">Name of the file to be recreated on the filesys with no pathname or path separators.</param>
        /// <returns>True if the retrieve operation succeeded, false if the document name already exists on the filesys or an error occured.</returns>
        public bool Retrieve (string extractionDirectory, string extractedFileName)
        {
            return Retrieve (extractionDirectory, extractedFileName, false);
        }

        /// <summary>
        /// Retrieves the contents of an embedded document and writes it to the filesys as a new file.
        /// </summary>
        /// <param name="extractionDirectory">Fully qualified path of a base directory where extracted document file will be recreated on the filesys.</param>
        /// <param name="extractedFileName">Name of the file to be recreated on the filesys with no pathname or path separators.</param>
        /// <param name="overWriteFlag">If true, overwrite any existing document with the same name.  If false, do not overwrite any existing document with the same name. </param>
        /// <returns>True if the retrieve operation succeeded, false if the document name already exists on the filesys and overWriteFlag is not set, or an error occurred.</returns>
        public bool Retrieve (string extractionDirectory, string extractedFileName, bool overWriteFlag)
        {
            CheckForExclusiveStorageAccess(this.IModelName);
            Utilities.CheckIfDirectoryExists(extractionDirectory);
            Utilities.CheckIfDirectoryIsAccessible(extractionDirectory);

            string extractedFullName = Path.Combine(extractionDirectory, extractedFileName);
            // An existing target file causes false to be returned without any extraction, unless
            // overWriteFlag is set.
            if (File.Exists(extractedFullName))
            {
                if (false == overWriteFlag)
                {
                    return false;
                }
            }

            int retVal = DocumentAttachment.ExtractDocument (this.IModelName, this.Name, extractionDirectory, extractedFileName);
            if (retVal == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves all embedded documents in an i-model as separate files. If an embedded document with the same name 
        /// already exists on the filesys, that embedded document will not be expanded and overwritten.
        /// The filesys documents will be located in the same directory as the i-model.
        /// </summary>
        /// <param name="imodelFilePathName">Fully qualified path of an i-model.</param>
        /// <returns>Number of document files that failed to expand.  Zero if all documents were successfully expanded.</returns>
        public static int RetrieveAllDocuments (string imodelFilePathName)
        {
            string extractionDirectory = Path.GetDirectoryName (imodelFilePathName);

            return RetrieveAllDocuments (imodelFilePathName, extractionDirectory);
        }
        
        /// <summary>
        /// Retrieves all embedded documents in an i-model as separate files. If an embedded document with the same name 
        /// already exists on the filesys, that embedded document will not be expanded and overwritten.
        /// The filesys documents will be located in the same directory as the i-model.
        /// </summary>
        /// <param name="imodelFilePathName">Fully qualified path of an i-model.</param>
        /// <param name="extractionDirectory">Fully qualified path of a base directory where extracted document files will be created on the filesys.</param>
        /// <returns>Number of document files that failed to expand.  Zero if all documents were successfully expanded.</returns>
        public static int RetrieveAllDocuments (string imodelFilePathName, string extractionDirectory)
        {
            CheckForExclusiveStorageAccess (imodelFilePathName);
            Utilities.CheckIfDirectoryExists(extractionDirectory);
            Utilities.CheckIfDirectoryIsAccessible(extractionDirectory);

            int retVal = DocumentAttachment.ExtractAllDocuments(imodelFilePathName, extractionDirectory);

            return retVal;
        }

        /// <summary>
        /// Returns false only when the root element is not EmbeddedDocument. Any exception while
        /// parsing is swallowed, leaving the document with whatever fields were read so far, while
        /// still returning true.
        /// </summary>
        private static bool RetrieveDocumentMetaData (string imodelPathName, EmbeddedDocument document)
        {
            bool retVal = true;
            MemoryStream metaDataStream = ExtractDocumentMetaData (imodelPathName, document.Name);
            try
            {
                using (XmlReader reader = XmlReader.Create(metaDataStream))
                {
                    reader.MoveToContent ();
                    if (0 == string.Compare (reader.Name, "EmbeddedDocument", true))
                    {
                        // Existing values are cleared first, so attributes missing from the stored
                        // XML read back as empty strings. MimeType is not cleared here.
                        document.ClearMetaData ();

                        RetrieveXmlAttributeData (reader, document);

                        RetrieveXmlElementData (reader, document);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            catch { }
            finally { metaDataStream.Close (); }

            return retVal;
        }

        /// <summary>
        /// The reader must be positioned on the root element. Attribute names are matched
        /// case-sensitively, and unknown attributes are ignored.
        /// </summary>
        private static void RetrieveXmlAttributeData (System.Xml.XmlReader reader, EmbeddedDocument document)
        {
            while (reader.MoveToNextAttribute ())
            {
                switch (reader.Name)
                {
                    case EmbeddedDocument.NAME :
                        {
                            document._name = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.DESCRIPTION :
                        {
                            document.Description = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.PROJECTID :
                        {
                            document.ProjectID = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.LASTMODIFIEDTIMESTAMP :
                        {
                            document._lastModifiedTimeStamp = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.MD5HASH :
                        {
                            document._md5Hash = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.EMBEDDEDBY :
                        {
                            document._embeddedBy = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.EMBEDTIMESTAMP :
                        {
                            document._embedTimeStamp = reader.Value;
                        }
                        break;
                    case EmbeddedDocument.MIMETYPE:
                        {
                            document.MimeType = reader.Value;
                        }
                        break;
                }
            }
        }

        private static void RetrieveXmlElementData(System.Xml.XmlReader reader, EmbeddedDocument document)
        {
            while (reader.Read ())
            {
                if (XmlNodeType.Element == reader.NodeType)
                {
                    string elemName = reader.Name;

                    // ReadElementString leaves the reader on the next node, and the following Read
                    // moves past it. Two custom elements placed directly next to each other may
                    // therefore skip the second one. A duplicate element name makes Dictionary.Add
                    // throw, and that exception is swallowed by the caller.
                    string elemValue = reader.ReadElementString(elemName);

                    document.DocumentInfo.Add(XmlConvert.DecodeName(elemName), elemValue);
                }
            }
        }

        private static MemoryStream ExtractDocumentMetaData (string imodelFilePathName, string documentName)
        {
            // Even reading metadata needs exclusive storage access. Because of this,
            // GetEmbeddedDocuments and the duplicate check in EmbedDocument can throw
            // StorageAccessException.
            EmbeddedDocument.CheckForExclusiveStorageAccess(imodelFilePathName);

            MemoryStream metaDataStream;

            metaDataStream = new MemoryStream();

            string extractedFullName = Path.GetTempFileName();

            DocumentAttachment.ExtractDocumentMetaData(imodelFilePathName, documentName, extractedFullName);

            using (FileStream inputStream = File.OpenRead (extractedFullName))
            {
                // The whole temporary file is copied into memory. The length is cast to int, so
                // metadata is assumed to be under 2 GB.
                int len = (int) inputStream.Length;

                byte[] buffer = new byte[len];

                int bytesRead = inputStream.Read (buffer, 0, len);

                metaDataStream.Write (buffer, 0, bytesRead);
            }

            File.Delete (extractedFullName);

            // Rewinding is needed because XmlReader reads from the stream's current position,
            // which is at the end after the write.
            metaDataStream.Seek (0, SeekOrigin.Begin);

            return metaDataStream;
        }

        private static int EmbedDocumentMetaData (string imodelFilePathName, EmbeddedDocument document)
        {
            // The XML goes to a temporary file because the native embed call takes a file path.
            // The temporary file is deleted once the call returns.
            string metaDataFilePathName = Path.GetTempFileName();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    ";
            settings.NewLineOnAttributes = true;
            settings.CloseOutput = true;

            // The writer is disposed before the native call, so the file is fully written and
            // closed when it is handed on.
            using (XmlWriter writer = XmlWriter.Create(metaDataFilePathName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("EmbeddedDocument");
                
                WriteDocumentAttributes (writer, document);

                WriteDocumentElements (writer, document);

                writer.WriteEndElement ();

                writer.WriteEndDocument ();
                
                writer.Flush ();
            }

            // A return value of 0 means success for this native call, which matches how
            // UpdateMetaData and EmbedDocument read it.
            int retVal = DocumentAttachment.EmbedDocumentMetaData(imodelFilePathName, document.Name, metaDataFilePathName);

            File.Delete (metaDataFilePathName);

            return retVal;
        }

        private static void WriteDocumentAttributes (System.Xml.XmlWriter writer, EmbeddedDocument document)
        {
            writer.WriteAttributeString(EmbeddedDocument.NAME, document.Name);
            writer.WriteAttributeString(EmbeddedDocument.DESCRIPTION, document.Description);
            writer.WriteAttributeString(EmbeddedDocument.PROJECTID, document.ProjectID);
            writer.WriteAttributeString(EmbeddedDocument.LASTMODIFIEDTIMESTAMP, document.LastModifiedTimeStamp);
            writer.WriteAttributeString(EmbeddedDocument.MD5HASH, document.MD5Hash);
            writer.WriteAttributeString(EmbeddedDocument.EMBEDDEDBY, document.EmbeddedBy);
            writer.WriteAttributeString(EmbeddedDocument.EMBEDTIMESTAMP, document.EmbedTimeStamp);
            // A null value writes an empty attribute. Reading it back then gives an empty string
            // rather than null.
            writer.WriteAttributeString(EmbeddedDocument.MIMETYPE, document.MimeType);
        }

        private static void WriteDocumentElements(System.Xml.XmlWriter writer, EmbeddedDocument document)
        {
            foreach (KeyValuePair<string, string> element in document.DocumentInfo)
            {
                // Keys become element names. Characters not allowed in an XML name are encoded,
                // and the reader decodes them back.
                writer.WriteElementString(XmlConvert.EncodeLocalName(element.Key), element.Value);
            }
        }

        internal void ClearMetaData ()
        {
            // The name is cleared as well. Reading the Name attribute restores it, and if that
            // attribute is missing the document's name stays empty.
            this._name = "";
            this.Description = "";
            this.ProjectID = "";
            this._lastModifiedTimeStamp = "";
            this._md5Hash = "";
            this._embeddedBy = "";
            this._embedTimeStamp = "";
            this.DocumentInfo.Clear ();
        }

        /// <summary>
        /// Describes an embedded document by adding a user-defined property name/value pair.  This updates the
        /// local embedded document object, but does not save the changes to the i-model.  To save the changes
        /// to the i-model, call UpdateMetadata().
        /// </summary>
        /// <param name="propertyName">Name of the user-defined property.</param>
        /// <param name="valueString">Value of the user-defined property.</param>
        /// <returns>True if the property/value pair was added, false if a property with the same name already exists.</returns>
        public bool AddMetaData (string propertyName, string valueString)
        {
            if (this.DocumentInfo.ContainsKey(propertyName))
            {
                return false;
            }

            this.DocumentInfo.Add(propertyName, valueString);
            return true;
        }

        /// <summary>
        /// Removes a user-defined property name/value pair from the describing set of an embedded document.  This updates the
        /// local embedded document object, but does not save the changes to the i-model.  To save the changes
        /// to the i-model, call UpdateMetadata().
        /// </summary>
        /// <param name="propertyName">Name of the user-defined property.</param>
        /// <returns>True if the property/value pair was removed, false if a property with the specified name doew not exist.</returns>
        public bool RemoveMetaData(string propertyName)
        {
            if (false == this.DocumentInfo.ContainsKey(propertyName))
            {
                return false;
            }

            this.DocumentInfo.Remove(propertyName);
            return true;
        }

        /// <summary>
        /// Saves changes made to this embedded document object to the i-model.  To save a new
        /// embedded document object to the embedding i-model, call the embedding methods instead.
        /// </summary>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool UpdateMetaData ()
        {
            // This rewrites the whole metadata record, meaning every attribute plus the current
            // DocumentInfo, from this object.
            CheckForExclusiveStorageAccess(this.IModelName);

            int retVal = EmbedDocumentMetaData (this.IModelName, this);
            if (retVal == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates a user-defined property value for the specified property name within the describing set of an embedded document.  This updates the
        /// local embedded document object, but does not save the changes to the i-model.  To save the changes
        /// to the i-model, call UpdateMetadata().
        /// </summary>
        /// <param name="existingPropertyName">Name of the user-defined property.</param>
        /// <param name="newPropertyValue">New value of the user-defined property.</param>
        /// <returns>True if the property/value pair was updated, else return false if a property with the specified name doew not exist.</returns>
        public bool UpdatePropertyValue(string existingPropertyName, string newPropertyValue)
        {
            if (false == this.DocumentInfo.ContainsKey(existingPropertyName))
            {
                return false;
            }

            this.DocumentInfo[existingPropertyName] = newPropertyValue;
            return true;
        }
    }
}
