/*
 * Describes one column of a tabular view in a serializable form. It holds the name, label,
 * description, icon, visibility, read-only, show/hide, frozen, width, filter and sort settings.
 * Most state lives in fields marked DataMember. The column's value Type is persisted as the text
 * m_typeString, while the Type object itself is not marked and is rebuilt from that text on first
 * use. Subclasses call one of the two protected constructors. The full constructor routes every
 * value through the property setters, so the type name is filled in together with the Type.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Bentley.Serialization;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
{
    [SerializeExtendedData]
    [DataContract]
    public abstract class AUIColumn
    {

        [DataMember]
        private string m_name = String.Empty;

        [DataMember]
        private string m_label = String.Empty;

        [DataMember]
        private string m_description = String.Empty;

        [DataMember]
        private string m_icon;

        [DataMember]
        private bool m_isVisible;

        [DataMember]
        private bool m_isReadOnly;

        /// <summary>
        /// Defaults to true, so a column can be shown or hidden unless told otherwise.
        /// </summary>
        [DataMember]
        private bool m_allowShowHide = true;

        [DataMember]
        private bool m_frozen;

        /// <summary>
        /// Backs Width; 100 is the starting width when nothing else sets it.
        /// </summary>
        [DataMember]
        private int m_size = 100;

        [DataMember]
        private string m_filter;

        [DataMember]
        private SortMode m_sortMode;
        
        [DataMember]
        private string m_typeString;

        /// <summary>
        /// Not a DataMember, so after deserialization it is null until the Type getter resolves it
        /// from m_typeString.
        /// </summary>
        private Type m_type;

        [DataMember]
        private bool m_sortByDisplayString;
        
        [DataMember]
        private int m_sortPriority;

        protected AUIColumn()
        {
            // Sorting starts switched off for every column, whichever constructor is used.
            SortMode = SortMode.None;
        }


        /// <summary>
        /// Chains to the default constructor first, so SortMode is already None before these
        /// assignments run.
        /// </summary>
        protected AUIColumn(string name, string label, bool visible, bool readOnly, bool allowShowHide, System.Type type) : this() 
        {
            Name = name;
            Label = label;
            Visible = visible;
            ReadOnly = readOnly;
            AllowShowHide = allowShowHide;
            Type = type;
        }

        [DataMember]
        public string Name
        {
            [DebuggerStepThrough] get { return m_name; }
            [DebuggerStepThrough] set { m_name = value; }
        }

        [DataMember]
        public string Label
        {
            [DebuggerStepThrough] get { return m_label; }
            [DebuggerStepThrough] set { m_label = value; }
        }

        [DataMember]
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public string Icon
        {
            [DebuggerStepThrough] get { return m_icon; }
            [DebuggerStepThrough] set { m_icon = value; }
        }

        public bool Visible
        {
            [DebuggerStepThrough] get { return m_isVisible; }
            [DebuggerStepThrough] set { m_isVisible = value; }
        }

        public bool ReadOnly
        {
            [DebuggerStepThrough] get { return m_isReadOnly; }
            [DebuggerStepThrough] set { m_isReadOnly = value; }
        }

        /// <summary>
        /// Whether or not the user can hide/show the column, and whether or
        /// not automatic column management will hide it
        /// </summary>
        public bool AllowShowHide
        {
            [DebuggerStepThrough] get { return m_allowShowHide; }
            [DebuggerStepThrough] set { m_allowShowHide = value; }
        }

        public bool Frozen
        {
            [DebuggerStepThrough] get { return m_frozen; }
            [DebuggerStepThrough] set { m_frozen = value; }
        }

        public Type Type
        {
            get
            {
                // Resolution is lazy and cached. Once m_type is set, later reads skip
                // Type.GetType.
                if (null == m_type)
                {
                    if (null != m_typeString)
                    {
                        // Type.GetType returns null for a name it cannot resolve. m_type then
                        // stays null and the next read tries again.
                        m_type = Type.GetType(m_typeString);
                    }
                    else
                    {
                        // With no stored name the column is treated as a string column.
                        // m_typeString stays null, so this default is not written out.
                        m_type = typeof(string);
                    }
                }
                return m_type;
            }
            set
            {
                m_type = value;
                // Assigning null clears both the object and its serialized name, so a later read
                // falls back to string.
                if (null == m_type)
                {
                    m_typeString = null;
                }
                else
                {
                    m_typeString = DynamicXmlSerializer.GetPartiallyQualifiedTypeName(m_type);
                }
            }
        }

        public int Width
        {
            [DebuggerStepThrough] get { return m_size; }
            [DebuggerStepThrough] set { m_size = value; }
        }
        
        public string Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }
       
        public SortMode SortMode
        {
            get { return m_sortMode; }
            set { m_sortMode = value; }
        } 

        public bool SortByDisplayString
        {
            get { return m_sortByDisplayString; }
            set { m_sortByDisplayString = value; }
        }

        public int SortPriority
        {
            get { return m_sortPriority; }
            set { m_sortPriority = value; }
        }

        /// <summary>
        /// Shows the column by its Label, for example in a list of column choices.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }
    }
}
