/*
 * Holds the four strings that identify a catalog table section: standards organization, revision,
 * manufacturer and section name. It can also keep an IsmTableSection that lives outside the model.
 * The first constructor takes the strings directly and leaves the shadow section null. The second
 * copies the strings from a given section and keeps that section as the shadow. All values are set
 * only in the constructors and are read-only afterwards.
 */
namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmTableSectionMapping
        {
        private string m_sectionName;

        private string m_standardsOrganization;

        private string m_revision;

        private string m_manufacturer;

        /// <summary>
        /// Null when the object was built from the four strings.
        /// </summary>
        private IsmTableSection m_shadowTableSection;

        public string StandardsOrganization
            {
            get
                {
                return m_standardsOrganization;
                }
            }

        public string Revision
            {
            get
                {
                return this.m_revision;
                }
            }

        public string Manufacturer
            {
            get
                {
                return this.m_manufacturer;
                }
            }

        public string SectionName
            {
            get
                {
                return this.m_sectionName;
                }
            }

        /// <summary>
        /// Returns a valid section that can be used to create a mapping, but is not a member of the model containing this class.
        /// </summary>
        public IsmTableSection ShadowTableSection
            {
            get
                {
                return this.m_shadowTableSection;
                }
            }

        /// <summary>
        /// No argument is checked, so null strings are stored unchanged.
        /// </summary>
        public IsmTableSectionMapping(string standardsOrganization, string revision, string manufacturer, string sectionName)
            {
            m_standardsOrganization = standardsOrganization;
            m_revision = revision;
            m_manufacturer = manufacturer;
            m_sectionName = sectionName;
            }

        /// <summary>
        /// The shadow section must be non-null, because its properties are read here. The mapping
        /// takes its key values from that section at construction and does not follow later changes
        /// to it.
        /// </summary>
        public IsmTableSectionMapping(IsmTableSection shadowTableSection)
            {
            m_standardsOrganization = shadowTableSection.StandardsOrganization;
            m_revision = shadowTableSection.Revision;
            m_manufacturer = shadowTableSection.Manufacturer;
            m_sectionName = shadowTableSection.SectionName;
            m_shadowTableSection = shadowTableSection;
            }
        }
    }
