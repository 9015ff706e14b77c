/*
 * Models connected assets as content items: ConnectedAssets wraps a list of AssetItem, and each
 * AssetItem plugs into the CommonItem base with its content type fixed to Asset. Incoming title
 * and description text passes through the base class's GetSafeHtmlString before it is stored, and
 * the restricted variants are derived from the stored text on each read unless a value has been
 * set. ToDebugString renders the protected base-class fields as a JSON-like string for logging.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class ConnectedAssets
    {
        public List<AssetItem> assets { get; set; }
    }
    [Serializable]
    public class AssetItem : Bentley.Connect.Advisor.Entity.CommonItem
    {
        /// <summary>
        /// Backing field read and written by Title, so the JSON "Name" property lands here.
        /// </summary>
        private string m_Number;
        /// <summary>
        /// Backing field read and written by Description, so the JSON "Number" property lands here.
        /// </summary>
        private string m_Name;
        private string m_Location;
        private string m_AssetId;
        private string m_AssetType;

        /// <summary>
        /// Binds the JSON property "Number" to Description; the setter runs the value through
        /// GetSafeHtmlString and stores the result in m_Name.
        /// </summary>
        [JsonProperty(PropertyName = "Number")]
        public override string Description
        {
            get { return m_Name; }
            set { m_Name = GetSafeHtmlString(value); }
        }

        /// <summary>
        /// Returns an explicitly set value when there is one; otherwise it derives one from m_Name
        /// and the session's description length on every read, without caching it. Setting null
        /// brings the derived value back.
        /// </summary>
        public override string RestrictedDescription
        {
            get
            {
                if (m_restrictedDescription == null)
                    return Globals.StringHelper.GetRestrictedString(m_Name, Globals.CASessionInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;
            }
            set
            {
                this.m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Same fallback rule as RestrictedDescription, but derived from m_Number and the session's
        /// title length.
        /// </summary>
        public override string RestrictedTitle
        {
            get
            {
                if (m_restrictedTitle == null)
                    return Globals.StringHelper.GetRestrictedString(m_Number, Globals.CASessionInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;
            }
            set
            {
                this.m_restrictedTitle = value;
            }
        }

        [JsonProperty(PropertyName = "Name")]
        public override string Title
        {
            get { return m_Number; }
            set
            {
                m_Number = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Always reports Asset; the setter discards the incoming value and writes Asset to m_type.
        /// </summary>
        public override Enums.ContentType Type
        {
            get
            {
                return Enums.ContentType.Asset;
            }
            set
            {
                m_type = Enums.ContentType.Asset;
            }
        }

        [JsonProperty(PropertyName = "AssetId")]
        public string AssetID
        {
            get { return m_AssetId; }
            set { m_AssetId = value; }
        }

        [JsonProperty(PropertyName = "Location")]
        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        [JsonProperty(PropertyName = "AssetType")]
        public string AssetType
        {
            get { return m_AssetType; }
            set { m_AssetType = value; }
        }

        /// <summary>
        /// Builds a JSON-like line from the protected base fields, printing NULL for null or empty
        /// strings and joining categories with a comma and space, and leaves a trailing comma
        /// before the closing brace. If anything throws, the exception text is appended to whatever
        /// was built so far instead of propagating.
        /// </summary>
        public override string ToDebugString()
        {
            string debugString = string.Empty;
            try
            {
                debugString += "{";
                debugString += "\"Title\":\"" + (string.IsNullOrEmpty(m_title) ? "NULL" : m_title) + "\",";
                debugString += "\"RestrictedTitle\":\"" + (string.IsNullOrEmpty(m_restrictedTitle) ? "NULL" : m_restrictedTitle) + "\",";
                debugString += "\"Description\":\"" + (string.IsNullOrEmpty(m_description) ? "NULL" : m_description) + "\",";
                debugString += "\"RestrictedDescription\":\"" + (string.IsNullOrEmpty(m_restrictedDescription) ? "NULL" : m_restrictedDescription) + "\",";
                debugString += "\"Author\":\"" + (string.IsNullOrEmpty(m_author) ? "NULL" : m_author) + "\",";
                debugString += "\"Date\":\"" + m_date.ToString() + "\",";
                debugString += "\"Relevance\":\"" + m_relevance.ToString() + "\",";
                debugString += "\"Categories\":\"" + (m_categories != null ? string.Join(", ", m_categories.ToArray()) : "NULL") + "\",";
                debugString += "\"Views\":\"" + (string.IsNullOrEmpty(m_views) ? "NULL" : m_views) + "\",";
                debugString += "}";
            }
            catch (Exception ex)
            {
                debugString += "--------------caught Exception-----------------";
                debugString += ex.ToString();
                debugString += "------------------Exception---------------------";
            }
            return debugString;
        }
    }
}
