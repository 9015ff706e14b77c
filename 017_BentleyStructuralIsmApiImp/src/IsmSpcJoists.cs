/*
 * Resolves joist identifiers (organization, revision and joist designation) against the SPC
 * property catalog, and builds catalog joist objects and their geometry in API units.
 * InternalInitialize stores the catalog manager and builds the organization mapper from the keys
 * of the "JoistSpec" table. Revision mappers are built lazily for each organization, and
 * joist-name mappers for each organization/revision pair, then cached in static dictionaries until
 * ClearCaches replaces them. MapTableJoistParameters chains the steps organization, then revision,
 * then joist name, and each step swaps the caller's text for the catalog's proper name. The
 * geometry methods set the span between StartInput and EndInput, then read the chords and web
 * members from Profile, scaling between metres and API units with OneMeterInApiUnits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.GeometryNET;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.Joists;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// All state is static, so InternalInitialize must run before any lookup; every public entry
    /// point except the joist factories and geometry readers first calls EnsureInitialized.
    /// </summary>
    internal static class IsmSpcJoists
    {
        #region Private

        /// <summary>
        /// The one catalog manager behind every query in this class; only InternalInitialize
        /// assigns it.
        /// </summary>
        private static SpcCatalogManager s_spcManager;
        private static SpcCatalogManager SpcManager { get { return s_spcManager; } }

        #endregion

        #region InternalInitialize/Shutdown

        public static void InternalInitialize(SpcCatalogManager spcManager)
        {
            // The manager is assigned first because BuildOrganizationMapper reads the JoistSpec
            // table through SpcManager; the caches are reset here, so calling this again discards
            // every lazily built mapper.
            s_spcManager = spcManager;
            s_joistNameMapper = new Dictionary<string, IsmNameMapper>();
            s_revisionMapper = new Dictionary<string, IsmNameMapper>();
            BuildOrganizationMapper();
        }

        private static void EnsureInitialized()
        {
            // Delegates to IsmSpc.EnsureInitialized, so these entry points share that class's
            // initialization check before they read s_organizationMapper or the caches.
            IsmSpc.EnsureInitialized();
        }

        #endregion

        #region Joist Mapper Cache

        // These values are static which is how we want them. It is virtually
        // impossible for this to get out of sync. However, for unit testing purposes
        // we need to be able to clear these caches. This is only called internally
        // andlonly from Debug unit testing build. If it is ever needed to call this
        // publically a gatekeeper must be added!
        public static void ClearCaches()
        {
            // Only the lazily built revision and joist-name caches are replaced;
            // s_organizationMapper is kept, and each mapper is rebuilt from the catalog on its
            // next lookup.
            s_joistNameMapper = new Dictionary<string, IsmNameMapper>();
            s_revisionMapper = new Dictionary<string, IsmNameMapper>();
        }

        #endregion

        #region Organization Mapping

        /// <summary>
        /// Built once per InternalInitialize from the JoistSpec keys; ClearCaches leaves it in
        /// place.
        /// </summary>
        private static IsmNameMapper s_organizationMapper;

        private static void BuildOrganizationMapper()
        {
            s_organizationMapper = new IsmNameMapper();
            // Each key in the JoistSpec table property's AvailableValues is an organization name,
            // and AvailableRevisions indexes the same dictionary with the proper name this mapper
            // returns.
            List<string> tableValues = new List<string>(SpcManager.TablePropertyTypes["JoistSpec"].AvailableValues.Keys);
            foreach (string organization in tableValues)
            {
                s_organizationMapper.AddName(organization, IsmNameMapper.DuplicatesHandling.Throw);
            }
        }

        public static string MapOrganization(string organization)
        {
            // A null result means the organization is unknown; AvailableRevisions and
            // MapTableJoistParameters both turn null into an empty list or false.
            return s_organizationMapper.MatchName(organization);
        }

        #endregion

        #region Revision Mapping

        private static Dictionary<string, IsmNameMapper> s_revisionMapper;

        /// <summary>
        /// Builds one organization's revision vocabulary: the empty name plus every entry of that
        /// organization's comma-separated Versions property, as returned by AvailableRevisions.
        /// </summary>
        private static IsmNameMapper BuildRevisionMapper(string organization)
        {
            IsmNameMapper organizationMapper = new IsmNameMapper();
            // The empty name is registered first so that an omitted revision (MapRevision turns
            // null into "") still matches; FindJoistTypeIDsQuery then leaves JoistSpecVersion out
            // of the query.
            organizationMapper.AddName("", IsmNameMapper.DuplicatesHandling.Throw);
            List<string> tableValues = AvailableRevisions(organization);
            foreach (string revision in tableValues)
            {
                organizationMapper.AddName(revision, IsmNameMapper.DuplicatesHandling.Throw);
            }
            return organizationMapper;
        }

        private static IsmNameMapper GetRevisionMapper(string organization)
        {
            // The cache key is the organization string exactly as passed; MapTableJoistParameters
            // passes the proper name, so different caller spellings of one organization share one
            // entry.
            if (s_revisionMapper.ContainsKey(organization))
            {
                return s_revisionMapper[organization];
            }
            IsmNameMapper revisionMapper = BuildRevisionMapper(organization);
            s_revisionMapper[organization] = revisionMapper;
            return revisionMapper;
        }

        private static string MapRevision(string organization, string revision)
        {
            // Null and "" are treated the same and both resolve to the empty entry added in
            // BuildRevisionMapper.
            revision = revision ?? "";
            IsmNameMapper revisionMapper = GetRevisionMapper(organization);
            return revisionMapper.MatchName(revision);
        }

        #endregion

        #region Joist Name Mapping

        /// <summary>
        /// Keyed by JoistNameMapperKey over the proper organization and revision, and filled on
        /// first use by GetJoistNameMapper.
        /// </summary>
        private static Dictionary<string, IsmNameMapper> s_joistNameMapper;

        private static string JoistNameMapperKey(string organization, string revision)
        {
            // The brackets keep different pairs apart: ("AB","C") gives "[AB][C]" and ("A","BC")
            // gives "[A][BC]", whereas plain concatenation would give "ABC" for both.
            return string.Format("[{0}][{1}]", organization, revision);
        }

        private static IsmNameMapper GetJoistNameMapper(string organization, string revision)
        {
            string key = JoistNameMapperKey(organization, revision);
            if (s_joistNameMapper.ContainsKey(key))
            {
                return s_joistNameMapper[key];
            }
            IsmNameMapper joistNameMapper = BuildJoistNameMapper(organization, revision);
            s_joistNameMapper[key] = joistNameMapper;
            return joistNameMapper;
        }

        /// <summary>
        /// Asks the catalog for the comma-separated IDs of the joist types that match the
        /// organization and revision, loads the Designation column of each type's table, and
        /// registers every designation. A null ID list is handed to IsmExceptionHelper.Throw, while
        /// an empty list is only logged and yields a mapper with no names.
        /// </summary>
        private static IsmNameMapper BuildJoistNameMapper(string organization, string revision)
        {
            IsmNameMapper joistNameMapper = new IsmNameMapper();
            string typeIDsQuery = FindJoistTypeIDsQuery(organization, revision);
            string tableJoistIDs = SpcManager.FindJoistTypeIDs(typeIDsQuery);
            if (tableJoistIDs == null)
            {
                string message = string.Format("SpcManager.FindJoistTypeIDs(\"{0}\") returned null", typeIDsQuery);
                IsmExceptionHelper.Throw(new Exception(message));
            }
            if (tableJoistIDs == "")
            {
                string message = string.Format("SpcManager.FindJoistTypeIDs(\"{0}\") returned empty", typeIDsQuery);
                IsmLogger.debug(message);
            }
            // RemoveEmptyEntries drops blank pieces, so "A,,B," yields the IDs A and B, and an
            // empty string yields none.
            string[] tableIDs = tableJoistIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // With revision "" the query spans all versions of the organization, so one
            // designation can arrive from more than one type table; this handling mode is the one
            // used for those repeats.
            IsmNameMapper.DuplicatesHandling duplicateHandling = IsmNameMapper.DuplicatesHandling.IgnoreExactEquivalent;
            for (int i = 0; i < tableIDs.Length; i++)
            {
                string tableID = tableIDs[i];
                System.Data.DataTable dataTable = SpcManager.FindJoistDataTable(tableID, "Designation", "", "", false);
                if (dataTable == null)
                {
                    string message = string.Format("SpcManager.FindJoistDataTable(\"{0}\", \"Designation\", \"\", \"\", false) returned null", tableID);
                    IsmExceptionHelper.Throw(new Exception(message));
                }
                foreach (System.Data.DataRow dataRow in dataTable.Rows)
                {
                    object designation = dataRow["Designation"];
                    if (designation == null)
                    {
                        string message = string.Format("dataRow[\"Designation\"] returned null");
                        IsmExceptionHelper.Throw(new Exception(message));
                    }
                    // Names are stored as the text form of the cell, so MatchName later compares
                    // against strings whatever the column's type.
                    joistNameMapper.AddName(designation.ToString(), duplicateHandling);
                }
            }

            return joistNameMapper;
        }

        private static string MapJoistName(string organization, string revision, string joistName)
        {
            // The caller passes the proper organization and revision, so the cache key always uses
            // the catalog spelling.
            IsmNameMapper joistNameMapper = GetJoistNameMapper(organization, revision);
            if (joistNameMapper == null)
            {
                return null;
            }
            return joistNameMapper.MatchName(joistName);
        }

        #endregion

        #region AvailableXXXXXXs

        public static List<string> AvailableOrganizations()
        {
            EnsureInitialized();
            // These are the proper catalog spellings, not the caller's input forms.
            return s_organizationMapper.GetProperNames();
        }

        // Should be impossible to return a null list. We always return empty list.
        public static List<string> AvailableRevisions(string organization)
        {
            EnsureInitialized();
            // An unknown organization yields a new empty list instead of null, as the comment
            // above promises.
            string mappedOrganization = MapOrganization(organization);
            if (mappedOrganization == null)
            {
                return new List<string>();
            }

            // The catalog is indexed with mappedOrganization rather than the caller's
            // organization string.
            SpcTableProperty tableProperty = SpcManager.TablePropertyTypes["JoistSpec"].AvailableValues[mappedOrganization];
            string versions = tableProperty.Properties["Versions"].SValue;
            // The Versions value is a comma-separated list; for example "A,B," yields A and B in
            // catalog order, and callers such as the documentation helper sort the result
            // themselves.
            string[] allVersions = versions.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
            return new List<string>(allVersions);
        }

        public static List<string> AvailableJoists(string organization, string revision)
        {
            EnsureInitialized();
            // Organization and revision are normalized first, so the cached mapper is keyed by
            // proper names; an unknown organization or revision gives an empty list.
            if (!MapTableJoistParameters(ref organization, ref revision))
            {
                return new List<string>();
            }
            IsmNameMapper joistNameMapper = GetJoistNameMapper(organization, revision);
            if (joistNameMapper == null)
            {
                return new List<string>();
            }
            return joistNameMapper.GetProperNames();
        }

        #endregion

        #region Map Parameters

        // TableSteelJoist will use this to fill in missing revision and get "official" organization
        private static bool MapTableJoistParameters(ref string organization, ref string revision)
        {
            // Organization comes first because revision mappers are kept per proper organization
            // name. The ref arguments are overwritten only after both lookups succeed, so on false
            // the caller keeps its original values.
            string properOrganization = MapOrganization(organization);
            if (properOrganization == null)
            {
                return false;
            }
            string properRevision = MapRevision(properOrganization, revision);
            if (properRevision == null)
            {
                return false;
            }
            organization = properOrganization;
            revision = properRevision;
            return true;
        }

        // "IsTableJoistSupported" will use this to precis "organization" and "revision".
        public static bool MapTableJoistParameters(ref string organization, ref string revision, ref string joistName)
        {
            // Once this step succeeds, organization and revision already hold proper names, so a
            // later failure on the joist name returns false with only joistName left as passed.
            if (!MapTableJoistParameters(ref organization, ref revision))
            {
                return false;
            }

            // The joist name is matched within the vocabulary of this exact proper
            // organization/revision pair.
            string mappedJoistName = MapJoistName(organization, revision, joistName);
            if (mappedJoistName == null)
            {
                return false;
            }

            joistName = mappedJoistName;
            return true;
        }

        #endregion

        #region Table Joist

        public static IsmTableSteelJoistMapping MapTableJoist(string organization, string revision,
                                                                  string joistName, IsmSteelJoistBearing bearing)
        {
            EnsureInitialized();
            // Returns null when any of the three names is unknown; otherwise the mapping stores
            // the proper names together with the given bearing.
            if (!MapTableJoistParameters(ref organization, ref revision, ref joistName))
            {
                return null;
            }
            IsmTableSteelJoistMapping tableJoistMapping = new IsmTableSteelJoistMapping(organization, revision,
                                                                                            joistName, bearing);
            return tableJoistMapping;
        }

        public static bool IsTableJoistSupported(string organization, string revision, string joistName)
        {
            EnsureInitialized();
            // The ref updates stay local to this call; only the success flag reaches the caller.
            return MapTableJoistParameters(ref organization, ref revision, ref joistName);
        }

        /// <summary>
        /// Neither initializes nor maps, so the names are expected to be proper catalog values
        /// already, such as those stored by MapTableJoist; an empty string is passed for GetJoist's
        /// third argument.
        /// </summary>
        public static CMSJoist GetTableJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing)
        {
            string unused = "";
            CMSJoist joist = SpcManager.GetJoist(organization, revision, unused, joistName);
            joist.StartInput();
            // SquareEnds is set between StartInput and EndInput, the same pattern every joist
            // input edit in this class follows.
            joist["SquareEnds"].SValue = SquareEndsFromBearing(bearing);
            joist.EndInput();
            return joist;
        }

        // This method exists because it is used in sort comparer. It would be VERY inefficient to
        //  map on every iteration (and impossible without registration of organizations and revision)
        //  Hence, we map AT add time and can direct compare at comparer time.
        public static bool ShadowJoistMatch(string joistName1, IsmSteelJoistBearing? bearing1,
                                                string joistName2, IsmSteelJoistBearing? bearing2)
        {
            // Nullable comparison: two nulls count as equal, while null against any bearing counts
            // as unequal.
            if (bearing1 != bearing2)
            {
                return false;
            }

            // A throwaway mapper holding both names: if it treats them as the same name, both
            // MatchName calls return one proper name. Ignore mode keeps the second AddName from
            // rejecting an equivalent name.
            IsmNameMapper joistNameMapper = new IsmNameMapper();
            joistNameMapper.AddName(joistName1, IsmNameMapper.DuplicatesHandling.Ignore);
            joistNameMapper.AddName(joistName2, IsmNameMapper.DuplicatesHandling.Ignore);
            return joistNameMapper.MatchName(joistName1) == joistNameMapper.MatchName(joistName2);
        }

        #endregion

        #region Parametric Parallel Chord Joist

        /// <summary>
        /// Builds a parametric joist from the GENERIC_PARALLEL_CHORD template. The depth is divided
        /// by meterScale to get metres for the catalog; for example, with meterScale 1000, a depth
        /// of 600 becomes 0.6.
        /// </summary>
        public static CMSJoist GetParallelChordJoist(double depth, IsmSteelJoistBearing bearing)
        {
            double meterScale = IsmUnits.OneMeterInApiUnits();
            Object template = SpcManager.JoistTemplates["GENERIC_PARALLEL_CHORD"];
            CMSJoist joist = CMSParametricJoist.CreateParametricJoist(SpcManager, "ParallelChord", (CMSJoistTemplate)template);
            joist.StartInput();
            joist["D"].DValue = depth/meterScale;
            joist["SquareEnds"].SValue = SquareEndsFromBearing(bearing);
            joist.EndInput();
            return joist;
        }

        /// <summary>
        /// Builds a girder from the SJI-Girder template with depth in metres, the number of joist
        /// spaces and the end setting taken from the bearing.
        /// </summary>
        public static  CMSJoist GetSjiGirderParallelChord(double depth, int spaces, double pointLoad, IsmLimitState loadKind, IsmSteelJoistBearing bearing)
        {
            double meterScale = IsmUnits.OneMeterInApiUnits();
            Object template = SpcManager.GirderTemplates["SJI-Girder"];
            CMSJoist joist = CMSParametricJoist.CreateParametricJoist(SpcManager, "SjiGirderParallelChord", (CMSJoistTemplate)template);
            joist.StartInput();
            joist["D"].DValue = depth/meterScale;
            joist["JoistSpaces"].DValue = spaces;
            joist["SquareEnds"].SValue = SquareEndsFromBearing(bearing);
            joist.EndInput();
            return joist;
        }

        public static void GetParallelChordJoistDimensions(CMSJoist joist, out double depth)
        {
            EnsureInitialized();
            // Rejects any joist that GetJoistKind does not report as Parallel before reading D.
            VerifyJoistKind(joist, IsmSteelJoistKind.Parallel);

            double meterScale = IsmUnits.OneMeterInApiUnits();
            // The reverse of the factory's conversion: D in metres times meterScale, so 0.6 with a
            // scale of 1000 gives 600; a missing D gives 0.
            depth = (joist["D"].DValue ?? 0)*meterScale;
        }

        #endregion

        #region Joist Kind

        /// <summary>
        /// Only parametric joists are classified, by their master template ID; a non-parametric
        /// joist or any other template gives 0, which is not a named kind here.
        /// </summary>
        internal static IsmSteelJoistKind GetJoistKind(CMSJoist joist)
        {
            EnsureInitialized();
            CMSParametricJoist parametricJoist = joist as CMSParametricJoist;
            if (parametricJoist == null)
            {
                IsmLogger.error("Joist is not CMSParametricJoist in IsmSpcJoists.GetJoistKind");
                return 0;
            }

            switch (parametricJoist.Template.MasterTemplate.ID)
            {
                case "ParallelChord":
                    return IsmSteelJoistKind.Parallel;

                case "PitchedTopChord":
                    // A pitched-top-chord template whose PitchType is "NoPitch" is reported as
                    // Parallel; any other pitch falls through to 0.
                    if ((joist["PitchType"] != null) && (joist["PitchType"].SValue == "NoPitch"))
                        return IsmSteelJoistKind.Parallel;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Returns quietly on a match; otherwise it reports an internal error naming the expected
        /// kind first and the actual kind second.
        /// </summary>
        private static void VerifyJoistKind(CMSJoist joist, IsmSteelJoistKind joistKind)
        {
            IsmSteelJoistKind kind = GetJoistKind(joist);
            if (kind == joistKind)
            {
                return;
            }
            string text = string.Format("Joist kind mis-match: \"{0}\" vs \"{1}\"", joistKind.ToString(),
                                            kind.ToString());
            IsmExceptionHelper.ThrowInternalError(text);
        }

        #endregion

        #region Mass

        /// <summary>
        /// Returns null when W is absent or has no value, and also when any exception occurs, which
        /// is logged.
        /// </summary>
        internal static double? GetJoistMass(CMSJoist joist)
        {
            EnsureInitialized();
            try
            {
                if ((joist["W"] == null) || (joist["W"].DValue == null))
                {
                    return null;
                }
                double unitsOfForce = (double) joist["W"].DValue;
                double unitsOfMass = unitsOfForce/IsmUnits.StandardGravity;
                double unitsOfLength = IsmUnits.OneMeterInApiUnits();
                double unitsOfMassPerUnitLength = IsmUnits.OneKilogramInApiUnits();
                // The formula is W divided by StandardGravity, times the ratio of one kilogram to
                // one metre in API units. For example, W = 98.0665 gives 10, and with 1 kilogram
                // unit per 1000 length units the result is 0.01.
                double mass = unitsOfMass*(unitsOfMassPerUnitLength/unitsOfLength);
                return mass;
            }
            catch (Exception exception)
            {
                string message = "Unexpected exception in IsmSpcJoists.GetJoistMass";
                IsmLogger.error(exception, message, (StackTrace)null);
                return null;
            }
        }

        #endregion

        #region Joist Shapes

        /// <summary>
        /// Sets the span so that the catalog builds the profile for this length, then turns each
        /// chord and web member into a 2D section shape. Returns false, with every out left null,
        /// for a null joist, a failed span update, a missing profile, a missing chord or no web
        /// members.
        /// </summary>
        public static bool GetJoistShapes(CMSJoist spcJoist, double spanLength,
                                          out IsmShape2D topChordShape, out IsmShape2D bottomChordShape,
                                          out List<IsmShape2D> webShapes)
        {
            topChordShape = null;
            bottomChordShape = null;
            webShapes = null;

            if (spcJoist == null)
            {
                return false;
            }

            double unitScale = IsmUnits.OneMeterInApiUnits();
            try
            {
                spcJoist.StartInput();
                double scaledSpanLength = spanLength/unitScale;
                // The span goes to the catalog in metres (API length divided by
                // OneMeterInApiUnits). EndInput runs in the finally block, so input mode is closed
                // even when the assignment throws.
                spcJoist["Span"].DValue = scaledSpanLength;
            }
            catch (Exception)
            {
                IsmLogger.error("Exception occurred in IsmSpcJoists.GetJoistShapes");
                return false;
            }
            finally
            {
                spcJoist.EndInput();
            }

            CMSJoistModel spcJoistModel = spcJoist.Profile;
            if (spcJoistModel == null)
            {
                IsmLogger.error("Profile is null in IsmSpcJoists.GetJoistShapes");
                return false;
            }

            CMSJoistTopChord spcTopChord = spcJoistModel.TopChord;
            CMSJoistBottomChord spcBottomChord = spcJoistModel.BottomChord;
            CMSJoistWebMember[] spcWebMembers = spcJoistModel.WebMembers;

            // An empty web-member array is rejected here, whereas GetJoistProfile accepts one.
            if ((spcTopChord == null) || (spcBottomChord == null) || (spcWebMembers == null) || (spcWebMembers.Length == 0))
            {
                IsmLogger.error("CMSJoist.Profile.BottomChord and/or CMSJoist.Profile.TopChord and/or CMSJoist.Profile.WebMembers is null in IsmSpcJoists.GetJoistProfile");
                return false;
            }

            topChordShape = JoistPartShape(spcTopChord.SectionProfile, spcTopChord.Rotation, false);
            bottomChordShape = JoistPartShape(spcBottomChord.SectionProfile, spcBottomChord.Rotation, false);

            webShapes = new List<IsmShape2D>(spcWebMembers.Length);
            foreach (CMSJoistWebMember spcWebMember in spcWebMembers)
            {
                IsmShape2D webShape = JoistPartShape(spcWebMember.SectionProfile, spcWebMember.Rotation, spcWebMember.Crimped);
                webShapes.Add(webShape);
            }
            return true;
        }

        /// <summary>
        /// Generates the section shape in API units, mirrors it about the Y axis, and then rotates
        /// it by the member's rotation when that rotation is nonzero.
        /// </summary>
        private static IsmShape2D JoistPartShape(SpcSection spcSection, double rotation, bool crimped)
        {
            IsmShape2D partShape = IsmSpcSections.GenerateShapeInApiUnits(spcSection);

            IsmShape2D scaledPartShape = partShape.MirroredAboutYAxis();

            if (rotation != 0)
            {
                scaledPartShape = scaledPartShape.Rotated(rotation);
            }

            return scaledPartShape;
        }

        #endregion

        #region Joist Curves

        /// <summary>
        /// Uses the same span update as GetJoistShapes, then builds chord curves and web segments
        /// in API units; an empty web-member array is accepted.
        /// </summary>
        public static bool GetJoistProfile(CMSJoist spcJoist, double spanLength, out IsmCurve2D topChord,
                                               out IsmCurve2D bottomChord, out List<IsmLineSegment2D> web)
        {
            topChord = null;
            bottomChord = null;
            web = null;

            if (spcJoist == null)
            {
                return false;
            }

            double unitScale = IsmUnits.OneMeterInApiUnits();
            try
            {
                spcJoist.StartInput();
                double scaledSpanLength = spanLength/unitScale;
                spcJoist["Span"].DValue = scaledSpanLength;
            }
            catch (Exception)
            {
                IsmLogger.error("Exception occurred in IsmSpcJoists.GetJoistProfile");
                return false;
            }
            finally
            {
                spcJoist.EndInput();
            }

            CMSJoistModel spcJoistModel = spcJoist.Profile;
            if (spcJoistModel == null)
            {
                IsmLogger.error("Profile is null in IsmSpcJoists.GetJoistProfile");
                return false;
            }

            CMSJoistTopChord spcTopChord = spcJoistModel.TopChord;
            CMSJoistBottomChord spcBottomChord = spcJoistModel.BottomChord;
            CMSJoistWebMember[] spcWebMembers = spcJoistModel.WebMembers;
            if ((spcTopChord == null) || (spcBottomChord == null) || (spcWebMembers == null))
            {
                IsmLogger.error("CMSJoist.Profile.BottomChord and/or CMSJoist.Profile.TopChord and/or CMSJoist.Profile.WebMembers is null in IsmSpcJoists.GetJoistProfile");
                return false;
            }

            topChord = GetTopChordCurve(spcTopChord);
            bottomChord = GetBottomChordCurve(spcBottomChord);
            web = GetWebSegments(spcWebMembers);
            // When either chord curve is null (fewer than two panel points), the result depends on
            // web instead, and the outs already assigned stay set.
            if ((topChord == null) || (bottomChord == null))
            {
                return (web != null);                
            }

            return true;
        }

        private static IsmCurve2D GetTopChordCurve(CMSJoistTopChord spcTopChord)
        {
            return BuildChordCurve(spcTopChord.PanelPoints);
        }

        private static IsmCurve2D GetBottomChordCurve(CMSJoistBottomChord spcBottomChord)
        {
            return BuildChordCurve(spcBottomChord.PanelPoints);
        }

        /// <summary>
        /// Scales the panel points into API units and returns a single segment from the first point
        /// to the last, unless some point lies more than 0.001 API units off that segment, in which
        /// case it returns a polyline through all the points. Fewer than two points are logged and
        /// give null.
        /// </summary>
        private static IsmCurve2D BuildChordCurve(SpcPoint[] panelPoints)
        {
            double unitScale = IsmUnits.OneMeterInApiUnits();
            int count = panelPoints.Length;
            if (count < 2)
            {
                IsmLogger.error("Less than 2 panel points in IsmSpcJoists.BuildChordCurve");
                return null;
            }
            IsmPoint2D[] points = new IsmPoint2D[count];
            for(int i=0; i<count; i++)
            {
                SpcPoint spcPoint = panelPoints[i];
                points[i] = new IsmPoint2D(unitScale*spcPoint.X, unitScale*spcPoint.Y);
            }
            IsmLineSegment2D line = new IsmLineSegment2D(points[0], points[count - 1]);
            const double epsilon = 1.0/1000;
            for (int i = 0; i < count; i++)
            {
                // For example, (0,0), (5,0.002) and (10,0) give a polyline because 0.002 exceeds
                // epsilon, while (5,0.0005) in the middle keeps the straight segment.
                if (line.DistanceFromLine(points[i]) > epsilon)
                {
                    // This joist top or bottom chord has different rise per panel segment (a.k.a. kinked chord)
                    return new IsmPolyline2D(points, IsmPolylineCreationFlags.None);
                }
            }
            return line;
        }

        /// <summary>
        /// Builds one scaled segment per web member from its start point to its end point, keeping
        /// the members' order and count.
        /// </summary>
        private static List<IsmLineSegment2D> GetWebSegments(CMSJoistWebMember[] spcWebMembers)
        {
            double unitScale = IsmUnits.OneMeterInApiUnits();
            int count = spcWebMembers.Length;
            List<IsmLineSegment2D> web = new List<IsmLineSegment2D>(count);
            for(int i=0; i<count; i++)
            {
                CMSJoistWebMember spcWebMember = spcWebMembers[i];
                SpcPoint start = spcWebMember.StartPoint;
                SpcPoint end = spcWebMember.EndPoint;
                IsmLineSegment2D segment = new IsmLineSegment2D(start.X*unitScale, start.Y*unitScale, end.X*unitScale, end.Y*unitScale);
                web.Add(segment);
            }
            return web;
        }
        
        #endregion

        #region Helpers

        /// <summary>
        /// Bearing maps to "1"; SkewBearing and every other value map to "0".
        /// </summary>
        private static string SquareEndsFromBearing(IsmSteelJoistBearing bearing)
        {
            switch (bearing)
            {
                case IsmSteelJoistBearing.Bearing:
                    return "1";
                case IsmSteelJoistBearing.SkewBearing:
                    return "0";
                default:
                    return "0";
            }
        }

        private static string FindJoistTypeIDsQuery(string organization, string revision)
        {
            // An empty revision filters on organization alone, so types from every version match;
            // otherwise both fields are filtered, as in "JoistSpec = 'SJI' and JoistSpecVersion =
            // 'R1'".
            if (revision == "")
            {
                return "JoistSpec = '" + EscapeQueryValue(organization) + "'";
            }
            return "JoistSpec = '" + EscapeQueryValue(organization) + "' and JoistSpecVersion = '" + EscapeQueryValue(revision) + "'";
        }

        private static string EscapeQueryValue(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal: O'K becomes
            // O''K. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed from builds without
        /// DEBUG; it writes XML documentation text to Trace.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_GenerateSandcastleTableJoistDocumentation()
        {
            Trace.WriteLine("***** START OF SANDCASTLE DOCUMENTATION ********");

            List<string> organizations = AvailableOrganizations();
            organizations.Sort();

            Trace.WriteLine("    /// The currently supported <see cref=\"Organization\"/>s are:");
            Trace.WriteLine("    /// <list type=\"bullet\">");
            // SJI and SJIM have fixed descriptions written here, so the loop below skips them and
            // marks every other organization as needing a description.
            Trace.WriteLine("    /// <item><description>\"SJI\" - Steel Joist Institute</description></item>");
            Trace.WriteLine("    /// <item><description>\"SJIM\" - Steel Joist Institute - Metric standards</description></item>");
            
            foreach (string organization in organizations)
            {
                switch(organization)
                {
                    case "SJI":
                    case "SJIM":
                        break;
                    default:
                        Trace.WriteLine("    /// <item><description>\"" + organization + "\" - NEEDS DESCRIPTION</description></item>");
                        break;
                }
            }
            Trace.WriteLine("    /// </list>");

            #region AvailableRevisions table

            Trace.WriteLine("    /// <lb></lb>");
            Trace.WriteLine("    /// <para>");
            Trace.WriteLine("    /// Typically, the <see cref=\"Revision\"/> is not specified when creating an <see cref=\"IIsmTableSteelJoist\"/>.");
            Trace.WriteLine("    /// When it is not specified the most current revision is automatically selected. If you wish to specify");
            Trace.WriteLine("    /// a particular <see cref=\"Revision\"/> the table below shows the currently available values:");
            Trace.WriteLine("    /// </para>");
            Trace.WriteLine("    /// <list type=\"table\">");
            Trace.WriteLine("    /// <listheader>");
            Trace.WriteLine("    /// <item><see cref=\"Organization\"/></item>");
            Trace.WriteLine("    /// <item><see cref=\"Revision\"/></item>");
            Trace.WriteLine("    /// </listheader>");
            // Writes one table row for each organization/revision pair, with both lists sorted;
            // the empty revision that BuildRevisionMapper adds does not come from
            // AvailableRevisions, so it gets no row.
            foreach (string organization in organizations)
            {
                List<string> revisions = AvailableRevisions(organization);
                revisions.Sort();
                foreach(string revision in revisions)
                {
                    Trace.WriteLine("    /// <item><term>\"" + organization + "\"</term><term>\"" + revision + "\"</term></item>");
                }
            }
            Trace.WriteLine("    /// </list>");

            #endregion

            Trace.WriteLine("***** END OF SANDCASTLE DOCUMENTATION ********");
        }
        #endregion
    }
}
