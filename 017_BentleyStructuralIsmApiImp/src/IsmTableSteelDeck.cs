/*
 * Represents a steel deck whose shape comes from a property catalog entry, identified by
 * organization, revision, profile name and thickness. A deck the catalog does not support is
 * flagged as a proxy. Proxy decks never load a catalog record, so the profile, deck kind and
 * dimension queries return null, false or their base-class results. A catalog record is loaded on
 * first use, cached per instance, and every read of it is serialized through one lock shared by
 * all instances. The same four read-only properties are exposed through the 3.0, 4.0 and 5.0
 * interface versions.
 */
using System;

using Bentley.ECObjects.Instance;

using Bentley.Structural.Ism.IpcContract;

using PropertyCatalogClient = Bentley.Structural.PropertyCatalog.Client;

using Bentley.Structural.Ism.Api_5_0;
using IIsmTableSteelDeck_3_0 = Bentley.Structural.Ism.Api_3_0.IIsmTableSteelDeck;
using IIsmTableSteelDeck_4_0 = Bentley.Structural.Ism.Api_4_0.IIsmTableSteelDeck;
using IIsmTableSteelDeck_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck;

namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmTableSteelDeck : IsmParametricSteelDeck, IIsmTableSteelDeck_3_0, IIsmTableSteelDeck_4_0, IIsmTableSteelDeck_5_0
        {
        /// <summary>
        /// Static, so a single lock serializes catalog access for every IsmTableSteelDeck in the
        /// process, not just for one deck.
        /// </summary>
        private static object m_spcDeckLock = new object();

        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo((IsmObjectType)ECClasses.IsmTableSteelDeck_e, "IsmTableSteelDeck");

        /// <summary>
        /// True when the catalog cannot supply this deck. In that case GenerateSpcDeck returns null
        /// and every catalog-based query falls back.
        /// </summary>
        private bool m_inProxyMode;

        /// <summary>
        /// Stays null until GetSpcDeck first succeeds. For a proxy deck it stays null, so each
        /// query asks GenerateSpcDeck again and gets null again.
        /// </summary>
        private PropertyCatalogClient.CMSMetalDeck m_cachedSpcDeck;

        private static object SpcDeckLock
            {
            get
                {
                return m_spcDeckLock;
                }
            }

        // Functions

        static IsmTableSteelDeck()
            {
            // Registers this class's properties once, before any member of the class is used.
            InitializePropertyHolderInfo(s_propertyHolderInfo);
            }

        /// <summary>
        /// Empty on purpose in effect: calling it forces the static constructor to run.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// Adds four read-only properties, available from API V2 through V5, on top of those the
        /// parametric deck registers. Thickness is tagged with dimension "L", a length in
        /// IsmDimension terms.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
            {
            IsmParametricSteelDeck.InitializePropertyHolderInfo(info);

            info.AddEcStringProperty("ProfileName", Api.V2, Api.V5, PropertyEditability.Readable);
            info.AddEcStringProperty("Organization", Api.V2, Api.V5, PropertyEditability.Readable);
            info.AddEcStringProperty("Revision", Api.V2, Api.V5, PropertyEditability.Readable);
            info.AddEcDoubleProperty("Thickness", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            }

        /// <summary>
        /// Decides proxy mode from the stored property values. A missing organization counts as
        /// non-proxy, and a missing thickness is checked as 0.0.
        /// </summary>
        public IsmTableSteelDeck(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
            {
            string stndOrg = Organization;
            string stndRev = Revision;
            string profileName = ProfileName;
            double thickness = Thickness ?? 0.0;

            if (stndOrg != null)
                {
                m_inProxyMode = !IsmSpcDecks.IsTableDeckSupported(stndOrg, stndRev, profileName, thickness);
                }
            else
                {
                m_inProxyMode = false;
                }
            }

        /// <summary>
        /// The name joins the profile name and thickness id with one space, so profile "P" and id
        /// "T" give the name "P T".
        /// </summary>
        private void InitializeSupportedSection(string organization, string revision, string profileName, double thickness, string thicknessId)
            {
            ForceSetProperty("Organization", organization);
            ForceSetProperty("Revision", revision);
            ForceSetProperty("ProfileName", profileName);
            ForceSetProperty("Thickness", thickness);

            string newName = profileName + " " + thicknessId;
            ForceSetProperty("Name", newName);
            }

        /// <summary>
        /// A supported deck gets its catalog-based name. Otherwise the deck becomes a proxy and
        /// takes its name from the mapping's shadow deck. That shadow deck must be present in the
        /// unsupported case, or reading its Name fails.
        /// </summary>
        public void Initialize(IsmTableSteelDeckMapping mapping)
            {
            string organization = mapping.Organization;
            string revision = mapping.Revision;
            string profileName = mapping.ProfileName;
            double thickness = mapping.ApiThickness;
            string thicknessId = mapping.ThicknessId;

            if (IsmSpcDecks.IsTableDeckSupported(organization, revision, profileName, thickness) == true)
                {
                InitializeSupportedSection(organization, revision, profileName, thickness, thicknessId);
                return;
                }

            IsmTableSteelDeck shadowDeck = mapping.ShadowTableDeck;
            m_inProxyMode = true;

            ForceSetProperty("Organization", organization);
            ForceSetProperty("Revision", revision);
            ForceSetProperty("ProfileName", profileName);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Name", shadowDeck.Name);
            }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
            {
            return s_propertyHolderInfo;
            }

        /// <summary>
        /// Loads the catalog record under the shared lock before the base class refreshes its own
        /// caches.
        /// </summary>
        public override void EnsureCachesUpdated()
            {
            lock (SpcDeckLock)
                {
                GetSpcDeck();
                base.EnsureCachesUpdated();
                }
            }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck(checkResults);
            }

        /// <summary>
        /// Falls back to the parametric base value when there is no catalog record, as with a proxy
        /// deck, or when the catalog gives no coverage width.
        /// </summary>
        protected override double? GetCoverageWidth()
            {
            lock (SpcDeckLock)
                {
                PropertyCatalogClient.CMSMetalDeck spcDeck = GetSpcDeck();

                if (spcDeck == null)
                    {
                    return base.GetCoverageWidth();
                    }

                double? coverageWidth = IsmSpcDecks.GetCoverageWidth(spcDeck);
                if (coverageWidth == null)
                    {
                    return base.GetCoverageWidth();
                    }

                return coverageWidth;
                }
            }

        /// <summary>
        /// Returns null for a proxy deck. Otherwise the catalog profile is converted into API
        /// units.
        /// </summary>
        protected override IsmCurve2D GetProfile()
            {
            lock (SpcDeckLock)
                {
                PropertyCatalogClient.CMSMetalDeck spcDeck = GetSpcDeck();

                if (spcDeck == null)
                    {
                    return null;
                    }

                return IsmSpcDecks.GenerateDeckProfileInApiUnits(spcDeck);
                }
            }

        /// <summary>
        /// Null means the deck kind is unknown, which is always the case for a proxy deck.
        /// </summary>
        public override IsmSteelDeckKind? DeckKind
            {
            get
                {
                lock (SpcDeckLock)
                    {
                    PropertyCatalogClient.CMSMetalDeck spcDeck = GetSpcDeck();

                    if (spcDeck == null)
                        {
                        return null;
                        }

                    return IsmSpcDecks.GetDeckKind(spcDeck);
                    }
                }
            }

        /// <summary>
        /// Checks the cache before and after taking the lock, so only one thread builds the record.
        /// Monitor locks are re-entrant, so callers that already hold SpcDeckLock can call this
        /// without deadlocking.
        /// </summary>
        private PropertyCatalogClient.CMSMetalDeck GetSpcDeck()
            {
            if (m_cachedSpcDeck == null)
                {
                lock (SpcDeckLock)
                    {
                    if (m_cachedSpcDeck == null)
                        {
                        m_cachedSpcDeck = GenerateSpcDeck();
                        }
                    }
                }

            return m_cachedSpcDeck;
            }

        /// <summary>
        /// Looks the deck up with the current property values, turning a missing thickness into
        /// 0.0.
        /// </summary>
        private PropertyCatalogClient.CMSMetalDeck GenerateSpcDeck()
            {
            if (m_inProxyMode == false)
                {
                string organization = Organization;
                string revision = Revision;
                string profileName = ProfileName;
                double thickness = Thickness ?? 0.0;
                return IsmSpcDecks.GetTableDeck(organization, revision, profileName, thickness);
                }

            return null;
            }

        /// <summary>
        /// Throws for an unknown kind as well as for a different kind, so a proxy deck fails here
        /// before any dimension lookup.
        /// </summary>
        private void VerifyDeckKind(IsmSteelDeckKind deckKind)
            {
            IsmSteelDeckKind? actualDeckKind = DeckKind;
            if ((actualDeckKind != deckKind) || (actualDeckKind == null))
                {
                IsmExceptionHelper.ThrowArgumentInvalid("deckKind", "Deck is not a " + Enum.GetName(deckKind.GetType(), deckKind) + ".");
                }
            }

        public override bool GetSineWaveDeckDimensions(out Double depth, out Double waveLength)
            {
            // The kind check runs outside the lock, and its DeckKind read takes the lock on its
            // own.
            VerifyDeckKind(IsmSteelDeckKind.Sine);

            lock (SpcDeckLock)
                {
                PropertyCatalogClient.CMSMetalDeck spcDeck = GetSpcDeck();

                if (spcDeck == null)
                    {
                    depth = 0.0;
                    waveLength = 0.0;
                    return false;
                    }

                double minorWidth;

                // The catalog also returns a minor width, which this API does not pass on.
                IsmSpcDecks.GetSineWaveDeckDimensions(spcDeck, out depth, out waveLength, out minorWidth);

                return true;
                }
            }


        public override bool GetStandardDeckDimensions(out Double depth, out Double topHorizontalWidth, out Double diagonalWidth, out Double bottomHorizontalWidth)
            {
            VerifyDeckKind(IsmSteelDeckKind.Standard);

            lock (SpcDeckLock)
                {
                PropertyCatalogClient.CMSMetalDeck spcDeck = GetSpcDeck();

                if (spcDeck == null)
                    {
                    depth = 0;
                    topHorizontalWidth = 0;
                    diagonalWidth = 0;
                    bottomHorizontalWidth = 0;
                    return false;
                    }

                double crossSectForNailing;

                // The catalog's nailing cross-section value is read but not returned to the
                // caller.
                IsmSpcDecks.GetStandardDeckDimensions(spcDeck, out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth, out crossSectForNailing);

                return true;
                }
            }

        // Properties

        //Property IsProxyDeck
        public bool IsProxyDeck
            {
            get
                {
                return this.m_inProxyMode;
                }
            }

        //Property Organization
        public string Organization
            {
            get
                {
                return (string)GetProperty("Organization");
                }
            }

        //Property ProfileName
        public string ProfileName
            {
            get
                {
                return (string)GetProperty("ProfileName");
                }
            }

        //Property Revision
        public string Revision
            {
            get
                {
                return (string)GetProperty("Revision");
                }
            }

        // IIsmTableSteelDeck implementation

        string IIsmTableSteelDeck_3_0.ProfileName
            {
            get
                {
                return this.ProfileName;
                }
            }

        bool IIsmTableSteelDeck_3_0.IsProxyDeck
            {
            get
                {
                return this.IsProxyDeck;
                }
            }

        string IIsmTableSteelDeck_3_0.Organization
            {
            get
                {
                return this.Organization;
                }
            }

        string IIsmTableSteelDeck_3_0.Revision
            {
            get
                {
                return this.Revision;
                }
            }

        string IIsmTableSteelDeck_4_0.ProfileName
            {
            get
                {
                return this.ProfileName;
                }
            }

        bool IIsmTableSteelDeck_4_0.IsProxyDeck
            {
            get
                {
                return this.IsProxyDeck;
                }
            }

        string IIsmTableSteelDeck_4_0.Organization
            {
            get
                {
                return this.Organization;
                }
            }

        string IIsmTableSteelDeck_4_0.Revision
            {
            get
                {
                return this.Revision;
                }
            }

        string IIsmTableSteelDeck_5_0.ProfileName
            {
            get
                {
                return this.ProfileName;
                }
            }

        bool IIsmTableSteelDeck_5_0.IsProxyDeck
            {
            get
                {
                return this.IsProxyDeck;
                }
            }

        string IIsmTableSteelDeck_5_0.Organization
            {
            get
                {
                return this.Organization;
                }
            }

        string IIsmTableSteelDeck_5_0.Revision
            {
            get
                {
                return this.Revision;
                }
            }
        }
    }
