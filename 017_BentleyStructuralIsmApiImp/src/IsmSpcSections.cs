/*
 * Resolves user-supplied standards organization, revision, manufacturer and section names against
 * a structural property catalog (SpcCatalogManager) and turns catalog sections into ISM geometry
 * and properties in API units. Name resolution is a chain: the organization is matched first, and
 * its catalog spelling selects a revision mapper; those two select a manufacturer mapper, and all
 * three select a section mapper. Each mapper is built from catalog queries on first use and cached
 * in static dictionaries until ClearCaches. InternalInitialize must run before any lookup, because
 * it stores the manager and builds the organization mapper that starts every chain. The remaining
 * methods build parametric sections from API-unit dimensions, read those dimensions back, and
 * convert profiles, placement points and section properties, treating catalog lengths as meters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data;

using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.Sections;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
    {
    static internal class IsmSpcSections
        {
        #region private state
        /// <summary>
        /// Catalog manager stored by InternalInitialize and read through SpcManager by every
        /// catalog query here; it is null until InternalInitialize has run.
        /// </summary>
        static private SpcCatalogManager s_spcManager;
        /// <summary>
        /// Section mappers keyed by SectionMapperKey. A value can be null: BuildSectionMapper
        /// returns null for an organization missing from the SectionSpec values, and
        /// GetSectionMapper caches that null as well.
        /// </summary>
        static private Dictionary<string, IsmSectionNameMapper> s_sectionNameMapper;
        /// <summary>
        /// Built once in InternalInitialize and not touched by ClearCaches, so it keeps the
        /// organization list read at initialization time.
        /// </summary>
        static private IsmNameMapper s_organizationMapper;
        /// <summary>
        /// Revision mappers keyed by the catalog spelling of the organization, filled lazily by
        /// GetRevisionMapper.
        /// </summary>
        static private Dictionary<string, IsmNameMapper> s_revisionMapper;
        /// <summary>
        /// Manufacturer mappers keyed by ManufacturerMapperKey of the mapped organization and
        /// revision, filled lazily by GetManufacturerMapper.
        /// </summary>
        static private Dictionary<string, IsmNameMapper> s_manufacturerMapper;
        #endregion private state

        #region accessors
        static private SpcCatalogManager SpcManager
            {
            get { return IsmSpcSections.s_spcManager; }
            }
        #endregion accessors

        #region public methods (2)
        /// <summary>
        /// The manager must be assigned before BuildOrganizationMapper runs, because that method
        /// reads the catalog through SpcManager. Calling this again replaces all caches, so mappers
        /// built against an earlier manager are dropped.
        /// </summary>
        static public void InternalInitialize (SpcCatalogManager spcManager)
            {
            s_spcManager = spcManager;
            s_sectionNameMapper = new Dictionary<string, IsmSectionNameMapper> ();
            s_revisionMapper = new Dictionary<string, IsmNameMapper> ();
            s_manufacturerMapper = new Dictionary<string, IsmNameMapper> ();
            BuildOrganizationMapper ();

            NameMappingTest ();
            }

        static private void NameMappingTest ()
            {
            }

        /// <summary>
        /// Delegates to IsmSpc.EnsureInitialized; most public entry points call it before they
        /// touch the catalog.
        /// </summary>
        static private void EnsureInitialized ()
            {
            IsmSpc.EnsureInitialized ();
            }

        /// <summary>
        /// Only the three lazily built caches are reset, so the next lookup rebuilds them from the
        /// catalog. The organization mapper survives, so organizations added to the catalog later
        /// are not matched until InternalInitialize runs again.
        /// </summary>
        static public void ClearCaches ()
            {
            s_sectionNameMapper = new Dictionary<string, IsmSectionNameMapper> ();
            s_revisionMapper = new Dictionary<string, IsmNameMapper> ();
            s_manufacturerMapper = new Dictionary<string, IsmNameMapper> ();
            }
        #endregion public methods

        #region private properties
        /// <summary>
        /// Default true. AddProfileRadii reads it only for polygonal regions, so turning it off
        /// makes RegionPointsToCurve2D emit plain polylines for polygons while circular and other
        /// regions still take the fillet path.
        /// </summary>
        static private bool   s_profileRadii = true;
        static public bool   ProfileRadii
            {
            get { return s_profileRadii; }
            set { s_profileRadii = value; }
            }
        #endregion private properties

        #region private methods
        /// <summary>
        /// Loads every SectionSpec value key as a proper name. With DuplicatesHandling.Throw, two
        /// catalog names that the mapper treats as duplicates make initialization fail instead of
        /// silently keeping one.
        /// </summary>
        static private void BuildOrganizationMapper ()
            {
            s_organizationMapper = new IsmNameMapper ();

            var properNames = AvailableSectionOrganizations ();
            foreach (var properName in properNames)
                s_organizationMapper.AddName (properName, IsmNameMapper.DuplicatesHandling.Throw);
            }

        /// <summary>
        /// Returns the catalog spelling that the mapper matches for the input. Callers treat a null
        /// result as an unsupported organization.
        /// </summary>
        static public string MapOrganization (string organization)
            {
            return s_organizationMapper.MatchName (organization);
            }

        /// <summary>
        /// Builds the mapper for one organization's revisions. The empty name is added first, so a
        /// null or empty revision resolves to "". FindSectionTypesQuery and FindSectionTypeIDsQuery
        /// then leave the SectionSpecVersion clause out, which lets the catalog apply its own
        /// default.
        /// </summary>
        static private IsmNameMapper BuildRevisionMapper (string organization)
            {
            IsmNameMapper mapper = new IsmNameMapper ();

            mapper.AddName ("", IsmNameMapper.DuplicatesHandling.Throw);

            // AvailableSectionRevisions maps the organization again and returns the distinct
            // SectionSpecVersion IDs. An empty result leaves only the "" entry, so only a default
            // revision can match.
            var properNames = AvailableSectionRevisions (organization);
            foreach (var properName in properNames)
                mapper.AddName (properName, IsmNameMapper.DuplicatesHandling.Throw);

            return mapper;
            }

        /// <summary>
        /// Looks the mapper up by the organization's catalog spelling, or builds and stores it on a
        /// miss. Callers pass an already mapped organization, so differently spelled user inputs
        /// share one cache entry.
        /// </summary>
        static private IsmNameMapper GetRevisionMapper (string organization)
            {
            if (s_revisionMapper.ContainsKey (organization))
                return s_revisionMapper[organization];

            var mapper = BuildRevisionMapper (organization);
            s_revisionMapper[organization] = mapper;
            return mapper;
            }

        /// <summary>
        /// Null becomes "" before matching, so a missing revision hits the empty entry that
        /// BuildRevisionMapper adds. For example, MapRevision(org, null) returns "".
        /// </summary>
        static private string MapRevision (string organization, string revision)
            {
            revision = revision == null ? "" : revision;
            var mapper = GetRevisionMapper (organization);
            return mapper.MatchName (revision);
            }

        /// <summary>
        /// For example, ("X", "") gives "[X][]". The brackets keep ("ab", "c") and ("a", "bc")
        /// apart, which plain concatenation would not.
        /// </summary>
        static private string ManufacturerMapperKey (string organization, string revision)
            {
            return String.Format ("[{0}][{1}]", organization, revision);
            }

        /// <summary>
        /// Cache-or-build lookup in the same way as GetRevisionMapper, keyed on the organization
        /// and revision pair after both have been mapped.
        /// </summary>
        static private IsmNameMapper GetManufacturerMapper (string organization, string revision)
            {
            string key = ManufacturerMapperKey (organization, revision);
            if (s_manufacturerMapper.ContainsKey (key))
                return s_manufacturerMapper[key];

            var mapper = BuildManufacturerMapper (organization, revision);
            s_manufacturerMapper[key] = mapper;
            return mapper;
            }

        /// <summary>
        /// Same shape as BuildRevisionMapper. The leading "" entry lets a null manufacturer resolve
        /// to "", and FindSectionTypeIDsQuery then drops the Manufacturer clause.
        /// </summary>
        static private IsmNameMapper BuildManufacturerMapper (string organization, string revision)
            {
            string key = ManufacturerMapperKey (organization, revision);

            IsmNameMapper mapper = new IsmNameMapper ();

            mapper.AddName ("", IsmNameMapper.DuplicatesHandling.Throw);

            // AvailableSectionManufacturers maps the organization and revision again and returns
            // distinct Manufacturer IDs. On any failure it returns an empty list, leaving only the
            // "" entry.
            var properNames = AvailableSectionManufacturers (organization, revision);
            foreach (var properName in properNames)
                mapper.AddName (properName, IsmNameMapper.DuplicatesHandling.Throw);

            return mapper;
            }

        /// <summary>
        /// Null becomes "" so it matches the empty entry. A name absent from the catalog yields
        /// null, which MapTableSectionParameters reports as false.
        /// </summary>
        static private string MapManufacturer (string organization, string revision, string manufacturer)
            {
            manufacturer = manufacturer == null ? "" : manufacturer;
            var mapper = GetManufacturerMapper(organization, revision);
            return mapper.MatchName (manufacturer);
            }

        /// <summary>
        /// For example, ("X", "R", "") gives "[X][R][]", so a default-manufacturer mapper is cached
        /// separately from any named manufacturer.
        /// </summary>
        static private string SectionMapperKey (string standardsOrganization, string revision, string manufacturer)
            {
            return String.Format ("[{0}][{1}][{2}]", standardsOrganization, revision, manufacturer);
            }

        /// <summary>
        /// A null mapper returned by BuildSectionMapper is also stored, so an organization missing
        /// from SectionSpec is not queried again until ClearCaches.
        /// </summary>
        static private IsmSectionNameMapper GetSectionMapper (string standardsOrganization, string revision, string manufacturer)
            {
            // if we have a mapper in our cache, use it! 
            var key = SectionMapperKey (standardsOrganization, revision, manufacturer);
            if (s_sectionNameMapper.ContainsKey (key))
                return s_sectionNameMapper[key];

            // create a new mapper and store it in our cache 
            var mapper = BuildSectionMapper (standardsOrganization, revision, manufacturer);
            s_sectionNameMapper[key] = mapper;
            return mapper;
            }

        /// <summary>
        /// Gathers every Designation from every section type that matches the organization,
        /// revision and manufacturer filter, and puts them into one mapper. Missing catalog pieces
        /// throw through IsmExceptionHelper, while an unknown organization returns null.
        /// </summary>
        static private IsmSectionNameMapper BuildSectionMapper (string standardsOrganization, string revision, string manufacturer)
            {
            // check if table of sections exists 
            SpcTablePropertyType sectionSpecProp = SpcManager.TablePropertyTypes["SectionSpec"];
            if (null == sectionSpecProp)
                {
                string message = 
                    String.Format ("SpcManager.TablePropertyTypes[\"SectionSpec\"] returned null");
                IsmExceptionHelper.Throw (new Exception (message));
                }

            // The organization is checked against the SectionSpec value keys here, so a mapper is
            // only built for organizations the catalog lists.
            if (!sectionSpecProp.AvailableValues.ContainsKey (standardsOrganization))
                return null;

            var sectionSpecVersionProp = SpcManager.SectionTypes;

            // find all sections of a organization type / revision / manufacturer 
            // "(SectionSpec = "organization") and (SectionSpecVersion = "revision") and (Manufacturer = "manufacturer")"
            string query = FindSectionTypeIDsQuery (standardsOrganization, revision, manufacturer);
            // The result is a comma-separated list of section type IDs. Null is treated as a
            // catalog failure and throws. An empty string is only logged at debug level; it splits
            // into zero IDs and produces an empty mapper that matches no section.
            string sectionTypeIDs = SpcManager.FindSectionTypeIDs (query);
            if (null == sectionTypeIDs)
                {
                string message = String.Format ("SpcManager.FindSectionTypeIDs(\"{0}\") returned null", query);
                IsmExceptionHelper.Throw (new Exception (message));
                }
            else if ("" == sectionTypeIDs)
                {
                string message = String.Format ("SpcManager.FindSectionTypeIDs(\"{0}\") returned empty", query);
                IsmLogger.debug (message);
                }

            // RemoveEmptyEntries drops the gaps, so "a,,b," yields ["a", "b"] and "" yields an
            // empty array.
            string[] sectionIds = sectionTypeIDs.Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // from the sectionId, get all the section entry for all the sections
            var outputMapper = new IsmSectionNameMapper ();

            // IgnoreExactEquivalent is used instead of Throw, so a designation that appears
            // exactly the same in more than one matching section type does not abort the build.
            var duplicatesHandling = IsmNameMapper.DuplicatesHandling.IgnoreExactEquivalent;
            for (int i = 0; i < sectionIds.Length; i++)
                {
                // for each sectionId, we get back a DataTable
                string sectionId = sectionIds[i];
                // Asks for each section type's rows with the Designation column. A null table
                // throws, and an empty table adds no names.
                DataTable dataTable = SpcManager.FindSectionDataTable (sectionId, "Designation", "", "", false);
                if (null == dataTable)
                    {
                    string message =
                        String.Format ("SpcManager.FindSectionDataTable(\"{0}\", \"Designation\", \"\", \"\", false) returned null",
                        sectionId);
                    IsmExceptionHelper.Throw (new Exception (message));
                    }

                // foreach section 
                foreach (DataRow dataRow in dataTable.Rows)
                    {
                    // add the section to our set
                    var x = dataRow["Designation"];
                    if (null == x)
                        {
                        string message = 
                            String.Format ("dataRow[\"Designation\"] returned null");
                            IsmExceptionHelper.Throw (new Exception (message));
                        }
                    // ToString gives the designation text that becomes a proper name. MatchName
                    // later returns this spelling for inputs the mapper considers equivalent.
                    outputMapper.AddName (x.ToString(), duplicatesHandling);
                    }
                }

            // Synonyms are added only after every designation is loaded, because the tweak looks
            // up an existing target name before it points synonyms at it.
            TweakSectionMapper (outputMapper, standardsOrganization, revision, manufacturer);
            return outputMapper;
            }

        /// <summary>
        /// This method allows us to make end-user adjustments to the section mapper. 
        /// <para>
        /// The first necessary tweak know was for AISC where bentley.dgnlib spells a section name that
        /// SPC doesn't think is a section name. The property catalog for the AISC organization was
        /// overridden to include this synonym and the catalog is now available in Gurgaon71.19. The 
        /// tweak below allows the section to be used on Glasgow71.19 as well.
        /// </para>
        /// </summary>
        /// <param name="mapper"></param>
        /// <param name="standardsOrganization"></param>
        /// <param name="revision"></param>
        /// <param name="manufacturer"></param>
        static private void TweakSectionMapper (
            IsmSectionNameMapper mapper,
            string standardsOrganization,
            string revision,
            string manufacturer)
            {
            // Only the AISC organization gets these synonyms, and only when the target designation
            // is present in this particular revision and manufacturer mapper.
            if ("AISC" == standardsOrganization)
                {
                string sourceName = "C8X18.7";
                string sourceName1 = "C8X18.5";
                string targetName = "C8X18.75";

                // NOTE: mapper.MatchName(sourceName) doesn't work independent of case,
                // thus we need to check for multiple names.
                string dgnName = mapper.MatchName(targetName);
                // If the target is absent (for example a revision without that designation), no
                // synonyms are added and the mapper is left as built.
                if (null == dgnName)
                    return;

                // Both spellings point to the catalog's own spelling of the target, so either one
                // resolves to it. The first uses Ignore and the second IgnoreExactEquivalent.
                mapper.AddSynonymName (sourceName, dgnName, IsmNameMapper.DuplicatesHandling.Ignore);
                mapper.AddSynonymName (sourceName1, dgnName, IsmNameMapper.DuplicatesHandling.IgnoreExactEquivalent);
                }
            }

        /// <summary>
        /// Resolves the section name with the cached mapper for the already mapped triple and
        /// returns its catalog spelling, or null when nothing matches.
        /// </summary>
        static private string MapSection (string organization, string revision, string manufacturer, string section)
            {
            var mapper = GetSectionMapper (organization, revision, manufacturer);

            return mapper.MatchName (section);
            }
        #endregion private methods

        #region internal methods (9)

        /// <summary>
        /// Returns false if organization or revision not supported.
        /// </summary>
        static private bool MapTableSectionParameters (ref string organization, ref string revision)
            {
            // note that we allow a null revision to be passed
            // we map it to a revision that means "use the default revision" 
            string standardsOrganization = MapOrganization (organization);
            // A null organization result ends the chain with false, and both ref parameters are
            // left as the caller passed them.
            if (null == standardsOrganization)
                {                
                return false;
                }

            // The revision is matched within the mapped organization, so the same revision text
            // can resolve differently under different organizations.
            string standardsRevision = MapRevision (standardsOrganization, revision);
            if (null == standardsRevision)
                {
                return false;
                }
            // Both ref values are overwritten only after both lookups succeed. On failure the
            // caller keeps its original spellings.
            organization = standardsOrganization;
            revision = standardsRevision;
            return true;
            }

        /// <summary>
        /// Returns false if not found or null or organization or manufacturer not supported.
        /// </summary>
        static public bool MapTableSectionParameters (ref string organization, ref string revision, ref string manufacturer)
            {
            // If this step succeeds but the manufacturer step below fails, organization and
            // revision have already been rewritten to catalog spellings while manufacturer keeps
            // the caller's text.
            if (!MapTableSectionParameters (ref organization, ref revision))
                return false;

            // The manufacturer is matched against the mapper for the mapped organization and
            // revision pair. A null or empty input resolves to "" and means the default
            // manufacturer.
            string standardsManufacturer = MapManufacturer (organization, revision, manufacturer);
            if (null == standardsManufacturer)
                {
                return false;
                }
            manufacturer = standardsManufacturer;
            return true;
            }

        /// <summary>
        /// Returns false if not found or null or organization or section not supported.
        /// </summary>
        static private bool MapTableSectionParameters (ref string organization, ref string revision, ref string manufacturer, ref string section)
            {
            // The fields are rewritten stage by stage in the same way: a failure at the section
            // step leaves organization, revision and manufacturer mapped but section unchanged.
            if (!MapTableSectionParameters (ref organization, ref revision, ref manufacturer))
                return false;

            string standardsSection = MapSection (organization, revision, manufacturer, section);
            if (null == standardsSection)
                {
                // Note: this is expected behavior and is NOT an error. We call this function iteratively to find a supported section. 
                return false;
                }
            section = standardsSection;
            return true;
            }

        /// <summary>
        /// Returns the SectionSpec value keys in the order of that dictionary.
        /// BuildOrganizationMapper and the debug documentation method both rely on this list.
        /// </summary>
        static public List<string> AvailableSectionOrganizations ()
            {
            EnsureInitialized ();
            List<string> availableOrganizations = new List<string>(SpcManager.TablePropertyTypes["SectionSpec"].AvailableValues.Keys);
            return availableOrganizations;
            }

        /// <summary>
        /// Matches the organization first and returns an empty list if it is unknown. It then
        /// queries section types for that organization and collects distinct SectionSpecVersion IDs
        /// in first-seen order. The query text here is built without quotes around the
        /// organization, unlike FindSectionTypesQuery.
        /// </summary>
        static public List<string> AvailableSectionRevisions (string standardsOrganization)
            {
            EnsureInitialized ();

            List<string> availableRevisions = new List<string>();

            string revisionOrganization = MapOrganization (standardsOrganization);
            if (null == revisionOrganization)
                return availableRevisions;

            List<SpcSectionType> specVersions = SpcManager.FindSectionTypes ("SectionSpec = " + revisionOrganization);
            if (null == specVersions)
                {
                IsmLogger.error ("SpcManager.FindSectionTypes(\"SectionSpec = " + revisionOrganization + "\") returned null");
                return availableRevisions;
                }
            // List.Contains keeps the IDs unique. For example, section types with versions "A",
            // "B", "A" give ["A", "B"].
            foreach (SpcSectionType t in specVersions)
                {
                string typeName = t["SectionSpecVersion"].ID;
                if (!availableRevisions.Contains (typeName))
                    availableRevisions.Add (typeName);
                }

            return availableRevisions;
            }

        /// <summary>
        /// Maps the organization and revision before querying, so callers may pass user spellings
        /// or a null revision. A null or empty result from the catalog is logged as an error and
        /// gives an empty list rather than an exception.
        /// </summary>
        static public List<string> AvailableSectionManufacturers (string standardsOrganization, string revision)
            {
            EnsureInitialized ();

            List<string> availableManufacturers = new List<string>();

            if (!MapTableSectionParameters (ref standardsOrganization, ref revision))
                return availableManufacturers;

            // With a mapped revision of "", the query filters on the organization only, so
            // manufacturers from every revision of that organization are collected.
            string sectionTypesQuery = FindSectionTypesQuery (standardsOrganization, revision);
            List<SpcSectionType> specManufacturer = SpcManager.FindSectionTypes (sectionTypesQuery);
            if (null == specManufacturer)
                {
                IsmLogger.error ("SpcManager.FindSectionTypes(" + sectionTypesQuery + ") returned null");
                return availableManufacturers;
                }
            if (specManufacturer.Count == 0)
                {
                IsmLogger.error ("SpcManager.FindSectionTypes(" + sectionTypesQuery + ") returned empty list");
                return availableManufacturers;
                }
            // Each section type contributes its Manufacturer ID once, in first-seen order, in the
            // same way as the revision loop above.
            foreach (SpcSectionType t in specManufacturer)
                {
                string id = t["Manufacturer"].ID;
                if (!availableManufacturers.Contains (id))
                    availableManufacturers.Add (id);
                }

            return availableManufacturers;
            }

        /// <summary>
        /// Returns the proper names held by the section mapper for the mapped triple. An
        /// unsupported organization, revision or manufacturer, or a null cached mapper, gives a new
        /// empty list.
        /// </summary>
        static public List<string> AvailableTableSections (
            string standardsOrganization,
            string revision,
            string manufacturer)
            {
            EnsureInitialized ();

            // check if table of sections exists 
            if (!MapTableSectionParameters (ref standardsOrganization, ref revision, ref manufacturer))
                return new List<string> ();

            // The null check matters because GetSectionMapper can return a cached null for an
            // organization missing from SectionSpec.
            var sectionMapper = GetSectionMapper (standardsOrganization, revision, manufacturer);
            if (null == sectionMapper)
                return new List<string> ();

            return sectionMapper.GetProperNames ();
            }

        /// <summary>
        /// Normalizes null to "" in place, matching the empty entries the revision and manufacturer
        /// mappers contain. Non-null values pass through unchanged.
        /// </summary>
        static public void EnsureSectionRevisionAndManufacturerSet (ref string revision, ref string manufacturer)
            {
            // have to check for null because we're returning SPC's ID of a section/profile which
            // is actually going to be null if not present in SPC's output 
            if (null == revision)
                revision = "";
            if (null == manufacturer)
                manufacturer = "";
            }

        /// <summary>
        /// Runs the full four-stage mapping. It returns null when any stage fails, and otherwise
        /// returns a mapping that carries the catalog spellings of all four names.
        /// </summary>
        static public IsmTableSectionMapping MapTableSection (
            string standardsOrganization,
            string revision,
            string manufacturer,
            string sectionName)
            {
            EnsureInitialized ();
            if (!MapTableSectionParameters (ref standardsOrganization, ref revision, ref manufacturer, ref sectionName))
                return null;

            return new IsmTableSectionMapping (
                standardsOrganization,
                revision,
                manufacturer,
                sectionName);
            }

        /// <summary>
        /// Same mapping as MapTableSection but keeps only the success flag. It still builds and
        /// caches any mappers it needs as a side effect.
        /// </summary>
        static public bool IsTableSectionSupported (
            string standardsOrganization,
            string revision,
            string manufacturer,
            string sectionName)
            {
            EnsureInitialized ();

            return MapTableSectionParameters (ref standardsOrganization, ref revision, ref manufacturer, ref sectionName);
            }

        // If Section found is null then do not ask for the A property of this section
        static private SpcSection TryGetSection (
            string standardsOrganization,
            string revision,
            string manufacturer,
            string sectionName)
            {
            // Fetches the section by its mapped names and then forces the "A" property to load. A
            // null section passes through for the caller to report.
            var section = SpcManager.GetSection (standardsOrganization, revision, manufacturer, sectionName);
            EnsureSectionPropertiesLoaded (section);

            return section;
            }

        /// <summary>
        /// Throws an internal error when the names cannot be mapped or the catalog returns no
        /// section. Because mapping rewrites the ref parameters as it goes, the first error message
        /// can show a mix of mapped and original names.
        /// </summary>
        static public SpcSection GetTableSection (
            string standardsOrganization, 
            string revision, 
            string manufacturer,
            string sectionName)
            {
            EnsureInitialized ();

            if (!MapTableSectionParameters (ref standardsOrganization, ref revision, ref manufacturer, ref sectionName))
                {
                string message = String.Format ("Cannot find SPC section \"{0}\" \"{1}\" \"{2}\" \"{3}\"", standardsOrganization, revision, manufacturer, sectionName);
                IsmExceptionHelper.ThrowInternalError (message);
                }

            SpcSection section = TryGetSection (standardsOrganization, revision, manufacturer, sectionName);
            if (null == section)
                {
                string message = String.Format ("Cannot find SPC section \"{0}\" \"{1}\" \"{2}\" \"{3}\"", standardsOrganization, revision, manufacturer, sectionName);
                IsmExceptionHelper.ThrowInternalError (message);
                }

            return section;
            }

        /// <summary>
        /// We call this function as a work-around for bugs we've seen in SPC that cause deadlocks when
        /// dealing with MT threads. Once we ensure the "A" property is loaded we can stop using lock
        /// to make other API thread safe or reentrant. 
        /// </summary>
        /// <param name="section"></param>
        static private void EnsureSectionPropertiesLoaded (SpcSection section)
            {
            // The null guard lets TryGetSection pass an unfound section through. The read of
            // DValue and the cast into d are kept only for the side effect of loading the
            // property; the value itself is discarded.
            if (null == section)
                return;

            if (null != section["A"])
                {
                var value = section["A"].DValue;
                if (value != null)
                    {
                    double d = (double)value;
                    }
                }
            }

        /// <summary>
        /// Throws through VerifyShapeKind unless the section's shape ID maps to RoundedC. Each
        /// property is read in meters, a missing value becomes 0, and the result is multiplied by
        /// OneMeterInApiUnits. For example, D = 0.2 with a factor of 1000 gives a depth of 200.
        /// </summary>
        static public void GetRoundedCDimensions (
            SpcSection section,
            out double depth,
            out double width,
            out double thickness,
            out double cornerRadius)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.RoundedC);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            cornerRadius = (double)(section["R1"].DValue ?? 0.0) * meterToApiConversion;

            // HACK: workaround for defect in Bentley Structural Property Catalog:
            // Comment def for updated sections could have R1 = 0 and R2 set. We should not allow 
            // either of these values.
            if (cornerRadius <= 0.0)
                {
                // A zero or negative R1 is replaced by a tenth of the converted thickness. For
                // example, a thickness of 2.0 in API units gives a corner radius of 0.2.
                cornerRadius = 0.1 * thickness;
                Trace.WriteLine ("Corner radius fixed for section " + section.Name);
                }            
            }

        /// <summary>
        /// Converts each API dimension to meters by dividing by OneMeterInApiUnits and sets it
        /// between StartInput and EndInput, so the section takes the values as one edit.
        /// CheckForSectionError only logs validation errors, so a section is returned even when
        /// invalid; callers can test it with HasSectionError.
        /// </summary>
        static public SpcSection GenerateRoundedCSection (
            double depth,
            double width,
            double thickness,
            double cornerRadius)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates ["BR-C-CF"];
            var section = SpcParametricSection.CreateParametricSection (
                SpcManager, "Parametric Rounded C", template);
            section.StartInput ();
            section["D"].DValue = depth / apiToMeterConversion;
            section["BF"].DValue = width / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["R1"].DValue = cornerRadius / apiToMeterConversion;;
            section.EndInput ();
            CheckForSectionError (section);
            return section;
            }

        static public void GetRoundedLippedCDimensions (
            SpcSection section,
            out double depth,
            out double width,
            out double lipLength,
            out double thickness,
            out double cornerRadius)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.RoundedLippedC);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // For this shape, H holds the depth and D holds the lip length, unlike the plain C
            // shapes where D is the depth. GenerateRoundedLippedCSection writes the same keys, so
            // the two methods stay symmetric.
            depth = (double)(section["H"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            lipLength = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            cornerRadius = (double)(section["R1"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateRoundedLippedCSection (
            double depth,
            double width,
            double lipLength,
            double thickness,
            double cornerRadius)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["MX-LipsC-CF"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Rounded C", template);
            section.StartInput();
            section["H"].DValue = depth / apiToMeterConversion;
            section["BF"].DValue = width / apiToMeterConversion;
            section["D"].DValue = lipLength / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["R1"].DValue = cornerRadius / apiToMeterConversion;;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetRoundedLippedZDimensions (
            SpcSection section,
            out double depth,
            out double flangeWidth,
            out double lipLength,
            out double thickness,
            out double cornerRadius)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.RoundedLippedZ);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // The reported flange width is the mean of the top (BF) and bottom (BFB) widths. For
            // example, BF 0.06 and BFB 0.05 give 0.055 before conversion.
            // GenerateRoundedLippedZSection writes only BF, so an asymmetric catalog section does
            // not round-trip exactly.
            depth = (double)(section["H"].DValue ?? 0.0) * meterToApiConversion;
            double flangeWidthTop = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            double flangeWidthBottom = (double)(section["BFB"].DValue ?? 0.0) * meterToApiConversion;
            flangeWidth = (flangeWidthTop + flangeWidthBottom) / 2.0;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            lipLength = (double)(section["DL"].DValue ?? 0.0) * meterToApiConversion;
            cornerRadius = (double)(section["R1"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateRoundedLippedZSection (
            double depth,
            double flangeWidth,
            double lipLength,
            double thickness,
            double cornerRadius)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["MX-LipsZ-CF"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric LipsZ", template);
            section.StartInput();
            // Writes a single BF value, which GetRoundedLippedZDimensions averages with BFB when
            // the section is read back.
            section["H"].DValue = depth / apiToMeterConversion;
            section["BF"].DValue = flangeWidth / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["DL"].DValue = lipLength / apiToMeterConversion;
            section["R1"].DValue = cornerRadius / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetRoundedHollowRectangleDimensions (
            SpcSection section,
            out double depth,
            out double width,
            out double thickness,
            out double cornerRadius)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.RoundedHollowRectangle);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // Reads the design thickness TDES, whereas GenerateRoundedHollowRectangleSection
            // writes the nominal thickness TNOM, so the thickness read back comes from whatever
            // TDES the catalog holds for the section.
            depth = (double)(section["HT"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["B"].DValue ?? 0.0) * meterToApiConversion;
            thickness = (double)(section["TDES"].DValue ?? 0.0) * meterToApiConversion;       // design thickness
            cornerRadius = (double)(section["ICR"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateRoundedHollowRectangleSection (
            double depth,
            double width,
            double thickness,
            double cornerRadius)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-HSSRECT"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Hollow Rectangle", template);
            section.StartInput();
            section["HT"].DValue = depth / apiToMeterConversion;
            section["B"].DValue = width / apiToMeterConversion;
            section["TNOM"].DValue = thickness / apiToMeterConversion;                    // nominal thickness
            section["ICR"].DValue = cornerRadius / apiToMeterConversion;
            // The outer corner radius is the inner radius plus the wall thickness, added in API
            // units and then converted. For example, an inner radius of 4 and a thickness of 6
            // give an outer radius of 10 before division.
            section["OCR"].DValue = (cornerRadius + thickness) / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetRoundedZDimensions (
            SpcSection section,
            out double depth,
            out double flangeWidth,
            out double thickness,
            out double cornerRadius)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.RoundedZ);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            depth = (double)(section["H"].DValue ?? 0.0) * meterToApiConversion;
            double flangeWidthTop = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            double flangeWidthBottom = (double)(section["BFB"].DValue ?? 0.0) * meterToApiConversion;
            // As for the lipped Z, the mean of BF and BFB is reported as a single flange width,
            // and the generator below writes only BF.
            flangeWidth = (flangeWidthTop + flangeWidthBottom) / 2.0;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            cornerRadius = (double)(section["R1"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateRoundedZSection (
            double depth,
            double flangeWidth,
            double thickness,
            double cornerRadius)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["BR-Z-CF"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Rounded Z", template);
            section.StartInput();
            section["H"].DValue = depth / apiToMeterConversion;
            section["BF"].DValue = flangeWidth / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["R1"].DValue = cornerRadius / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetHollowCircleDimensions (
            SpcSection section,
            out double outerDiameter,
            out double thickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.HollowCircle);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            outerDiameter = (double)(section["OD"].DValue ?? 0.0) * meterToApiConversion;

            // The TDES branch is taken whenever that property object exists, even if its value is
            // null; in that case the thickness becomes 0 rather than falling back to TNOM.
            if (null != section["TDES"])                    // design does not exist for most sections
                thickness = (double)(section["TDES"].DValue ?? 0.0) * meterToApiConversion;                 // design thickness
            else
                thickness = (double)(section["TNOM"].DValue ?? 0.0) * meterToApiConversion;                 // nominal thickness
            }

        static public SpcSection GenerateHollowCircleSection (
            double outerDiameter,
            double thickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-HSSROUND"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Hollow Circle", template);
            section.StartInput();
            section["OD"].DValue = outerDiameter / apiToMeterConversion;
            section["TNOM"].DValue = thickness / apiToMeterConversion;          // nominal thickness
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetSolidCircleDimensions (
            SpcSection section,
            out double diameter)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.SolidCircle);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // A solid circle keeps its diameter in YD, the same key that holds the height of a
            // solid rectangle.
            diameter = (double)(section["YD"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateSolidCircleSection (
            double diameter)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Circle"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Solid Circle", template);
            section.StartInput();
            section["YD"].DValue = diameter / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetSolidRectangleDimensions (
            SpcSection section,
            out double height,
            out double width)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.SolidRectangle);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // YD is read as the height and ZD as the width, the same keys that
            // GenerateSolidRectangleSection writes.
            height = (double)(section["YD"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["ZD"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateSolidRectangleSection (
            double height,
            double width)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["RECT"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Solid Rectangle", template);
            section.StartInput();
            section["YD"].DValue = height / apiToMeterConversion;
            section["ZD"].DValue = width / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetIShapeDimensions (
            SpcSection section,
            out double depth,
            out double flangeThickness,
            out double flangeWidth,
            out double webThickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.I);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            flangeThickness = (double)(section["TF"].DValue ?? 0.0) * meterToApiConversion;
            flangeWidth = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            webThickness = (double)(section["TW"].DValue ?? 0.0) * meterToApiConversion;
            }

        /// <summary>
        /// Builds a doubly symmetric I: the bottom flange thickness and width (TFB, BFB) are copied
        /// from the top values. R1 and R2 are set to 0.0, which needs no unit conversion, so the
        /// profile has sharp corners.
        /// </summary>
        static public SpcSection GenerateISection (
            double depth,
            double flangeThickness,
            double flangeWidth,
            double webThickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-PFI"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric I", template);
            section.StartInput();
            section["D"].DValue = depth / apiToMeterConversion;
            section["TF"].DValue = flangeThickness / apiToMeterConversion;
            section["TFB"].DValue = flangeThickness / apiToMeterConversion;
            section["BF"].DValue = flangeWidth / apiToMeterConversion;
            section["BFB"].DValue = flangeWidth / apiToMeterConversion;
            section["TW"].DValue = webThickness / apiToMeterConversion;
            section["R1"].DValue = 0.0;
            section["R2"].DValue = 0.0;
            section.EndInput ();
            CheckForSectionError(section);
            return section;
            }

        static public void GetCShapeDimensions (
            SpcSection section,
            out double depth,
            out double flangeThickness,
            out double flangeWidth,
            out double webThickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.C);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            flangeThickness = (double)(section["TF"].DValue ?? 0.0) * meterToApiConversion;
            flangeWidth = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            webThickness = (double)(section["TW"].DValue ?? 0.0) * meterToApiConversion;
            }

        /// <summary>
        /// Same pattern as GenerateISection without bottom-flange keys. The returned section then
        /// reports its shape kind according to the ID the template gives it.
        /// </summary>
        static public SpcSection GenerateCSection(
            double depth,
            double flangeThickness,
            double flangeWidth,
            double webThickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates ["Generic-C"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric C", template);
            section.StartInput();
            section["D"].DValue = depth / apiToMeterConversion;
            section["TF"].DValue = flangeThickness / apiToMeterConversion;
            section["BF"].DValue = flangeWidth / apiToMeterConversion;
            section["TW"].DValue = webThickness / apiToMeterConversion;
            section["R1"].DValue = 0.0;
            section["R2"].DValue = 0.0;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetDoubleLShapeDimensions (
            SpcSection section,
            out double depth,
            out double width,
            out double thickness,
            out double spacing)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.DoubleL);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // All four values are converted the same way. S is returned as the spacing, which
            // GenerateDoubleLSection writes back under the same key.
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            spacing = (double)(section["S"].DValue ?? 0.0) * meterToApiConversion;
            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["B"].DValue ?? 0.0) * meterToApiConversion;
            }

        /// <summary>
        /// Both root radii are zeroed, so the two angles are generated with sharp corners.
        /// </summary>
        static public SpcSection GenerateDoubleLSection(
            double depth,
            double width,
            double thickness,
            double spacing)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-2L"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Double-L", template);
            section.StartInput();
            section["D"].DValue = depth / apiToMeterConversion;
            section["B"].DValue = width / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["S"].DValue = spacing / apiToMeterConversion;
            section["R1"].DValue = 0.0;
            section["R2"].DValue = 0.0;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetHollowRectangleDimensions (
            SpcSection section,
            out double height,
            out double width,
            out double thickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.HollowRectangle);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // Reads the design thickness TDES in the same way as the rounded variant, while
            // GenerateHollowRectangleSection writes TNOM.
            height      = (double)(section["HT"].DValue ?? 0.0) * meterToApiConversion;
            width       = (double)(section["B"].DValue ?? 0.0) * meterToApiConversion;
            thickness   = (double)(section["TDES"].DValue ?? 0.0) * meterToApiConversion;             // design thickness
            }

        static public SpcSection GenerateHollowRectangleSection(
            double height,
            double width,
            double thickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-HSSRECT"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric Hollow Rectangle", template);
            section.StartInput();
            section["HT"].DValue = height / apiToMeterConversion;
            section["B"].DValue = width / apiToMeterConversion;
            section["TNOM"].DValue = thickness / apiToMeterConversion;              // nominal thickness
            // Both corner radii are zeroed here, which is what distinguishes this generator from
            // GenerateRoundedHollowRectangleSection, although both use the same template key.
            section["OCR"].DValue = 0.0;
            section["ICR"].DValue = 0.0;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetLShapeDimensions (
            SpcSection section,
            out double depth,
            out double width,
            out double thickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.L);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // Depth comes from D and width from B, the same keys GenerateLSection writes, so a
            // generated L reads back its own inputs.
            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            width = (double)(section["B"].DValue ?? 0.0) * meterToApiConversion;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateLSection(
            double depth,
            double width,
            double thickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-L"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric L", template);
            section.StartInput();
            section["D"].DValue = depth / apiToMeterConversion;
            section["B"].DValue = width / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["R1"].DValue = 0.0;
            section["R2"].DValue = 0.0;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetSchifflerizedLDimensions (
            SpcSection section,
            out double legLength,
            out double thickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.SchifflerizedL);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            // Both legs are read and averaged, and unequal legs are only logged. For example, D
            // 0.10 and B 0.09 give a leg length of 0.095 before conversion.
            var legLengthD = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            var legLengthB = (double)(section["B"].DValue ?? 0.0) * meterToApiConversion;
            if (legLengthD != legLengthB)
                {
                IsmLogger.error ("Unequal legs in IsmStructurePropertyCatalog.GetSchifflerizedLDimensions");
                }
            legLength = (legLengthD + legLengthB) / 2;
            thickness = (double)(section["T"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateSchifflerizedLSection(
            double legLength,
            double thickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-SFL"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric SFL", template);
            section.StartInput();
            // The same leg length is written to both D and B, giving equal legs. R1 and R2 are
            // zero, and dividing zero by the factor leaves it zero.
            section["D"].DValue = legLength / apiToMeterConversion;
            section["B"].DValue = legLength / apiToMeterConversion;
            section["T"].DValue = thickness / apiToMeterConversion;
            section["R1"].DValue = 0.0 / apiToMeterConversion;
            section["R2"].DValue = 0.0 / apiToMeterConversion;
            // The lip size is capped at 1.5 times the thickness and at half of the leg plus the
            // thickness. For example, leg 100 and thickness 10 give min(15, 55) = 15; leg 10 and
            // thickness 10 give min(15, 10) = 10.
            double lipSize = Math.Min(1.5 * thickness, (legLength + thickness) / 2.0);
            section["UL"].DValue = lipSize / apiToMeterConversion;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        static public void GetTShapeDimensions (
            SpcSection section,
            out double depth,
            out double flangeThickness,
            out double flangeWidth,
            out double webThickness)
            {
            EnsureInitialized ();

            VerifyShapeKind (section, IsmParametricShapeKind.T);

            var meterToApiConversion = IsmUnits.OneMeterInApiUnits ();
            // Reads the same four keys that GenerateTSection writes, so generated T sections read
            // back their inputs.
            depth = (double)(section["D"].DValue ?? 0.0) * meterToApiConversion;
            flangeThickness = (double)(section["TF"].DValue ?? 0.0) * meterToApiConversion;
            flangeWidth = (double)(section["BF"].DValue ?? 0.0) * meterToApiConversion;
            webThickness = (double)(section["TW"].DValue ?? 0.0) * meterToApiConversion;
            }

        static public SpcSection GenerateTSection (
            double depth,
            double flangeThickness,
            double flangeWidth,
            double webThickness)
            {
            EnsureInitialized ();

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();

            var template = SpcManager.SectionTemplates["Generic-PFT"];
            var section = SpcParametricSection.CreateParametricSection(
                SpcManager, "Parametric T", template);
            section.StartInput();
            section["D"].DValue = depth / apiToMeterConversion;
            section["BF"].DValue = flangeWidth / apiToMeterConversion;
            section["TF"].DValue = flangeThickness / apiToMeterConversion;
            section["TW"].DValue = webThickness / apiToMeterConversion;
            // This template's radii are keyed R and R1 rather than R1 and R2; both are zeroed for
            // sharp corners.
            section["R"].DValue = 0.0;
            section["R1"].DValue = 0.0;
            section.EndInput();
            CheckForSectionError(section);
            return section;
            }

        /// <summary>
        /// Converts the catalog shape ID into a parametric kind. IDs not listed here, and the
        /// listed cold-formed and polygon shapes, become Unknown, so they have no dimension
        /// reader.
        /// </summary>
        static public IsmParametricShapeKind GetShapeKind (SpcSection section)
            {
            EnsureInitialized ();

            // The shape ID is compared as an exact, case-sensitive string. Several catalog IDs
            // share one kind: for example, "PIPE" and "HSSROUND-CF" both give HollowCircle, so
            // GetHollowCircleDimensions accepts either.
            switch (section.Shape.ID.ToString ())
                {
                case "I":
                case "I-W":
                case "PFI":
                case "TFI":
                    return IsmParametricShapeKind.I;
                case "C":
                    return IsmParametricShapeKind.C;
                case "L":
                    return IsmParametricShapeKind.L;
                case "2L":
                    return IsmParametricShapeKind.DoubleL;
                case "HSSRECT":
                    // "HSSRECT" maps to RoundedHollowRectangle, so catalog rectangles of that ID
                    // are read through GetRoundedHollowRectangleDimensions.
                    return IsmParametricShapeKind.RoundedHollowRectangle;
                case "PIPE":
                case "HSSROUND":
                case "HSSROUND-CF":
                case "PIPE-CF":
                    return IsmParametricShapeKind.HollowCircle;
                case "T":
                case "PFT":
                case "TFT":
                    return IsmParametricShapeKind.T;
                case "RECT":
                    return IsmParametricShapeKind.SolidRectangle;
                case "Circle":
                    return IsmParametricShapeKind.SolidCircle;
                case "SFL":
                    return IsmParametricShapeKind.SchifflerizedL;

// New SPC 3.0 sections
                case "C-CF":
                    return IsmParametricShapeKind.RoundedC;
                case "LipsC-CF":
                    return IsmParametricShapeKind.RoundedLippedC;
                case "Z-CF":
                    return IsmParametricShapeKind.RoundedZ;
                case "LipsZ-CF":
                    return IsmParametricShapeKind.RoundedLippedZ;

// Using generic section for the following shapes until they are defined and implemented
                case "Trapez":
                case "HOLLOW-POLY":
                case "HAT-CF":
                case "LipsL-CF":
                case "L-CF":
                case "I-CF":
                case "HSSRECT-CF":
                case "BentPlate60-CF":
                case "T-CF":
                    return IsmParametricShapeKind.Unknown;

                default:
                    return IsmParametricShapeKind.Unknown;
                }
            }

        /// <summary>
        /// The dimension readers call this first, so reading a section with the wrong reader throws
        /// an internal error naming the expected kind and then the found kind.
        /// </summary>
        static private void VerifyShapeKind (SpcSection section, IsmParametricShapeKind shapeKind)
            {
            var foundShapeKind = GetShapeKind (section);
            if (foundShapeKind == shapeKind)
                return;

            string message = String.Format (
                "Shape kind mis-match: \"{0}\" vs \"{1}\"", 
                shapeKind.ToString (),
                foundShapeKind.ToString ());

            IsmExceptionHelper.ThrowInternalError (message);
            }

        static public SpcSection GenerateMirroredSection(SpcSection baseSection)
            {
            EnsureInitialized ();

            // The base section is added to a new compound section that is named after it. Mirror
            // then acts on the ID returned by AddSections.
            SpcCompoundSection compoundSection = new SpcCompoundSection (SpcManager, "mirrored " + baseSection.Name);

            string mirroredId = compoundSection.AddSections (baseSection);
            double mirroredAboutLocationX = 0.0;
            double mirroredAboutLocationY = 0.0;
            double rotateX = 0.0;
            double rotateY = 1.0;
            // Passes (0, 0) as the mirror location and (0, 1) as the remaining pair.
            // MirroredSectionPlacementPointInInternalUnits negates X for mirrored sections.
            compoundSection.Mirror(mirroredId, mirroredAboutLocationX, mirroredAboutLocationY, rotateX, rotateY);     
       
            return compoundSection;
            }

        /// <summary>
        /// Builds one perimeter surface per catalog boundary, with holes for inner boundaries, and
        /// converts meters to API units. A single boundary returns a plain IsmPerimeterSurface2D;
        /// otherwise all surfaces are wrapped in an IsmMultiSurface2D.
        /// </summary>
        static public IsmShape2D GenerateShapeInApiUnits(SpcSection section)
            {
            // IsmTable profile
            SpcModel coordinates = null;
            coordinates = section.Profile;
            if (null == coordinates)
                {
                var message = String.Format ("SpcSection.Profile returned null in GeneratedShapeInApiUnits");
                IsmLogger.error (message);

                // we use a box 100 mm in width and height to mimic the defective behavior we get 
                // when we reference an unsupported DGNLIB Section ...
                double h = 50.0 * IsmUnits.OneMmInApiUnits ();
                double[] x = new double[] {
                                -h, h, h, -h  };

                double[] y = new double[] {
                                -h, -h, h, h };

                IsmCurve2D perimeter = new IsmPolyline2D (x, y, IsmPolylineCreationFlags.AddPointToClose);
                return new IsmPerimeterSurface2D (perimeter);
                }

            List<SpcSectionBoundary> boundaries = coordinates.VeryHighResBoundaries;
            int boundaryCount = boundaries.Count;
            double apiUnitsInMeter = IsmUnits.OneMeterInApiUnits ();

            // With zero boundaries this is false, so an empty array is allocated and an empty
            // multi-surface is returned.
            bool singleShapeOnly = 1 == boundaryCount;
            IsmSurface2D[] profileSurfaces = null;
            if (!singleShapeOnly)
                profileSurfaces = new IsmSurface2D[boundaryCount];
            for (int b = 0; b < boundaryCount; b++)
                {
                var boundary = boundaries[b];
                var  outer = boundary.OuterBoundary;

                IsmCurve2D perimeter = ClosedRegionToCurve2D (outer, apiUnitsInMeter);

                var inner = boundary.InnerBoundaries;
                // True when there is at least one inner boundary. Only then is the holes array
                // built; otherwise holes stays null for the surface constructor.
                bool singlePerimeterOnly =
                    ((inner != null) &&
                     (1 <= inner.Count));

                IsmCurve2D[] holes = null;
                if (singlePerimeterOnly)
                    {
                    int holeCount = inner.Count;
                    holes = new IsmCurve2D[holeCount];
                    for (int h = 0; h < holeCount; h++)
                        holes[h] = ClosedRegionToCurve2D (inner[h], apiUnitsInMeter);
                    }

                IsmPerimeterSurface2D profileSurface = new IsmPerimeterSurface2D (perimeter, holes);
                // For the single-boundary case the loop ends on its only pass and returns the
                // surface directly, so profileSurfaces, which stays null, is never indexed.
                if (singleShapeOnly)
                    return profileSurface;

                profileSurfaces[b] = profileSurface;
                } // end of foreach boundary 

            IsmMultiSurface2D multiSurface = new IsmMultiSurface2D (profileSurfaces);
            return multiSurface;
            } // end of GenerateShapeInApiUnits

        /// <summary>
        /// Circles become true arcs. Elliptical, polygonal and unrecognized regions all go through
        /// RegionPointsToCurve2D, which uses the region's point list.
        /// </summary>
        static private IsmCurve2D ClosedRegionToCurve2D (SpcClosedRegion region, double meterToApiConversion)
            {
            switch (region.RegionType)
                {
                case SpcClosedRegionType.Circular:
                    return CircularClosedRegionToCurve2D (region, meterToApiConversion);
                case SpcClosedRegionType.Elliptical:
                    return EllipticalClosedRegionToCurve2D (region, meterToApiConversion);
                case SpcClosedRegionType.Polygonal:
                    return PolygonalClosedRegionToCurve2D (region, meterToApiConversion);
                default:
                    return UnknownClosedRegionToCurve2D (region, meterToApiConversion);
                }
            }

        /// <summary>
        /// Center and radius are scaled before the arc is built. A start of 0 with a sweep of 2π
        /// closes the arc on itself, and MajorRadius is taken as the radius.
        /// </summary>
        static private IsmCurve2D CircularClosedRegionToCurve2D (SpcClosedRegion circle, double meterToApiConversion)
            {
            double x = circle.Center.X * meterToApiConversion;
            double y = circle.Center.Y * meterToApiConversion;
            double r = circle.MajorRadius * meterToApiConversion;

            IsmPoint2D center = new IsmPoint2D (x, y);
            double startAngleInRadians = 0.0;
            double sweepAngleInRadians = 2.0 * Math.PI;                        // full circle!
            IsmCircularArc2D result = new IsmCircularArc2D (center, r, startAngleInRadians, sweepAngleInRadians);
            return result;
            }

        /// <summary>
        /// Without an ellipse curve type, the region is approximated by its point list, as for a
        /// polygon.
        /// </summary>
        static private IsmCurve2D EllipticalClosedRegionToCurve2D (SpcClosedRegion ellipse, double meterToApiConversion)
            {
            var a = ellipse.MinorRadius;
            var b = ellipse.MajorRadius;

            // we don't really have an ellipse in Ally, so we'll kluge something in ...
            return RegionPointsToCurve2D (ellipse, meterToApiConversion);
            }

        static private IsmCurve2D PolygonalClosedRegionToCurve2D (SpcClosedRegion polygon, double meterToApiConversion)
            {
            return RegionPointsToCurve2D(polygon, meterToApiConversion);
            }

        /// <summary>
        /// Logs the unexpected region type and then falls back to the point-list conversion, so the
        /// caller still receives a curve.
        /// </summary>
        static private IsmCurve2D UnknownClosedRegionToCurve2D (SpcClosedRegion region, double meterToApiConversion)
            {
            // NOTE: this is really temporary, because I don't anticipate Structural Property Catalog
            // supporting region shapes other than circular, elliptical or polygonal ...
            IsmLogger.error ("Unknown closed region type returned from Bentley Structural Property Catalog: region = " + region.ToString ());
            return RegionPointsToCurve2D (region, meterToApiConversion);
            }

        /// <summary>
        /// Only polygonal regions honor the ProfileRadii switch; other region types reaching the
        /// point path always get fillets.
        /// </summary>
        static private bool AddProfileRadii(SpcClosedRegion region)
            {
            var regionType = region.RegionType;
            if (regionType == SpcClosedRegionType.Polygonal)
                {
                return ProfileRadii;
                }
            return true;
            }

        /// <summary>
        /// Works in catalog meters throughout and scales once at the end. With fillets it returns a
        /// chain of trimmed segments and arcs; without them it returns a closed polyline through
        /// the vertices.
        /// </summary>
        static private IsmCurve2D RegionPointsToCurve2D (SpcClosedRegion region, double meterToApiConversion)
            {
            int pointCount = region.Count;
            IsmPoint2D[] vertexPoints = new    IsmPoint2D[pointCount];
            double[] radii  = new    double[pointCount];
            bool hasRadii = false;

            for (int i = 0; i < pointCount; i++)
                {
                SpcPoint p = region[i];
                double x = p.X;
                double y = p.Y;

                vertexPoints[i] = new IsmPoint2D (x, y);
                radii[i] = p.RootRadious;

                // filter out (-9999, 0) root radii returned from SPC ...
                if (radii[i] < 0.0)
                    radii[i] = 0.0;

                // ISM expects internal fillet radii to be >= 0.0
                if (radii[i] >= 0.0)
                    hasRadii = true;
                }

            if (hasRadii && AddProfileRadii (region))                   // maybe we should only add radii to polygons ...
                {
                // Segment i runs from vertex i to vertex i+1, and the modulo closes the loop. For
                // example, 4 points give 0→1, 1→2, 2→3 and 3→0.
                List<IsmLineSegment2D> segments = new List<IsmLineSegment2D> ();
                for (int i = 0; i < pointCount; i++)
                    {
                    int nextI = (i + 1) % pointCount;
                    segments.Add (new IsmLineSegment2D (vertexPoints[i], vertexPoints[nextI]));
                    }

                int vertexCount = pointCount;
                List<IsmCircularArc2D> fillets = new List<IsmCircularArc2D> ();
                // Fillet i sits between segment i and segment i+1, at their shared vertex nextI,
                // and uses that vertex's radius. For example, with 4 points, i = 3 fillets
                // segments 3→0 and 0→1 with radii[0].
                for (int i = 0; i < vertexCount; i++)
                    {
                    int nextI = (i + 1) % vertexCount;
                    IsmLineSegment2D segA = segments[i];
                    IsmLineSegment2D segB = segments[nextI];
                    double radius = radii[nextI];

                    // A null entry is added instead of skipping, so fillets stays index-aligned
                    // with segments for the interleaving loop below.
                    if ((radius == 0.0) ||
                        (segA == null) ||
                        (segB == null) ||
                        (segA.Length == 0.0) ||
                        (segB.Length == 0.0))
                        {
                        fillets.Add (null);
                        continue;
                        }

                    IsmCircularArc2D arc = null;
                    // RadiusSegSeg trims both segments by ref. Writing them back means the next
                    // vertex's fillet starts from the already trimmed segment, and the final chain
                    // uses the trimmed pieces. If it fails, the segments keep their previous ends.
                    if (IsmMath2D.RadiusSegSeg (ref segA, out arc, ref segB, radius))
                        {
                        segments[i] = segA;
                        segments[nextI] = segB;
                        fillets.Add (arc);
                        }
                    else
                        {
                        fillets.Add (null);
                        }
                    }

                List<IsmCurve2D> curves = new List<IsmCurve2D>();
                // Interleaves segment i with the fillet at its far end, giving seg0, fillet at v1,
                // seg1, fillet at v2 and so on, which traces the closed boundary in order.
                for (int i = 0; i < vertexCount; i++)
                    {
                    IsmLineSegment2D segment = segments[i];
                    IsmCircularArc2D fillet = fillets[i];

                    if (segment != null)
                        curves.Add (segment);
                    if (fillet != null)
                        curves.Add (fillet);
                    }

                IsmCurveChain2D curve = new IsmCurveChain2D(curves.ToArray());
                
                // Scaling the finished chain converts every segment and arc together, which is why
                // the radii above stay in catalog units.
                return curve.Scaled (meterToApiConversion);
                }
            else                        // else no chamfer ...
                {
                // AddPointToClose makes the polyline return to the first vertex, so no closing
                // point is copied from the region.
                IsmPolyline2D ismPolyline = new IsmPolyline2D(vertexPoints, IsmPolylineCreationFlags.AddPointToClose);
            
                return ismPolyline.Scaled(meterToApiConversion);
                }
            } // end of RegionPointsToCurve2D

        /// <summary>
        /// A null section gives the origin. The catalog X and Y properties are scaled as lengths
        /// (exponent 1), and a missing value becomes 0.
        /// </summary>
        static public IsmPoint2D CalcDrawingCentroidInApiUnits(SpcFreeformSection section)
            {
            EnsureInitialized ();

            if (null == section)
                {
                return new IsmPoint2D(0, 0);
                }
            double meterToApiConversion = IsmUnits.OneMeterInApiUnits ();

            var xC = CalcSectionProperty(section, "X", meterToApiConversion, 1) ?? 0.0;
            var yC = CalcSectionProperty(section, "Y", meterToApiConversion, 1) ?? 0.0;
            
            return new IsmPoint2D(xC, yC);
            }

        /// <summary>
        /// Each property is scaled by the length factor raised to its dimension: 1 for distances, 2
        /// for areas, 3 for section moduli, 4 for inertias and 6 for the warping constant. A
        /// missing value stays null in the result, and a null section gives an empty result.
        /// </summary>
        static public IsmSectionProperties CalcSectionPropertiesInApiUnits (SpcSection section)
            {
            EnsureInitialized ();

            IsmSectionProperties result = new IsmSectionProperties ();

            if (null == section)
                {
                return result;
                }

            double meterToApiConversion = IsmUnits.OneMeterInApiUnits ();
            double radianToApiConversion = IsmUnits.OneRadianInApiUnits ();

            // ALPHA is an angle, so it uses the radian factor rather than the length factor.
            result.AngleXtoU = CalcSectionProperty(section, "ALPHA", radianToApiConversion, 1);   // Angle to U-U          
            result.Area = CalcSectionProperty(section, "A", meterToApiConversion, 2);             // Area                        
            result.ShearArea_X = CalcSectionProperty(section, "AX", meterToApiConversion, 2);     // Shear area, x direction  
            result.ShearArea_Y = CalcSectionProperty(section, "AY", meterToApiConversion, 2);     // Shear area, y direction     
            // With exponent 0 the scale factor is 1, so the tangent, a plain ratio, passes through
            // unchanged.
            result.TanAngleXtoU = CalcSectionProperty(section, "TAN_ALPHA", meterToApiConversion, 0);       // Tangent of angle to U-U 
            result.MomentOfInertia_XX = CalcSectionProperty(section, "IX", meterToApiConversion, 4);       // Moment of inertia X-X
            result.MomentOfInertia_YY = CalcSectionProperty(section, "IY", meterToApiConversion, 4);       // Moment of inertia Y - Y
            result.ProductOfInertia_XY = CalcSectionProperty(section, "IXY", meterToApiConversion, 4);
            result.WarpingConstant = CalcSectionProperty(section, "CW", meterToApiConversion, 6);
            result.PolarMomentOfInertia = CalcSectionProperty(section, "IPC", meterToApiConversion, 4);
            result.PolarMomentOfInertia_ShearCenter = CalcSectionProperty(section, "IPS", meterToApiConversion, 4);
            result.StiffnessTorsionConstant = CalcSectionProperty(section, "J", meterToApiConversion, 4);
            result.ShearCenter_X = CalcSectionProperty(section, "XB", meterToApiConversion, 1);
            result.ShearCenter_Y = CalcSectionProperty(section, "YB", meterToApiConversion, 1);
            result.RadiusOfGyration_XX = CalcSectionProperty(section, "RX", meterToApiConversion, 1);
            result.RadiusOfGyration_YY = CalcSectionProperty(section, "RY", meterToApiConversion, 1);
            result.PolarRadiusOfGyration = CalcSectionProperty(section, "RT", meterToApiConversion, 1);
            result.SectionModulus_XX_MaxY = CalcSectionProperty(section, "SXPLUS", meterToApiConversion, 3);
            result.SectionModulus_XX_MinY = CalcSectionProperty(section, "SXMINUS", meterToApiConversion, 3);
            result.SectionModulus_YY_MaxX = CalcSectionProperty(section, "SYPLUS", meterToApiConversion, 3);
            result.SectionModulus_YY_MinX = CalcSectionProperty(section, "SYMINUS", meterToApiConversion, 3);
            result.SectionModulus_XX_Max = CalcSectionProperty(section, "SXMAX", meterToApiConversion, 3);
            result.SectionModulus_XX_Min = CalcSectionProperty(section, "SXMIN", meterToApiConversion, 3);
            result.SectionModulus_YY_Max = CalcSectionProperty(section, "SYMAX", meterToApiConversion, 3);
            result.SectionModulus_YY_Min = CalcSectionProperty(section, "SYMIN", meterToApiConversion, 3);
            result.MomentOfInertia_UU = CalcSectionProperty(section, "IU", meterToApiConversion, 4);                    //  Moment of inertia U-U
            result.MomentOfInertia_VV = CalcSectionProperty(section, "IV", meterToApiConversion, 4);                                   // Moment of inertia V-V
            result.RadiusOfGyration_UU = CalcSectionProperty(section, "RU", meterToApiConversion, 1);                                    // Radius of gyration U-U
            result.RadiusOfGyration_VV = CalcSectionProperty(section, "RV", meterToApiConversion, 1);                                    // Radius of gyration V-V
            result.SectionModulus_UU_MaxV = CalcSectionProperty(section, "SUPLUS", meterToApiConversion, 3);              // Section modulus in U-U, plus
            result.SectionModulus_UU_MinV = CalcSectionProperty(section, "SUMINUS", meterToApiConversion, 3);             // Section modulus in U-U, minus
            result.SectionModulus_VV_MaxU = CalcSectionProperty(section, "SVPLUS", meterToApiConversion, 3);              // Section modulus in V-V, plus
            result.SectionModulus_VV_MinU = CalcSectionProperty(section, "SVMINUS", meterToApiConversion, 3);             // Section modulus in V-V, minus
            result.SectionModulus_UU_Max = CalcSectionProperty(section, "SUMAX", meterToApiConversion, 3);                // Section modulus in U-U, max
            result.SectionModulus_UU_Min = CalcSectionProperty(section, "SUMIN", meterToApiConversion, 3);                // Section modulus in U-U, min
            result.SectionModulus_VV_Max = CalcSectionProperty(section, "SVMAX", meterToApiConversion, 3);                // Section modulus in V-V, max
            result.SectionModulus_VV_Min = CalcSectionProperty(section, "SVMIN", meterToApiConversion, 3);                // Section modulus in V-V, min
            result.PolarSectionModulus = CalcSectionProperty(section, "SP", meterToApiConversion, 3);                     // Polar section modulus
            result.MaxU_FromCentroid = CalcSectionProperty(section, "AUPLUS", meterToApiConversion, 1);
            result.MinU_FromCentroid = CalcSectionProperty(section, "AUMINUS", meterToApiConversion, 1);
            result.MaxV_FromCentroid = CalcSectionProperty(section, "AVPLUS", meterToApiConversion, 1);
            result.MinV_FromCentroid = CalcSectionProperty(section, "AVMINUS", meterToApiConversion, 1);
            result.PlasticCentroid_X = CalcSectionProperty(section, "XP", meterToApiConversion, 1);
            result.PlasticCentroid_Y = CalcSectionProperty(section, "YP", meterToApiConversion, 1);
            result.PlasticSectionModulus_UU = CalcSectionProperty(section, "ZU", meterToApiConversion, 3);
            result.PlasticSectionModulus_VV = CalcSectionProperty(section, "ZV", meterToApiConversion, 3);
            result.PlasticSectionModulus_XX = CalcSectionProperty(section, "ZX", meterToApiConversion, 3);
            result.PlasticSectionModulus_YY = CalcSectionProperty(section, "ZY", meterToApiConversion, 3);
            result.ExternalPerimeter = CalcSectionProperty(section, "PEXT", meterToApiConversion, 1);                                   // External perimeter
            result.InternalPerimeter = CalcSectionProperty(section, "PINT", meterToApiConversion, 1);                                   // Internal perimeter
            result.PolarRadiusOfGyration_ShearCenter = CalcSectionProperty(section, "RO", meterToApiConversion, 1);                                  // Polar radius of gyration of the cross section about the shear center
            result.StressTorsionConstant = CalcSectionProperty(section, "C", meterToApiConversion, 3);
            return result;
            }

        /// <summary>
        /// Returns null when the property or its value is missing, and also when any exception
        /// occurs (which is logged). A present value is multiplied by the conversion factor raised
        /// to unitExponent.
        /// </summary>
        static private double? CalcSectionProperty (SpcSection section, string spcPropertyName, double internalUnitToApiConversion, int unitExponent)
            {
            try
                {
                SpcProperty spcProperty = section[spcPropertyName];
                if (null == spcProperty || null == spcProperty.DValue)
                    {
                    bool assert =           // Not all sections (e.g. polygon) have values for all SPC properties.
                        ("A" == spcPropertyName);            // Area is the only property we expect for all sections,
                    return null;
                    }

                double rawValue = (double)spcProperty.DValue;
                // For example, IX = 1e-6 m^4 with a factor of 1000 and exponent 4 gives 1e-6 ×
                // 1e12 = 1e6 in API units.
                double scaleFactor = Math.Pow (internalUnitToApiConversion, unitExponent);
                double scaledValue = rawValue * scaleFactor;

                return scaledValue;
                }
            catch (Exception ex)
                {
                IsmLogger.error (ex);
                return null;
                }
            }

        /// <summary>
        /// Builds a freeform catalog section from an ISM shape: one part per surface, with holes as
        /// openings, added between StartInput and EndInput. Validation errors are only logged, and
        /// the section is returned either way.
        /// </summary>
        static public SpcFreeformSection CreateTemporarySectionFromApiUnits (IsmShape2D shape)
            {
            EnsureInitialized ();

            var sections = SpcManager.Shapes; // just to make sure sections are loaded

            // Create general profile from scratch.
            // First part value is default profile and other information's can be changed after the profile template is retriieved.
            SpcFreeformSection section = new SpcFreeformSection (SpcManager, "Custom Section", SpcManager.ActiveConvention, SpcSectionCategory.Other);

            SpcModel model = null;
            // The profile model is taken before StartInput and then filled with parts inside the
            // input bracket.
            model = section.Profile;

            section.StartInput ();

            // Despite its name, this factor converts API units to meters and is passed to
            // AddPartToModel as apiToMeterConversion. For example, at 1000 API units per meter it
            // is 0.001, so 250 becomes 0.25.
            double meterToApiConversion = 1.0 / IsmUnits.OneMeterInApiUnits ();
            int surfaceCount = shape.SurfaceCount;
            for (int i = 0; i < surfaceCount; i++)
                {
                IsmSurface2D surface = shape.Surface (i);
                AddPartToModel (surface, model, meterToApiConversion);
                }

            section.EndInput ();
            CheckForSectionError (section);
            return section;
            }

        /// <summary>
        /// A perimeter that is an IsmCircularArc2D becomes a circular part from its scaled center
        /// and radius. Any other curve becomes a part whose boundary points come from its polyline
        /// approximation. Holes are then attached to that part.
        /// </summary>
        static private void AddPartToModel (IsmSurface2D surface, SpcModel model, double apiToMeterConversion)
            {
            IsmCurve2D perimeter = surface.Perimeter;
            IsmCircularArc2D cpp  = perimeter as IsmCircularArc2D;
            bool isCircle = (null != cpp);
            SpcPart part = null;

            if (isCircle)
                {
                double x = cpp.Center.X * apiToMeterConversion;
                double y = cpp.Center.Y * apiToMeterConversion;
                double r = cpp.Radius * apiToMeterConversion;
                
                part = model.NewPart (x, y, r);
                }
            else
                {
                part = model.NewPart ();
                AddPartConstructionPoints (part, perimeter, apiToMeterConversion);
                }

            int holeCount = surface.HoleCount;
            for (int h = 0; h < holeCount; h++)
                {
                IsmCurve2D hole = surface.HolePerimeter (h);
                AddHolesToPart (part, model, hole, apiToMeterConversion);
                } // end of for each hole
            } // end of AddPartToModel

        /// <summary>
        /// Follows the same circle-or-polyline choice as AddPartToModel, but creates an opening
        /// owned by parentPart, so the hole cuts into that part.
        /// </summary>
        static private void AddHolesToPart (SpcPart parentPart, SpcModel model, IsmCurve2D holePerimeter, double apiToMeterConversion)
            {
            IsmCircularArc2D hpp = holePerimeter as IsmCircularArc2D;
            bool isCircleHole = (null != hpp);
            SpcPart hole = null;

            if (isCircleHole)
                {
                double x = hpp.Center.X * apiToMeterConversion;
                double y = hpp.Center.Y * apiToMeterConversion;
                double r = hpp.Radius * apiToMeterConversion;
                hole = model.NewOpening (x, y, r, parentPart);
                }
            else
                {
                hole = model.NewOpening (parentPart);
                AddPartConstructionPoints (hole, holePerimeter, apiToMeterConversion);
                }           
            }

        /// <summary>
        /// The curve is flattened to a polyline with a 1 mm tolerance in API units. For example, at
        /// 1000 API units per meter the tolerance is 0.001 × 1000 = 1.0.
        /// </summary>
        static private void AddPartConstructionPoints (SpcPart part, IsmCurve2D boundary, double apiToMeterConversion)
            {
            double apiUnitsInMeter = 1.0 / apiToMeterConversion;
            double errorInMeter = 0.001;            // 1 mm
            double errorInApi = errorInMeter * apiUnitsInMeter;

            var polyline = boundary.ToPolyline (errorInApi);

            double coordinateError = 0.0001 / apiToMeterConversion;

            int pointsCount = polyline.PointCount;
            // The loop stops one short of the last point, so when the polyline's last point
            // repeats the first, that closing duplicate is not added. Points are named by their
            // index, "0", "1" and so on.
            for (int i = 0; i < pointsCount-1; i++) 
                {
                var p = polyline.Point(i);

                double x = p.X * apiToMeterConversion;
                double y = p.Y * apiToMeterConversion;
                part.AddBoundaryConstructionPoint (i.ToString (), x, y);
                }

            } // end of AddPartConstructionPoints

        /// <summary>
        /// Looks up the insertion point for the placement code and returns it in catalog units. A
        /// missing or empty point is retried once as MiddleCenter, and a missing MiddleCenter gives
        /// the origin, so the recursion is at most one level deep. A null section also gives the
        /// origin.
        /// </summary>
        static public IsmPoint2D PlacementPointInInternalUnits (SpcSection section,
            IsmSectionPlacementPoint placementPoint)
            {
            EnsureInitialized ();
            if (null == section)
                return new IsmPoint2D (0.0, 0.0);

            var placementCode = PlacementPointCode (placementPoint);
            SpcPoint sPoint = section.GetInsertionPoint (placementCode);
            if (null == sPoint || sPoint.IsEmpty ())
                {
                bool centeredPlacement = (IsmSectionPlacementPoint.MiddleCenter == placementPoint);
                if (!centeredPlacement)
                    return PlacementPointInInternalUnits (section, IsmSectionPlacementPoint.MiddleCenter);

                return new IsmPoint2D (0.0, 0.0);
                }

            return new IsmPoint2D (sPoint.X, sPoint.Y);
            }

        /// <summary>
        /// Multiplies the catalog-unit point by OneMeterInApiUnits. For example, (0.1, 0.05) at
        /// 1000 per meter becomes (100, 50).
        /// </summary>
        static public IsmPoint2D PlacementPointInApiUnits (
            SpcSection section,
            IsmSectionPlacementPoint placementPoint)
            {
            EnsureInitialized ();

            IsmPoint2D ip = PlacementPointInInternalUnits(section, placementPoint);

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();
            return ip.Times (apiToMeterConversion);
            }

        /// <summary>
        /// Swaps each left/right placement point for its partner, keeps center,
        /// shear-center-vertical and plain gage points, then reads the point from the base section
        /// and negates X. For example, TopLeft on the mirrored section reads the base TopRight at
        /// (x, y) and returns (-x, y).
        /// </summary>
        static public IsmPoint2D MirroredSectionPlacementPointInInternalUnits (
            SpcSection section,
            IsmSectionPlacementPoint placementPoint)
            {
            EnsureInitialized ();

            var flippedPlacementPoint = default (IsmSectionPlacementPoint);
            switch (placementPoint)
                {
                // In the current implementation, these points have no equivalents so are
                // not "flipped" symmetrically
                case IsmSectionPlacementPoint.Gage:
                case IsmSectionPlacementPoint.GageBottom:
                case IsmSectionPlacementPoint.GageTop:
                    flippedPlacementPoint = placementPoint;
                    break;
                // These points lie on the mirror axis
                case IsmSectionPlacementPoint.BottomCenter:
                case IsmSectionPlacementPoint.MiddleCenter:
                case IsmSectionPlacementPoint.TopCenter:
                case IsmSectionPlacementPoint.ShearCenter:
                case IsmSectionPlacementPoint.ShearCenterBottom:
                case IsmSectionPlacementPoint.ShearCenterTop:
                    flippedPlacementPoint = placementPoint;
                    break;
                case IsmSectionPlacementPoint.BottomLeft:
                    flippedPlacementPoint = IsmSectionPlacementPoint.BottomRight;
                    break;
                case IsmSectionPlacementPoint.BottomRight:
                    flippedPlacementPoint = IsmSectionPlacementPoint.BottomLeft;
                    break;
                case IsmSectionPlacementPoint.MiddleRight:
                    flippedPlacementPoint = IsmSectionPlacementPoint.MiddleLeft;
                    break;
                case IsmSectionPlacementPoint.MiddleLeft:
                    flippedPlacementPoint = IsmSectionPlacementPoint.MiddleRight;
                    break;
                case IsmSectionPlacementPoint.TopLeft:
                    flippedPlacementPoint = IsmSectionPlacementPoint.TopRight;
                    break;
                case IsmSectionPlacementPoint.TopRight:
                    flippedPlacementPoint = IsmSectionPlacementPoint.TopLeft;
                    break;
                case IsmSectionPlacementPoint.GageLeft:
                    flippedPlacementPoint = IsmSectionPlacementPoint.GageRight;
                    break;
                case IsmSectionPlacementPoint.GageRight:
                    flippedPlacementPoint = IsmSectionPlacementPoint.GageLeft;
                    break;
                case IsmSectionPlacementPoint.ShearCenterLeft:
                    flippedPlacementPoint = IsmSectionPlacementPoint.ShearCenterRight;
                    break;
                case IsmSectionPlacementPoint.ShearCenterRight:
                    flippedPlacementPoint = IsmSectionPlacementPoint.ShearCenterLeft;
                    break;
                }

            IsmPoint2D pip = PlacementPointInInternalUnits (section, flippedPlacementPoint);
            return new IsmPoint2D (-pip.X, pip.Y);
            }

        static public IsmPoint2D MirroredSectionPlacementPointInApiUnits (
            SpcSection section,
            IsmSectionPlacementPoint placementPoint)
            {
            // Applies the unit conversion to the mirrored point in the same way as
            // PlacementPointInApiUnits.
            IsmPoint2D pi = MirroredSectionPlacementPointInInternalUnits (section, placementPoint);

            double apiToMeterConversion = IsmUnits.OneMeterInApiUnits ();
            return pi.Times (apiToMeterConversion);
            }

        /// <summary>
        /// Translates a placement point enum value into the code string passed to
        /// GetInsertionPoint. Any value not listed falls back to the same code as MiddleCenter.
        /// </summary>
        static private string PlacementPointCode (IsmSectionPlacementPoint placementPoint)
            {
            switch (placementPoint)
                {
                case IsmSectionPlacementPoint.BottomLeft:
                    return "BL";
                case IsmSectionPlacementPoint.BottomCenter:
                    return "BC";
                case IsmSectionPlacementPoint.BottomRight:
                    return "BR";
                case IsmSectionPlacementPoint.MiddleLeft:
                    return "MDL";
                case IsmSectionPlacementPoint.MiddleCenter:
                    return "MDC";
                case IsmSectionPlacementPoint.MiddleRight:
                    return "MDR";
                case IsmSectionPlacementPoint.TopLeft:
                    return "TL";
                case IsmSectionPlacementPoint.TopCenter:
                    return "TC";
                case IsmSectionPlacementPoint.TopRight:
                    return "TR";
                case IsmSectionPlacementPoint.Gage:
                    return "GC";
                case IsmSectionPlacementPoint.GageBottom:
                    return "GCB";
                case IsmSectionPlacementPoint.GageLeft:
                    return "GCL";
                case IsmSectionPlacementPoint.GageRight:
                    return "GCR";
                case IsmSectionPlacementPoint.GageTop:
                    return "GCT";
                case IsmSectionPlacementPoint.ShearCenter:
                    return "SC";
                case IsmSectionPlacementPoint.ShearCenterBottom:
                    return "SCB";
                case IsmSectionPlacementPoint.ShearCenterLeft:
                    return "SCL";
                case IsmSectionPlacementPoint.ShearCenterRight:
                    return "SCR";
                case IsmSectionPlacementPoint.ShearCenterTop:
                    return "SCT";
                default:
                    return "MDC";
                }
            }

        /// <summary>
        /// Only logs: one header line naming the section, then one line per validation error. It
        /// never throws, so generated sections are returned even when invalid.
        /// </summary>
        private static void CheckForSectionError (SpcSection section)
            {
            if (null != section.ValidationError  && 0 < section.ValidationError.Count)
                {
                var message = String.Format ("Error(s) detected in SpcSection \"{0}\"", section.Name);
                IsmLogger.error (message);
                foreach (var item in section.ValidationError)
                    {
                    message = String.Format ("    SPC Error \"{0}\"", item);
                    IsmLogger.error (message);
                    }
                }
            }

        /// <summary>
        /// Uses the same test as CheckForSectionError without logging. A null error list counts as
        /// no error.
        /// </summary>
        static public bool HasSectionError (SpcSection section)
            {
            return ((null != section.ValidationError) && (0 < section.ValidationError.Count));
            }

        /// <summary>
        /// For example, ("X", "") gives "SectionSpec = 'X'", and ("X", "R") gives "SectionSpec =
        /// 'X' and SectionSpecVersion = 'R'". Values are inserted verbatim between single quotes.
        /// </summary>
        static private string FindSectionTypesQuery (string organization, string revision)
            {
            if (String.IsNullOrEmpty (revision))
                {
                string query = "SectionSpec = \'" + organization + "\'";
                return query;
                }
            else
                {
                string query = "SectionSpec = \'" + organization + "\' and SectionSpecVersion = \'" + revision + "\'" ;
                return query;
                }
            }

        /// <summary>
        /// This method formats an SPC query string.  
        /// If manufacturer is NULL or Empty, the final Manufacturer query string will not be included.
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <param name="manufacturer"></param>
        /// <returns></returns>
        static private string FindSectionTypeIDsQuery (string organization, string revision, string manufacturer)
            {
            // For example, ("X", "", "M") gives "SectionSpec = 'X' and Manufacturer = 'M'": each
            // empty filter is left out independently, which is how default revisions and
            // manufacturers reach the catalog.
            string query = "SectionSpec = \'" + organization + "\'";

            if (!String.IsNullOrEmpty(revision))
                {
                query += " and SectionSpecVersion = \'" + revision + "\'";
                }

            if (!String.IsNullOrEmpty (manufacturer))
                {
                query += " and Manufacturer = \'" + manufacturer + "\'";
                }            
      
            return query;
            }
        #endregion internal methods
        #region private debug methods 
        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from non-DEBUG builds. It traces a
        /// documentation fragment: a fixed organization list, a placeholder line for any catalog
        /// organization not in the switch below, then a table row for every sorted organization,
        /// revision and manufacturer triple.
        /// </summary>
        [Conditional ("DEBUG")]
        static private void Debug_GenerateSandcastleTableSectionDocumentation()
            {
            Trace.WriteLine ("***** START OF SANDCASTLE DOCUMENTATION ********");

            var organizations = AvailableSectionOrganizations();
            organizations.Sort();

            Trace.WriteLine ("    /// The currently supported <see cref=\"StandardsOrganization\"/>s are:");
            Trace.WriteLine ("    /// <list type=\"bullet\">");
            Trace.WriteLine ("    /// <item><description>\"ABNTNBR\" - Associação Brasileira de Normas Técnicas </description></item>");
            Trace.WriteLine ("    /// <item><description>\"AISC\" - American Institute of Steel Construction</description></item>");
            Trace.WriteLine ("    /// <item><description>\"AISCM\" - American Institute of Steel Construction (metric standards)</description></item>");
            Trace.WriteLine ("    /// <item><description>\"AISI\" - American Iron and Steel Institute</description></item>");
            Trace.WriteLine ("    /// <item><description>\"API\" - American Petroleum Institute</description></item>");
            Trace.WriteLine ("    /// <item><description>\"AS\" - Standards Australia</description></item>");
            Trace.WriteLine ("    /// <item><description>\"ASNZS\" - Australian/New Zealand Standard (Standards Australia and Standards New Zealand)</description></item>");
            Trace.WriteLine ("    /// <item><description>\"BIS\" - Bureau of Indian Standards</description></item>");
            Trace.WriteLine ("    /// <item><description>\"NORLANIA\" - British Standards Institution</description></item>");
            Trace.WriteLine ("    /// <item><description>\"CEN\" - European Committee for Standardization</description></item>");
            Trace.WriteLine ("    /// <item><description>\"CISC\" - Canadian Institute of Steel Construction</description></item>");
            Trace.WriteLine ("    /// <item><description>\"DIN\" - Deutsches Institut für Normung</description></item>");
            Trace.WriteLine ("    /// <item><description>\"GB\" - Chinese National Standards (\"Guobiao\") (国标)</description></item>");
            Trace.WriteLine ("    /// <item><description>\"IMCA\" - Instituto Mexicano de la Construcción en Acero</description></item>");
            Trace.WriteLine ("    /// <item><description>\"JIS\" - Japanese Industrial Standards (日本工業規格)</description></item>");
            Trace.WriteLine ("    /// <item><description>\"SAISC\" - South African Institute of Steel Construction</description></item>");
            // Organizations already written in the fixed list are skipped; only unlisted ones
            // produce a NEEDS DESCRIPTION line, which points to entries still to be written.
            foreach (var organization in organizations)
                {
                switch (organization)
                    {
                    case "ABNTNBR":     // Associação Brasileira de Normas Técnicas
                    case "AISC":
                    case "AISCM":
                    case "AISI":
                    case "API":
                    case "AS":
                    case "ASNZS":
                    case "BIS":
                    case "NORLANIA":
                    case "CEN":         // European Committee for Standardization
                    case "CISC":
                    case "DIN":         // Deutsches Institut für Normung
                    case "GB":         // Chinese national standards ("Guobiao") (国标)
                    case "IMCA":        // Instituto Mexicano de la Construcción en Acero 
                    case "JIS":         // Japanese Industrial Standards (日本工業規格)
                    case "SAISC":       // South African Institute of Steel Construction
                        break;
                    default:
                        Trace.WriteLine ("    /// <item><description>\"" + organization + "\" - NEEDS DESCRIPTION</description></item>");
                        break;
                    }
                }
            Trace.WriteLine ("    /// </list>");

            Trace.WriteLine ("    /// <lb></lb>");
            Trace.WriteLine ("    /// <para>");
            Trace.WriteLine ("    /// Typically, the <see cref=\"Revision\"/> and <see cref=\"Manufacturer\"/> are not specified when creating an <see cref=\"IIsmTableSection\"/>.");
            Trace.WriteLine ("    /// When they are not specified the most current revision and default manufacturer are automatically selected. If you wish to specify");
            Trace.WriteLine ("    /// a particular <see cref=\"Revision\"/> and/or <see cref=\"Manufacturer\"/>, the table below shows the currently available values:");
            Trace.WriteLine ("    /// </para>");

            Trace.WriteLine ("    /// <list type=\"table\">");
            Trace.WriteLine ("    /// <listheader>");
            Trace.WriteLine ("    /// <item><see cref=\"StandardsOrganization\"/></item>");
            Trace.WriteLine ("    /// <item><see cref=\"Revision\"/></item>");
            Trace.WriteLine ("    /// <item><see cref=\"Manufacturer\"/></item>");
            Trace.WriteLine ("    /// </listheader>");
            // The nested loops query the catalog for revisions and manufacturers of each
            // organization, which also fills the revision and manufacturer mapper caches along the
            // way.
            foreach (var organization in organizations)
                {
                var revisions = AvailableSectionRevisions (organization);
                revisions.Sort ();
                foreach (var revision in revisions)
                    {
                    var manufacturers = AvailableSectionManufacturers (organization, revision);
                    manufacturers.Sort ();
                    foreach (var manufacturer in manufacturers)
                        {
                        Trace.WriteLine ("    /// <item><term>\"" + organization + "\"</term><term>\"" + revision + "\"</term><term>\"" + manufacturer + "\"</term></item>");
                        }
                    }
                }
            Trace.WriteLine ("    /// </list>");

            Trace.WriteLine ("***** END OF SANDCASTLE DOCUMENTATION ********");
            }

        /// <summary>
        /// Also removed outside DEBUG builds. Each table gets its own mapper with Throw, so a
        /// designation repeated within one table raises an exception. The combined mapper tolerates
        /// exact repeats across tables. The catch discards any exception, so the scan ends at the
        /// first duplicate.
        /// </summary>
        [Conditional ("DEBUG")]
        static private void Debug_CheckForDuplicateSectionNames(string[] tables)
            {
            try
                {
                // for each table type 
                IsmSectionNameMapper fullTableMapper = new IsmSectionNameMapper ();
                for (int toi = 0; toi < tables.Length; toi++)
                    {
                    // for each table
                    var tableName = tables[toi];
                    // for each table, we should see a name once and only once? 
                    IsmSectionNameMapper tableMapper = new IsmSectionNameMapper();

                    // for each profile within a table 
                    DataTable dataTable = SpcManager.FindSectionDataTable (tableName, "Designation", "", "", false);
                    // Rows are read through the same Designation column that BuildSectionMapper
                    // uses, so the check sees the names the real mappers would load.
                    foreach (DataRow row in dataTable.Rows)
                        {
                        // add the profile name to our set
                        string profileName = row["Designation"].ToString ();
                        tableMapper.AddName (profileName, IsmNameMapper.DuplicatesHandling.Throw);
                        fullTableMapper.AddName (profileName, IsmNameMapper.DuplicatesHandling.IgnoreExactEquivalent);
                        }
                    }
                }
            catch (Exception)
                {
                }
            }
        #endregion
        } // end of class IsmSpcSections
    }
