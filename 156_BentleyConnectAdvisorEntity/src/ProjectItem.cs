using Bentley.Connect.Advisor.Entity.Globals;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Project collection class that holds multiple projects
    /// </summary>
    [Serializable]
    public class ConnectedProjects
    {
        /// <summary>
        /// Wrapper matching a JSON body with a "projects" array; the list is null if that key is
        /// absent.
        /// </summary>
        public List<ProjectItem> projects { get; set; }
    }

    /// <summary>
    /// A connected project shown through the CommonItem interface. The project name stands in for
    /// Title and the project number for Description.
    /// </summary>
    [Serializable]
    public class ProjectItem : CommonItem
    {
        #region member variables
        string m_projectID;
        string m_location;
        string m_assetName;
        string m_projectNumber;
        string m_projectName;
        #endregion

        #region public attributes

        /// <summary>
        /// Gets or sets the type of Project
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override Enums.ContentType Type
        {
            // Always reports Project, regardless of any assigned value.
            get
            {
                return Enums.ContentType.Project;
            }
            set
            {
                m_type = Enums.ContentType.Project;
            }
        }

        /// <summary>
        /// Gets or sets the name of the Project
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ProjectName")]
        public override string Title
        {
            // Title reads and writes m_projectName, not the base m_title, and stores it in
            // HTML-safe form.
            get
            {
                return m_projectName;
            }
            set
            {
                m_projectName = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Gets or sets the sub type of the Project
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
        /// Gets or sets the name of the Project restricted to a certain number of characters
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // Derives from the project name when no restricted title was set explicitly.
                return m_restrictedTitle ?? StringHelper.GetRestrictedString(m_projectName, CASessionInformation.RestrictedTitleLength);
            }
            set
            {
                m_restrictedTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of the Project
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ProjectNumber")]
        public override string Description
        {
            // The project number is exposed as Description and serialized under "ProjectNumber".
            get
            {
                return m_projectNumber;
            }
            set
            {
                m_projectNumber = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Gets or sets the number of the Project restricted to a certain number of characters
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                // Falls back to the project number, cut to the session-wide description length.
                return m_restrictedDescription ?? StringHelper.GetRestrictedString(m_projectNumber, CASessionInformation.RestrictedDescriptionLength);
            }
            set
            {
                m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Kept out of JSON; the service's identifier arrives through ProjectID instead.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string Id { get; set; }

        /// <summary>
        /// Gets or sets the project id for the Project
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ProjectId")]
        public string ProjectID
        {
            get
            {
                return m_projectID;
            }
            set
            {
                m_projectID = value;
            }
        }

        /// <summary>
        /// Gets or sets the location for the Project
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Location")]
        public string Location
        {
            get
            {
                return m_location;
            }
            set
            {
                m_location = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "AssetName")]
        public string AssetName
        {
            get
            {
                return m_assetName;
            }
            set
            {
                m_assetName = value;
            }
        }
        #endregion

        /// <summary>
        /// For debugging only!
        /// </summary>
        /// <returns></returns>
        public override string ToDebugString()
        {
            // Reads the base fields m_title and m_description, which the Title and Description
            // overrides here do not write to.
            string item = string.Empty;

            try
            {
                item += "{";
                item += "\"Title\":\"" + (string.IsNullOrEmpty(this.m_title) ? "NULL" : this.m_title) + "\",";
                item += "\"RestrictedTitle\":\"" + (string.IsNullOrEmpty(this.m_restrictedTitle) ? "NULL" : this.m_restrictedTitle) + "\",";
                item += "\"Description\":\"" + (string.IsNullOrEmpty(this.m_description) ? "NULL" : this.m_description) + "\",";
                item += "\"RestrictedDescription\":\"" + (string.IsNullOrEmpty(this.m_restrictedDescription) ? "NULL" : this.m_restrictedDescription) + "\",";
                item += "\"Author\":\"" + (string.IsNullOrEmpty(this.m_author) ? "NULL" : this.m_author) + "\",";
                item += "\"Date\":\"" + this.m_date.ToString() + "\",";
                item += "\"Relevance\":\"" + this.m_relevance.ToString() + "\",";
                item += "\"Categories\":\"" + (this.m_categories != null ? string.Join(", ", this.m_categories.ToArray()) : "NULL") + "\",";
                item += "\"Views\":\"" + (string.IsNullOrEmpty(this.m_views) ? "NULL" : this.m_views) + "\",";
                item += "}";
            }
            catch (Exception ex)
            {
                // Exceptions are appended instead of thrown, as in the other debug strings.
                item += "--------------caught Exception-----------------";
                item += ex.ToString();
                item += "------------------Exception---------------------";
            }

            return item;
        }
    }
}
