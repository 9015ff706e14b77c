/*
 * Records which what's-new tag a user last reached for a product, generation, release label and
 * product version, along with a schema version. Every property is a plain get and set over its own
 * private field.
 */
using System;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Entity
{
    public class WhatsNewTagItem
    {
        public Int32 TagId
        {
            get { return m_TagId; }
            set { m_TagId = value; }
        }

        public String UserId
        {
            get { return m_UserId; }
            set { m_UserId = value; }
        }

        public String ProductId
        {
            get { return m_ProductId; }
            set { m_ProductId = value; }
        }

        public String Generation
        {
            get { return m_Generation; }
            set { m_Generation = value; }
        }
        public String ReleaseLabel
        {
            get { return m_ReleaseLabel; }
            set { m_ReleaseLabel = value; }
        }
        public String ProductVersion
        {
            get { return m_ProductVersion; }
            set { m_ProductVersion = value; }
        }
        /// <summary>
        /// LastUsedTag is a string kept apart from the integer TagId; nothing here keeps the two in
        /// step.
        /// </summary>
        public String LastUsedTag
        {
            get { return m_LastUsedTag; }
            set { m_LastUsedTag = value; }
        }

        public String SchemaVersion
        {
            get { return m_SchemaVersion; }
            set { m_SchemaVersion = value; }
        }

        /// <summary>
        /// TagId starts at 0; the string fields start null.
        /// </summary>
        private int m_TagId = 0;

        private String m_UserId;
        private String m_ProductId;
        private String m_Generation;
        private String m_ReleaseLabel;
        private String m_ProductVersion;
        private String m_LastUsedTag;
        private String m_SchemaVersion;

    }
}
