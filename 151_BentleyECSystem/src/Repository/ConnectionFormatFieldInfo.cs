using System;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Describes the characteristics of a single field in a connection info.  The ConnectionFormatInfo contains an array of these objects,
    /// one object for each field that the user must fill in.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class ConnectionFormatFieldInfo
        {
        /// <summary>
        /// Specifies that a field's display value is not to be displayed & not available for selection
        /// from a drop down combo-box & the user will not be invited to enter a custom value for this
        /// field.  These are useful for repository managers that maintains its location as a connection 
        /// value & has no need for end users to be able to update these values on the GUI.
        /// </summary>
        public const string GUI_INVISIBLE_DISPLAY_VALUE = "**DO NOT DISPLAY IN GUI**";

        /// <summary>
        /// Gets or sets the ID of the connection format field. References the ID field of a ConnectionFieldInfo object.  This member is required.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="FieldID")]
        private String      m_fieldID;

        /// <summary>
        /// Gets or sets a display name for this field.  For example "User Name" or "Password".  This will be displayed above a combo box or 
        /// a text box depending on the values of the AllowCustomValue property and whether Values is specified.  This member is required.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="DisplayName")]
        private String      m_fieldDisplayName;
        
        /// <summary>
        /// Gets or sets a list of default values that the user may select from.  For example a list of user names.  These values will
        /// be added to a combo box.  If this member is not specified and AllowCustomValue is set to true, then a plain text box
        /// will be used.  This member is required
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Values")]
        private String []   m_fieldValues;

        /// <summary>
        /// Gets or sets a list of display values that parallels the list of values in the Values member. A list of "friendly display
        /// names" assigned to the values, so that the GUI may display a header description or expand an obscure value. This member is optional - the display value is used instead of the value if it is specified.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="DisplayValues")]
        private String[]    m_fieldDisplayValues;                   // Optional

        /// <summary>
        /// Gets or sets a flag indicating whether the user can add custom values.  Custom values are not in the default list 
        /// of values that the user can choose from.  For example, a release driver might not allow custom values for a 
        /// deliverable name but would for a user name.  This member is required.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="AllowCustomValue")]
        private Boolean     m_allowCustomValue = true;      // default value

        /// <summary>
        /// Gets or sets a flag indicating whether the value of the field should be masked(hidden) in the GUI.  For example if users would like to hide the password by # or *. This member is optional. default=false
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Masked")]
        private Boolean m_masked = false;

        /// <summary>
        /// Gets or sets a flag indicating whether a credential. This member is optional. default=false
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsCredential")]
        private Boolean m_isCredential = false;

        /// <summary>
        /// Gets or sets a flag indicating whether the field must be specified in the connection info. There are no related attributes in the GUI.
        /// </summary>
        private Boolean m_isRequired = false;

        /// <summary>
        /// Gets or sets a flag indicating whether the field should be displayed in the Advanced section of the connection info dialog.
        /// </summary>
        private Boolean m_isAdvanced = false;

        /// <summary>
        /// When attached to a ConnectionFormatInfo instance, the format info instance will not validate unless there are
        /// matching values for each format field.
        /// </summary>
        public Boolean IsRequired
            {
            // This member has no DataMember attribute, so it is not serialized and is false after
            // deserialization.
            get { return m_isRequired; }
            set { m_isRequired = value; }
            }    

        /// <summary>
        /// Gets or sets the ID of field format.  This is used to correspond this format with a ConnectionFieldInfo object.
        /// </summary>
        public String ID           { get { return m_fieldID; }           set { m_fieldID = value; } }

        /// <summary>
        /// Gets or sets the name that is displayed above the customizable field values.  For example "Deliverable Name".
        /// </summary>
        public String DisplayName           { get { return m_fieldDisplayName; }           set { m_fieldDisplayName = value; } }

        /// <summary>
        /// Gets or sets a member that will contain the default field values that the user can select from .  These are added
        /// to a combo box and the user will be able to select one of these values.
        /// </summary>
        public String [] Values    { get { return m_fieldValues; }    set { m_fieldValues = value; } }

        /// <summary>
        /// Gets or sets a member that will contain display values that parallel the field values in the Values member. A list of "friendly display
        /// names" assigned to the values, so that the GUI may display a header description or expand an obscure value.
        /// </summary>
        public String [] DisplayValues    { get { return m_fieldDisplayValues; }    set { m_fieldDisplayValues = value; } }

        /// <summary>
        /// Gets or sets a flag indicating whether the user can add custom values.  If this flag is set to false, then
        /// a combo box will be displayed withthe values in the Values member.  If the flag is set to true, then a
        /// editable combo box will be displayed with the default values and an option to add a custom value.
        /// </summary>
        public Boolean AllowCustomValue    { get { return m_allowCustomValue; }  set { m_allowCustomValue = value; } }

        /// <summary>
        /// Gets or sets a flag indicating whether the value of the field should be masked(hidden) in the GUI.  For example if users would like to hide the password by # or *. This member is optional. default=false
        /// </summary>
        public Boolean Masked { get { return m_masked; } set { m_masked = value; } }

        /// <summary>
        /// Gets or sets a flag indicating whether the value is a credential.  If so the value might be sensitive to be displayed in the GUI. And might require security. This member is optional. default=false
        /// </summary>
        public Boolean IsCredential { get { return m_isCredential; } set { m_isCredential = value; } }

        /// <summary>
        /// Gets or sets a flag indicating whether the field should be displayed in the Advanced section of the dialog.
        /// </summary>
        public Boolean IsAdvanced
        {
            // Like IsRequired, this member is not part of the data contract, so it is lost in a
            // serialized round trip.
            get { return m_isAdvanced; }
            set { m_isAdvanced = value; }
        }

        /// <summary>
        /// Dumps the contents of this ConnectionFormatFieldInfo instance to the specified TextWriter.  Useful for circumstances where
        /// you would like to log information for this object.
        /// </summary>
        /// <param name="writer">Text writer to which this should log</param>
        /// <param name="indent">Indendation for this block of data</param>
        public void Dump (System.IO.TextWriter writer, string indent)
            {
            if (writer == null)
                return;
            if (indent == null)
                indent = "";

            // Dump properties
            writer.WriteLine (indent + "ID: " + m_fieldID);
            // Only the ID, the display name, the values and AllowCustomValue are written.
            // DisplayValues, Masked, IsCredential, IsRequired and IsAdvanced are left out.
            writer.WriteLine (indent + "DisplayName: " + m_fieldDisplayName);
            if (m_fieldValues != null)
                {
                for (int i = 0; i < m_fieldValues.Length; i++)
                    {
                    // Each value is written on its own line with its index, for example "Value[0]:
                    // x". A null entry is written as an empty value.
                    writer.WriteLine (indent + "Value[" + i + "]: " + m_fieldValues [i]);
                    }
                }
            // The Boolean is written with its default ToString, which gives "True" or "False".
            writer.WriteLine (indent + "AllowCustomValue: " + m_allowCustomValue);
            }
        }
}
