/*
 * Builds one shared table of drawing presentations and level-filter definitions for structural
 * model elements, and maps numeric material, system-kind and member-use codes to short words.
 * GetInstance creates the single manager on its first call. Its constructor reads an environment
 * switch for rebar display, then fills the presentation dictionary and the level-filter list, and
 * no shown code changes either one afterwards. Callers fetch a presentation by string key, or a
 * level-filter definition by enum value, whose list position is fixed by the order
 * LoadLevelFilterDefinitions adds them. The material methods return words that equal the leading
 * part of dictionary keys, such as "Steel" in "SteelMember".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Holds data built once at construction. The constructor is protected, so outside code reaches
    /// the manager only through GetInstance or a subclass.
    /// </summary>
    internal class IsmPresentationManager
    {
        #region Constructors

        /// <summary>
        /// Order matters here. m_showFull3dRebar has to be set before LoadPresentations runs,
        /// because LoadPresentations reads it to choose the rebar highlight value. Each collection
        /// also has to exist before its loader adds to it.
        /// </summary>
        protected IsmPresentationManager()
        {
            int rebarValue;
            // Full 3D rebar is turned off only when _ISM_HEAVYLINE_REBAR parses as the integer 1.
            // An unset variable (null), text such as "yes", or another number such as 0 or 2 fails
            // one of the two tests and leaves full 3D rebar on.
            if (Int32.TryParse(Environment.GetEnvironmentVariable("_ISM_HEAVYLINE_REBAR"), out rebarValue) &&
                1 == rebarValue)
                m_showFull3dRebar = false;
            else
                m_showFull3dRebar = true;

            // A capacity of 50 covers the 48 entries LoadPresentations adds, so the dictionary
            // does not have to grow while loading.
            m_presentations = new Dictionary<string, IsmGraphicsPresentation>(50);
            LoadPresentations();

            // Receives the 7 definitions LoadLevelFilterDefinitions adds, and
            // GetLevelFilterDefinition reads them back by position.
            m_levelFilterDefs = new List<IsmLevelFilterDefinition>(8);
            LoadLevelFilterDefinitions();

            // Exposed only through the read-only properties below; no shown code changes these
            // values after construction.
            m_lineLoadFillTransparency = 0.25;
            m_areaLoadFillTransparency = 0.5;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Created the first time GetInstance is called. Every later call returns this same object,
        /// so all callers share one presentation table.
        /// </summary>
        private static IsmPresentationManager s_manager = null;
        public static IsmPresentationManager GetInstance()
        {
            // The first call pays for building all 48 presentations and 7 filter definitions;
            // later calls only return the field.
            if (null == s_manager)
                s_manager = new IsmPresentationManager();

            return s_manager;
        }

        /// <summary>
        /// Looks up a presentation by its exact key as added in LoadPresentations, for example
        /// "SteelMember". The dictionary uses the default string comparer, which is case-sensitive,
        /// so "steelmember" is not found.
        /// </summary>
        public IsmGraphicsPresentation GetGraphicsPresentation
        (
            string presentationName
        )
        {
            IsmGraphicsPresentation graphicsPresentation = null;
            // Null is checked first because Dictionary.TryGetValue throws ArgumentNullException on
            // a null key.
            if (null != presentationName && m_presentations.TryGetValue(presentationName, out graphicsPresentation))
                return graphicsPresentation;

            // A null or unknown key trips this assertion only in Debug builds. Release builds drop
            // Debug.Assert and just return null, so callers have to handle a null result.
            Debug.Assert(false);
            return null;
        }

        /// <summary>
        /// Maps a curve member's material code to a material word; when the material is unspecified
        /// (0), the system-kind code decides instead. Worked: (0, 1750) gives "Steel" and (0, 900)
        /// gives "Masonry". (2300, any) gives "Steel" without looking at systemKind. An unlisted
        /// pair such as (0, 950) or (42, 100) gives the empty string.
        /// </summary>
        public string GetCurveMemberMaterialTypeName
        (
            int materialType,
            int systemKind
        )
        {
            switch (materialType)
            {
                case 0: // MaterialType::Unspecified
                    // Reached only for an unspecified material. The two groups that return
                    // "Concrete" give the same word, so merging or splitting them changes no
                    // result.
                    switch (systemKind)
                    {
                        case 100:
                        case 600:
                        case 200:
                        case 300:
                        case 400:
                        case 500:
                            return "Concrete";

                        case 700:
                        case 800:
                            return "Concrete";

                        case 900:
                            return "Masonry";

                        case 1300:
                        case 1400:
                        case 1500:
                        case 1600:
                        case 1700:
                        case 1750:
                        case 1800:
                        case 1900:
                        case 2000:
                        case 2100:
                            return "Steel";

                        case 2200:
                            return "Timber";
                    }
                    // Any system kind not listed above leaves the word empty. This return is
                    // required because C# does not let the outer case fall through into case 35.
                    return "";

                case 35: // MaterialType::Aluminum
                    return "Aluminum";

                case 300: // MaterialType::Concrete
                    return "Concrete";

                case 1215: // MaterialType::Masonry
                    return "Masonry";

                case 1280: // MaterialType::OtherMaterial
                    return "OtherMat";

                case 2300: // MaterialType::Steel
                    return "Steel";

                case 3080: // MaterialType::Timber
                    return "Timber";
            }
            // Any material code not listed, including a negative one, yields the empty string
            // rather than an error.
            return "";
        }

        /// <summary>
        /// Surface counterpart of GetCurveMemberMaterialTypeName. The material codes agree for the
        /// shared materials, but the system-kind table differs: systemKind 400 gives "Steel" here
        /// yet "Concrete" for curve members. The deck materials add "ConcreteFill" and "SteelDeck",
        /// which are themselves presentation keys.
        /// </summary>
        public string GetSurfaceMemberMaterialTypeName
        (
            int materialType,
            int systemKind
        )
        {
            switch (materialType)
            {
                case 0: // MaterialType::Unspecified
                    // Worked: (0, 350) gives "Masonry", while (0, 600) gives "" because 600
                    // appears only in the curve-member table.
                    switch (systemKind)
                    {
                        case 100:
                        case 200:
                        case 300:
                            return "Concrete";

                        case 350:
                            return "Masonry";

                        case 400:
                            return "Steel";

                        case 500:
                            return "Timber";
                    }
                    return "";
                    

                case 35: // MaterialType::Aluminum
                    return "Aluminum";

                case 240: // MaterialType::CompositeDeck
                    return "ConcreteFill";

                case 300: // MaterialType::Concrete
                    return "Concrete";

                // All four steel-deck material codes collapse onto the one word "SteelDeck".
                case 940: // MaterialType::CustomSteelDeck
                case 2210: // MaterialType::SineWaveSteelDeck
                case 2290: // MaterialType::StandardSteelDeck
                case 3010: // MaterialType::TableSteelDeck
                    return "SteelDeck";

                case 1215: // MaterialType::Masonry
                    return "Masonry";

                case 1280: // MaterialType::OtherMaterial
                    return "OtherMat";

                case 2300: // MaterialType::Steel
                    return "Steel";

                case 3080: // MaterialType::Timber
                    return "Timber";
            }
            return "";
        }

        /// <summary>
        /// Returns a word for a curve member-use code. Any code not listed falls back to "Member".
        /// Two pairs are folded together: user-defined members read as "Brace" and piers as
        /// "Footing". Worked: 450 gives "Footing" and 700 gives "Member".
        /// </summary>
        public string GetCurveMemberUseLevelArg
        (
            int memberUse
        )
        {
            switch (memberUse)
            {
                case 100: // MemberUse::Beam
                    return "Beam";

                case 200: // MemberUse::Column
                    return "Column";

                case 300: // MemberUse::Brace
                case 600: // MemberUse::UserDefined
                    return "Brace";

                case 400: // MemberUse::Footing
                case 450: // MemberUse::Pier
                    return "Footing";

                case 500: // MemberUse::Pile
                    return "Pile";
            }
            return "Member";
        }

        /// <summary>
        /// Same pattern for surface members, with its own code table: 100 gives "Cladding", 500 is
        /// folded into "Footing", and an unlisted code such as 0 gives "Member". The codes are not
        /// shared with curve members; 300 is "Pile" here but "Brace" in GetCurveMemberUseLevelArg.
        /// </summary>
        public string GetSurfaceMemberUseLevelArg
        (
            int memberUse
        )
        {
            switch (memberUse)
            {
                case 100: // SurfaceMemberUse::Cladding
                    return "Cladding";

                case 200: // SurfaceMemberUse::Footing
                case 500: // SurfaceMemberUse::Pier
                    return "Footing";

                case 300: // SurfaceMemberUse::Pile
                    return "Pile";

                case 400: // SurfaceMemberUse::Slab
                    return "Slab";

                case 600: // SurfaceMemberUse::Wall
                    return "Wall";
            }
            return "Member";
        }

        /// <summary>
        /// Returns the definition whose list position equals the numeric value of the enum member.
        /// The add order in LoadLevelFilterDefinitions therefore has to follow the IsmLevelFilter
        /// numbering: position 0 is Full Model, 1 All Rebar, 2 All Loads, 3 Analysis, 4 All
        /// Reactions, 5 Feature Outlines and 6 Proxy Graphics.
        /// </summary>
        public IsmLevelFilterDefinition GetLevelFilterDefinition
        (
            IsmLevelFilter levelFilter
        )
        {
            // Unassigned is handled before the cast, so its numeric value never reaches the index
            // check, and it returns null without asserting.
            if (IsmLevelFilter.Unassigned == levelFilter)
                return null;

            int index = (int)levelFilter;
            // Catches negative values and values past the 7 loaded definitions. Like
            // GetGraphicsPresentation, it asserts in Debug builds and quietly returns null in
            // Release.
            if (index < 0 || index >= m_levelFilterDefs.Count)
            {
                Debug.Assert(false);
                return null;
            }

            return m_levelFilterDefs[(int)levelFilter];
        }

        #endregion

        #region Properties

        /// <summary>
        /// These properties expose values fixed in the constructor. None has a setter, so they stay
        /// constant for the life of the shared instance.
        /// </summary>
        public double LineLoadFillTransparency
        {
            get
            {
                return m_lineLoadFillTransparency;
            }
        }

        public double AreaLoadFillTransparency
        {
            get
            {
                return m_areaLoadFillTransparency;
            }
        }

        /// <summary>
        /// Reflects _ISM_HEAVYLINE_REBAR as it was when the manager was built. The environment is
        /// not read again, so changing the variable later has no effect on the running instance.
        /// </summary>
        public bool ShowFull3dRebar
        {
            get
            {
                return m_showFull3dRebar;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Builds every presentation and stores it under a string key. Dictionary.Add throws
        /// ArgumentException on a repeated key, so each key may appear only once. Each entry takes
        /// a color, a line style, a number (0, 1, 2, 3 or 5 here) and a name string. Names
        /// containing {0} are composite-format templates; for example, formatting "Full Model -
        /// Steel {0}" with "Beam" gives "Full Model - Steel Beam".
        /// </summary>
        private void LoadPresentations()
        {
            // Colors are built from hue, saturation and value arguments. Several variables receive
            // identical arguments; for example, neutralLineColor30, neutralLineColor0 and
            // neutralLineColor71 are all (0, 0, 71). They are still separate values, so retuning
            // one leaves the others unchanged.
            int isoLineColor212 = TrueColorHelper.ConvertHSVToRGB(285, 100, 100);
            int isoLineColor120 = TrueColorHelper.ConvertHSVToRGB(285, 100, 100);
            int surfaceLineColor = TrueColorHelper.ConvertHSVToRGB(240, 100, 100);
            int isoLineColor30 = TrueColorHelper.ConvertHSVToRGB(210, 100, 100);
            int neutralLineColor30 = TrueColorHelper.ConvertHSVToRGB(0, 0, 71);
            int neutralLineColor0 = TrueColorHelper.ConvertHSVToRGB(0, 0, 71);
            int neutralLineColor71 = TrueColorHelper.ConvertHSVToRGB(0, 0, 71);
            int steelDeckFillColor71 = TrueColorHelper.ConvertHSVToRGB(120, 50, 100);
            int compositeDeckFillColor71 = TrueColorHelper.ConvertHSVToRGB(180, 50, 100);
            int concreteFillColor71 = TrueColorHelper.ConvertHSVToRGB(0, 0, 88);
            int masonryFillColor71 = TrueColorHelper.ConvertHSVToRGB(330, 33, 100);
            int timberFillColor71 = TrueColorHelper.ConvertHSVToRGB(30, 50, 100);
            int aluminumFillColor71 = TrueColorHelper.ConvertHSVToRGB(270, 50, 100);
            int otherMaterialFillColor71 = TrueColorHelper.ConvertHSVToRGB(60, 50, 100);
            int unspecifiedFillColor71 = TrueColorHelper.ConvertHSVToRGB(0, 0, 100);
            // This set pairs with the ...71 set, one color per material. The Feature keys below
            // take these ...0 colors and the Member keys take the ...71 colors, while both use the
            // same name strings.
            int steelDeckFillColor0 = TrueColorHelper.ConvertHSVToRGB(120, 100, 71);
            int compositeDeckFillColor0 = TrueColorHelper.ConvertHSVToRGB(180, 100, 71);
            int concreteFillColor0 = TrueColorHelper.ConvertHSVToRGB(0, 0, 59);
            int masonryFillColor0 = TrueColorHelper.ConvertHSVToRGB(330, 100, 88);
            int timberFillColor0 = TrueColorHelper.ConvertHSVToRGB(30, 100, 71);
            int aluminumFillColor0 = TrueColorHelper.ConvertHSVToRGB(270, 100, 71);
            int otherMaterialFillColor0 = TrueColorHelper.ConvertHSVToRGB(60, 100, 71);
            int unspecifiedFillColor0 = TrueColorHelper.ConvertHSVToRGB(0, 0, 71);
            int neutralLineColor185 = TrueColorHelper.ConvertHSVToRGB(45, 100, 100);
            int neutralLineColor300 = TrueColorHelper.ConvertHSVToRGB(60, 100, 100);
            int isoRebarLineColor300 = TrueColorHelper.ConvertHSVToRGB(120, 100, 100);
            int isoRebarLineColor0 = TrueColorHelper.ConvertHSVToRGB(0, 100, 71);
            int isoRebarLineColor120 = TrueColorHelper.ConvertHSVToRGB(180, 100, 71);
            int isoRebarLineColor185 = TrueColorHelper.ConvertHSVToRGB(45, 100, 71);
            int isoCommittedLineColor212 = TrueColorHelper.ConvertHSVToRGB(330, 100, 100);
            int neutralLineColor260 = TrueColorHelper.ConvertHSVToRGB(0, 0, 100);
            int isoLineColor155 = TrueColorHelper.ConvertHSVToRGB(60, 100, 100);
            int errorLineColor204 = TrueColorHelper.ConvertHSVToRGB(0, 100, 100);
            int errorLineColor33 = TrueColorHelper.ConvertHSVToRGB(0, 100, 100);
            int cyanColor = TrueColorHelper.ConvertHSVToRGB(225, 100, 100);
            int neutralLineColor254 = TrueColorHelper.ConvertHSVToRGB(0, 0, 100);

            // The only place the rebar switch shapes a presentation. It feeds the three rebar-bar
            // entries below: 3 when full 3D rebar is off, 0 when it is on.
            uint lineWeightSquigglyHighlight = m_showFull3dRebar ? 0u : 3u;

            IsmGraphicsPresentation graphicsPresentation;

            // Entries with no LevelFilter assignment (CurveLocation, SurfaceBoundary,
            // OpeningBoundary, ModifierBoundary and the three grid keys) keep whatever LevelFilter
            // the IsmGraphicsPresentation constructor leaves.
            graphicsPresentation = new IsmGraphicsPresentation(isoLineColor212, IsmLineStyle.Standard, 0, "Analysis - Fixities");
            graphicsPresentation.LevelFilter = IsmLevelFilter.Analysis;
            m_presentations.Add("CurveMemberEndFixity", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(isoLineColor120, IsmLineStyle.Standard, 0, "Stick Model");
            m_presentations.Add("CurveLocation", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(surfaceLineColor, IsmLineStyle.Standard, 0, "Stick Model");
            m_presentations.Add("SurfaceBoundary", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor30, IsmLineStyle.Dashed, 1, "Stick Model");
            m_presentations.Add("OpeningBoundary", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(isoLineColor30, IsmLineStyle.Standard, 0, "Stick Model");
            m_presentations.Add("ModifierBoundary", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor0, IsmLineStyle.Standard, 0, "Feature Outline - Additions");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FeatureOutline;
            m_presentations.Add("FeatureAddition", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor71, IsmLineStyle.Dashed, 1, "Feature Outline - Subtractions");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FeatureOutline;
            m_presentations.Add("FeatureSubtraction", graphicsPresentation);

            // The color a key gets is the variable actually passed, whatever its name. "SteelDeck"
            // takes compositeDeckFillColor71, while "SteelJoist" and "SteelMember" share
            // steelDeckFillColor71. To recolor a key, follow the variable it receives.
            graphicsPresentation = new IsmGraphicsPresentation(compositeDeckFillColor71, IsmLineStyle.Standard, 0, "Full Model - Steel Deck");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelDeck", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(steelDeckFillColor71, IsmLineStyle.Standard, 0, "Full Model - Steel Joist");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelJoist", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(steelDeckFillColor71, IsmLineStyle.Standard, 0, "Full Model - Steel {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(concreteFillColor71, IsmLineStyle.Standard, 0, "Full Model - Concrete Fill");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("ConcreteFill", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(concreteFillColor71, IsmLineStyle.Standard, 0, "Full Model - Concrete {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("ConcreteMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(masonryFillColor71, IsmLineStyle.Standard, 0, "Full Model - Masonry {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("MasonryMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(timberFillColor71, IsmLineStyle.Standard, 0, "Full Model - Timber {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("TimberMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(aluminumFillColor71, IsmLineStyle.Standard, 0, "Full Model - Aluminum {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("AluminumMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(otherMaterialFillColor71, IsmLineStyle.Standard, 0, "Full Model - Other Material {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("OtherMatMember", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(unspecifiedFillColor71, IsmLineStyle.Standard, 0, "Full Model - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("Member", graphicsPresentation);

            // The Feature keys reuse the Member name strings one for one and differ only in fill
            // color. For example, "ConcreteFeature" and "ConcreteMember" both use "Full Model -
            // Concrete {0}".
            graphicsPresentation = new IsmGraphicsPresentation(compositeDeckFillColor0, IsmLineStyle.Standard, 0, "Full Model - Steel Deck");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelDeckFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(steelDeckFillColor0, IsmLineStyle.Standard, 0, "Full Model - Steel Joist");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelJoistFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(steelDeckFillColor0, IsmLineStyle.Standard, 0, "Full Model - Steel {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("SteelFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(concreteFillColor0, IsmLineStyle.Standard, 0, "Full Model - Concrete Fill");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("ConcreteFillFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(concreteFillColor0, IsmLineStyle.Standard, 0, "Full Model - Concrete {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("ConcreteFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(masonryFillColor0, IsmLineStyle.Standard, 0, "Full Model - Masonry {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("MasonryFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(timberFillColor0, IsmLineStyle.Standard, 0, "Full Model - Timber {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("TimberFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(aluminumFillColor0, IsmLineStyle.Standard, 0, "Full Model - Aluminum {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("AluminumFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(otherMaterialFillColor0, IsmLineStyle.Standard, 0, "Full Model - Other Material {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("OtherMatFeature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(unspecifiedFillColor0, IsmLineStyle.Standard, 0, "Full Model - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.FullModel;
            m_presentations.Add("Feature", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor185, IsmLineStyle.Standard, 5, "{0} Point Load Location");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("PointLoadLocation", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor185, IsmLineStyle.Standard, 1, "{0} Line Load Location");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("LineLoadLocation", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor185, IsmLineStyle.Standard, 1, "{0} Area Load Location");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("AreaLoadLocation", graphicsPresentation);

            // The load graphics take neutralLineColor300, while the three location entries above
            // share neutralLineColor185, so location markers and loads differ in color. PointLoad
            // takes 1 where LineLoad and AreaLoad take 0.
            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor300, IsmLineStyle.Standard, 1, "{0} Point Load");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("PointLoad", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor300, IsmLineStyle.Standard, 0, "{0} Line Load");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("LineLoad", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor300, IsmLineStyle.Standard, 0, "{0} Area Load");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllLoads;
            m_presentations.Add("AreaLoad", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(isoRebarLineColor300, IsmLineStyle.Standard, 0, "Rebar - Layout Reference");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllRebar;
            m_presentations.Add("RebarReference", graphicsPresentation);

            // Same color and name as RebarReference, differing only in the number 5 instead of 0.
            // PointLoadLocation and PointReactionLocation also take 5.
            graphicsPresentation = new IsmGraphicsPresentation(isoRebarLineColor300, IsmLineStyle.Standard, 5, "Rebar - Layout Reference");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllRebar;
            m_presentations.Add("RebarPointReference", graphicsPresentation);

            // These three rebar keys take lineWeightSquigglyHighlight instead of a literal, so
            // their number is 3 when _ISM_HEAVYLINE_REBAR is 1 and 0 otherwise.
            graphicsPresentation = new IsmGraphicsPresentation(isoRebarLineColor0, IsmLineStyle.Standard, lineWeightSquigglyHighlight, "Rebar - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllRebar;
            m_presentations.Add("ParallelRebar", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(isoRebarLineColor120, IsmLineStyle.Standard, lineWeightSquigglyHighlight, "Rebar - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllRebar;
            m_presentations.Add("PerpendicularRebar", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(isoRebarLineColor185, IsmLineStyle.Standard, lineWeightSquigglyHighlight, "Rebar - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllRebar;
            m_presentations.Add("SurfaceRebar", graphicsPresentation);

            // All three grid keys share the "Grids" name and set no LevelFilter, so
            // GetLevelFilterDefinition has no enum value that reaches them.
            graphicsPresentation = new IsmGraphicsPresentation(isoCommittedLineColor212, IsmLineStyle.Standard, 0, "Grids");
            m_presentations.Add("Grid", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor254, IsmLineStyle.LongDash, 0, "Grids");
            m_presentations.Add("GridLine", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor254, IsmLineStyle.Standard, 0, "Grids");
            m_presentations.Add("GridBubble", graphicsPresentation);

            // Node and BoundaryCondition both take 2. isoLineColor155 has the same arguments as
            // neutralLineColor300, used by the loads above.
            graphicsPresentation = new IsmGraphicsPresentation(isoLineColor155, IsmLineStyle.Standard, 2, "Analysis - Nodes");
            graphicsPresentation.LevelFilter = IsmLevelFilter.Analysis;
            m_presentations.Add("Node", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(errorLineColor204, IsmLineStyle.Standard, 2, "Analysis - Boundary Conditions");
            graphicsPresentation.LevelFilter = IsmLevelFilter.Analysis;
            m_presentations.Add("BoundaryCondition", graphicsPresentation);

            // PointSupport and CurveSupport are identical presentations under two keys.
            // errorLineColor33 has the same arguments as errorLineColor204, so supports differ
            // from boundary conditions only by name and number.
            graphicsPresentation = new IsmGraphicsPresentation(errorLineColor33, IsmLineStyle.Standard, 0, "Analysis - Supports");
            graphicsPresentation.LevelFilter = IsmLevelFilter.Analysis;
            m_presentations.Add("PointSupport", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(errorLineColor33, IsmLineStyle.Standard, 0, "Analysis - Supports");
            graphicsPresentation.LevelFilter = IsmLevelFilter.Analysis;
            m_presentations.Add("CurveSupport", graphicsPresentation);

            // Both reaction keys share cyanColor and the "{0} Reactions" template; the location
            // entry takes 5 and the reaction itself takes 0.
            graphicsPresentation = new IsmGraphicsPresentation(cyanColor, IsmLineStyle.Standard, 5, "{0} Reactions");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllReactions;
            m_presentations.Add("PointReactionLocation", graphicsPresentation);

            graphicsPresentation = new IsmGraphicsPresentation(cyanColor, IsmLineStyle.Standard, 0, "{0} Reactions");
            graphicsPresentation.LevelFilter = IsmLevelFilter.AllReactions;
            m_presentations.Add("PointReaction", graphicsPresentation);

            // The only entry tied to IsmLevelFilter.ProxyGraphics.
            graphicsPresentation = new IsmGraphicsPresentation(neutralLineColor260, IsmLineStyle.Standard, 0, "Proxy - {0}");
            graphicsPresentation.LevelFilter = IsmLevelFilter.ProxyGraphics;
            m_presentations.Add("ProxyGraphics", graphicsPresentation);
        }

        /// <summary>
        /// Adds definitions in the order GetLevelFilterDefinition relies on, since it indexes this
        /// list by the numeric IsmLevelFilter value. Inserting or reordering an entry shifts every
        /// later index. Each NameQuery is written against the name strings from LoadPresentations:
        /// for example, "Rebar*" against "Rebar - Layout Reference" and "Rebar - {0}", and
        /// "*Reactions" against "{0} Reactions".
        /// </summary>
        private void LoadLevelFilterDefinitions()
        {

            IsmLevelFilterDefinition levelFilterDef;

            levelFilterDef = new IsmLevelFilterDefinition("ISM - Full Model");
            levelFilterDef.NameQuery = "Full* & Model";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - All Rebar");
            levelFilterDef.NameQuery = "Rebar*";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - All Loads");
            levelFilterDef.NameQuery = "*Load | (*Location & Load)";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - Analysis");
            // Also covers the "Stick Model" name used by CurveLocation, SurfaceBoundary,
            // OpeningBoundary and ModifierBoundary, which carry no LevelFilter of their own.
            levelFilterDef.NameQuery = "Analysis* | (Stick* & Model)";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - All Reactions");
            levelFilterDef.NameQuery = "*Reactions";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - Feature Outlines");
            levelFilterDef.NameQuery = "Feature* & Outline";
            m_levelFilterDefs.Add(levelFilterDef);

            levelFilterDef = new IsmLevelFilterDefinition("ISM - Proxy Graphics");
            levelFilterDef.NameQuery = "Proxy*";
            m_levelFilterDefs.Add(levelFilterDef);
        }

        /// <summary>
        /// Keyed by the names added in LoadPresentations and filled once, in the constructor.
        /// </summary>
        private Dictionary<string, IsmGraphicsPresentation> m_presentations;
        private List<IsmLevelFilterDefinition> m_levelFilterDefs;
        private double m_lineLoadFillTransparency;
        private double m_areaLoadFillTransparency;
        private bool m_showFull3dRebar;

        #endregion
    }
}
