/*
 * Resolves one schema file and, recursively, every schema file it references, plus the
 * supplemental schemas of each. It records their full names ("Name.Major.Minor") in the found
 * lists. The constructor seeds the state and runs the whole search at once; the outcome is left in
 * SearchSucceeded and SearchErrors. Referenced files are looked up by wildcard and regex in the
 * reference directories. That directory list grows as each located file's directory is added, so
 * later lookups also search beside files already found. A chain of full names on the current
 * recursion path detects circular references. Two caller-supplied handlers run around each lookup
 * and can skip it, change its match type or replace the file path chosen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Internal;
using Bentley.Exceptions;

namespace Bentley.ECObjects
{
    /// <summary>
    /// Context class used for loading schemas and all referenced schemas including their related supplemental schemas.
    /// </summary>
    public class SchemaLoadContext
    {
        /// <summary>
        /// Full names of every schema already accounted for, whether located on disk during the
        /// search or pre-seeded from SchemasToSkip; a reference already listed here is not searched
        /// for again, and all lookups compare case-insensitively.
        /// </summary>
        private IList<string> m_foundSchemas; //schemas found that match the schema name, version at least version
        /// <summary>
        /// During the search a name counts as primary when it lacks "_supplemental", but
        /// AddSchemaAndReferences decides by the schema's supplemental metadata instead.
        /// </summary>
        private IList<string> m_foundPrimarySchemas; //primary schemas found
        private IList<string> m_foundSupplementalSchemas; //supplemental schemas found
        /// <summary>
        /// Search directories; starts from RefPaths and gains the directory of the root file and of
        /// each located reference file, without case-insensitive duplicates.
        /// </summary>
        private IList<string> m_referencePaths = new List<string>();
        private SearchingForSchema m_onSearchingForSchema = null;
        private SearchedForSchema m_onSearchedForSchema = null;
        /// <summary>
        /// Full names already reported as SchemaNotFound, so a schema referenced from several files
        /// produces a single error.
        /// </summary>
        private IList<string> m_missingSchemaFullNames = null; //avoid duplicate missing schema errors

        /// <summary>
        /// Set/Get the list of reference paths used to find referenced schemas.
        /// </summary>
        public IEnumerable<string> ReferencePaths
        {
            // Returns a copy, so callers cannot alter the search directories through this list.
            get { return new List<string>(m_referencePaths); }
            private set
            {
                if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }

                this.m_referencePaths = new List<string>(value);
            }
        }

        private SearchPathSchemaFileLocater m_schemaLocater = null;

        /// <summary>
        /// Get the SearchPathSchemaFileLocater used to find referenced schemas.
        /// </summary>
        public SearchPathSchemaFileLocater SchemaLocater
        {
            get
            {
                // Built on first access from the reference paths as they are at that moment,
                // joined with ';'; once cached, it does not see paths added later.
                if (m_schemaLocater == null)
                {
                    m_schemaLocater = new SearchPathSchemaFileLocater(String.Join(";", m_referencePaths), BuildSupplementedSchemas);
                    return m_schemaLocater;
                }
                else
                {
                    return m_schemaLocater;
                }
            }
        }

        /// <summary>
        /// Copied from the options and only handed on to the locater.
        /// </summary>
        private bool BuildSupplementedSchemas { get; set; }        

        /// <summary>
        /// Contains the list of all schemas found, paths to schemas and their supplemental counterparts if applicable
        /// </summary>
        public ICollection<string> FoundSchemas
        {
            get
            {
                // Returns a copy; the same holds for the other two found lists.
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
        /// Contains the list of primary schemas found referenced by the schema to be loaded.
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
        /// Contains the list of supplemental schemas found referenced in this context.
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

        /// <summary>
        /// Indicates the success result of the requested schema load
        /// </summary>
        public bool SearchSucceeded
        {
            get;
            private set;
        }

        /// <summary>
        /// A list of error if the search failed.  Empty, if success.
        /// </summary>
        public ICollection<ErrorInfo> SearchErrors
        {
            get;
            private set;
        }        

        #region IConstructors

        /// <summary>
        /// Constructor for defining context
        /// </summary>
        /// <param name="parameters">The parameters of the requested schema load.</param>
        public SchemaLoadContext(SchemaLoadContextOptions parameters)
        {
            SearchSucceeded = false;

            // The root file path is required; everything else in the options may be absent.
            if (String.IsNullOrEmpty(parameters.SchemaFilePath))
            {
                throw ThrowingPolicy.Apply(new ArgumentException("The schema file path passed in to the parameters was null or empty.", "parameters"));
            }

            // The lists must exist before AddSchemas, which writes into them; pre-seeded schemas
            // and their references are then skipped by the search.
            FoundSchemas = new List<string>();
            FoundPrimarySchemas = new List<string>();
            FoundSupplementalSchemas = new List<string>();

            if (parameters.SchemasToSkip != null)
            {
                AddSchemas(parameters.SchemasToSkip);
            }

            // Starts empty so the list is never null; an empty or null RefPaths keeps it empty,
            // and the root file's directory is added when the search starts.
            this.ReferencePaths = new List<string>();

            IEnumerable<string> refPaths = parameters.RefPaths;
            if (refPaths != null && refPaths.Count() > 0)
            {
                this.ReferencePaths = refPaths;
            }

            if (parameters.OnSearchingForSchemaEvent != null)
            {
                this.m_onSearchingForSchema += parameters.OnSearchingForSchemaEvent;
            }

            if (parameters.OnSearchedForSchemaEvent != null)
            {
                this.m_onSearchedForSchema += parameters.OnSearchedForSchemaEvent;
            }

            this.BuildSupplementedSchemas = parameters.BuildSupplementedSchemas;
            this.SearchErrors = new List<ErrorInfo>();
            m_missingSchemaFullNames = new List<string>();
            // The search runs inside the constructor, so the found lists, errors and reference
            // paths are complete once construction returns.
            SearchSucceeded = FindSchemaAndReferences(parameters.SchemaFilePath);
        }

        #endregion

        /// <summary>
        /// Builds the wildcard pattern for Directory.GetFiles. Version parts are used only when
        /// versionString contains two digits, any character, two digits; "01.03" gives major "01"
        /// and minor "03", otherwise both stay "*". For schema Foo, Exact gives
        /// "Foo.01.03.ecschema.xml", LatestCompatible gives "Foo.01.*.ecschema.xml" and Latest
        /// gives "Foo.*.*.ecschema.xml". Any other match type returns null.
        /// </summary>
        internal static string GetFileNameTemplate(string schemaName, string versionString, SchemaMatchType matchType)
        {
            string filenameTemplate = null;
            
            String versionMajor = "*";
            String versionMinor = "*";
            if (Regex.IsMatch(versionString, @"\d{2}.\d{2}"))
            {
                versionMajor = versionString.Substring(0, 2);
                versionMinor = versionString.Substring(3, 2);
            }

            if (SchemaMatchType.Exact == matchType)
            {
                filenameTemplate = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.ecschema.xml", schemaName, versionMajor, versionMinor);
            }
            else if (SchemaMatchType.LatestCompatible == matchType)
            {
                filenameTemplate = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.*.ecschema.xml", schemaName, versionMajor);
            }
            else if (SchemaMatchType.Latest == matchType)
            {
                filenameTemplate = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.*.*.ecschema.xml", schemaName);
            }

            return filenameTemplate;
        }

        /// <summary>
        /// Builds the regex that filters the wildcard results, anchored at a path separator or the
        /// start and at the end, ignoring case. With a two-digit version, Exact embeds
        /// versionString as given. LatestCompatible fixes the major and allows the minor given or
        /// above. Latest, or a version string that does not match, accepts any two-digit major and
        /// minor.
        /// </summary>
        internal static Regex GetFileNameRegex(string schemaName, string versionString, SchemaMatchType matchType)
        {
            String versionMajor = @"\d{2}";
            string versionMinor = @"\d{2}";            

            if (Regex.IsMatch(versionString, @"\d{2}.\d{2}"))
            {
                //If we want to exactly match the version string, do that
                if (SchemaMatchType.Exact == matchType)
                {
                    return new Regex(String.Format(System.Globalization.CultureInfo.InvariantCulture, @"(\\|^|/){0}.{1}.{2}$", schemaName, versionString, "ecschema.xml"), RegexOptions.IgnoreCase);
                }

                // Handle the case of LatestCompatible and Latest. If there is a configured preference that the schemas are an most specific path then this is irrelevent but for backwards
                // compatability with people not using search paths or more specific paths we must contnue until search paths are amended.
                String[] versionStrings = versionString.Split('.');
                if (SchemaMatchType.LatestCompatible == matchType)
                {
                    // For "01.08" the major stays "01" and the minor becomes the range expression
                    // built below.
                    versionMajor = versionStrings[0];
                    versionMinor = versionStrings[1];
                    versionMinor = GetMinorVersionLatestCompatibleRegex(versionMinor);
                }
            }

            return new Regex(String.Format(System.Globalization.CultureInfo.InvariantCulture, @"(\\|^|/){0}.{1}.{2}.{3}$", schemaName, versionMajor, versionMinor, "ecschema.xml"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets a regular expression that can be used to find any schema with a compatible minor version.  For example, a regex built with versionMinor = 08 will
        /// find schemas with minor versions 08 and 09, but not 07 or 10.
        /// </summary>
        /// <param name="versionMinor"></param>
        /// <returns></returns>
        private static string GetMinorVersionLatestCompatibleRegex(string versionMinor)
        {
            // Accepts the given minor or a higher one as two digits. For "08", the tens digit '0'
            // is incremented by character arithmetic, giving "(([1-9]{1}[0-9]{1})|(0[8-9]{1}))",
            // which matches 08, 09 and 10 through 99. A tens digit of '9' is handled apart because
            // '9'+1 is not a digit; "93" gives "9[3-9]{1}", matching 93 to 99.
            if (versionMinor[0] == '9')
            {
                return "9[" + versionMinor[1] + "-9]{1}";
            }
            else
            {
                return "(([" + (char)(versionMinor[0] + 1) + "-9]{1}[0-9]{1})|(" + versionMinor[0] + "[" + versionMinor[1] + "-9]{1}))";
            }
        }

        internal static string GetSupplementalFileNameTemplate(string primarySchemaName)
        {
            //MapPoint_Supplemental*.*.*.ecschema.xml
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}_Supplemental*.*.*.ecschema.xml", primarySchemaName);
        }

        internal static Regex GetSupplementalFileNameRegex(string primarySchemaName)
        {
            // Requires "_Supplemental" followed by zero or more "_identifier" segments, then
            // two-digit major and minor. "Foo_Supplemental_Mapping.01.00.ecschema.xml" matches,
            // while "Foo_SupplementalX.01.00.ecschema.xml" does not.
            return new Regex(String.Format(System.Globalization.CultureInfo.InvariantCulture, @"(\\|^|/){0}_Supplemental(_[A-Za-z_]+[A-Za-z0-9_]*)*.{1}.{1}.ecschema.xml$", primarySchemaName, "\\d{2}"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Recursive core: handles each reference of schemaFileName, then this schema's
        /// supplementals, and only then records the schema itself. Newly found names therefore land
        /// in the found lists after their references and supplementals. schemaChain holds the full
        /// names on the current path from the root. A file without references returns true.
        /// Otherwise the result is whether SearchErrors is still empty, counted over the whole
        /// search so far and not only this branch.
        /// </summary>
        private bool FindSchemaAndReferences(string schemaFileName, string schemaFullName, List<string> schemaChain, bool isSupplemental)
        {
            ////Check all of this schema's references
            SchemaReferenceInfo[] referencesArray = SchemaLoadHelper.GetSchemaReferences(schemaFileName);

            // schema has no references, add the references to the context lists
            if (referencesArray == null || referencesArray.Length == 0)
            {
                // A schema without references is still checked for supplementals, unless it is
                // itself a supplemental.
                FindSupplementalSchemas(isSupplemental, schemaFullName, schemaChain);
                if (!m_foundSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    m_foundSchemas.Add(schemaFullName);

                if (IsSupplementalSchemaName(schemaFullName))
                {
                    if (!m_foundSupplementalSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                        m_foundSupplementalSchemas.Add(schemaFullName);
                }
                else if (!m_foundPrimarySchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    m_foundPrimarySchemas.Add(schemaFullName);
                return true;
            }
            // schema has references, check each reference and recursively add references
            // if we get to an end, remove most recent and keep looking.
            else
            {
                List<string> tmpReferenceNameList = new List<string>();

                foreach (SchemaReferenceInfo reference in referencesArray)
                {
                    // A second reference to the same name, whatever its version, is reported as
                    // DuplicateSchemaReference and the first one wins.
                    if (tmpReferenceNameList.Contains(reference.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        SearchErrors.Add(new ErrorInfo(schemaFileName, SearchErrorType.DuplicateSchemaReference,
                            reference, schemaChain, reference.Name));
                        continue;
                    }
                    else
                        tmpReferenceNameList.Add(reference.Name);

                    // FullName includes the version, so the cycle and found checks below are per
                    // version.
                    String referenceFullName = reference.FullName;

                    // if we've already found this one
                    if (schemaChain.Contains(referenceFullName, StringComparer.OrdinalIgnoreCase))
                    {
                        // We have to handle the special case recently introduced where we have
                        // a <build> supplemental mapping that is dependent on an <client> mmaster and an <client> master or supplemental mapping that depends on the <build> mapping
                        // to be deployed first.  The easiest thing to do is to allow just this one case to pass.
                        // OpenPlant_Supplemental_Mapping_OPPID -> OpenPlant_PID -> OpenPlant.<client>_Supplemental_Mapping_OPPID
                        if (IsCircularReferenceSpecialCase(schemaFileName, referenceFullName, schemaChain))
                        {
                            continue;
                        }

                        throw ThrowingPolicy.Apply(new ProgrammerException("Circular schema reference detected. Schema referenced: {0}", schemaFileName));
                    }

                    // If it's from a Standard set it's not on the disk, so we don't find it later.  Just
                    // skip it and carry on.
                    if (StandardSchemas.IsStandardSchema(reference.Name))
                    {
                        continue;
                    }

                    // if we've already found, found this so continue
                    if (m_foundSchemas.Contains(referenceFullName, StringComparer.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // The handler may add to the found lists (for example via AddSchemas), set
                    // Skip, or change MatchType, which then drives the wildcard and regex used for
                    // the lookup.
                    SearchingForSchemaEventArgs searchingArgs = new SearchingForSchemaEventArgs(reference);
                    RaiseSearchingForSchema(searchingArgs);

                    // the searching event may have changed the list of found schemas
                    // check here to save extra work below
                    if (m_foundSchemas.Contains(referenceFullName, StringComparer.OrdinalIgnoreCase) || searchingArgs.Skip)
                    {
                        continue;
                    }

                    string referenceSchemaPath;
                    IEnumerable<string> alternateSchemaPaths;
                    // On return, referenceSchemaPath is the best candidate or empty, and
                    // alternateSchemaPaths holds the other candidates.
                    SearchResult searchResult = FindPrimarySchemaInFileDirectory(reference.Name, reference.Version, out referenceSchemaPath, out alternateSchemaPaths, searchingArgs.MatchType);

                    SearchedForSchemaEventArgs searchedArgs = new SearchedForSchemaEventArgs(reference, referenceSchemaPath, alternateSchemaPaths, searchResult);
                    // The handler may replace SchemaFilePath. A path that came back with
                    // IncompatibleFound is still followed unless the handler clears it.
                    RaiseSearchedForSchema(searchedArgs);

                    // An empty path is recorded as SchemaNotFound and the remaining references are
                    // still processed, so one search can report several errors.
                    if (String.IsNullOrEmpty(searchedArgs.SchemaFilePath))
                    {
                        // we only want to log about one occurrence of the missing schema, regardless of how many schemas refer to it
                        // so check if it hasn't been logged before
                        if (!m_missingSchemaFullNames.Contains(reference.FullName, StringComparer.OrdinalIgnoreCase))
                        {
                            SearchErrors.Add(new ErrorInfo(schemaFileName, SearchErrorType.SchemaNotFound,
                                reference, schemaChain));
                            m_missingSchemaFullNames.Add(reference.FullName);
                        }
                        continue;
                    }
                    else
                    {
                        referenceSchemaPath = searchedArgs.SchemaFilePath;
                    }

                    // Checks the chosen path, including one supplied by a handler: the file must
                    // exist and the name part of its file name must equal the reference name; the
                    // version is not compared.
                    if (!File.Exists(referenceSchemaPath) || !SameSchema(referenceSchemaPath, reference.Name))
                        throw ThrowingPolicy.Apply(new ProgrammerException("Invalid file path\r\nFile: {0}\r\nSchema: {1}", referenceSchemaPath, reference.Name));

                    // Adds the file's directory to the search directories, so schemas it
                    // references can be found next to it.
                    AddReferencePath(referenceSchemaPath);
                    // Pushed before recursing so the cycle check sees it, and popped afterwards
                    // whatever the result, keeping the chain equal to the current path.
                    schemaChain.Add(referenceFullName);

                    if (!FindSchemaAndReferences(referenceSchemaPath, referenceFullName, schemaChain, false))
                    {
                        schemaChain.Remove(referenceFullName);
                    }
                    else
                    {
                        schemaChain.Remove(referenceFullName);
                    }
                }
                //made it through all references we have found and loaded and parsed this schema
                tmpReferenceNameList.Clear();

                // Supplementals follow the references, so their own references resolve against
                // directories already gathered.
                FindSupplementalSchemas(isSupplemental, schemaFullName, schemaChain);
                if (!m_foundSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    m_foundSchemas.Add(schemaFullName);

                if (IsSupplementalSchemaName(schemaFullName))
                {
                    if (!m_foundSupplementalSchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                        m_foundSupplementalSchemas.Add(schemaFullName);
                }
                else if (!m_foundPrimarySchemas.Contains(schemaFullName, StringComparer.OrdinalIgnoreCase))
                    m_foundPrimarySchemas.Add(schemaFullName);
                return (0 == this.SearchErrors.Count);
            }
        }

        /// <summary>
        /// Case-insensitive substring test anywhere in the full name, so "Foo_SupplementalX.01.00"
        /// also counts.
        /// </summary>
        private static bool IsSupplementalSchemaName(string schemaFullName)
        {
            return (-1 != schemaFullName.IndexOf("_supplemental", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Allows two cycles by name. First: the file is the hard-coded supplemental mapping schema
        /// and the reference is the PID schema. Second: the file is the PID schema, the reference
        /// starts with the base name, and the mapping schema is already on the chain. Both file
        /// checks need two-digit versions and the ".ecschema.xml" ending.
        /// </summary>
        private static bool IsCircularReferenceSpecialCase(string schemaFileName, string referenceFullName, List<string> schemaChain)
        {
            if (Regex.IsMatch(schemaFileName, @"OpenPlant_Supplemental_Mapping_OPPID.\d{2}.\d{2}.ecschema.xml$", RegexOptions.IgnoreCase)
                && referenceFullName.StartsWith("OpenPlant_PID.", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (Regex.IsMatch(schemaFileName, @"OpenPlant_PID.\d{2}.\d{2}.ecschema.xml$", RegexOptions.IgnoreCase)
                && referenceFullName.StartsWith("OpenPlant.", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string schemaInChainName in schemaChain)
                {
                    if (schemaInChainName.StartsWith("OpenPlant_Supplemental_Mapping_OPPID.", StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }

            return false;
        }

        private bool FindSchemaAndReferences(string schemaFileName)
        {
            // Entry point: the chain starts with the root's full name, so a reference back to the
            // root is caught as a cycle.
            List<string> schemaChain = new List<string>();

            String schemaFullName = GetFullNameFromFile(schemaFileName);
            schemaChain.Add(schemaFullName);

            // The root file's directory becomes a search directory, so schemas placed beside it
            // are found.
            AddReferencePath(schemaFileName);

            // The root skips its own supplemental lookup when its file name matches the
            // supplemental pattern built from the part of its full name before the first dot.
            bool skipSupplementalSearch = GetSupplementalFileNameRegex(schemaFullName.Split('.')[0]).IsMatch(schemaFileName);

            return FindSchemaAndReferences(schemaFileName, schemaFullName, schemaChain, skipSupplementalSearch);
        }

        /// <summary>
        /// For a non-supplemental schema, lists wildcard matches for "Name_Supplemental" in all
        /// search directories, keeps those that pass the stricter regex, and searches each with
        /// isSupplemental true. Supplementals are therefore not searched for supplementals of their
        /// own. Stops and returns false at the first supplemental whose search reports errors;
        /// otherwise returns true.
        /// </summary>
        private bool FindSupplementalSchemas(bool isSupplemental, string schemaFullName, List<string> schemaChain)
        {
            string supplementalSchemaFullName;
            //find the supplemental counterparts to the found schemas
            if (!isSupplemental)
            {
                String schemaName = schemaFullName.Split('.')[0];
                var supplementalFiles = GetFiles(GetSupplementalFileNameTemplate(schemaName));

                foreach (string supplementalFileName in supplementalFiles)
                {
                    supplementalSchemaFullName = GetFullNameFromFile(supplementalFileName);

                    Regex regex = GetSupplementalFileNameRegex(schemaName);

                    // Check for a false positive
                    if (regex != null && regex.IsMatch(supplementalFileName))
                    {
                        // Pushed onto the chain during its search, so a supplemental that
                        // references back into the current path is caught as a cycle.
                        schemaChain.Add(supplementalSchemaFullName);
                        if (!FindSchemaAndReferences(supplementalFileName, supplementalSchemaFullName, schemaChain, true))
                        {
                            schemaChain.Remove(supplementalSchemaFullName);
                            return false;
                        }
                        schemaChain.Remove(supplementalSchemaFullName);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Add a possible search path to the references list
        /// </summary>
        /// <param name="foundPath"></param>
        public void AddReferencePath(string foundPath)
        {
            // A file path is turned into its directory; a directory path is used as is.
            if (File.Exists(foundPath))
                foundPath = Path.GetDirectoryName(foundPath);

            // Duplicates are detected case-insensitively; a path that is not an existing directory
            // is ignored.
            if (m_referencePaths.Contains(foundPath, StringComparer.OrdinalIgnoreCase))
                return;

            if (System.IO.Directory.Exists(foundPath))
            {
                m_referencePaths.Add(foundPath);
            }
        }

        /// <summary>
        /// Add enumerable directories to the paths list
        /// </summary>
        public void AddReferencePaths(IEnumerable<string> referencePaths)
        {
            // Null or empty input does nothing.
            if (null != referencePaths && referencePaths.Count() > 0)
            {
                foreach(var path in referencePaths)
                    AddReferencePath(path);
            }
        }

        /// <summary>
        /// Given a schema, remember it and all of it's referenced schemas.  
        /// </summary>
        /// <param name="ecSchema">The schema to remember</param>
        public void AddSchemaAndReferences(IECSchema ecSchema)
        {
            if (ecSchema == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));
            }

            // Stopping at known names also ends the recursion on references shared by several
            // schemas or referring to each other.
            if (m_foundSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            if (!m_foundSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
            {
                m_foundSchemas.Add(ecSchema.FullName);
            }

            // Decided by the schema's supplemental metadata, not by its name as in the file
            // search.
            if (SupplementalSchemaMetaData.IsSupplemental(ecSchema))
            {
                if (!m_foundSupplementalSchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
                {
                    m_foundSupplementalSchemas.Add(ecSchema.FullName);
                }
            }
            else if (!m_foundPrimarySchemas.Contains(ecSchema.FullName, StringComparer.OrdinalIgnoreCase))
            {
                m_foundPrimarySchemas.Add(ecSchema.FullName);
            }

            // Each referenced schema is remembered recursively, so skipping a schema also skips
            // everything it depends on.
            IECSchema[] references = ecSchema.GetReferencedSchemas();
            if (references == null)
            {
                return;
            }

            foreach (IECSchema reference in references)
            {
                AddSchemaAndReferences(reference);
            }
        }

        /// <summary>
        /// Given a list of schemas, remember them and all of their referenced schemas.  
        /// </summary>
        /// <param name="schemasAccountedFor">The list of schemas to remember</param>
        public void AddSchemas(IEnumerable<IECSchema> schemasAccountedFor)
        {
            // Called by the constructor only when SchemasToSkip is not null; a null argument here
            // fails in the foreach.
            foreach (IECSchema s in schemasAccountedFor)
            {
                AddSchemaAndReferences(s);
            }
        }

        private static bool SameSchema(string schemaFilePath, string schemaName)
        {            
            // Fails through GetFullNameFromFile when the file is missing or its name is not three
            // dot-separated parts.
            var schemaFullName = GetFullNameFromFile(schemaFilePath);
            string fileSchemaName;
            int versionMajor, versionMinor;
            ECObjects.ParseFullSchemaName(out fileSchemaName, out versionMajor, out versionMinor, schemaFullName);
            // Only the name is compared, ignoring case; the version in the file name plays no part
            // here.
            return String.Equals(fileSchemaName, schemaName, StringComparison.OrdinalIgnoreCase);
        }

        private bool RaiseSearchingForSchema(SearchingForSchemaEventArgs e)
        {
            // Returns true when a handler was invoked; both handlers edit the event args in place.
            if (m_onSearchingForSchema != null)
            {
                m_onSearchingForSchema.Invoke(this, e);
                return true;
            }
            return false;
        }

        private bool RaiseSearchedForSchema(SearchedForSchemaEventArgs e)
        {
            if (m_onSearchedForSchema != null)
            {
                m_onSearchedForSchema.Invoke(this, e);
                return true;
            }
            return false;
        }

        private static string GetFullNameFromFile(string filePath)
        {
            FileInfo primaryFile = new FileInfo(filePath);
            if (!primaryFile.Exists)
                throw ThrowingPolicy.Apply(new FileNotFoundException("The given file could not be found.", filePath));

            // "Foo.01.03.ecschema.xml" becomes "Foo.01.03". String.Replace matches
            // case-sensitively, so a suffix cased differently stays in the name and fails the
            // three-part check.
            string schemaFullName = primaryFile.Name.Replace("." + "ecschema.xml", "");

            // Exactly three dot-separated parts are required, so a name containing a dot also
            // fails.
            if (3 != schemaFullName.Split('.').Length)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException("The schema file name does not follow the pattern (Name).(Major).(Minor)\r\nFile: {0}", schemaFullName));
            }

            return schemaFullName;
        }

        /// <summary>
        /// Finds the best file for a reference in three steps. It takes the wildcard matches from
        /// all search directories, keeps existing files that pass the regex, and sorts them by file
        /// name, highest first. The first file is returned and the rest become
        /// alternateSchemaPaths; the result compares its version with the one requested.
        /// </summary>
        private SearchResult FindPrimarySchemaInFileDirectory(string refSchemaName, string refSchemaVersionString, out string referenceSchemaPath, out IEnumerable<string> alternateSchemaPaths, SchemaMatchType matchType)
        {

            alternateSchemaPaths = null;
            var sortedSchemas = new List<string>();
            referenceSchemaPath = string.Empty;

            var schemas = GetFiles(GetFileNameTemplate(refSchemaName, refSchemaVersionString, matchType));
            // GetFiles yields an empty list when no search directory holds a match.
            if (schemas == null || schemas.Count() == 0)
            {
                return SearchResult.SchemaNotFound;
            }

            //This is the pattern the schema file names must match
            Regex rgx = GetFileNameRegex(refSchemaName, refSchemaVersionString, matchType);

            var sortedSchemaInfos =
                from file in schemas
                let fileInfo = new FileInfo(file)
                where fileInfo.Exists && rgx.IsMatch(file)
                orderby fileInfo.Name descending
                select file;
            var sortedSchemaCandidates = sortedSchemaInfos;

            if (sortedSchemaCandidates == null || sortedSchemaCandidates.Count() == 0)
            {
                return SearchResult.SchemaNotFound;
            }

            // When several directories hold the same file name, whichever sorts first is chosen,
            // and the others stay among the alternates.
            referenceSchemaPath = sortedSchemaCandidates.ElementAt(0);

            // extract the version numbers out of the schema path and compare to the found schema
            String foundFullName = GetFullNameFromFile(referenceSchemaPath);
            String[] foundSchemaVersions = foundFullName.Split(new char[] { '.' });
            if (3 != foundSchemaVersions.Length)
            {
                referenceSchemaPath = string.Empty;
                return SearchResult.SchemaNotFound;
            }

            sortedSchemas = new List<string>(sortedSchemaCandidates);
            sortedSchemas.RemoveAt(0);

            // The requested version must have exactly two dot-separated parts; otherwise the path
            // is cleared and the result is SchemaNotFound.
            String[] desiredSchemaVersions = refSchemaVersionString.Split(new char[] { '.' });

            if (2 != desiredSchemaVersions.Length)
            {
                referenceSchemaPath = string.Empty;
                return SearchResult.SchemaNotFound;
            }

            alternateSchemaPaths = sortedSchemas;
            return GetSearchResult(desiredSchemaVersions[0], desiredSchemaVersions[1], foundSchemaVersions[1], foundSchemaVersions[2]);
        }

        /// <summary>
        /// Compares version parts as strings. Asking for "01.03" and finding "01.03" gives
        /// ExactSchemaFound; "01.05" gives LatestCompatibleFound; "01.02" or "02.00" gives
        /// IncompatibleFound. Ordinal comparison orders equal-width digit strings numerically.
        /// </summary>
        private static SearchResult GetSearchResult(string desiredMajorVersion, string desiredMinorVersion, string foundMajorVersion, string foundMinorVersion)
        {
            if (String.IsNullOrEmpty(desiredMajorVersion) || String.IsNullOrEmpty(desiredMinorVersion)
                || String.IsNullOrEmpty(foundMajorVersion) || String.IsNullOrEmpty(foundMinorVersion))
            {
                return SearchResult.SchemaNotFound;
            }

            if (desiredMajorVersion == foundMajorVersion)
            {
                if (desiredMinorVersion == foundMinorVersion)
                {
                    return SearchResult.ExactSchemaFound;
                }
                else if (String.Compare(foundMinorVersion, desiredMinorVersion, StringComparison.Ordinal) > 0)
                {
                    return SearchResult.LatestCompatibleFound;
                }
            }
            return SearchResult.IncompatibleFound;
        }

        /// <summary>
        /// Collects the matching paths from each search directory in list order; the same file name
        /// in several directories yields several paths.
        /// </summary>
        private IEnumerable<string> GetFiles(String fileNameTemplate)
        {
            if (Directories == null) return null;

            var files = new List<string>();

            foreach (var directory in Directories)
            {
                if(Directory.Exists(directory))
                {
                    var filesInDir = Directory.GetFiles(directory, fileNameTemplate);
                    if(null != filesInDir && filesInDir.Length > 0)
                        files.AddRange(filesInDir);
                }
            }
            return files;
        }

        /// <summary>
        /// Yields distinct directories that exist, so directories added or removed on disk during
        /// the search are reflected.
        /// </summary>
        private IEnumerable<string> Directories
        {
            get
            {
                if (m_referencePaths != null)
                    return FilterDirectories(m_referencePaths);
                else
                    return new string[] { };
            }
        }

        private static IEnumerable<string> FilterDirectories(IEnumerable<string> directoryCollection)
        {
            // The query is deferred, so Directory.Exists runs again each time the result is
            // enumerated. Distinct uses the default, case-sensitive string comparer.
            var uniqueArray = (from string directory in directoryCollection.Distinct() select directory);

            var dirsThatExist = from string directory in uniqueArray where Directory.Exists(directory) select directory;

            return dirsThatExist;
        }
    }
}
