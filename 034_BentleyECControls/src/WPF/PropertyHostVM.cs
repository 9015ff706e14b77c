/*
 * Holds a fixed description of something that hosts properties: a name, a display label, an icon
 * and a priority. All four are set once through a constructor. A single shared instance, created
 * on first use, stands for a host whose kind is not known.
 */
using System;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Describes the ViewModel (VM) for a host of an <see cref="IECProperty"/> or ECClass.
    /// </summary>
    public class PropertyHostVM
        {
        /*******************************************************************************************
        CTORS
        /*******************************************************************************************/
        #region CTORS

        private static PropertyHostVM m_unknownHost;

        /// <summary>
        /// Stores the values as given without checking them, so null or empty strings pass through
        /// unchanged.
        /// </summary>
        public PropertyHostVM( String hostName, String hostLabel, string hostIcon, Int32 priority )
            {
            this.Name = hostName;
            this.Label = hostLabel;
            this.Icon = hostIcon;
            this.Priority = priority;
            }

        /// <summary>
        /// Priority defaults to 0 here.
        /// </summary>
        public PropertyHostVM( String hostName, String hostLabel, string hostIcon)
            : this(hostName, hostLabel, hostIcon, 0)
            {
            }
        #endregion

        /*******************************************************************************************
        PROPERTIES
        /*******************************************************************************************/
        #region PROPERTIES
        public String Label
            {
            get;
            private set;
            }

        public Int32 Priority
            {
            get;
            private set;
            }

        public String Name
            {
            get;
            private set;
            }

        public string Icon
            {
            get;
            private set;
            }

        /*----------------------------------------------------------------------------------**//**
        * Returns a placeholder instance for hosts of a yet unknown kind (used by queries, where
        * the subject class is not specified, for instance)
        +---------------+---------------+---------------+---------------+---------------+------*/
        public static PropertyHostVM UnknownHost
            {
            get
                {
                // The instance is created on first access and then reused, so its label is the
                // localized text read at that moment. Later culture changes do not update it.
                if (m_unknownHost == null)
                    m_unknownHost = new PropertyHostVM ("Unknown", LocalizedStrings.ECPropertyPicker_UnknownHostLabel, "");
                return m_unknownHost;
                }
            }
        #endregion
        }
    }
