using System;
using System.Collections.Generic;
using System.Diagnostics;  // [Conditional("DEBUG")]
using System.Linq;
using System.Text;

using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog.Client;


namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// Steel deck tables are constructed very differently from the new parameterized steel decks.
    /// They have their own separate code paths for implementation.
    /// </summary>
    internal static class IsmSpcDecks
        {
        /// <summary>
        /// The tolerance is proportional, so it scales with the thickness. At 1.0 mm, for example,
        /// it accepts 0.99 to 1.01.
        /// </summary>
        private const double cDeckThicknessProportionalTolerance = 0.01; // +/- 1%

        /// <summary>
        /// Used to Initialize the IsmSpc class before enabling use of Table Steel Decks.
        /// </summary>
        /// <param name="spcManager"></param>
        public static void InternalInitialize (SpcCatalogManager spcManager)
            {
            // The manager has to be stored before BuildOrganizationMapper runs, because the build
            // reads the catalog through SpcManager.
            s_spcManager = spcManager;

            // profile mapper caching comes from the manager that we now inherit from IsmSpc.
            s_profileMapper = new Dictionary<string, IsmDeckNameMapper>();

            // we don't want to create a new revision mapper for every profile mapper that we create.
            // instead we cache just the revision mapper per organization name.
            // the organization is included in the file path for the association.
            s_revisionMapper = new Dictionary<string, IsmNameMapper>();

            // we could do this on demand, but we always need it, so...
            BuildOrganizationMapper();
            }
        static private void EnsureInitialized()
            {
            IsmSpc.EnsureInitialized();
            }
        /// <summary>
        /// Empty out cached variables.
        /// </summary>
        public static void ClearCaches()
            {
            // Only profile mappers are reset. The organization and revision mappers are kept.
            s_profileMapper = new Dictionary<string, IsmDeckNameMapper>();
            }

        /// <summary>
        /// The list of manufacturer names comes from the available values of the DeckManufacturer
        /// table property. Matching is done through the name mapper, so loosely typed names resolve
        /// to these proper names.
        /// </summary>
        private static void BuildOrganizationMapper()
            {
            s_organizationMapper = new IsmNameMapper();

            // we need to use the table properties, but this requires some other songs and dances.
            // the current IsmSpcManager classes may be badly coded.  It might be appropriate to
            // simply replace them with proper code.

            // but also, trying to grab the list in a single command.
            // we can use the Available... API for this.

            List<string> names = new List<string> (SpcManager.TablePropertyTypes["DeckManufacturer"].AvailableValues.Keys);
            foreach (string name in names)
                {
                s_organizationMapper.AddName (name);
                }
            }
        /// <summary>
        /// This method uses a revision mapper which uses the organization to map the revision.
        /// </summary>
        /// <param name="organization"></param>
        /// <returns></returns>
        public static string MapOrganization (string organization)
            {
            // try to look up the organization
            string properName = s_organizationMapper.MatchName (organization);
            return properName;
            }
        private static IsmNameMapper BuildRevisionMapper (string organization)
            {
            var revisionMapper = new IsmNameMapper();

            // I think that initially the CMS stuff did not include a revision and that is why
            // the code is written to look for an empty string as the default revision name ("the most current one").
            // I don't think that missing revision name case will show up anymore.
            // BUT at the same time, the api has a default named empty string that will only be found by adding it
            // unless the underlying data changes.
            revisionMapper.AddName ("");

            List<string> revisions = AvailableDeckRevisions (organization);
            foreach (string revision in revisions)
                {
                revisionMapper.AddName (revision);
                }
            return revisionMapper;
            }
        /// <summary>
        /// Revision mappers are built once per proper organization name and kept for the life of
        /// the process. ClearCaches resets only the profile mappers.
        /// </summary>
        private static IsmNameMapper GetRevisionMapper (string organization)
            {
            if (s_revisionMapper.ContainsKey (organization))
                return s_revisionMapper[organization];

            IsmNameMapper revisionMapper = BuildRevisionMapper (organization);

            s_revisionMapper[organization] = revisionMapper;

            return revisionMapper;
            }

        /// <summary>
        /// This method uses a revision mapper which uses the organization and profile to map the revision.
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        private static string MapRevision (string organization, string revision)
            {
            // A null revision is treated the same as an empty one, so it resolves to the
            // unfiltered default instead of failing to match.
            if (null == revision)
                {
                revision = "";
                }

            var revisionMapper = GetRevisionMapper (organization);

            // try to look up the revision
            string properName = revisionMapper.MatchName (revision);
            return properName;
            }
        private static string DeckNameMapperKey (string organization, string revision)
            {
            // The brackets keep keys such as ("AB","C") and ("A","BC") from colliding.
            string key = string.Format ("[{0}][{1}]", organization, revision);
            return key;
            }
        /// <summary>
        /// Profile mappers are cached per organization-and-revision key, so these callers must pass
        /// names that are already mapped to their proper form. Otherwise differently spelled inputs
        /// would build duplicate entries.
        /// </summary>
        private static IsmDeckNameMapper GetProfileMapper (string organization, string revision)
            {
            string key = DeckNameMapperKey (organization, revision);

            if (s_profileMapper.ContainsKey (key))
                return s_profileMapper[key];

            IsmDeckNameMapper profileMapper = BuildProfileMapper (organization, revision);

            s_profileMapper[key] = profileMapper;

            return profileMapper;
            }
        private static IsmDeckNameMapper BuildProfileMapper (string organization, string revision)
            {
            var profileMapper = new IsmDeckNameMapper();

            string spcQuery = FindMetalDeckTypesQuery (organization, revision);
            List<CMSMetalDeckType> deckTypes = SpcManager.FindMetalDeckTypes (spcQuery);
            if (null == deckTypes)
                {
                IsmLogger.error ("SpcManager.FindMetalDeckTypes(\"" + spcQuery + "\") returned null");
                return profileMapper;
                }
            if (deckTypes.Count == 0)
                {
                IsmLogger.error ("SpcManager.FindMetalDeckTypes(\"" + spcQuery + "\") returned empty list");
                return profileMapper;
                }
            foreach (CMSMetalDeckType deckType in deckTypes)
                {
                string spcMetalDecksQuery = GetMetalDecksQuery (null);
                List<CMSMetalDeck> deckList = SpcManager.GetMetalDecks (deckType.ID, spcMetalDecksQuery, "");
                if (null == deckList)
                    {
                    IsmLogger.error ("SpcManager.GetMetalDecks('" + deckType.ID + ", \"" + spcMetalDecksQuery + "\", \"\"') returned null");
                    }
                else if (deckList.Count == 0)
                    {
                    IsmLogger.error ("SpcManager.GetMetalDecks('" + deckType.ID + ", \"" + spcMetalDecksQuery + "\", \"\"') returned empty list");
                    }
                else
                    {
                    foreach (CMSMetalDeck metalDeck in deckList)
                        {
                        // Decks without a usable series name are logged and skipped, so one bad
                        // row does not stop the profile list from being built.
                        if (null == metalDeck["SeriesName"])
                            {
                            IsmLogger.error ("metalDeck[\"SeriesName\"] returned null");
                            continue;
                            }
                        if (null == metalDeck["SeriesName"].SValue)
                            {
                            IsmLogger.error ("metalDeck[\"SeriesName\"].SValue returned null");
                            continue;
                            }

                        string spcProfileName = metalDeck["SeriesName"].SValue;

                        // Different deck types and thicknesses repeat the same series name. Exact
                        // repeats are ignored so that each profile is registered only once.
                        profileMapper.AddName (spcProfileName, IsmNameMapper.DuplicatesHandling.IgnoreExactEquivalent);
                        }
                    }
                }
            return profileMapper;
            }

        /// <summary>
        /// This method uses the profile mapper which uses the organization and revision as part of
        /// the association path.
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <param name="profileName"></param>
        /// <returns></returns>
        private static string MapProfile (string organization, string revision, string profileName)
            {
            var profileMapper = GetProfileMapper (organization, revision);
            if (null == profileMapper)
                return null;

            // try to look up the profile name
            string properName = profileMapper.MatchName (profileName);
            return properName;
            }
        private static bool MapDeckThickness (string organization, string revision, string profileName, double apiThickness, out double actualApiThickness, out string thicknessID)
            {
            actualApiThickness = 0.0;
            thicknessID = null;

            // The unit conversion and tolerance test below both run in API units, so the requested
            // thickness is compared after each catalog T is converted.
            var decks = GetTableDecks (organization, revision, profileName);
            if (null == decks || decks.Count == 0)
                return false;

            CMSMetalDeck actualDeck = null;
            double actualThickness = 0.0;
            double minError = double.MaxValue;

            foreach (var deck in decks)
                {
                double dbThickness = deck["T"].DValue ?? 0.0;

                double apiActualThickness = IsmUnitConverter.InternalLengthToApi (dbThickness);

                // Candidates are first limited to those within the proportional 1% tolerance. The
                // closest one of those wins, so a loosely typed thickness snaps to a single
                // catalog value, or to none.
                if (IsmMath.DoubleEquals (apiThickness, apiActualThickness, cDeckThicknessProportionalTolerance))
                    {
                    // A strict less-than keeps the first deck found when two decks are equally
                    // close.
                    double error = Math.Abs (apiActualThickness - apiThickness);
                    if (error < minError)
                        {
                        actualDeck = deck;
                        minError = error;
                        actualThickness = apiActualThickness;
                        }
                    }
                }
            if (null == actualDeck)
                {
                // no match found
                return false;
                }
            actualApiThickness = actualThickness;

            // we don't need the actual deck object after we compute the actual api thickness.
            // it is possible that the thickness isn't nice and that there are two fairly different labels
            // which round to the same number.  we should address that by instead always using the G-number
            // for anything much above 1/10 of an inch.
            thicknessID = DeckThicknessId (actualDeck);
            return true;
            }
        private static string DeckThicknessId (CMSMetalDeck deck)
            {
            if (null != deck ["Gage"])
                {
                // error: this can still return null.
                string gage = deck["Gage"].SValue;
                if (null != gage)
                    {
                    string gString = "G" + gage;
                    return gString;
                    }
                }

            // fallback
            double inches = deck["T"].DValue ?? 0.0;
            double millimeters = inches * 1000.0;
            string tString = millimeters.ToString ("#.##");
            return tString;
            }

        static public List<string> AvailableDeckOrganizations()
            {
            EnsureInitialized();

            return s_organizationMapper.GetProperNames();
            }
        static public List<string> AvailableDeckRevisions (string organization)
            {
            EnsureInitialized();

            // the organization will be case independent.
            string properOrganization = MapOrganization (organization);
            // An unknown organization yields an empty list instead of an error, so callers can
            // enumerate revisions without checking first.
            if (null == properOrganization)
                {
                // create an empty list of revisions.
                return new List<string>();
                }

            // Note that only the ASC organization contains the "Versions" column.
            //  I think the BHP profiles are probably the ASC profiles still.  I would need to look them up
            // to see what their profiles resolve to in the ASC spreadsheet.
            var property = SpcManager.TablePropertyTypes["DeckManufacturer"].AvailableValues[properOrganization];
            // A manufacturer row without a Versions value yields no revisions. Empty entries are dropped,
            // so an input such as "A,,B" yields two revisions.
            string availableVersionsCSV = property.Properties["Versions"].SValue;
            if (null == availableVersionsCSV)
                {
                return new List<string>();
                }
            string[] revisions = availableVersionsCSV.Split (new char[] {','},StringSplitOptions.RemoveEmptyEntries);
            return new List<string> (revisions);
            }
        /// <summary>
        /// The profiles do not depend upon the thicknesses.  They do depend upon the original ASC, BHP or VERCO selections
        /// so we could start caching a lot of this stuff pretty easily.
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        static public List<string> AvailableDeckProfiles (string organization, string revision)
            {
            EnsureInitialized();

            if (!MapTableDeckParameters (ref organization, ref revision))
                {
                // create an empty list of profiles.
                return new List<string>();
                }

            IsmDeckNameMapper profileMapper = GetProfileMapper (organization, revision);
            if (null == profileMapper)
                return new List<string>();

            return profileMapper.GetProperNames();
            }
        /// <summary>
        /// This list varies greatly with profile, as the numbers aren't close to the minimum or maximum available.
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <param name="profileName"></param>
        /// <returns></returns>
        static public List<double> AvailableDeckThicknesses (string organization, string revision, string profileName)
            {
            EnsureInitialized();

            List<double> availableThicknesses = new List<double>();

            if (!MapTableDeckParameters (ref organization, ref revision, ref profileName))
                {
                // return an empty list of thicknesses
                return availableThicknesses;
                }

            // The decks are not filtered by thickness here, so every sheet thickness of the
            // profile is returned, in catalog order, with no de-duplication.
            var decks = GetTableDecks (organization, revision, profileName);

            foreach (CMSMetalDeck deck in decks)
                {
                double dbThickness = deck["T"].DValue ?? 0.0;

                double apiThickness = IsmUnitConverter.InternalLengthToApi (dbThickness);

                availableThicknesses.Add (apiThickness);
                }
            return availableThicknesses;
            }

        /// <summary>
        /// Order matters: the organization is mapped first, because the revision mapper is looked
        /// up by the proper organization name. The ref arguments are changed only when both names
        /// map, so on failure the caller's values stay as they were.
        /// </summary>
        private static bool MapTableDeckParameters (ref string organization, ref string revision)
            {
            // the organization will be case independent.
            string properOrganization = MapOrganization (organization);
            if (null == properOrganization)
                {
                // the given organization was bogus
                return false;
                }

            // this already uses the organization name.
            string properRevision = MapRevision (properOrganization, revision);
            if (null == properRevision)
                {
                // the given revision was boguse
                return false;
                }
            organization = properOrganization;
            revision = properRevision;
            return true;
            }
        /// <summary>
        /// Adds profile mapping, which needs the already-mapped organization and revision because
        /// the profile mapper cache is keyed on them.
        /// </summary>
        public static bool MapTableDeckParameters (ref string organization, ref string revision, ref string profile)
            {
            if (!MapTableDeckParameters (ref organization, ref revision))
                return false;

            // this one uses both the organization and the revision name.
            string properProfile = MapProfile (organization, revision, profile);
            if (null == properProfile)
                {
                // the given profile is boguse
                return false;
                }
            profile = properProfile;
            return true;
            }
        /// <summary>
        /// On success apiThickness is replaced by the catalog's own value, so later use sees the
        /// exact table thickness rather than the typed one.
        /// </summary>
        private static bool MapTableDeckParameters (ref string organization, ref string revision, ref string profile, ref double apiThickness, out string thicknessId)
            {
            thicknessId = null;
            if (!MapTableDeckParameters (ref organization, ref revision, ref profile))
                return false;

            double actualApiThickness;
            if (!MapDeckThickness (organization, revision, profile, apiThickness, out actualApiThickness, out thicknessId))
                {
                // the given API thickness is boguse
                return false;
                }
            apiThickness = actualApiThickness;
            return true;
            }
        /// <summary>
        /// Returns null whenever any of the organization, revision, profile or thickness fails to
        /// map.
        /// </summary>
        static public IsmTableSteelDeckMapping MapTableDeck (string organization, string revision, string profileName, double apiThickness)
            {
            EnsureInitialized();

            string thicknessId;
            if (!MapTableDeckParameters (ref organization, ref revision, ref profileName, ref apiThickness, out thicknessId))
                return null;

            IsmTableSteelDeckMapping mapping = new IsmTableSteelDeckMapping (organization, revision, profileName, apiThickness, thicknessId);

            return mapping;
            }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="organization">Manufacturer name</param>
        /// <param name="revision">Steel Decking version</param>
        /// <param name="profileName">e.g. Wide Flange</param>
        /// <param name="apiThickness">API Metric Thickness</param>
        /// <returns></returns>
        static public bool IsTableDeckSupported (string organization, string revision, string profileName, double apiThickness)
            {
            EnsureInitialized();

            string thicknessId;
            return MapTableDeckParameters (ref organization, ref revision, ref profileName, ref apiThickness, out thicknessId);
            }
        /// <summary>
        /// This 
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <param name="profileName"></param>
        /// <param name="apiThickness">An API metric thickness in inches.</param>
        /// <returns></returns>
        static public CMSMetalDeck GetTableDeck (string organization, string revision, string profileName, double apiThickness)
            {
            // convert the apiThickness to an internal length,
            double dbThickness = IsmUnitConverter.ApiToInternalLength (apiThickness);

            var decks = GetTableDecks (organization, revision, profileName);

            // now find one that actually matches the given thickness.
            CMSMetalDeck deckMatch = null;
            double bestThicknessDifference = double.MaxValue;

            // Unlike MapDeckThickness, this applies no tolerance: the nearest deck is returned
            // however far off it is. The result is null only when no decks are found.
            foreach (CMSMetalDeck deck in decks)
                {
                double deckThickness = deck["T"].DValue ?? 0.0;

                double difference = Math.Abs (deckThickness - dbThickness);

                if (difference < bestThicknessDifference)
                    {
                    bestThicknessDifference = difference;
                    deckMatch = deck;
                    }
                }
            return deckMatch;
            }
        /// <summary>
        /// me: I copied this block of code for use in GetThicknessFromTable() and CompareThicknesses(),
        /// since IsmSpcManager no longer seems to support that type of thing. 
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="revision"></param>
        /// <param name="profileName"></param>
        /// <returns></returns>
        private static List<CMSMetalDeck> GetTableDecks (string organization, string revision, string profileName)
            {
            // I added the step of looking this up based upon profileName.
            // this is probably a better implementation.
            List<CMSMetalDeck> mydecks = new List<CMSMetalDeck>();

            string spcQuery = FindMetalDeckTypesQuery (organization, revision);
            List<CMSMetalDeckType> deckTypes = SpcManager.FindMetalDeckTypes (spcQuery);
            if (null == deckTypes)
                {
                // Inform the caller that we actually screwed up.
                IsmLogger.error ("SpcManager.FindMetalDeckTypes(\"" + spcQuery + "\") returned null");
                return mydecks;
                }
            foreach (CMSMetalDeckType deckType in deckTypes)
                {
                string spcMetalDecksQuery = GetMetalDecksQuery (profileName);
                List<CMSMetalDeck> deckList = SpcManager.GetMetalDecks (deckType.ID, spcMetalDecksQuery, "");
                if (null != deckList)
                    {
                    mydecks.AddRange (deckList);
                    }
                }
            return mydecks;
            }
        /// <summary>
        /// me: this method should be deprecated, since it looks like the SDK/MDL judges similarity here by comparing
        /// Shape2D prototypes.  However, we're still trying to covertly communicate organization and revision from a comma-
        /// separated string.
        /// This method is intended to compare just an organization,profile and thickness - no revision.
        /// </summary>
        /// <param name="profile1"></param>
        /// <param name="thickness1"></param>
        /// <param name="profile2"></param>
        /// <param name="thickness2"></param>
        /// <returns></returns>
        public static bool ShadowDeckMatch (string profile1, double thickness1, string profile2, double thickness2)
            {
            // The thickness test runs first because it is cheaper than building a name mapper.
            if (!IsmMath.DoubleEquals (thickness1, thickness2, cDeckThicknessProportionalTolerance))
                return false;

            // the profile names match under name mapping, then they are considered to match .
            // e.g. 36/1.0V and "36/1.0 V"
            var profileMapper = new IsmDeckNameMapper();
            profileMapper.AddName (profile1, IsmNameMapper.DuplicatesHandling.Ignore);
            profileMapper.AddName (profile2, IsmNameMapper.DuplicatesHandling.Ignore);

            bool match = profileMapper.MatchName (profile1) == profileMapper.MatchName (profile2);
            return match;
            }
        //me: I added these methods for calculating derived deck width values based on that information.
        /// <summary>
        /// 
        /// </summary>
        /// <param name="deck"></param>
        /// <param name="depth"></param>
        /// <param name="topHorizontalWidth"></param>
        /// <param name="diagonalWidth">NOTE: this value may be 0.0 due to rounding errors.</param>
        /// <param name="bottomHorizontalWidth"></param>
        /// <param name="thickness"></param>
        public static void GetStandardDeckDimensions (CMSMetalDeck deck, out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth, out double thickness)
            {
            EnsureInitialized();

            // don't even call this method unless the deck type is a standard deck anyway.
            VerifyDeckKind (deck, IsmSteelDeckKind.eStandardDeck);

            // Catalog values are in meters, so each one is scaled by the size of one meter in API
            // units.
            double toApiMeters = IsmUnits.OneMeterInApiUnits();

            // The geometry is generated before any dimension is read.
            deck.GenerateGeometry();

            // get the depth
            depth = (deck["D"].DValue ?? 0.0) * toApiMeters;
            topHorizontalWidth = (deck["TFW"].DValue ?? 0.0) * toApiMeters;
            bottomHorizontalWidth = (deck["BRW"].DValue ?? 0.0) * toApiMeters;
            thickness = (deck["T"].DValue ?? 0.0) * toApiMeters;

            // compute the diagonal width by subtraction
            double pitch = (deck["RS"].DValue ?? 0.0) * toApiMeters;
            double coverage = (deck["TRW"].DValue ?? 0.0) * toApiMeters;

            // compute the diagonal side widths using subtraction.
            diagonalWidth = (pitch - topHorizontalWidth - bottomHorizontalWidth) / 2.0;

            // 341335: add a tolerance to clean up computed values of diagonalWidth that are tiny
            // compared to the pitch.
            if ((Math.Abs (diagonalWidth) / pitch) < 1.0e-5)
                diagonalWidth = 0.0;
            }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="deck"></param>
        /// <param name="depth"></param>
        /// <param name="waveLength"></param>
        /// <param name="thickness"></param>
        public static void GetSineWaveDeckDimensions (CMSMetalDeck deck, out double depth, out double waveLength, out double thickness)
            {
            EnsureInitialized();

            VerifyDeckKind (deck, IsmSteelDeckKind.eSineWaveDeck);

            double toApiMeters = IsmUnits.OneMeterInApiUnits();

            depth = (deck["D"].DValue ?? 0.0) * toApiMeters;
            thickness = (deck["T"].DValue ?? 0.0) * toApiMeters;
            waveLength = (deck["RS"].DValue ?? 0.0) * toApiMeters;
            }
        public static double? GetCoverageWidth (CMSMetalDeck deck)
            {
            EnsureInitialized();

            if (null == deck ["CW"])
                {
                return null;
                }
            if (null == deck["CW"].DValue)
                {
                return null;
                }

            double toApiMeters = IsmUnits.OneMeterInApiUnits();
            double coverageWidth = ((double)deck["CW"].DValue) * toApiMeters;

            return coverageWidth;
            }
        public static double? GetThickness (CMSMetalDeck deck)
            {
            EnsureInitialized();
            if (null == deck ["T"])
                {
                return null;
                }
            double toApiMeters = IsmUnits.OneMeterInApiUnits();
            // This checks only that the T entry exists. A null DValue on an existing entry would
            // throw here.
            double thickness = ((double) deck["T"].DValue) * toApiMeters;
            return thickness;
            }
        /// <summary>
        /// NOTE: this method assumes that a CMSMetalDeck is being used for input, so its units are interpreted
        /// in terms of meters, not API base units.  This method is only internal anyway and was used only for
        /// initial work to construct Steel Deck Tables.  It is possible that this method will even be removed
        /// at some point.
        /// </summary>
        /// <param name="deck"></param>
        /// <returns></returns>
        public static double? GetOverlapWidth (CMSMetalDeck deck)
            {
            double? coverageWidth = GetCoverageWidth (deck);
            IsmCurve2D deckProfile = GenerateDeckProfileInApiUnits (deck);

            if (null == coverageWidth)
                {
                return null;
                }
            if (null == deckProfile)
                {
                return null;
                }


            // The profile is shifted to start at x = 0, so this difference is the full rolled
            // width of the sheet.
            double horizontalProfileLength = deckProfile.EndPoint.X - deckProfile.StartPoint.X;

            // when the cover width is too small there will not be any overlap
            double overlap = horizontalProfileLength - (double) coverageWidth;

            return Math.Max (overlap, 0.0);
            }
        public static double? GetOverlapWidth (string organization, string revision, string profileName, double? thickness)
            {
            // A null thickness falls back to 0.0. Because GetTableDeck picks the nearest deck,
            // that selects the thinnest deck of the profile.
            CMSMetalDeck deck = GetTableDeck (organization, revision, profileName, thickness ?? 0.0);
            if (null == deck)
                {
                return null;
                }
            double? overlapWidth = GetOverlapWidth (deck);

            return overlapWidth;
            }

        internal static IsmSteelDeckKind GetDeckKind (CMSMetalDeck deck)
            {
            EnsureInitialized();

            // A null template ID is treated as unknown and gives eInvalid.
            switch (deck.MasterTemplate.ID ?? "")
                {
                case "STANDARDDECK":
                    return IsmSteelDeckKind.eStandardDeck;
                case "CORRUGATEDDECK":
                    return IsmSteelDeckKind.eSineWaveDeck;
                default:
                    return IsmSteelDeckKind.eInvalid;
                }
            }
        internal static bool IsSupportedDeck (CMSMetalDeck deck)
            {
            switch (deck.MasterTemplate.ID ?? "")
                {
                case "xxx":
                case "yyy":
                    return true;
                case "zzz":
                    return false;
                default:
                    return false;
                }
            }
        /// <summary>
        /// Calling a dimension getter on the wrong deck kind raises an internal error instead of
        /// returning meaningless numbers.
        /// </summary>
        private static void VerifyDeckKind (CMSMetalDeck deck, IsmSteelDeckKind deckKind)
            {
            IsmSteelDeckKind actualDeckKind = IsmSpcDecks.GetDeckKind (deck);
            if (actualDeckKind == deckKind)
                return;

            string debugMessage = string.Format ("Deck kind mis-match: \"{0}\" vs \"{1}\"", deckKind.ToString(), actualDeckKind.ToString());
            IsmExceptionHelper.ThrowInternalError (debugMessage);
            }
        public static IsmCurve2D GenerateDeckProfileInApiUnits (CMSMetalDeck deck)
            {
            // we make a point list of the "high res boundary" points and make the profile that way.
            var mdm = deck.Profile;
            if (null == mdm)
                return null;

            List<CMSGeomEntity> entityList = mdm.HighResBounday;
            if (null == entityList)
                return null;

            // Only the first high-resolution boundary entity is used as the profile.
            if (entityList.Count < 1)
                return null;

            var spcProfileShape = entityList[0];

            double toApiMeters = IsmUnits.OneMeterInApiUnits();

            IsmCurve2D profile = ProfileGeometryToCurve2D (spcProfileShape, toApiMeters);

            return profile;
            }
        // The properties of this method cannot use Api units as inputs nor outputs.
        private static IsmCurve2D ProfileGeometryToCurve2D (CMSGeomEntity spcGeometry, double meterToApiConversion)
            {
            IsmCurve2D profile = null;

            if (spcGeometry.EntityType == CMSGeomEntityType.cmsPolyLine)
                {
                var poly = (CMSPolyLine) spcGeometry;
                var spcPointList = poly.PointList;
                int pointListCount = spcPointList.Count;
                // A polyline needs at least two points to form a curve, so anything shorter gives
                // null.
                if (pointListCount < 2)
                    {
                    return null;
                    }
                var points = new IsmPoint2D[pointListCount];
                for (int i = 0; i < pointListCount; i++)
                    {
                    var spcPoint = spcPointList[i];
                    double x = spcPoint.X * meterToApiConversion;
                    double y = spcPoint.Y * meterToApiConversion;
                    points[i] = new IsmPoint2D (x, y);
                    }

                profile = new IsmPolyline2D (points, IsmPolylineCreationFlags.None);
                }
            else if (spcGeometry.EntityType == CMSGeomEntityType.cmsSinCurve)
                {
                var sinCurve = (CMSSinCurve) spcGeometry;

                double waveLength = sinCurve.WaveLength * meterToApiConversion;
                double amplitude = sinCurve.Amplitude * meterToApiConversion;

                double leftStartX = sinCurve.StartX * meterToApiConversion;
                double rightStartX = sinCurve.EndX * meterToApiConversion;

                // Hmmm.  I guess that we have a couple of problems here.
                // 1. A profile can't really be of infinite length.
                // 2. Maybe I should figure this stuff out later.
                double startY = sinCurve.OffsetY * meterToApiConversion;

                // what should be the rule for computing the number of segments?
                // create roughly 8 segments per wave.
                double minimumStepSize = waveLength / 8.0;

                // make the step size small enough to ensure that we will wind up at the end.
                double correction = Math.Min (1.0e-3, minimumStepSize / 10.0);

                // build a polyline
                List<IsmPoint2D> points = new List<IsmPoint2D>();
                // Walks x from the start to the end in steps of about a quarter pi of phase,
                // snapping each step to a multiple of minimumStepSize so the samples fall on the
                // same grid for every deck. The last point always lands exactly on EndX, because
                // the loop breaks only after adding a point at or beyond rightStartX. If
                // waveLength is zero the step is zero and the loop does not advance, so callers
                // must supply a positive wavelength.
                for (double xCoord = leftStartX; ; /* will break */)
                    {
                    // compute the y coordinate
                    // this one looks good except that it is aliased.
                    // y = A * sin( 2.0*PI*(x - X0) / W + phi ) + Y0.
                    // think that we should be able to simplify it to just:
                    // y = A * sin( 2.0*PI*x / W + phi ) + Y0.
                    // which stays constant at Y0 when A = 0.
                    double yCoord = amplitude * Math.Sin ((2.0 * Math.PI / waveLength) * xCoord + Math.PI / 2.0) + startY;

                    points.Add (new IsmPoint2D (xCoord, yCoord));

                    // are we done?
                    if (rightStartX <= xCoord)
                        {
                        break;
                        }
                    // find out where the next step will take us.
                    double endCandidateX = xCoord + minimumStepSize + correction;

                    // we need to find the multiple of minimumStepSize that is closest to the next step.
                    double nearGridPoint = Math.Floor (endCandidateX / minimumStepSize) * minimumStepSize;

                    // clip at the right-hand side of the wave.
                    xCoord = Math.Min (nearGridPoint, rightStartX);

                    // if there just to make up the rounding error...
                    if (rightStartX - xCoord < correction)
                        xCoord = rightStartX;
                    }

                profile = new IsmPolyline2D (points.ToArray(), IsmPolylineCreationFlags.None);
                }
            else
                {
                IsmLogger.error ("Unknown SPC geometry type in IsmSpcDecks.ProfileGeometryToCurve2D");
                return null;
                }
            // In order to simplify referring to what the starting point of a profile is, we need to
            // see alignment in ismModel.ocx.
            if (profile != null)
                {
                IsmPoint2D startPoint = profile.StartPoint;
                // the internal interpretation of the profile is that it is centered on the origin of the "steel spline" or composite path.
                if (startPoint.X != 0.0)
                    {
                    IsmPoint2D offset = new IsmPoint2D (-startPoint.X, 0.0);
                    profile = profile.Offset (offset);
                    }
                }
            return profile;
            }

        private static string FindMetalDeckTypesQuery (string organization, string revision)
            {
            // An empty revision leaves out the DeckVersion clause, so all versions of the
            // manufacturer are queried.
            if (revision == "")
                {
                return "DeckManufacturer = '" + QuoteLiteral (organization) + "'";
                }
            else
                {
                return "DeckManufacturer = '" + QuoteLiteral (organization) + "' and DeckVersion = '" + QuoteLiteral (revision) + "'";
                }
            }
        private static string GetMetalDecksQuery (string profile)
            {
            // A null or empty profile gives an empty filter, which BuildProfileMapper uses to
            // fetch every deck of a type.
            if (string.IsNullOrEmpty (profile))
                {
                return "";
                }

            return "SeriesName = '" + QuoteLiteral (profile) + "'";
            }
        /// <summary>
        /// Single quotes are doubled so that names containing an apostrophe stay inside the quoted
        /// query literal.
        /// </summary>
        private static string QuoteLiteral (string value)
            {
            if (null == value)
                return null;

            return value.Replace ("'", "''");
            }

        /// <summary>
        /// When the caller doesn't provide the Debug Configuration symbol, then this method is
        /// ignored by the compiler completely.  It only compiles inside the call when the
        /// remote method is static.
        /// </summary>
        [Conditional ("DEBUG")] // get rid of instance level calls to this method.
        static private void Debug_GenerateSandcastleTableDeckDocumentation()
            {
            System.Diagnostics.Trace.WriteLine ("***** START OF SANDCASTLE DOCUMENTATION ********");

            var organizations = AvailableDeckOrganizations();

            organizations.Sort(); // I bet that the native Compare does the trick.

            System.Diagnostics.Trace.WriteLine ("    /// The currently supported <see cref=\"Organization\"/>s are:");
            System.Diagnostics.Trace.WriteLine ("    /// <list type=\"bullet\">");

            System.Diagnostics.Trace.WriteLine ("    /// <item><description>\"ASC\" - ASC Profiles, Inc. (formerly ASC Pacific and BHP Steel Building Products) </description></item>");
            System.Diagnostics.Trace.WriteLine ("    /// <item><description>\"VERCO\" - Verco Manufacturing Company </description></item>");
                    
            foreach (string organization in organizations)
                {
                switch (organization)
                    {
                    case "ASC":
                    case "VERCO":
                    break;
                    default:
                    {
                    System.Diagnostics.Trace.WriteLine ("    /// <item><description>\"" + organization + "\" - NEEDS DESCRIPTION</description></item>");
                    }
                    break;
                    }
                }
                
            System.Diagnostics.Trace.WriteLine ("    /// </list>");
            System.Diagnostics.Trace.WriteLine ("    /// <lb></lb>");
            System.Diagnostics.Trace.WriteLine ("    /// <para>");
            System.Diagnostics.Trace.WriteLine ("    /// Typically, the <see cref=\"Revision\"/> is not specified when creating an <see cref=\"IIsmTableSteelDeck\"/>.");
            System.Diagnostics.Trace.WriteLine ("    /// When it are not specified the most current revision is automatically selected. If you wish to specify");
            System.Diagnostics.Trace.WriteLine ("    /// a particular <see cref=\"Revision\"/> the table below shows the currently available values:");
            System.Diagnostics.Trace.WriteLine ("    /// </para>");
            System.Diagnostics.Trace.WriteLine ("    /// <list type=\"table\">");
            System.Diagnostics.Trace.WriteLine ("    /// <listheader>");

            System.Diagnostics.Trace.WriteLine ("    /// <item><see cref=\"Organization\"/></item>");
            System.Diagnostics.Trace.WriteLine ("    /// <item><see cref=\"Revision\"/></item>");
            System.Diagnostics.Trace.WriteLine ("    /// <item><see cref=\"ProfileName\"/></item>");
            System.Diagnostics.Trace.WriteLine ("    /// <item><see cref=\"IIsmSteelDeck.Thickness\"/>es (in)</item>");
            System.Diagnostics.Trace.WriteLine ("    /// <item><see cref=\"IIsmSteelDeck.Thickness\"/>es (mm)</item>");

            System.Diagnostics.Trace.WriteLine ("    /// </listheader>");

            foreach (string organization in organizations)
                {
                var revisions = AvailableDeckRevisions (organization);

                revisions.Sort();

                foreach (string revision in revisions)
                    {
                    var profiles = AvailableDeckProfiles (organization, revision);
                    profiles.Sort();

                    foreach (var profile in profiles)
                        {
                        var availableApiThicknesses = AvailableDeckThicknesses (organization, revision, profile);

                        StringBuilder inches = new StringBuilder();
                        StringBuilder mms = new StringBuilder();
                        for (int i = 0, j = availableApiThicknesses.Count; i < j; i++)
                            {
                            if (i > 0)
                                {
                                inches.Append (", ");
                                mms.Append (", ");
                                }
                            var metricThickness = availableApiThicknesses[i];

                            var imperialThickness = IsmUnitConverter.ApiToInches (metricThickness);
                            inches.Append (imperialThickness.ToString ("#.####"));

                            var millimeterThickness = IsmUnitConverter.ApiToMillimeters (metricThickness);
                            mms.Append (millimeterThickness.ToString ("#.###"));
                            }
                        System.Diagnostics.Trace.WriteLine ("    /// <item><term>\"" + organization + "\"</term><term>\"" + revision + "\"</term><term>\"" + profile + "\"</term><term>\"" + inches.ToString() + "\"</term><term>\"" + mms.ToString() + "\"</term></item>" );
                        }
                    }
                }
            System.Diagnostics.Trace.WriteLine ("    /// </list>");

            System.Diagnostics.Trace.WriteLine ("***** END OF SANDCASTLE DOCUMENTATION ********");
            }

        /// <summary>
        /// Marked Conditional, so calls to it are compiled only in builds that define DEBUG.
        /// Because of that attribute it must return void.
        /// </summary>
        [Conditional ("DEBUG")]
        static private void Debug_CheckForDuplicateThicknessIds()
            {
            var organizations = AvailableDeckOrganizations();
            foreach (string organization in organizations)
                {
                var revisions = AvailableDeckRevisions (organization);
                foreach (string revision in revisions)
                    {
                    var profiles = AvailableDeckProfiles (organization, revision);
                    foreach (string profile in profiles)
                        {
                        var decks = GetTableDecks (organization, revision, profile);

                        var thicknessIds = new List<string>();

                        foreach (CMSMetalDeck deck in decks)
                            {
                            string thicknessId = DeckThicknessId (deck);
                            thicknessIds.Add (thicknessId);
                            }
                        }
                    }
                }
            }
        private static SpcCatalogManager s_spcManager;
        // maps an organization and revision key to a profile mapper.
        static Dictionary<string, IsmDeckNameMapper> s_profileMapper;
        static IsmNameMapper s_organizationMapper;
        static Dictionary<string, IsmNameMapper> s_revisionMapper;
        #region internal static properties
        private static SpcCatalogManager SpcManager
            {
            get
                {
                return s_spcManager;
                }
            }
        #endregion internal static properties
        }
    }
