/*
 * Holds one event-type content item that is serializable and can be read from or written to JSON
 * through Newtonsoft attributes, on top of the shared state in CommonItem plus a few
 * event-specific strings. Setters do the input shaping. Title, Description and Author pass through
 * GetSafeHtmlString before storage, Date is converted to local time, and Country is mapped through
 * Helper.GetCountryName. The restricted title and description are computed on read from the stored
 * text unless a value was set explicitly. EventType and CourseType share one field, and
 * ToDebugString dumps the stored state as JSON-like text.
 */
using Bentley.Connect.Advisor.Entity.Globals;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// The EventItem implements CommonItem class, and declares 
    /// all its properties
    /// </summary>
    [Serializable]
    public class EventItem : CommonItem, Bentley.Connect.Cloud.Interface.IEventItem
    {
        #region member variables

        /// <summary>
        /// These fields are public and back the properties below, so writing them directly skips
        /// property logic such as the Country lookup and the EventLink empty-string normalization.
        /// </summary>
        public string m_eventLink;
        public string m_language;
        public string m_eventType;
        public string m_brand;
        public string m_city;
        public string m_country;

        #endregion



        #region public attributes

        /// <summary>
        /// Gets or sets the type of Event
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override Enums.ContentType Type
        {
            get
            {
                // Always reports Events, whatever m_type holds.
                return Enums.ContentType.Events;
            }
            set
            {
                // The incoming value is ignored; m_type is forced to Events, so the type of this
                // item cannot be changed through this property.
                m_type = Enums.ContentType.Events;
            }
        }

        /// <summary>
        /// Gets or sets the sub type of the Event
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override Enums.ContentSubType SubType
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
        /// Gets or sets the title of the Event
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public override string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                // Stored already passed through GetSafeHtmlString, so the getter and
                // RestrictedTitle both work from the processed text, never the raw input.
                m_title = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Gets or sets the title of the event restricted to a certain number of characters
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // An explicitly set value wins; only when it is null is the title truncated to
                // CASessionInformation.RestrictedTitleLength, so an explicitly set empty string is
                // returned as is.
                return m_restrictedTitle ?? StringHelper.GetRestrictedString(m_title, CASessionInformation.RestrictedTitleLength);
            }
            set
            {
                m_restrictedTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the Event
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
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
        /// Gets or sets the description of event restricted to a certain number of characters
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                // Same fallback as RestrictedTitle, truncating m_description to
                // CASessionInformation.RestrictedDescriptionLength only when no non-null
                // restricted value was set.
                return m_restrictedDescription ?? StringHelper.GetRestrictedString(m_description, CASessionInformation.RestrictedDescriptionLength);
            }
            set
            {
                m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the author of the Event
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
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
        /// Gets or sets the date and time of the Event
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Date")]
        public override DateTime Date
        {
            get
            {
                return m_date;
            }
            set
            {
                // ToLocalTime converts Utc and Unspecified values as UTC and leaves Local values
                // unchanged, so setting the same stored value again does not shift it.
                m_date = value.ToLocalTime();
            }
        }

        /// <summary>
        /// Gets or sets the categories(taxanomic values) of the Event
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Categories")]
        public override List<string> Categories
        {
            get
            {
                // Created on first read so callers can add to the list without a null check; a
                // null assigned through the setter is replaced here on the next read.
                if (m_categories == null)
                {
                    m_categories = new List<string>();
                }
                return m_categories;
            }
            set
            {
                m_categories = value;
            }
        }

        /// <summary>
        /// Gets or sets the relevance rank of the Event
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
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
        /// Gets or sets the url for the Event
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "EventLink")]
        public string EventLink
        {
            get
            {
                // Null is normalized to an empty string for readers of the property; ToDebugString
                // reads the field and shows NULL instead.
                if (string.IsNullOrEmpty(m_eventLink))
                {
                    return "";
                }
                else
                    return m_eventLink;
            }
            set
            {
                m_eventLink = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Language")]
        public string Language
        {
            get
            {
                return m_language;
            }
            set
            { 
              m_language = value;               
            }
        }
       
        /// <summary>
        /// EventType and CourseType read and write the same m_eventType, so when JSON carries both
        /// "EventType" and "Type", whichever setter runs last decides the value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "EventType")]
        public string EventType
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
        /// Serialized under the JSON name "Type", while the overridden Type property above is
        /// excluded from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Type")]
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

        [Newtonsoft.Json.JsonProperty(PropertyName = "Brand")]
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

        [Newtonsoft.Json.JsonProperty(PropertyName = "CountryID")]
        public  string Country
        {
            get
            {
                return m_country;
            }
            set
            {
                // The incoming value, named CountryID in JSON, is passed to Helper.GetCountryName,
                // and only that result's string form is kept. A null result becomes an empty
                // string, and serializing writes the stored result under CountryID, not the
                // original input.
                object val=Helper.GetCountryName(value);
                m_country= (val!=null) ? val.ToString(): "";                
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "City")]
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
        /// Number of views
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string Views
        {
            get
            {
                return m_views;
            }
            set
            {
                this.m_views = value;
            }
        }

        /// <summary>
        /// Excluded from JSON, so a deserialized item keeps whatever Id was last assigned to the
        /// new object.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string Id { get; set; }

        #endregion

        /// <summary>
        /// For debugging only!
        /// </summary>
        /// <returns></returns>
        public override string ToDebugString()
        {
            // Built by string concatenation inside a try block, so a failure partway keeps the
            // text produced so far.
            string item = string.Empty;

            try
            {
                item += "{";
                // Both null and empty strings print as NULL, so the two cases cannot be told apart
                // in the output.
                item += "\"Title\":\"" + (string.IsNullOrEmpty(this.m_title) ? "NULL" : this.m_title) + "\",";
                item += "\"RestrictedTitle\":\"" + (string.IsNullOrEmpty(this.m_restrictedTitle) ? "NULL" : this.m_restrictedTitle) + "\",";
                item += "\"Description\":\"" + (string.IsNullOrEmpty(this.m_description) ? "NULL" : this.m_description) + "\",";
                item += "\"RestrictedDescription\":\"" + (string.IsNullOrEmpty(this.m_restrictedDescription) ? "NULL" : this.m_restrictedDescription) + "\",";
                item += "\"Author\":\"" + (string.IsNullOrEmpty(this.m_author) ? "NULL" : this.m_author) + "\",";
                // Date and Relevance are value types and have no NULL substitution; they use the
                // default ToString formatting of the current culture.
                item += "\"Date\":\"" + this.m_date.ToString() + "\",";
                item += "\"Relevance\":\"" + this.m_relevance.ToString() + "\",";
                // Reads the field, not the property, so an unset list prints NULL instead of
                // creating an empty list as a side effect.
                item += "\"Categories\":\"" + (this.m_categories != null ? string.Join(", ", this.m_categories.ToArray()) : "NULL") + "\",";
                item += "\"Views\":\"" + (string.IsNullOrEmpty(this.m_views) ? "NULL" : this.m_views) + "\",";
                item += "\"EventLink\":\"" + (string.IsNullOrEmpty(this.m_eventLink) ? "NULL" : this.m_eventLink) + "\",";
                // Language and Brand go through their getters, which pass the fields through
                // unchanged, so the result matches reading the fields.
                item += "\"Language\":\"" + (string.IsNullOrEmpty(this.Language) ? "NULL" : this.Language) + "\",";
                // The event type goes through EventTypeMapper.getEventMainCategory instead of
                // being printed raw, with no NULL substitution, and it is the only call here
                // outside this class.
                item += "\"EventType\":\"" + EventTypeMapper.getEventMainCategory(this.m_eventType) + "\",";
                item += "\"Brand\":\"" + (string.IsNullOrEmpty(this.Brand) ? "NULL" : this.Brand) + "\"";
                item += "}";
            }
            catch (Exception ex)
            {
                // Instead of rethrowing, the exception text is appended between marker lines after
                // any partial output, so callers always get a string back.
                item += "--------------caught Exception-----------------";
                item += ex.ToString();
                item += "------------------Exception---------------------";
            }

            return item;
        }
    }
}
