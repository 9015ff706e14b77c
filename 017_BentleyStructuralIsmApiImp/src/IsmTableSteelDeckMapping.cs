/*
 * Holds what is needed to set up an IsmTableSteelDeck: organization, revision, profile name,
 * thickness and a thickness id. It can also keep a shadow deck that lives outside the model.
 * IsmTableSteelDeck.Initialize uses the strings and thickness for a catalog-supported deck. For an
 * unsupported deck it takes the name from ShadowTableDeck. Every value is set in a constructor and
 * only read afterwards.
 */
namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmTableSteelDeckMapping
        {
        private string m_profileName;

        private string m_organization;

        private string m_revision;

        /// <summary>
        /// Thickness in API units, as passed to the catalog support check.
        /// </summary>
        private double m_apiThickness;

        /// <summary>
        /// Added to the profile name to make the deck's Name when the catalog supports the deck.
        /// </summary>
        private string m_thicknessId;

        private IsmTableSteelDeck m_shadowTableDeck;

        //Organization
        public string Organization
            {
            get
                {
                return m_organization;
                }
            }

        //Revision
        public string Revision
            {
            get
                {
                return this.m_revision;
                }
            }

        //ProfileName
        public string ProfileName
            {
            get
                {
                return this.m_profileName;
                }
            }

        public double ApiThickness
            {
            get
                {
                return this.m_apiThickness;
                }
            }

        public string ThicknessId
            {
            get
                {
                return this.m_thicknessId;
                }
            }

        /// <summary>
        /// Returns a valid deck that can be used to create a mapping, but is not a member of the model containing this class.
        /// </summary>
        public IsmTableSteelDeck ShadowTableDeck
            {
            get
                {
                return this.m_shadowTableDeck;
                }
            }

        /// <summary>
        /// Leaves ShadowTableDeck null. A mapping built this way can initialize only a
        /// catalog-supported deck.
        /// </summary>
        public IsmTableSteelDeckMapping(string organization, string revision, string profileName, double thickness, string thicknessId)
            {
            m_organization = organization;
            m_revision = revision;
            m_profileName = profileName;
            m_apiThickness = thickness;
            m_thicknessId = thicknessId;
            }

        /// <summary>
        /// Copies the deck's properties once, turning a missing thickness into 0. The thickness id
        /// is derived from the deck's Id.
        /// </summary>
        public IsmTableSteelDeckMapping(IsmTableSteelDeck shadowTableDeck)
            {
            m_organization = shadowTableDeck.Organization;
            m_revision = shadowTableDeck.Revision;
            m_profileName = shadowTableDeck.ProfileName;
            m_apiThickness = shadowTableDeck.Thickness ?? 0;
            m_shadowTableDeck = shadowTableDeck;
            m_thicknessId = IsmIdGenerator.GetTableSteelDeckThicknessId(shadowTableDeck.Id);
            }
        }
    }
