using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Identifies a referenced schema by name, version and prefix; all three take part in equality.
    /// </summary>
    public struct SchemaReferenceInfo
        {
        public string Name { get; set; }
        
        public string Version { get; set; }
        
        public string FullName
            {
            get
                {
                // For example Name "Units" and Version "01.00" give "Units.01.00"; unset parts
                // join as empty text, so a default instance gives ".".
                return Name + '.' + Version;
                }
            }
        
        public string Prefix { get; set; }
        
        #region operator overloads + equality stuff

        /// <summary>
        /// Indicates whether this instance and a specified SchemaReferenceInfo object are equal.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the value of the value parameter is the same as the value of this instance; otherwise, false.</returns>
        public override bool Equals(Object obj)
            {
            // If parameter is null return false.
            if (obj == null)
                return false;

            //same reference
            if (Object.ReferenceEquals(this, obj))
                return true;

            // Equality compares Name, Version and Prefix by ordinal string equality, so two
            // references that differ only in prefix are not equal.
            if (obj is SchemaReferenceInfo)
                {
                SchemaReferenceInfo other = (SchemaReferenceInfo)obj;
                return this.Name == other.Name && this.Version == other.Version && this.Prefix == other.Prefix;
                }


            //Object must be the same type
            return false;
            }

        /// <summary>
        /// Indicates whether this instance and a specified SchemaReferenceInfo are equal.
        /// </summary>
        /// <param name="info">The SchemaReferenceInfo to compare with the current instance.</param>
        /// <returns>true if the value of the value parameter is the same as the value of this instance; otherwise, false.</returns>
        public bool Equals (SchemaReferenceInfo info)
            {
            // If parameter is null return false.
            if ((object)info == null)
                return false;

            //same reference
            if (Object.ReferenceEquals(this, info))
                return true;

            // For a struct the null and reference checks above never succeed, since boxing makes
            // separate objects; this line decides the result.
            return this.Name == info.Name && this.Version == info.Version && this.Prefix == info.Prefix;
            }

        /// <summary>
        /// Determines whether two SchemaReferenceInfo have the same value.
        /// </summary>
        /// <param name="firstInfo">First SchemaReferenceInfo to compare.</param>
        /// <param name="secondInfo">Second SchemaReferenceInfo to compare.</param>
        /// <returns>true if the Name, Version and Prefix of firstInfo are equal to those of secondInfo; otherwise, false</returns>
        public static bool operator ==(SchemaReferenceInfo firstInfo, SchemaReferenceInfo secondInfo)
            {
            // Both arguments are boxed separately here, so this check is always false and the
            // field comparison below decides equality.
            if (Object.ReferenceEquals(firstInfo, secondInfo))
                return true;

            // If either input is null then return false
            if (((object)firstInfo == null) || ((object)secondInfo == null))
                return false;

            return firstInfo.Name == secondInfo.Name && firstInfo.Version == secondInfo.Version && firstInfo.Prefix == secondInfo.Prefix;
            }

        /// <summary>
        /// Determines whether two SchemaReferenceInfo have different values.
        /// </summary>
        /// <param name="firstInfo">First SchemaReferenceInfo to compare.</param>
        /// <param name="secondInfo">Second SchemaReferenceInfo to compare.</param>
        /// <returns>true if firstInfo does not have the same value as secondInfo; otherwise, false.</returns>
        public static bool operator !=(SchemaReferenceInfo firstInfo, SchemaReferenceInfo secondInfo)
            {
            return !(firstInfo == secondInfo);
            }

        /// <summary>
        /// Generates the hash code for this instance.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        /// <remarks>
        /// The hash code is calculated by XORing the hash codes of name, version and prefix.
        /// </remarks>
        public override int GetHashCode()
            {
            // Null parts hash as zero so a default instance can be hashed; equal values always
            // give equal hashes as Equals requires.
            return (this.Name == null ? 0 : this.Name.GetHashCode()) ^ (this.Version == null ? 0 : this.Version.GetHashCode()) ^ (this.Prefix == null ? 0 : this.Prefix.GetHashCode());
            }

        #endregion
        }

    /// <summary>
    /// Reads only the schema reference list at the head of a schema file, without loading the whole
    /// schema.
    /// </summary>
    internal static class SchemaLoadHelper
        {
        static private string ECSchemaElement = "ECSchema";
        static private string ECSchemaReferenceElement = "ECSchemaReference";

        //attributes
        static private string ECSchemaReferenceNameAttribute = "name";
        static private string ECSchemaReferenceVersionAttribute = "version";
        static private string ECSchemaReferencePrefixAttribute = "prefix";


        /// <summary>
        /// Suffix of schema file names, such as "Units.01.00.ecschema.xml".
        /// </summary>
        internal const string ECSchemaExtension = "ecschema.xml";

        /// <summary>
        /// Gets the ECSchema References that the specified Schema File Path contains
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        internal static SchemaReferenceInfo[] GetSchemaReferences(string fileName)
            {
            // Reads the file with shared read access so other readers can keep it open; a missing
            // or locked file throws from the FileStream constructor.
            List<SchemaReferenceInfo> schemaReferences = new List<SchemaReferenceInfo>();

            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                settings.IgnoreProcessingInstructions = true;
                // Character checking is off so references can still be read from files holding
                // characters invalid in XML.
                settings.CheckCharacters = false;
                var xmlReader = XmlReader.Create(stream, settings);

                //
                //     Read the document...
                //
                while (xmlReader.Read())
                    {
                    if (XmlNodeType.XmlDeclaration == xmlReader.NodeType)
                        continue;

                    if (XmlNodeType.Element != xmlReader.NodeType)
                        continue;

                    // The root element is skipped so the scan goes on into its children.
                    if (xmlReader.Name == ECSchemaElement)
                        continue;
                    
                    if (xmlReader.Name == ECSchemaReferenceElement)
                        {
                        // A reference element with no attributes adds no entry; missing attributes
                        // leave their property null.
                        if (xmlReader.MoveToFirstAttribute())
                            {
                            SchemaReferenceInfo schemaReferenceInfo = new SchemaReferenceInfo();                                   
                            do
                                {
                                // Attribute names match regardless of case, so "Name" and "NAME"
                                // are read like "name"; other attributes are ignored.
                                if (xmlReader.Name.Equals(ECSchemaReferenceNameAttribute, StringComparison.OrdinalIgnoreCase))
                                    {
                                    schemaReferenceInfo.Name = xmlReader.Value;
                                    }
                                else if (xmlReader.Name.Equals(ECSchemaReferenceVersionAttribute, StringComparison.OrdinalIgnoreCase))
                                    {
                                    schemaReferenceInfo.Version = xmlReader.Value;
                                    }
                                else if (xmlReader.Name.Equals(ECSchemaReferencePrefixAttribute, StringComparison.OrdinalIgnoreCase))
                                    {
                                    schemaReferenceInfo.Prefix = xmlReader.Value;
                                    }
                                
                                }
                            while (xmlReader.MoveToNextAttribute());
                            // One entry per reference element, in file order; duplicates are kept
                            // as they appear.
                            schemaReferences.Add(schemaReferenceInfo);
                            continue;
                            }
                        }
                    else
                        {
                        //This is the first element encountered after the ECSchemaReferences
                        //no need to read any more since we found our list and we can return.
                         return schemaReferences.ToArray();
                        }
                    }
                }
            // Reached when the file holds nothing after the references, including an empty or
            // reference-only schema.
            return schemaReferences.ToArray();
            }
        }
    }
