using System;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Plain record for a saved offline video. ItemJsonString holds the full content item as JSON,
    /// and the other fields describe its download and viewing state.
    /// </summary>
    [Serializable]
    public class OfflineVideoItem
    {
        #region member variables

        string m_ItemId;
        string m_UserId;
        string m_ProductId;
        string m_ItemType;
        /// <summary>
        /// Holds the whole item serialized as JSON, so it can be rebuilt without a network call.
        /// </summary>
        string m_ItemJsonString;
        string m_Status;
        string m_Path;
        /// <summary>
        /// Unset DateTime fields default to DateTime.MinValue rather than null, so "never started"
        /// or "never completed" reads as that value.
        /// </summary>
        DateTime m_CreatedDate;
        /// <summary>
        /// Status, watched state, duration and time spent are kept as strings. Their format is
        /// whatever the writer stores, and nothing here parses or checks it.
        /// </summary>
        string m_WatchedStatus;
        string m_Duration;
        string m_LastTimeSpent;
        DateTime m_StartedOnDate;
        DateTime m_CompletedOnDate;
        /// <summary>
        /// Schema version stored with each record, so readers can tell which layout the saved JSON
        /// follows.
        /// </summary>
        string m_SchemaVersion;
        #endregion

        /// <summary>
        /// Gets or sets the id for the Item
        /// </summary>        
        public string ItemId
        {
            get
            {
                return m_ItemId;
            }
            set
            {
                m_ItemId = value;
            }
        }

        /// <summary>
        /// Gets or sets the user id for the Item
        /// </summary>        
        public string UserId
        {
            get
            {
                return m_UserId;
            }
            set
            {
                m_UserId = value;
            }
        }

        /// <summary>
        /// Gets or sets the product id for the Item
        /// </summary>        
        public string ProductId
        {
            get
            {
                return m_ProductId;
            }
            set
            {
                m_ProductId = value;
            }
        }

        /// <summary>
        /// Gets or sets the item type for the Item
        /// </summary>        
        public string ItemType
        {
            get
            {
                return m_ItemType;
            }
            set
            {
                m_ItemType = value;
            }
        }

        /// <summary>
        /// Gets or sets the entire json string
        /// </summary>        
        public string ItemJsonString
        {
            get
            {
                return m_ItemJsonString;
            }
            set
            {
                m_ItemJsonString = value;
            }
        }

        /// <summary>
        /// Gets or sets the status for the Item
        /// </summary>        
        public string Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }

        /// <summary>
        ///  Gets or sets the path for the Item
        /// </summary>
        public string Path
        {
            get
            {
                return m_Path;
            }
            set
            {
                m_Path = value;
            }
        }

        /// <summary>
        ///  Gets or sets the created date for the Item
        /// </summary>
        public DateTime CreatedDate
        {
            get
            {
                return m_CreatedDate;
            }
            set
            {
                m_CreatedDate = value;
            }
        }

        /// <summary>
        ///  Gets or sets the Watched status for the Item
        /// </summary>
        public string WatchedStatus
        {
            get
            {
                return m_WatchedStatus;
            }
            set
            {
                m_WatchedStatus = value;
            }
        }

        /// <summary>
        ///  Gets or sets the Duration for the Item
        /// </summary>
        public string Duration
        {
            get
            {
                return m_Duration;
            }
            set
            {
                m_Duration = value;
            }
        }

        /// <summary>
        ///  Gets or sets the LastTimeSpent for the Item
        /// </summary>
        public string LastTimeSpent
        {
            get
            {
                return m_LastTimeSpent;
            }
            set
            {
                m_LastTimeSpent = value;
            }
        }

        /// <summary>
        ///  Gets or sets the StartedOnDate for the Item
        /// </summary>
        public DateTime StartedOnDate
        {
            get
            {
                return m_StartedOnDate;
            }
            set
            {
                m_StartedOnDate = value;
            }
        }

        /// <summary>
        ///  Gets or sets the CompletedOnDate for the Item
        /// </summary>
        public DateTime CompletedOnDate
        {
            get
            {
                return m_CompletedOnDate;
            }
            set
            {
                m_CompletedOnDate = value;
            }
        }


        /// <summary>
        ///  Gets or sets the Schema Version for the Item
        /// </summary>
        public string SchemaVersion
        {
            get
            {
                return m_SchemaVersion;
            }
            set
            {
                m_SchemaVersion = value;
            }
        }

    }


}
