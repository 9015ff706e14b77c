using System;
using System.Collections.Generic;


using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Collects error information in one place for the caller and the delegate.
    /// </summary>
    public class ErrorInfo
        {
        /// <summary>
        /// This array is indexed by the SearchErrorType value, so its order must match that enum's
        /// order, and every enum value needs an entry.
        /// </summary>
        string[] errorMessages = {LocalizableStrings.SchemaNotFound,
                                  LocalizableStrings.DuplicateSchemaReference        
                                  };

        /// <summary>
        /// Error Message
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// The Schema Reference Information of the schema for which search failed.
        /// </summary>
        public SchemaReferenceInfo DesiredSchema { get; private set; }

        /// <summary>
        /// The Schema chain helps trace which schema referenced the failing schema
        /// </summary>
        public System.Collections.Generic.ICollection<String> SchemaChain { get; private set; }

        /// <summary>
        /// Error Type
        /// </summary>
        public SearchErrorType ErrorType { get; private set; }

        /// <summary>
        /// The Schema File for which the DSET search failed.
        /// </summary>
        public String SchemaFile { get; private set; }

        /// <summary>
        /// Duplicate ECSchemaReference Name
        /// </summary>
        public String DuplicateSchemaReferenceName { get; private set; }

        /// <summary>
        /// ErrorInfo Constructor
        /// </summary>
        /// <param name="schemaFile">The Schema File for which the search failed.</param>
        /// <param name="errorType">Error Type</param>
        /// <param name="desiredSchema">Desired schema Reference Information</param>
        /// <param name="schemaChain">Schema Chain</param>
        public ErrorInfo(String schemaFile, SearchErrorType errorType, SchemaReferenceInfo desiredSchema, 
                            System.Collections.Generic.ICollection<String> schemaChain)
            {
            SchemaFile = schemaFile;
            ErrorType = errorType;
            // An errorType outside the range of the message array throws IndexOutOfRangeException.
            ErrorMessage = this.errorMessages[(int)errorType];
            DesiredSchema = desiredSchema;
            SchemaChain = schemaChain;
            }

        /// <summary>
        /// ErrorInfo Constructor
        /// </summary>
        /// <param name="schemaFile">The Schema File for which the search failed.</param>
        /// <param name="errorType">Error Type</param>
        /// <param name="desiredSchema">Desired schema Reference Information</param>
        /// <param name="schemaChain">Schema Chain</param>
        /// <param name="duplicateReferenceName">Name of duplicate reference</param>
        public ErrorInfo(String schemaFile, SearchErrorType errorType, SchemaReferenceInfo desiredSchema,
                            System.Collections.Generic.ICollection<String> schemaChain,
                            String duplicateReferenceName) :
                this(schemaFile, errorType, desiredSchema, schemaChain)
            {
            DuplicateSchemaReferenceName = duplicateReferenceName;
            }
        }

    /// <summary>
    /// SchemaLoadContextOptions class
    /// </summary>
    public class SchemaLoadContextOptions
        {
        /// <summary>
        /// The values passed to the setters are copied into new lists, and the getters also return
        /// new copies, so callers can never change the stored collections.
        /// </summary>
        IEnumerable<IECSchema> m_SchemasToSkip;
        IEnumerable<string> m_refPaths;
        /// <summary>
        /// <para>The Path from which the schema was read</para>
        /// <para>If SchemaLoadContextOptions is used when SchemaLoadContext.LoadSchemas
        /// or SchemaLoadContext.LoadSchemasFromAssemblies are 
        /// being used to load a collection of schema <paramref name="schemaFiles"/>
        /// is the aggregate paths from which the schemas in <paramref name="schemaFiles"/>
        /// were read.</para>
        /// <para>If SchemaLoadContextOptions is used when SchemaLoadContext.LoadSchema
        /// or SchemaLoadContext.LoadSchemaFromAssembly is
        /// being used to load a single schema, <paramref name="schemaToLoad"/>,
        /// <paramref name="schemaFilePath"/> is the path from which the schema was read. </para>
        /// </summary>
        public string SchemaFilePath { get; set; }

        /// <summary>
        /// Delegate that will be called to supply ECSchemaReferenceInfos and their associated IECSchemas.
        /// </summary>
        public SearchingForSchema OnSearchingForSchemaEvent { get; set; }

        /// <summary>
        /// Delegate that will be called after a search for an IECSchema has completed.
        /// </summary>
        public SearchedForSchema OnSearchedForSchemaEvent { get; set; }

        /// <summary>
        /// Returns the IECSchemas to skip as a list of IECSchema objects.
        /// </summary>
        public IEnumerable<IECSchema> SchemasToSkip
            {
            // When no value has ever been set, this returns an empty list instead of null.
            get { return m_SchemasToSkip == null ? new List<IECSchema> () : new List<IECSchema> (m_SchemasToSkip); }
            set
                {
                // Setting null stores an empty list rather than null.
                if (null == value)
                    m_SchemasToSkip = new List<IECSchema>();
                else
                    m_SchemasToSkip = new List<IECSchema> (value);
                }
            }

        /// <summary>
        /// Returns the m_refPaths as a list of string.
        /// </summary>
        public IEnumerable<string> RefPaths
            {
            get { return m_refPaths == null ? new List<string>() : new List<string>(m_refPaths); }
            set
                {
                if (null == value)
                    m_refPaths = new List<string>();
                else
                    m_refPaths = new List<string>(value);
                }
            }

        /// <summary>
        /// Get/Set via a semi-colon separated list of strings
        /// </summary>
        public string RefPathSemicolonList
            {
            get
                {
                // When no paths have ever been set this returns an empty string; paths that were
                // set as an empty list also join to an empty string.
                if (m_refPaths == null)
                    return string.Empty;

                string joinedString = string.Join(";", m_refPaths);
                return joinedString;
                }

            set
                {
                // Setting null leaves the current paths unchanged, unlike RefPaths, where null
                // clears them.
                if (null == value)
                    return;
  
                // Empty entries are dropped, so for example "a;;b;" gives the two paths a and b;
                // whitespace around each entry is not trimmed.
                this.m_refPaths = value.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
                } 
            }

        /// <summary>
        /// Do the supplemented schema creation during the load. This is primarily used for during schema compare operations.
        /// </summary>
        public bool BuildSupplementedSchemas { get; set; }
        }
    }
