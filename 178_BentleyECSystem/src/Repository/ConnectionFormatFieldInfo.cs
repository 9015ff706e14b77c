using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Holds descriptive information about a connection format field.  Can consist of either session paramters or connection parameters
    /// </summary>
    [DataContract]
    public class ConnectionFormatFieldInfo
    {
        /// <summary>
        /// ID of the field.
        /// </summary>
        [DataMember(Name = "FieldID")]
        string m_fieldID;
        /// <summary>
        /// A user-oriented name for this field.
        /// </summary>
        [DataMember(Name = "DisplayName")]
        string m_fieldDisplayName;
        /// <summary>
        /// An enumeration of the potential field values.  If not blank, allows the user to select from such a list.
        /// </summary>
        [DataMember(Name = "Values")]
        string[] m_fieldValues;
        /// <summary>
        /// An enumeration of the potential field display values.  If not blank, allows the user to select from such a list.
        /// </summary>
        [DataMember(Name="DisplayValues")]
        string[] m_fieldDisplayValues;
        /// <summary>
        /// If true, values outside of the value list are allowed.
        /// </summary>
        [DataMember(Name = "AllowCustomValue")]
        bool m_allowCustomValue = true;
        /// <summary>
        /// If true, display the value masked to the user.
        /// </summary>
        [DataMember(Name = "Masked")]
        bool m_masked = false;
        /// <summary>
        /// If true, this field parameter is a user credential (usually something like username/password).
        /// </summary>
        [DataMember(Name = "IsCredential")]
        bool m_isCredential = false;
        /// <summary>
        /// True is this field value is required and null may not be passed.
        /// </summary>
        [DataMember(Name = "IsRequired")]
        bool m_isRequired = false;
        /// <summary>
        /// If true, this field element is an advanced field which is only intended for IT Administrator usage.
        /// </summary>
        [DataMember(Name = "IsAdvanced")]
        bool m_isAdvanced = false;


        /// <summary>
        /// Marker string that can be used as either the Display or Value fields to indicate
        /// that the ConnectionFormatFieldInfo entry is not to be displayed in the GUI.  Instead, it
        /// can be used by the backend to customize/inform the repository.
        /// </summary>
        public const string GUI_INVISIBLE_DISPLAY_VALUE = "**DO NOT DISPLAY IN GUI**";

        /// <summary>
        /// Gets or sets the id of this field.
        /// </summary>
        public string ID
        {
            // Validation matches this ID against connection fields with ordinal string equality,
            // so case must agree exactly.
            get { return m_fieldID; }
            set { m_fieldID = value; }
        }

        /// <summary>
        /// Gets or sets the display name for this field.
        /// </summary>
        public string DisplayName
        {
            get { return m_fieldDisplayName; }
            set { m_fieldDisplayName = value; }
        }

        /// <summary>
        /// Gets or sets the list of values for this field.
        /// </summary>
        public string[] Values
        {
            get { return m_fieldValues; }
            // When AllowCustomValue is false this array is the allow-list; a null array then makes
            // validation throw instead of rejecting the value.
            set { m_fieldValues = value; }
        }

        /// <summary>
        /// Gets or sets the list of display values for this field.
        /// These are intended for user consumption only, and will be used instead of
        /// the Value properties on the field when the data is displayed to an end user.
        /// If this value is not null, it must contain the same number of entries as the 
        /// Values field.
        /// </summary>
        public string[] DisplayValues
        {
            get {return m_fieldDisplayValues;}
            // Entries pair with Values by index, so the two arrays must keep the same order and
            // length.
            set {m_fieldDisplayValues = value;}
        }

        /// <summary>
        /// Gets or sets whether to allow custom field values.
        /// </summary>
        public bool AllowCustomValue
        {
            get { return m_allowCustomValue; }
            // Defaults to true, so a field with no Values list accepts anything unless this is
            // turned off.
            set { m_allowCustomValue = value; }
        }

        /// <summary>
        /// Gets or sets whether to mask the displayed value.
        /// </summary>
        public bool Masked
        {
            get { return m_masked; }
            set { m_masked = value; }
        }

        /// <summary>
        /// Gets or sets whether to the value is a user credential (e.g., usernam/password pair).
        /// </summary>
        public bool IsCredential
        {
            get { return m_isCredential; }
            set { m_isCredential = value; }
        }

        /// <summary>
        /// Gets or sets whether the field is required.
        /// </summary>
        public bool IsRequired
        {
            get { return m_isRequired; }
            // A missing required field fails validation, but a field that is present with a null
            // value still passes.
            set { m_isRequired = value; }
        }

        /// <summary>
        /// Gets or sets whether the field is advanced.
        /// </summary>
        public bool IsAdvanced
        {
            get { return m_isAdvanced; }
            set { m_isAdvanced = value; }
        }

        /// <summary>
        /// Debug dump.
        /// </summary>
        public void Dump(TextWriter writer, string indent)
        {
            // Null writer is a silent no-op, so the dump helpers can be called without guarding.
            if (null == writer)
                return;

            if (null == indent)
                indent = "";

            writer.WriteLine(indent + "ID: " + m_fieldID);
            writer.WriteLine(indent + "DisplayName: " + m_fieldDisplayName);
            // Only the stored values and AllowCustomValue are written; display values and the
            // other flags are left out of the dump.
            if (null != m_fieldValues)
            {
                for (int i = 0; i < m_fieldValues.Length; i++)
                    writer.WriteLine(indent + "Value[" + i + "]: " + m_fieldValues[i]);
            }

            writer.WriteLine(indent + "AllowCustomValue: " + m_allowCustomValue);
        }
    }
}
