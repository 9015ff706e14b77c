/*
 * Models one YouTube video as a CommonItem that also implements IYouTubeItem. Newtonsoft
 * JsonProperty names mark what is serialized, and JsonIgnore keeps Type, SubType, the restricted
 * texts and Id out. Title, Description and Author pass through the inherited GetSafeHtmlString
 * when set. RestrictedTitle and RestrictedDescription fall back to a value that
 * StringHelper.GetRestrictedString derives from the full text and a CASessionInformation length,
 * until an explicit value is assigned. PublishedDate is a string view over the same m_date that
 * Date exposes. ToDebugString assembles a JSON-like summary of the fields for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Bentley.Connect.Advisor.Entity.Globals;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Globalization;
using Newtonsoft.Json.Serialization;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.Entity.YouTubeModel
{
    #region YouTubeItem

    [Serializable]
    public class YouTubeItem : CommonItem, Bentley.Connect.Cloud.Interface.IYouTubeItem
    {
        /// <summary>
        /// Not serialized, and always reports YouTube; the setter ignores its value.
        /// </summary>
        [JsonIgnore]
        public override ContentType Type
        {
            get { return ContentType.YouTube; }
            set { m_type = ContentType.YouTube; }
        }

        [JsonProperty(PropertyName = "Title")]
        public override string Title
        {
            // Unlike the other item types, the title is returned without trimming.
            get { return m_title; }
            set
            {
                m_title = GetSafeHtmlString(value);
            }

        }

        [JsonIgnore]
        public override ContentSubType SubType
        {
            get { return m_subtype; }
            set { m_subtype = value; }
        }

        [JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // The fallback is computed on each read and not cached, so later changes to Title
                // show up here. Assigning null brings the fallback back.
                if (null == m_restrictedTitle)
                    return StringHelper.GetRestrictedString(m_title, CASessionInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;
            }
            set { m_restrictedTitle = value; }
        }

        [JsonProperty(PropertyName = "Description")]
        public override String Description
        {
            get { return m_description; }
            set
            {
                m_description = GetSafeHtmlString(value);
            }
        }

        [JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                // Same fallback as RestrictedTitle, built from the description and
                // RestrictedDescriptionLength.
                if (null == m_restrictedDescription)
                    return StringHelper.GetRestrictedString(m_description, CASessionInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;
            }
            set
            {
                m_restrictedDescription = value;
            }
        }

        [JsonProperty(PropertyName = "Author")]
        public override String Author
        {
            get { return m_author; }
            set
            {
                m_author = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Date and PublishedDate are both serialized and share m_date. On deserialization,
        /// whichever of the two the serializer assigns last determines the stored date.
        /// </summary>
        [JsonProperty(PropertyName = "Date")]
        public override DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        [JsonProperty(PropertyName = "Categories")]
        public override List<string> Categories
        {
            get { return m_categories; }
            set { m_categories = value; }
        }

        [JsonProperty(PropertyName = "Relevance")]
        public override double Relevance
        {
            get { return m_relevance; }
            set { m_relevance = value; }
        }


        [JsonProperty(PropertyName = "MP4URL")]
        public string MP4URL
        {
            get { return m_mp4url; }
            set { m_mp4url = value; }
        }

        [JsonProperty(PropertyName = "ProductName")]
        public string ProductName
        {
            get { return m_productName; }
            set { m_productName = value; }
        }

        [JsonProperty(PropertyName = "VideoId")]
        public string VideoId
        {
            get { return m_videoId; }
            set { m_videoId = value; }
        }

        [JsonProperty(PropertyName = "PublishedDate")]
        public String PublishedDate
        {
            // Written out and read back in the invariant format.
            get
            {
                return m_date.ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo);
            }
            set
            {
                try
                {
                    // Parsing is culture-invariant but not exact, so the string need not match
                    // DateTimeFormatter2; the result is not converted to UTC.
                    m_date = DateTime.Parse(value, DateTimeFormatInfo.InvariantInfo);
                }
                catch (Exception)
                {
                    // Null or unparseable input sets the date to the current local time, which
                    // also changes Date.
                    m_date = DateTime.Now;
                }
            }
        }

        [JsonProperty(PropertyName = "Duration")]
        public string Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }


        [JsonProperty(PropertyName = "Views")]
        public override String Views { get{ return m_views; } set { m_views = value; } }

        /// <summary>
        /// Excluded from JSON, so Id is not kept through a serialize and deserialize round trip of
        /// this class.
        /// </summary>
        [JsonIgnore]
        public override string Id { get; set; }

        public override string ToDebugString()
        {
            // Builds a JSON-like string by concatenation, inserting values as stored without
            // escaping them.
            String debug = string.Empty;

            try
            {
                debug += "{";
                // Null or empty strings print as NULL. The restricted entries print their backing
                // fields, not the fallbacks that the properties return.
                debug = debug + "\"Title\":\"" + (string.IsNullOrEmpty(m_title) ? "NULL" : m_title) + "\",";
                debug = debug + "\"RestrictedTitle\":\"" + (string.IsNullOrEmpty(m_restrictedTitle) ? "NULL" : m_restrictedTitle) + "\",";
                debug = debug + "\"Description\":\"" + (string.IsNullOrEmpty(m_description) ? "NULL" : m_description) + "\",";
                debug = debug + "\"RestrictedDescription\":\"" + (string.IsNullOrEmpty(m_restrictedDescription) ? "NULL" : m_restrictedDescription) + "\",";
                debug = debug + "\"Author\":\"" + (string.IsNullOrEmpty(m_author) ? "NULL" : m_author) + "\",";
                // Date and Relevance use the current culture's default formatting, not the
                // invariant format that PublishedDate uses.
                debug = debug + "\"Date\":\"" + m_date.ToString() + "\",";
                debug = debug + "\"Relevance\":\"" + m_relevance.ToString() + "\",";
                // Categories are joined with ", ". A null list prints NULL, while an empty list
                // prints an empty string.
                debug = debug + "\"Categories\":\"" + (null != m_categories ? string.Join(", ", m_categories.ToArray()) : "NULL") + "\",";
                debug = debug + "\"Views\":\"" + (string.IsNullOrEmpty(m_views) ? "NULL" : m_views) + "\",";
                debug = debug + "\"MP4url\":\"" + (string.IsNullOrEmpty(MP4URL) ? "NULL" : MP4URL) + "\",";
                debug = debug + "\"ProductName\":\"" + (string.IsNullOrEmpty(ProductName) ? "NULL" : ProductName) + "\",";
                debug = debug + "\"VideoId\":\"" + (string.IsNullOrEmpty(VideoId) ? "NULL" : VideoId) + "\",";
                debug = debug + "\"Duration\":\"" + (string.IsNullOrEmpty(Duration) ? "NULL" : Duration) + "\"";
                debug += "}";
            }
            catch (Exception exp)
            {
                // Whatever was built before the exception is kept, followed by the exception text
                // between marker lines.
                debug += "--------------caught Exception-----------------";
                debug += exp.ToString();
                debug += "------------------Exception---------------------";
            }
            return debug;
        }

        #region Data Members
        /// <summary>
        /// Public backing fields for MP4URL, ProductName, VideoId and Duration, so other code can
        /// set them directly without going through the properties.
        /// </summary>
        public string m_mp4url;
        public string m_productName;
        public string m_videoId;
        public string m_duration;
        #endregion
    }

    #endregion

}
