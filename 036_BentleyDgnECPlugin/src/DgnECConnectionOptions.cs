/*
 * Holds the five connection options of a DGN repository connection and converts them to and from
 * the generic ConnectionInfo field list. CreateConnectionOptions first resets every option to its
 * default and then overrides each one whose field is present.
 * CreateConnectionInfoObjectFromOptions walks the fields of the shared format and writes each
 * option back as an enum member name. Both directions use the same ID constants and enum names, so
 * a ConnectionInfo built here parses back to equal values. The format is built on first access and
 * then cached in a static that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DgnECPlugin
{
    /// <summary>
    /// Encapsulates all of the DgnECPlugin connection options
    /// </summary>
    public class DgnECConnectionOptions
    {
        #region Connection options variables

        // These are the connection field value IDs that identify each option
        internal const string ReferencedModelsId = "ReferencedModels";
        /// <summary>
        /// Each ID constant names a field in the format, is looked up when parsing, and is a case
        /// label in the switch that builds field values; case labels must be compile-time
        /// constants, which is why these are const.
        /// </summary>
        internal const string AllowEditingId = "AllowEditing";
        internal const string ChangeNotificationsId = "ChangeNotifications";
        internal const string DiscoverComponentTypesId = "DiscoverComponentTypes";
        internal const string PropertyEnablerSearchSupportId = "PropertyEnablerSearchSupport";

        /// <summary>
        /// Stays null until ConnectionFormat is first read, and from then on holds the one format
        /// returned to every caller.
        /// </summary>
        static private ConnectionFormatInfo s_formatInfo; // format describes all of the connection options
        
        // These are the actual connection option variables
        private ReferencedModelScopeOption m_referencedModelScope;
        private AllowEditingOption m_allowEditing;
        private DiscoverComponentTypesOption m_discoverComponentTypes;
        private PropertyEnablerSearchSupportOption m_propertyEnablerSearchSupport;
        /// <summary>
        /// Kept as a bool although the text form uses ChangeNotificationsOption names; parsing and
        /// building convert between the two.
        /// </summary>
        private bool m_changeNotification;

        #endregion

        /// <summary>
        /// Creates the default connection option values
        /// </summary>
        public DgnECConnectionOptions()
        {
            // A null argument makes CreateConnectionOptions stop right after assigning the
            // defaults.
            CreateConnectionOptions(null);
        }

        /// <summary>
        /// Creates the connection option values based on a supplied connection info object
        /// </summary>
        public DgnECConnectionOptions(ConnectionInfo connectionInfo)
        {
            CreateConnectionOptions(connectionInfo);
        }

        /// <summary>
        /// Sets/gets the connection option values based on a supplied connection info object
        /// </summary>
        public ConnectionInfo ConnectionInfoObject
        {
            get
            {
                // Builds a new ConnectionInfo from the current values on every read, so later
                // edits to the returned object do not flow back into these options.
                return CreateConnectionInfoObjectFromOptions();
            }
            set
            {
                // Every option is reset to its default before parsing, so a field missing from the
                // assigned object reverts to its default rather than keeping its earlier value.
                CreateConnectionOptions(value);
            }
        }

        /// <summary>
        /// Sets the connection option values based on the supplied connection info object. If null, the default option values are set.
        /// </summary>
        public void CreateConnectionOptions(ConnectionInfo connectionInfo)
        {
            // Initialize to default values; these reflect how DgnECPlugin worked before connection options were added
            m_referencedModelScope = ReferencedModelScopeOption.All;
            m_allowEditing = AllowEditingOption.Yes;
            m_discoverComponentTypes = DiscoverComponentTypesOption.All;
            m_propertyEnablerSearchSupport = PropertyEnablerSearchSupportOption.None;
            m_changeNotification = false;

            // A null input leaves all five defaults in place.
            if (connectionInfo == null)
                return;

            // Now parse the connection info for the defined values
            ConnectionFieldInfo fieldInfo;
            // Every field is optional, and a missing one keeps its default. Enum.Parse with this
            // overload matches member names case-sensitively, also accepts a numeric string, and
            // throws ArgumentException for text that is neither, which stops parsing partway and
            // leaves the options already read in place.
            fieldInfo = connectionInfo.GetField(ReferencedModelsId);
            if (fieldInfo != null)
                m_referencedModelScope = (ReferencedModelScopeOption) Enum.Parse(typeof(ReferencedModelScopeOption), fieldInfo.Value);
            fieldInfo = connectionInfo.GetField(AllowEditingId);
            if (fieldInfo != null)
                m_allowEditing = (AllowEditingOption) Enum.Parse(typeof(AllowEditingOption), fieldInfo.Value);
            fieldInfo = connectionInfo.GetField(DiscoverComponentTypesId);
            if (fieldInfo != null)
                m_discoverComponentTypes = (DiscoverComponentTypesOption) Enum.Parse(typeof(DiscoverComponentTypesOption), fieldInfo.Value);
            fieldInfo = connectionInfo.GetField(PropertyEnablerSearchSupportId);
            if (fieldInfo != null)
                m_propertyEnablerSearchSupport = (PropertyEnablerSearchSupportOption) Enum.Parse(typeof(PropertyEnablerSearchSupportOption), fieldInfo.Value);
            fieldInfo = connectionInfo.GetField(ChangeNotificationsId);
            if (fieldInfo != null)
                m_changeNotification = (fieldInfo.Value == Enum.GetName(typeof(ChangeNotificationsOption), ChangeNotificationsOption.Yes));

        }

        /// <summary>
        /// Gets/returns the ConnectionFormat object describing the connection options
        /// </summary>
        public static ConnectionFormatInfo ConnectionFormat
        {
            get
            {
                // Built on the first read only; every later read returns the same instance.
                if (s_formatInfo != null)
                    return s_formatInfo;

                s_formatInfo = new ConnectionFormatInfo();
                s_formatInfo.LocationBrowsing = ConnectionFormatInfo.LocationBrowsingType.BrowseFiles;
                // The file filter and the labels below are looked up through I18N when the format
                // is first built, and are not looked up again.
                s_formatInfo.FileFilter = I18N.GetString("RepositoryFileTypes");

                // The order of these five entries is also the order of the fields in every
                // ConnectionInfo built by CreateConnectionInfoObjectFromOptions.
                s_formatInfo.Fields = new ConnectionFormatFieldInfo[5];

                s_formatInfo.Fields[0] = new ConnectionFormatFieldInfo();
                s_formatInfo.Fields[0].ID = ReferencedModelsId;
                s_formatInfo.Fields[0].DisplayName = I18N.GetString("ReferencedModelsDisplayLabel");
                s_formatInfo.Fields[0].AllowCustomValue = false;
                // Values comes from Enum.GetNames, which orders names by underlying value, while
                // DisplayValues is a fixed-length literal list; adding or removing an enum member
                // changes Values but not the labels.
                s_formatInfo.Fields[0].Values = Enum.GetNames(typeof(ReferencedModelScopeOption));
                s_formatInfo.Fields[0].DisplayValues = new string[3] {I18N.GetString("ReferencedModelScopeOptions_All"),
                                                                      I18N.GetString("ReferencedModelScopeOptions_DirectOnly"),
                                                                      I18N.GetString("ReferencedModelScopeOptions_None")};

                s_formatInfo.Fields[1] = new ConnectionFormatFieldInfo();
                s_formatInfo.Fields[1].ID = AllowEditingId;
                s_formatInfo.Fields[1].DisplayName = I18N.GetString("AllowEditingDisplayLabel");
                s_formatInfo.Fields[1].AllowCustomValue = false;
                s_formatInfo.Fields[1].Values = Enum.GetNames(typeof(AllowEditingOption));
                s_formatInfo.Fields[1].DisplayValues = new string[3] {I18N.GetString("AllowEditingOptions_No"), 
                                                                      I18N.GetString("AllowEditingOptions_Yes"),
                                                                      I18N.GetString("AllowEditingOptions_MarkupFilesOnly")};

                s_formatInfo.Fields[2] = new ConnectionFormatFieldInfo();
                s_formatInfo.Fields[2].ID = DiscoverComponentTypesId;
                s_formatInfo.Fields[2].DisplayName = I18N.GetString("DiscoverComponentTypesDisplayLabel");
                s_formatInfo.Fields[2].AllowCustomValue = false;
                // Fields 2 to 4 are flagged as advanced; the referenced-model and editing fields
                // are not.
                s_formatInfo.Fields[2].IsAdvanced = true;
                s_formatInfo.Fields[2].Values = Enum.GetNames(typeof(DiscoverComponentTypesOption));
                // Unlike the other labels, the fourth entry is a literal string and is not looked
                // up through I18N.
                s_formatInfo.Fields[2].DisplayValues = new string[4] {I18N.GetString("DiscoverComponentTypes_All"), 
                                                                      I18N.GetString("DiscoverComponentTypes_ScanForComponentsUsedInFile"),
                                                                      I18N.GetString("DiscoverComponentTypes_ScanForSchemasStoredInFile"), 
                                                                      "**DO NOT DISPLAY IN GUI**" };

                s_formatInfo.Fields[3] = new ConnectionFormatFieldInfo();
                s_formatInfo.Fields[3].ID = PropertyEnablerSearchSupportId;
                s_formatInfo.Fields[3].DisplayName = I18N.GetString("PropertyEnablerSearchSupportDisplayLabel");
                s_formatInfo.Fields[3].AllowCustomValue = false;
                s_formatInfo.Fields[3].IsAdvanced = true;
                s_formatInfo.Fields[3].Values = Enum.GetNames(typeof(PropertyEnablerSearchSupportOption));
                s_formatInfo.Fields[3].DisplayValues = new string[3] { I18N.GetString("PropertyEnablerSearchSupportOptions_All"),
                                                                      I18N.GetString("PropertyEnablerSearchSupportOptions_EngineeringContent"),
                                                                      I18N.GetString("PropertyEnablerSearchSupportOptions_None") };

                s_formatInfo.Fields[4] = new ConnectionFormatFieldInfo();
                s_formatInfo.Fields[4].ID = ChangeNotificationsId;
                s_formatInfo.Fields[4].DisplayName = I18N.GetString("ChangeNotificationsDisplayLabel");
                s_formatInfo.Fields[4].AllowCustomValue = false;
                s_formatInfo.Fields[4].IsAdvanced = true;
                s_formatInfo.Fields[4].Values = Enum.GetNames(typeof(ChangeNotificationsOption));
                // Two labels, listed No then Yes.
                s_formatInfo.Fields[4].DisplayValues = new string[2] { I18N.GetString("ChangeNotifications_No"),
                                                                      I18N.GetString("ChangeNotifications_Yes") };
                
                return s_formatInfo;
            }
        }

        /// <summary>
        /// Gets/Sets the option for the scope of referenced models to be loaded
        /// </summary>
        public ReferencedModelScopeOption ReferenceModelScope
        {
            get { return m_referencedModelScope; }
            set { m_referencedModelScope = value; }
        }

        /// <summary>
        /// Gets the option to allow edits to the models
        /// </summary>
        public AllowEditingOption AllowEditing
        {
            // Has no setter, so this option can only change through CreateConnectionOptions or the
            // ConnectionInfoObject setter.
            get { return m_allowEditing; }
        }

        /// <summary>
        /// Gets/Sets the option to detect changes to the models
        /// </summary>
        public bool ChangeNotifications
        {
            // True corresponds to the ChangeNotificationsOption.Yes name in the text form, and
            // false to No.
            get { return m_changeNotification; }
            set { m_changeNotification = value; }
        }

        /// <summary>
        /// Gets/Sets the option for the extent of the checks that will be performed at initial opening of the models
        /// </summary>
        public DiscoverComponentTypesOption DiscoverComponentTypes
        {
            get { return m_discoverComponentTypes; }
            set { m_discoverComponentTypes = value; }
        }

        /// <summary>
        /// Gets/Sets the option for how the property enablers will be found at initial opening of the models 
        /// </summary>
        public PropertyEnablerSearchSupportOption PropertyEnablerSearchSupport
        {
            get { return m_propertyEnablerSearchSupport; }
            set { m_propertyEnablerSearchSupport = value; }
        }

        /// <summary>
        /// Builds a connection info object from all of the connection options
        /// </summary>
        private ConnectionInfo CreateConnectionInfoObjectFromOptions()
        {
            // Get all of the currently defined connection option fields
            ConnectionFormatInfo connectionOptionsFormat = DgnECConnectionOptions.ConnectionFormat;
            
            List<ConnectionFieldInfo> connectionFields = new List<ConnectionFieldInfo>();
            ConnectionFieldInfo fieldInfo;
            // The output is driven by the format, not by whatever was parsed, so it always holds
            // one field for each format field, in format order, even if the source ConnectionInfo
            // lacked some of them.
            foreach (ConnectionFormatFieldInfo formatFieldInfo in connectionOptionsFormat.Fields)
            {
                fieldInfo = new ConnectionFieldInfo();
                fieldInfo.ID = formatFieldInfo.ID;
                // Now, fill in the values from our options
                switch (fieldInfo.ID)
                {
                    case DgnECConnectionOptions.ReferencedModelsId:
                        // Enum.GetName returns null for a value that is not a defined member, such
                        // as an integer cast to the enum and passed to the setter, and that null
                        // becomes the field value.
                        fieldInfo.Value = Enum.GetName(typeof(ReferencedModelScopeOption), this.ReferenceModelScope);
                        break;
                    case DgnECConnectionOptions.AllowEditingId:
                        fieldInfo.Value = Enum.GetName(typeof(AllowEditingOption), this.AllowEditing);
                        break;
                    case DgnECConnectionOptions.ChangeNotificationsId:
                        // The inverse of the parse step: true gives the name of Yes, which that
                        // step compares equal and reads back as true; false gives the name of No,
                        // which reads back as false.
                        fieldInfo.Value = Enum.GetName(typeof(ChangeNotificationsOption), (this.ChangeNotifications ? ChangeNotificationsOption.Yes : ChangeNotificationsOption.No));
                        break;
                    case DgnECConnectionOptions.DiscoverComponentTypesId:
                        fieldInfo.Value = Enum.GetName(typeof(DiscoverComponentTypesOption), this.DiscoverComponentTypes);
                        break;
                    case DgnECConnectionOptions.PropertyEnablerSearchSupportId:
                        fieldInfo.Value = Enum.GetName(typeof(PropertyEnablerSearchSupportOption), this.PropertyEnablerSearchSupport);
                        break;
                    default:
                        // Every ID the format builds has a case above, so this applies only to a
                        // field added to the format without a matching case here.
                        fieldInfo.Value = "";
                        break;
                }
                connectionFields.Add(fieldInfo);
            }

            ConnectionInfo connectionInfo = new ConnectionInfo();
            // Fields is a fresh array, so it does not share storage with the list built above.
            connectionInfo.Fields = connectionFields.ToArray();
            return connectionInfo;
        }
    }
}
