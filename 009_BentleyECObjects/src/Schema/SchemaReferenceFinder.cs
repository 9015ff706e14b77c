using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Schema
{
    #region Helper struct and classes

    /// <summary>
    /// Contains error messages and states. SchemaChain is a list of schemas that lead to the error.
    /// </summary>
    public class ErrorInfo
    {
        public string ErrorMessage { get; private set; }

        public SchemaReferenceInfo DesiredSchema { get; private set; }

        /// <summary>
        /// Schemas traversed to arrive at the error.
        /// </summary>
        public ICollection<string> SchemaChain { get; private set; }

        public SearchErrorType ErrorType { get; private set; }

        /// <summary>
        /// The schema where the reference is
        /// </summary>
        public string SchemaFile { get; private set; }

        /// <summary>
        /// The name of any schema found at the given path that has the same name as an already found schema
        /// but the two schemas have conflicting fullnames.
        /// </summary>
        public String DuplicateSchemaReferenceName { get; private set; }

        /// <summary>
        /// The order of this array must match SearchErrorType, because the constructor indexes it
        /// by the enum's integer value: SchemaNotFound maps to 0 and DuplicateSchemaReference to 1.
        /// </summary>
        private readonly string[] errorMessages =
            {
                LocalizableStrings.SchemaNotFound,
                LocalizableStrings.DuplicateSchemaReference
            };

        public ErrorInfo(string schemaFile, SearchErrorType errorType, SchemaReferenceInfo desiredSchema, ICollection<string> schemaChain)
        {
            SchemaFile = schemaFile;
            ErrorType = errorType;
            // An errorType outside the array's range throws IndexOutOfRangeException.
            ErrorMessage = this.errorMessages[(int)errorType];
            DesiredSchema = desiredSchema;
            // The chain list is stored by reference. The finder keeps adding to and removing from
            // the same list, so a stored chain can differ from the one at the time of the error.
            SchemaChain = schemaChain;
        }

        public ErrorInfo(string schemaFile, SearchErrorType errorType, SchemaReferenceInfo desiredSchema, ICollection<string> schemaChain, string duplicateReferenceName)
            : this(schemaFile, errorType, desiredSchema, schemaChain)
        {
            DuplicateSchemaReferenceName = duplicateReferenceName;
        }
    }

    #endregion

    #region SchemaReferenceFinderOptions class

    /// <summary>
    /// Immutable set of optional (except where noted) parameters for the
    /// SchemaFinder.BuildReferenceList() operation.  All parameters are
    /// specified using named properties.
    /// </summary>
    public class SchemaReferenceFinderOptions
    {
        private IEnumerable<IECSchema> m_SchemasToSkip;
        private IEnumerable<String> m_refPaths;

        /// <summary>
        /// Gets or sets the path of the .ecschema.xml file for which references
        /// are to be found.  This parameter is required.
        /// </summary>
        public string SchemaFilePath { get; set; }

        /// <summary>
        /// Gets or sets the delegate to be called before looking for a reference schema, providing
        /// an opportunity for the caller to supply the search result..
        /// </summary>
        public SearchingForSchema OnSearchingForSchemaEvent { get; set; }

        /// <summary>
        /// Gets or sets the delegate to be called that receives the result of the search for the
        /// reference schema.
        /// </summary>
        public SearchedForSchema OnSearchedForSchemaEvent { get; set; }

        /// <summary>
        /// A list of schemas that are already considered done added to 
        /// this set of schemas is expected by the <see cref="SchemaReferenceFinder"/> instance.
        /// </summary>
        public IEnumerable<IECSchema> SchemasToSkip
        {
            get
            {
                if (m_SchemasToSkip == null)
                {
                    // The getter always returns a new copy, so callers cannot change the stored
                    // list through it.
                    return new List<IECSchema>();    
                }

                return new List<IECSchema>(m_SchemasToSkip);
            }
            set
            {
                if (value == null)
                {
                    m_SchemasToSkip = new List<IECSchema>();
                }
                else
                {
                    m_SchemasToSkip = new List<IECSchema>(value);
                }
            }
        }

        /// <summary>
        /// Collection of reference paths to use to find references schemas.
        /// </summary>
        public IEnumerable<String> RefPaths
        {
            get
            {
                if (m_refPaths == null)
                {
                    return new List<string>();
                }

                return new List<string>(m_refPaths);
            }

            set
            {
                if (value == null)
                {
                    m_refPaths = new List<string>();
                }
                else
                {
                    m_refPaths = new List<string>(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets semicolon separated string of reference paths to use to find references schemas.
        /// </summary>
        public string RefPathSemicolonList
        {
            // This joins with ";" and the setter splits on ";" dropping empty entries, so "a;;b"
            // reads back as "a;b".
            get
            {
                if (m_refPaths == null)
                {
                    return String.Empty;
                }

                return String.Join(";", m_refPaths);
            }

            set
            {
                // Assigning null leaves the existing paths as they are, unlike assigning null to
                // RefPaths, which clears them.
                if (value == null)
                {
                    return;
                }

                m_refPaths = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Gets or sets option to build schema locater to include
        /// all supplemental schemas (true) or only partial schemas (false).
        /// </summary>
        public bool BuildSupplementedSchemas { get; set; }
    }

    #endregion

    /// <summary>
    /// Finds all schemas referenced by a particular ECSchema file on disk.
    /// </summary>
    public class SchemaReferenceFinder
    {
        #region private member variables
        private List<string> m_foundSchemas;
        private List<string> m_foundPrimarySchemas;
        private List<string> m_foundSupplementalSchemas;
        private List<string> m_referencePaths;
        private SearchingForSchema m_onSearchingForSchema;
        private SearchedForSchema m_onSearchedForSchema;
        private List<string> m_missingSchemaFullNames;
        private SearchPathSchemaFileLocater m_schemaLocater;
        #endregion

        #region public properties

        /// <summary>
        /// Paths to be searched for schemas.
        /// </summary>
        public IEnumerable<string> ReferencePaths
        {
            get
            {
                return new List<string>(m_referencePaths);
            }

            private set
            {
                if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }

                m_referencePaths = new List<string>(value);
            }
        }

        /// <summary>
        /// Get the dynamically built SchemaLocater.
        /// </summary>
        public SearchPathSchemaFileLocater SchemaLocater
        {
            get
            {
                if (m_schemaLocater == null)
                {
                    // The locater is built once, from the reference paths known at first access.
                    // Paths added afterwards through AddReferencePath do not reach it.
                    m_schemaLocater = new SearchPathSchemaFileLocater(String.Join(";", m_referencePaths), this.BuildSupplementedSchemas);
                    return m_schemaLocater;
                }

                return m_schemaLocater;
            }
        }

        private bool BuildSupplementedSchemas { get; set; }

        /// <summary>
        /// Collection of existing schemas located on disk that were referenced directly or indirectly by a given schema on disk.
        /// </summary>
        public ICollection<string> FoundSchemas
        {
            get
            {
                return new List<string>(m_foundSchemas);
            }

            private set
            {
                if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }

                m_foundSchemas = new List<string>(value);
            }
        }

        /// <summary>
        /// Collection of primary schemas located on disk that were referenced directly or indirectly by a given schema on disk.
        /// </summary>
        public ICollection<string> FoundPrimarySchemas
        {
            get
            {
                return new List<string>(m_foundPrimarySchemas);
            }

            private set
            {
                if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }

                m_foundPrimarySchemas = new List<string>(value);
            }
        }

        /// <summary>
        /// Collection of supplemental schemas located on disk that were referenced directly or indirectly by a given schema on disk.
        /// </summary>
        public ICollection<string> FoundSupplementalSchemas
        {
            get
            {
                return new List<string>(m_foundSupplementalSchemas);
            }

            private set
            {
                if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }

                m_foundSupplementalSchemas = new List<string>(value);
            }
        }

        public bool SearchSucceeded { get; private set; }

        public ICollection<ErrorInfo> SearchErrors { get; private set; }
        #endregion

        #region ctors

        /// <summary>
        /// Initializes the schema traverser with all schemas found that are referenced directly or 
        /// indirectly by a schema
        /// </summary>
        /// <param name="schemaFilePath">Path of the <c>.ecschema.xml</c> file to find references for.</param>
        /// <param name="onSearchingForSchemaEvent">Delegate to be called before looking for a reference schema, providing
        /// an opportunity for the caller to supply the search result.</param>
        /// <param name="onSearchedForSchemaEvent">Delegate to be called with the result of the search for the reference schema.</param>
        /// <param name="refPaths">Paths to be searched for schemas.</param>
        /// <param name="buildSupplemented">Option to build schema locater to include
        /// all supplemental schemas (true) or only partial schemas (false).</param>
        /// <param name="schemasToSkip">List of schemas that are already considered done added to 
        /// this set of schemas is expected by the <see cref="SchemaReferenceFinder"/> instance.</param>
        public SchemaReferenceFinder(string schemaFilePath, 
                                     [Optional]SearchingForSchema onSearchingForSchemaEvent, 
                                     [Optional]SearchedForSchema onSearchedForSchemaEvent,
                                     [Optional]IEnumerable<string> refPaths,
                                     [Optional, DefaultParameterValue(true)]bool buildSupplemented,
                                     [Optional]IEnumerable<IECSchema> schemasToSkip)
            : this(new SchemaReferenceFinderOptions()
                {
                    SchemaFilePath = schemaFilePath,
                    OnSearchingForSchemaEvent = onSearchingForSchemaEvent,
                    OnSearchedForSchemaEvent = onSearchedForSchemaEvent,
                    SchemasToSkip = schemasToSkip,
                    RefPaths = refPaths,
                    BuildSupplementedSchemas = buildSupplemented,
                })
        {
        }


        /// <summary>
        /// Initializes the SchemaReferenceFinder with the specified parameter object.
        /// </summary>
        /// <param name="parameters">Optional and required parameters in one convenient place.</param>
        /// <exception cref="ArgumentException">Thrown if SchemaFilePath was not specified because
        /// this is the "core" of the operation.</exception>
        public SchemaReferenceFinder(SchemaReferenceFinderOptions parameters)
        {
            SearchSucceeded = false;

            // Only a null or empty path is rejected here. A path that does not parse as a schema
            // file makes the search report failure instead of throwing.
            if (String.IsNullOrEmpty(parameters.SchemaFilePath))
            {
                throw ThrowingPolicy.Apply(new ArgumentException("The schema file path passed in to the parameters was null or empty.", "parameters"));
            }

            FoundSchemas = new List<string>();
            FoundPrimarySchemas = new List<string>();
            FoundSupplementalSchemas = new List<string>();

            // Skipped schemas, together with their own references, are marked found before the
            // search, so references to them are passed over without any disk lookup.
            if (parameters.SchemasToSkip != null)
            {
                AddSchemas(parameters.SchemasToSkip);
            }

            ReferencePaths = new List<string>();
            var refPaths = parameters.RefPaths;
            // Calling Count() enumerates the paths. An empty collection leaves ReferencePaths as
            // the empty list created just before.
            if (refPaths != null && refPaths.Count() > 0)
            {
                ReferencePaths = refPaths;
            }

            if (parameters.OnSearchingForSchemaEvent != null)
            { 
                m_onSearchingForSchema += parameters.OnSearchingForSchemaEvent;
            }

            if (parameters.OnSearchedForSchemaEvent != null)
            {
                m_onSearchedForSchema += parameters.OnSearchedForSchemaEvent;
            }

            BuildSupplementedSchemas = parameters.BuildSupplementedSchemas;

            SearchErrors = new List<ErrorInfo>();
            m_missingSchemaFullNames = new List<string>();
            // The whole search runs in the constructor. SearchSucceeded is false if the start file
            // cannot be read or if any error was recorded.
            SearchSucceeded = FindSchemaAndReferences(parameters.SchemaFilePath);
        }

        #endregion

        #region private methods

        /// <summary>
        /// This is a depth-first walk. schemaChain holds the full names on the current path, from
        /// the root down to this schema, and is used to detect cycles. Each entry added is removed
        /// again before the method returns to its caller.
        /// </summary>
        private bool FindSchemaAndReferences(string schemaFileName, string schemaFullName, List<string> schemaChain, bool isSupplemental)
        {
            SchemaReferenceInfo[] references = SchemaLoadHelper.GetSchemaReferences(schemaFileName);

            // A schema with no references is a leaf. Its supplements are still searched, and it is
            // recorded as found.
            if (references == null || references.Length == 0)
            {
                FindSupplementalSchemas(isSupplemental, schemaFullName, schemaChain);

                if (!m_foundSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundSchemas.Add(schemaFullName);
                }

                if (IsSupplementalSchemaName(schemaFullName))
                {
                    if (!m_foundSupplementalSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    {
                        m_foundSupplementalSchemas.Add(schemaFullName);
                    }
                }
                else
                {
                    if (!m_foundPrimarySchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    {
                        m_foundPrimarySchemas.Add(schemaFullName);
                    }
                }

                return 0 == this.SearchErrors.Count;
            }

            List<string> localReferences = new List<string>();

            foreach (SchemaReferenceInfo reference in references)
            {
                // Two references with the same name in one file, for example A.01.00 and A.02.00,
                // are reported as a duplicate, and only the first one is followed.
                if (localReferences.Contains(reference.Name, StringComparer.OrdinalIgnoreCase))
                {
                    this.SearchErrors.Add(new ErrorInfo(schemaFileName, SearchErrorType.DuplicateSchemaReference, reference, schemaChain, reference.Name));
                    continue;
                }
                else
                {
                    localReferences.Add(reference.Name);
                }

                string refSchemaFullname = reference.FullName;

                // A reference back to a schema already on the current path is a cycle. It throws
                // unless it matches one of the OpenPlant patterns that are tolerated.
                if (schemaChain.Contains(refSchemaFullname, StringComparer.OrdinalIgnoreCase))
                {   // We have a circular reference.... Attempt to workaround several well known circular references scenarios found in our OpenPlant ECSchemas.
                    if (!IsCircularReferenceSpecialCase(schemaFileName, refSchemaFullname, schemaChain))
                    {
                        throw ThrowingPolicy.Apply(new ProgrammerException("Circular schema reference detected. Schema referenced: {0}", schemaFileName));
                    }
                    continue;
                }
                else if (StandardSchemas.IsStandardSchema(reference.Name) || m_foundSchemas.Contains(refSchemaFullname, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                SearchingForSchemaEventArgs schemaSearchingEventArgs = new SearchingForSchemaEventArgs(reference);
                this.RaiseSearchingForSchema(schemaSearchingEventArgs);

                // This check is repeated after the event, because the handler may have set Skip.
                if (m_foundSchemas.Contains(refSchemaFullname, StringComparer.OrdinalIgnoreCase) || schemaSearchingEventArgs.Skip)    // May be set by event handler.
                {
                    continue;
                }

                string referenceSchemaPath;
                IEnumerable<string> alternateSchemaPaths;
                SearchResult result = this.FindPrimarySchemaInFileDirectory(reference.Name, reference.Version, out referenceSchemaPath, out alternateSchemaPaths, schemaSearchingEventArgs.MatchType);

                SearchedForSchemaEventArgs schemaSearchedEventArgs = new SearchedForSchemaEventArgs(reference, referenceSchemaPath, alternateSchemaPaths, result);
                this.RaiseSearchedForSchema(schemaSearchedEventArgs);

                // The path in the event arguments wins over the search result, so a handler can
                // supply a file or clear it. An empty path records the reference as missing, once
                // per full name.
                if (string.IsNullOrEmpty(schemaSearchedEventArgs.SchemaFilePath))
                {
                    if (!m_missingSchemaFullNames.Contains(reference.FullName, StringComparer.OrdinalIgnoreCase))
                    {
                        this.SearchErrors.Add(new ErrorInfo(schemaFileName, SearchErrorType.SchemaNotFound, reference, schemaChain));
                        m_missingSchemaFullNames.Add(reference.FullName);
                    }
                    continue;
                }

                referenceSchemaPath = schemaSearchedEventArgs.SchemaFilePath;

                // A path supplied by a handler that does not exist, or that contains a schema with
                // a different name, throws instead of being reported.
                if (!File.Exists(referenceSchemaPath) || !SameSchema(referenceSchemaPath, reference.Name))
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Invalid file path\r\nFile: {0}\r\nSchema: {1}", referenceSchemaPath, reference.Name));
                }

                // The directory of each found reference becomes a search path, so later references
                // can be found next to files already located.
                AddReferencePath(referenceSchemaPath);

                schemaChain.Add(refSchemaFullname);
                // A false result only means that some error exists so far, because SearchErrors is
                // shared. Siblings are still visited and the overall result comes from the final
                // count.
                bool result3 = this.FindSchemaAndReferences(referenceSchemaPath, refSchemaFullname, schemaChain, false);
                if (!result3)
                {
                    schemaChain.Remove(refSchemaFullname);
                    continue;
                }
                schemaChain.Remove(refSchemaFullname);
            }

            localReferences.Clear();

            // Supplements are searched after all references, so their search can use directories
            // added while references were resolved.
            FindSupplementalSchemas(isSupplemental, schemaFullName, schemaChain);

            // A schema is recorded only after its whole subtree is done, so FoundSchemas lists
            // dependencies before the schemas that use them.
            if (!m_foundSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
            {
                m_foundSchemas.Add(schemaFullName);
            }

            if (IsSupplementalSchemaName(schemaFullName))
            {
                if (!m_foundSupplementalSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundSupplementalSchemas.Add(schemaFullName);
                }
            }
            else
            {
                if (!m_foundPrimarySchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundPrimarySchemas.Add(schemaFullName);
                }
            }

            // The count covers errors from the entire walk so far, not just from this schema.
            return 0 == this.SearchErrors.Count;
        }

        private static bool IsSupplementalSchemaName(string schemaFullName)
        {
            // Classification is by name: any full name containing "_supplemental", in any case,
            // counts as supplemental.
            return !(-1 == schemaFullName.IndexOf("_supplemental", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Workaround for a known circular reference cases in our ECSchemas.
        /// </summary>
        /// <param name="schemaFileName"></param>
        /// <param name="referenceFullName"></param>
        private static bool IsCircularReferenceSpecialCase(string schemaFileName, string referenceFullName, List<string> schemaChain)
        {
            bool isCircularReferenceSpecialCase = false;
            // The dots in these patterns are unescaped, so they match any character. The two digit
            // groups stand for the major and minor version in the file name.
            if (Regex.IsMatch(schemaFileName, "OpenPlant_Supplemental_Mapping_OPPID.\\d{2}.\\d{2}.ecschema.xml$", RegexOptions.IgnoreCase) &&
                referenceFullName.StartsWith("OpenPlant_PID.", StringComparison.OrdinalIgnoreCase))
            {
                isCircularReferenceSpecialCase = true;
            }
            else if (Regex.IsMatch(schemaFileName, "OpenPlant_PID.\\d{2}.\\d{2}.ecschema.xml$", RegexOptions.IgnoreCase) &&
                referenceFullName.StartsWith("OpenPlant.", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string schemaChainElement in schemaChain)
                {
                    if (schemaChainElement.StartsWith("OpenPlant_Supplemental_Mapping_OPPID.", StringComparison.OrdinalIgnoreCase))
                    {
                        isCircularReferenceSpecialCase = true;
                        break;
                    }
                }
            }
            return isCircularReferenceSpecialCase;
        }

        private bool FindSchemaAndReferences(string schemaFileName)
        {
            bool status = false;
            var schemaChain = new List<string>();

            // A file that cannot be read as a schema yields null, and the search returns false
            // with no error recorded.
            SchemaFileInfo startSchema = ECObjects.SchemaInfoFromFilePath(schemaFileName);

            if (startSchema != null)
            {
                string schemaFullName = ECObjects.FormatFullSchemaName(startSchema.SchemaName, startSchema.VersionMajor, startSchema.VersionMinor);

                schemaChain.Add(schemaFullName);

                // The start file's own directory is always searched, even when no reference paths
                // were given.
                AddReferencePath(schemaFileName);

                status = FindSchemaAndReferences(schemaFileName, schemaFullName, schemaChain, startSchema.IsSupplemental);
            }

            return status;
        }

        private bool FindSupplementalSchemas(bool isSupplemental, string schemaFullName, List<string> schemaChain)
        {
            // Supplements are searched only for primary schemas, so a supplement's own supplements
            // are never searched.
            if (!isSupplemental)
            {
                string schemaName;
                int major, minor;
                ECObjects.ParseFullSchemaName(out schemaName, out major, out minor, schemaFullName);

                // Every call scans all reference directories again, so the cost grows with both
                // the number of schemas and the number of files.
                IEnumerable<string> fileNames = GetFiles("*.ecschema.xml");

                foreach (string fileName in fileNames)
                {
                    var schemaInfo = ECObjects.SchemaInfoFromFilePath(fileName);
                    if (null != schemaInfo)
                    {
                        // Matching is by name prefix, so schema "A" picks up "A_Supplemental_X" of
                        // any version.
                        if (schemaInfo.IsSupplemental && schemaInfo.SchemaName.StartsWith(schemaName + "_Supplemental", StringComparison.OrdinalIgnoreCase))
                        {
                            string supplementalSchemaFullname = ECObjects.FormatFullSchemaName(schemaInfo.SchemaName, schemaInfo.VersionMajor, schemaInfo.VersionMinor);

                            schemaChain.Add(supplementalSchemaFullname);

                            // The first failure stops the remaining supplements. Because errors
                            // accumulate, once any error exists every later supplement returns
                            // false.
                            if (!FindSchemaAndReferences(fileName, supplementalSchemaFullname, schemaChain, true))
                            {
                                schemaChain.Remove(supplementalSchemaFullname);
                                return false;
                            }
                            schemaChain.Remove(supplementalSchemaFullname);
                        }
                    }
                }
            }

            return true;
        }

        #endregion


        #region public instance methods

        /// <summary>
        /// Adds a specified reference path to find references within.
        /// </summary>
        /// <param name="foundPath">Full name and path of the referenced schema file (will be normalized as a directory by removing file name component).</param>
        public void AddReferencePath(string foundPath)
        {
            // A file path is reduced to its directory. A directory path is kept as given, and a
            // path that is neither is dropped silently.
            if (File.Exists(foundPath))
            {
                foundPath = Path.GetDirectoryName(foundPath);
            }

            if (m_referencePaths.Contains(foundPath, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            if (Directory.Exists(foundPath))
            {
                m_referencePaths.Add(foundPath);
            }
        }

        /// <summary>
        /// Adds a collection of reference paths to the already added paths used to find referenced schemas.
        /// </summary>
        /// <param name="referencePaths">The additional reference paths to use to find referenced schemas.</param>
        public void AddReferencePaths(IEnumerable<String> referencePaths)
        {
            if (referencePaths != null && referencePaths.Count() > 0)
            {
                foreach (string path in referencePaths)
                {
                    AddReferencePath(path);
                }
            }
        }

        /// <summary>
        /// Used to add schemas that are already loaded but not yet added to the list of schemas.
        /// </summary>
        public void AddSchemaAndReferences(IECSchema ecSchema)
        {
            if (ecSchema == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));
            }

            // A schema already recorded stops the recursion here, which also ends cycles among
            // loaded schemas.
            if (m_foundSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            // This check can never be false, because of the early return above.
            if (!m_foundSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
            {
                m_foundSchemas.Add(ecSchema.FullName);
            }

            if (SupplementalSchemaMetaData.IsSupplemental(ecSchema))
            {
                if (!m_foundSupplementalSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundSupplementalSchemas.Add(ecSchema.FullName);
                }
            }
            else
            {
                if (!m_foundPrimarySchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundPrimarySchemas.Add(ecSchema.FullName);
                }
            }

            IECSchema[] additionalSchemas = ecSchema.GetReferencedSchemas();

            if (additionalSchemas == null)
            {
                return;
            }

            foreach (IECSchema schema in additionalSchemas)
            {
                AddSchemaAndReferences(schema);
            }
        }

        /// <summary>
        /// Adds additional schemas to the SchemaReferenceFinder that have already been accounted for.
        /// </summary>
        /// <param name="schemasAccountedFor">The additional loaded schemas.</param>
        /// <remarks>This is the same as calling AddSchemaAndReferences for each schema in the
        /// list.</remarks>
        public void AddSchemas(IEnumerable<IECSchema> schemasAccountedFor)
        {
            foreach (IECSchema ecSchema in schemasAccountedFor)
            {
                AddSchemaAndReferences(ecSchema);
            }
        }

        private static bool SameSchema(string schemaFilePath, string schemaName)
        {
            bool result = false;
            SchemaFileInfo schemaInfo = ECObjects.SchemaInfoFromFilePath(schemaFilePath);

            if (schemaInfo != null)
            {
                result = String.Equals(schemaInfo.SchemaName, schemaName, StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }

        #endregion

        #region private helpers

        private bool RaiseSearchingForSchema(SearchingForSchemaEventArgs e)
        {
            if (this.m_onSearchingForSchema != null)
            {
                this.m_onSearchingForSchema(this, e);
                return true;
            }
            return false;
        }

        private bool RaiseSearchedForSchema(SearchedForSchemaEventArgs e)
        {
            if (this.m_onSearchedForSchema != null)
            {
                this.m_onSearchedForSchema(this, e);
                return true;
            }
            return false;
        }

        private SearchResult FindPrimarySchemaInFileDirectory(string refSchemaName, string refSchemaVersionString, out string referenceSchemaPath, out IEnumerable<string> alternateSchemaPaths, SchemaMatchType matchType)
        {
            alternateSchemaPaths = null;
            var otherVersions = new List<string>();
            referenceSchemaPath = string.Empty;

            IEnumerable<string> fileNames = GetFiles("*.ecschema.xml");
            if (fileNames == null || fileNames.Count() == 0)
            {
                return SearchResult.SchemaNotFound;
            }

            int requestedMajorVersion;
            int requestedMinorVersion;
            // The requested version string is parsed into major and minor numbers. For example,
            // "01.03" gives major 1 and minor 3.
            ECSchemaXmlReader.ParseVersionNumber(out requestedMajorVersion, out requestedMinorVersion, refSchemaVersionString);

            SchemaFileInfo schemaInfo = null;

            foreach (string schemaFileName in fileNames)
            {
                var otherSchemaInfo = ECObjects.SchemaInfoFromFilePath(schemaFileName);
                if (otherSchemaInfo != null)
                {					// Use a case-insensitive comparision.  Some of our schemas are mapped to % root aliases
									// that if not case-insensitive would not be found.
					if (string.Compare(refSchemaName, otherSchemaInfo.SchemaName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Exact takes the first file with the same major and minor and stops the
                        // search. Among duplicate files, the one found first in directory order
                        // wins.
                        if (SchemaMatchType.Exact == matchType && otherSchemaInfo.VersionMajor == requestedMajorVersion && otherSchemaInfo.VersionMinor == requestedMinorVersion)
                        {
                            // Exact match.
                            schemaInfo = otherSchemaInfo;
                            break;
                        }
                        else if (SchemaMatchType.LatestCompatible == matchType)
                        {
                            // LatestCompatible keeps the highest minor within the requested major.
                            // Asking for 1.2 with files 1.1, 1.3 and 1.5 present selects 1.5; 1.1
                            // is never considered and 1.3 is kept as an alternate.
                            if (otherSchemaInfo.VersionMajor == requestedMajorVersion && otherSchemaInfo.VersionMinor >= requestedMinorVersion)
                            {
                                // Compatible...
                                if (null == schemaInfo)
                                {
                                    schemaInfo = otherSchemaInfo;
                                }
                                else if (otherSchemaInfo.VersionMinor > schemaInfo.VersionMinor)
                                {
                                    // Other version is out.  Use this one instead.
                                    otherVersions.Add(schemaInfo.FileName);
                                    schemaInfo = otherSchemaInfo;
                                }
                                else
                                {
                                    // Current version is still valid, save off this one.
                                    otherVersions.Add(otherSchemaInfo.FileName);
                                }
                            }
                        }
                        else if (SchemaMatchType.Latest == matchType)
                        {
                            // Latest ignores the requested version. With 1.5 and 2.0 present,
                            // asking for 1.2 selects 2.0, which GetSearchResult then reports as
                            // IncompatibleFound.
                            if (null == schemaInfo)
                            {
                                schemaInfo = otherSchemaInfo;
                            }
                            else if (otherSchemaInfo.VersionMajor > schemaInfo.VersionMajor ||
                                     (otherSchemaInfo.VersionMajor == schemaInfo.VersionMajor && otherSchemaInfo.VersionMinor > schemaInfo.VersionMinor))
                            {
                                // Other version is out.  Use this one instead.
                                otherVersions.Add(schemaInfo.FileName);
                                schemaInfo = otherSchemaInfo;
                            }
                            else
                            {
                                // Current version is still valid, save off this one.
                                otherVersions.Add(otherSchemaInfo.FileName);
                            }
                        }
                    }
                }
            }

            // No file matched the name or the version rule. Any other versions collected along the
            // way are discarded.
            if (null == schemaInfo)
            {
                return SearchResult.SchemaNotFound;
            }

            referenceSchemaPath = schemaInfo.FileName;
            alternateSchemaPaths = otherVersions;

            return GetSearchResult(requestedMajorVersion, requestedMinorVersion, schemaInfo.VersionMajor, schemaInfo.VersionMinor);
        }

        private static SearchResult GetSearchResult(int desiredMajorVersion, int desiredMinorVersion, int foundMajorVersion, int foundMinorVersion)
        {
            // A lower minor version, or any difference in major version, is reported as
            // IncompatibleFound. For example, wanting 1.4 and finding 1.2 gives IncompatibleFound.
            if (desiredMajorVersion == foundMajorVersion)
            {
                if (desiredMinorVersion == foundMinorVersion)
                {
                    return SearchResult.ExactSchemaFound;
                }
                else if (foundMinorVersion > desiredMinorVersion)
                {
                    return SearchResult.LatestCompatibleFound;
                }
            }

            return SearchResult.IncompatibleFound;
        }

        private IEnumerable<string> GetFiles(string fileNameTemplate)
        {
            var directories = Directories;

            if (directories == null)
            {
                return null;
            }

            var fileList = new List<string>();

            foreach (string directory in directories)
            {
                if (!Directory.Exists(directory))
                {
                    continue;
                }

                // The search covers only the top directory, not subdirectories, and the order of
                // results follows the file system.
                string[] files = Directory.GetFiles(directory, fileNameTemplate);

                if (files == null || files.Length <= 0)
                {
                    continue;
                }

                fileList.AddRange(files);
            }

            return fileList;
        }

        private IEnumerable<string> Directories
        {
            get
            {
                if (m_referencePaths != null)
                {
                    return FilterDirectories(m_referencePaths);
                }
                return new string[] { };
            }
        }

        private static IEnumerable<string> FilterDirectories(IEnumerable<string> directoryCollection)
        {
            // Distinct compares paths case-sensitively, so the same directory written in two
            // letter cases is scanned twice. Directories deleted after they were registered are
            // filtered out here.
            IEnumerable<string> filteredResult = directoryCollection.Distinct().Cast<string>().Where(directory => Directory.Exists(directory));
            return filteredResult;
        }
        #endregion

    }
}
