/*
 * Pairs a name and display name with a message language and a CultureInfo derived from that
 * language's numeric value at construction.
 */
using System.Globalization;
using Bentley.Connect.Client.Common;

namespace Bentley.Connect.Client
    {
    public class LanguageDescriptor
        {
        #region CONSTRUCTOR(s)    
        public LanguageDescriptor(string name, string displayName, MessageLanguage language)
            {
            Name = name;
            DisplayName = displayName;
            Language = language;

            // The enum value is cast to an integer culture identifier, and false ignores the
            // current user's overridden regional settings; a value with no matching culture makes
            // this constructor throw.
            CultureInfo = new CultureInfo((int) language, false);
            }
        #endregion

        #region PROPERTIES
        public string Name
            {
            get { return this.m_name; }
            set { this.m_name = value; }
            }

        public string DisplayName
            {
            get { return this.m_displayName; }
            set { this.m_displayName = value; }
            }

        public MessageLanguage Language
            {
            get { return this.m_language; }
            // Setting Language later does not change CultureInfo, so the two match only if both
            // are assigned.
            set { this.m_language = value; }
            }

        public CultureInfo CultureInfo
            {
            get { return this.m_cultureInfo; }
            set { this.m_cultureInfo = value; }
            }
        #endregion

        #region PRIVATE MEMBERS(s)    
        private string m_name;
        private string m_displayName;
        private MessageLanguage m_language;
        private CultureInfo m_cultureInfo;
        #endregion
        }
    }
