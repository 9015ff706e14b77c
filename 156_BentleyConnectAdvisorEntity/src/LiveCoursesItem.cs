using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Live training course or event read from JSON by Newtonsoft. JsonProperty names map the
    /// service fields to these properties.
    /// </summary>
    [Serializable]
    public class LiveCoursesItem : CommonItem
    {
        /// <summary>
        /// Starts null; the EventLink getter turns null or empty into "".
        /// </summary>
        private string m_eventLink = null;
        private string m_language;
        private string m_eventType;
        private string m_brand;
        private string m_city;
        private string m_country;
        private string m_length;
        private DateTime m_startDate;
        /// <summary>
        /// Nullable so an absent or null end date stays null.
        /// </summary>
        private DateTime? m_endDate;
        private string m_registrationStartDate;
        private DateTime m_registrationEndDate;
        private string m_productID;
        private string m_productName;
        private string m_courseID;

        /// <summary>
        /// Specifies the item type ( Products, Services, Resources, Communities, Trainnings, etc.)
        /// </summary>
        [JsonIgnore]
        public override ContentType Type
        {
            // Type is fixed to Events and excluded from JSON, so the payload cannot change it.
            get
            {
                return ContentType.Events;
            }
            set
            {
                m_type = ContentType.Events;
            }
        }

        /// <summary>
        /// Specifies the Title of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public override string Title
        {
            get
            {
                // Returned untrimmed, unlike the other result types.
                return m_title;
            }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the sub item type ( User Articles, Bentley Articles, etc)
        /// </summary>
        [JsonIgnore]
        public override ContentSubType SubType
        {
            get
            {
                return m_subtype;
            }
            set
            {
                m_subtype = value;
            }
        }

        /// <summary>
        /// Specifies the restricted version of Title of the search result item
        /// </summary>
        [JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                if (m_restrictedTitle == null)
                    return StringHelper.GetRestrictedString(m_title, CASessionInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;
            }
            set
            {
                m_restrictedTitle = value;
            }
        }

        /// <summary>
        /// Specifies the Description of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "Description")]
        public override string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the restricted version of Description of the search result item
        /// </summary>

        [JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                if (m_restrictedDescription == null)
                    return StringHelper.GetRestrictedString(m_description, CASessionInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;
            }
            set
            {
                m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Specifies the Author of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "Author")]
        public override string Author
        {
            get
            {
                return m_author;
            }
            set
            {
                m_author = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the the categories of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "Categories")]
        public override List<string> Categories
        {
            get
            {
                // Created on first read, so the getter never returns null.
                if (m_categories == null)
                {
                    m_categories = new List<string>();
                }
                return m_categories;
            }
            set
            {
                // Unlike the other item types, entries are stored without HTML decoding.
                m_categories = value;
            }
        }

        /// <summary>
        /// Specifies the relevance of the search item to the search query
        /// </summary>
        [JsonIgnore]
        public override double Relevance
        {
            get
            {
                return m_relevance;
            }
            set
            {
                m_relevance = value;
            }
        }

        /// <summary>
        /// Specifies the URL of the the search result item
        /// </summary>
        [JsonProperty(PropertyName = "LinkToRegister")]
        public string EventLink
        {
            get
            {
                if (string.IsNullOrEmpty(m_eventLink))
                {
                    return "";
                }
                return m_eventLink;
            }
            set
            {
                m_eventLink = value;
            }
        }

        /// <summary>
        /// Specifies the language of the search result item
        /// </summary>
        [JsonProperty(PropertyName= "LanguageCode")]
        public string Language
        {
            get
            {
                return m_language; 
            }
            set
            {
                // A two-letter code becomes the culture display name in the .NET UI language, e.g.
                // "de" gives "German" on an English system. Null becomes "", and longer values
                // such as "en-US" are kept as given. An unknown two-letter code is kept as given.
                if(value == null || value.Length == 2)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            m_language = new CultureInfo(value).DisplayName;
                        }
                        catch (ArgumentException)
                        {
                            m_language = value;
                        }
                    }
                    else
                        m_language = "";
                }
                else
                {
                    m_language = value; 
                }

            }
        }

        /// <summary>
        /// Specifies the EventType of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "EventType")]
        public string EventType
        {
            // EventType and CourseType share m_eventType, so whichever is set last wins.
            get
            {
                return m_eventType;
            }
            set
            {
                m_eventType = value; 
            }
        }

        /// <summary>
        /// Specifies the EventType of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "CourseType")]
        public string CourseType
        {
            get
            {
                return m_eventType;
            }
            set
            {
                m_eventType = value;
            }
        }

        /// <summary>
        /// Specifies the ProductName of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "ProductName")]
        public string ProductName
        {
            get
            {
                return m_productName;
            }
            set
            {
                m_productName = value;
            }
        }

        /// <summary>
        /// Specifies the ProductID of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "ProductID")]
        public string ProductID
        {
            get
            {
                return m_productID;
            }
            set
            {
                m_productID = value;
            }
        }



        /// <summary>
        /// Specifies the Country of the event
        /// </summary>
        [JsonProperty(PropertyName = "Country")]
        public string Country
        {
            get
            {
                return m_country;
            }
            set
            {
                string countryDisplayName = null;
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Relies on EventType or CourseType having been set first. If m_eventType
                        // is still null the country code is resolved as usual.
                        if ("Virtual Classroom".Equals(m_eventType))
                        {
                            countryDisplayName = "Virtual";
                        }
                        else {
                            // RegionInfo takes ISO region codes, e.g. "FR" gives "France". An
                            // unknown code throws and is caught below.
                            RegionInfo countryName = new RegionInfo(value);
                            countryDisplayName = countryName.EnglishName;
                        }
                        
                    }
                }
                catch (Exception ex)
                {
                    countryDisplayName = "";
                }

                // An empty input leaves countryDisplayName null, which is stored as "".
                m_country = countryDisplayName != null ? countryDisplayName.ToString() : "";
            }
        }

        /// <summary>
        /// Specifies the City of the event
        /// </summary>
        [JsonProperty(PropertyName = "City")]
        public string City
        {
            get
            {
                return m_city;
            }
            set
            {
                    m_city = value;

            }
        }

        /// <summary>
        /// Specifies the date of the publication of the search item
        /// </summary>
        [JsonProperty(PropertyName = "Date")]
        public override DateTime Date
        {
            get
            {
                return m_date;
            }
            set
            {
                // Date and StartDate set each other. m_startDate keeps the value as received,
                // while m_date is converted to local time. An Unspecified kind is treated as UTC,
                // so at UTC+2, 09:00 becomes 11:00.
                m_date = value.ToLocalTime();
                m_startDate = value;
            }
        }

        /// <summary>
        /// Specifies the date of the publication of the search item
        /// </summary>
        [JsonProperty(PropertyName = "StartDate")]
        public DateTime StartDate
        {
            get
            {
                return m_startDate;
            }
            set
            {
                m_startDate = value;
                m_date = value.ToLocalTime();
            }
        }

        /// <summary>
        /// Specifies the Brand of the event
        /// </summary>
        [JsonProperty(PropertyName = "Brand")]
        public string Brand
        {
            get
            {
                return m_brand;
            }
            set
            {
                m_brand = value;

            }
        }


        /// <summary>
        /// Specifies the EndDate of the event
        /// </summary>
        [JsonProperty(PropertyName = "EndDate")]
        public DateTime? EndDate
        {
            get
            {
                return m_endDate;
            }
            set
            {
                // Stored as received, without the local-time conversion applied to StartDate.
                m_endDate = value;
            }
        }

        /// <summary>
        /// Specifies the Level of course
        /// </summary>
        [JsonProperty(PropertyName = "CourseLevel")]
        public override string CourseLevel
        {
            get
            {
                return m_courseLevel;
            }
            set
            {
                m_courseLevel = value;
            }
        }

        /// <summary>
        /// Specifies the RegistrationStartDate of the event
        /// </summary>
        [JsonProperty(PropertyName = "RegistrationStartDate")]
        public string RegistrationStartDate
        {
            get
            {
                return m_registrationStartDate;
            }
            set
            {
                m_registrationStartDate = value;
            }
        }

        /// <summary>
        /// Specifies the RegistrationEndDate of the event
        /// </summary>
        [JsonProperty(PropertyName = "RegistrationEndDate")]
        public DateTime RegistrationEndDate
        {
            get
            {
                return m_registrationEndDate;
            }
            set
            {
                // Converted to local time; an Unspecified kind is treated as UTC.
                m_registrationEndDate = value.ToLocalTime();
            }
        }

        /// <summary>
        /// Specifies the Length of course
        /// </summary>
        [JsonProperty(PropertyName = "Length")]
        public string Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

        /// <summary>
        /// Specifies number of views of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "Views")]
        public override string Views
        {
            get
            {
                return m_views;
            }
            set
            {
                m_views = value;
            }
        }

        /// <summary>
        /// Specifies the identifier of the item
        /// </summary>
        [JsonIgnore]
        public override string Id { get; set; }

        /// <summary>
        /// Specifies the CourseID of the search result item
        /// </summary>
        [JsonProperty(PropertyName = "CourseID")]
        public string CourseID
        {
            get
            {
                return m_courseID;
            }
            set
            {
                m_courseID = value;
            }
        }

        /// <summary>
        /// Only the common fields are written; course-specific fields do not appear.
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
