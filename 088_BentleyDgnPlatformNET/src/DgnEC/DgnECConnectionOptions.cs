/*
 * Holds the options used when connecting a repository to a DgnFile and converts them to and from
 * the string-keyed ConnectionInfo form. The static ConnectionFormat property builds one shared
 * ConnectionFormatInfo on first use. It describes seven fields, each with an ID constant, a
 * localized label from GetString and its allowed string values.
 * CreateConnectionInfoObjectFromOptions walks those descriptors and writes each option as a
 * string. CreateConnectionOptions resets defaults and parses any matching fields of an incoming
 * ConnectionInfo back into typed members. The ConnectionInfoObject property joins the two, so
 * getting it and setting it back restores options that hold named enum values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Resources;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECSystem.Repository;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    //=======================================================================================
    //! An object for configuring the options available when connecting a data source repository to a DgnFile.
    //! @note Not all options are applicable to all repository kinds (ECSchema/Data Source).
    //=======================================================================================
    public class DgnECConnectionOptions
        {
        #region Public Properties and Methods
        /// <summary>
        /// These IDs key every field in both directions: ConnectionFormat assigns them to
        /// descriptors, CreateConnectionInfoObjectFromOptions matches descriptors by them, and
        /// CreateConnectionOptions looks fields up by them. Changing a string here therefore
        /// changes what incoming and outgoing ConnectionInfo objects must contain.
        /// </summary>
        internal static readonly String ReferencedModelsId = "ReferencedModels";
        internal static readonly String AllowEditingId = "AllowEditing";
        internal static readonly String DiscoverComponentTypesId = "DiscoverComponentTypes";
        internal static readonly String ModelLoadOptionId = "ModelLoadOption";
        internal static readonly String ConnectionScopeOptionId = "ConnectionScopeOption";
        internal static readonly String SearchPublicChildrenId = "SearchPublicChildren";
        internal static readonly String QualifiedPepBasedInstanceIdsId = "QualifiedPepBasedInstanceIds";

        /// <summary>
        /// Built on the first read of ConnectionFormat and then shared by every instance.
        /// </summary>
        private static ConnectionFormatInfo s_formatInfo = null;
        /// <summary>
        /// Created by the first GetString call with a non-null key and reused afterwards.
        /// </summary>
        private static ResourceManager s_resourceManager = null;

        //! The value for the "Model" property that refers to the "Default Model" for a DgnFile
        public static readonly string DefaultModel = "#DEFAULT_MODEL";
        //! The value for the "Model" property that refers to the "Last Active Model" in a DgnFile
        public static readonly string LastActiveModel = "#LAST_ACTIVE_MODEL";

        //! Gets an immutable ConnectionFormatInfo object describing configurable properties for a request to connect
        public static ConnectionFormatInfo ConnectionFormat
            {
            get
                {
                // After the first call the cached object is returned as is, so the descriptors and
                // their localized labels are built only once.
                if (null != s_formatInfo)
                    return s_formatInfo;

                s_formatInfo = new ConnectionFormatInfo ();
                s_formatInfo.LocationBrowsing = ConnectionFormatInfo.LocationBrowsingType.BrowseFiles;
                // The filter text comes from resources; with the key missing it would read
                // XX-<RepositoryFileTypes>-XX, as produced by GetString.
                s_formatInfo.FileFilter = GetString ("RepositoryFileTypes");
                // The length must equal the number of options filled in below.
                // CreateConnectionInfoObjectFromOptions iterates this array, so a new option needs
                // a slot here, a branch there and a lookup in CreateConnectionOptions. A slot left
                // unset would be null when that loop reads it.
                s_formatInfo.Fields = new ConnectionFormatFieldInfo[7];

                s_formatInfo.Fields[0] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[0].ID = ReferencedModelsId;
                s_formatInfo.Fields[0].DisplayName = GetString ("ReferencedModelsDisplayLabel");
                s_formatInfo.Fields[0].AllowCustomValue = false;
                // Enum.GetNames lists names in the order of their underlying values, while
                // DisplayValues is written out as a fixed array. The labels therefore only line up
                // with the names while the enum keeps this member order; the same holds for the
                // other enum-backed fields.
                s_formatInfo.Fields[0].Values = Enum.GetNames (typeof (ReferencedModelScopeOption));
                s_formatInfo.Fields[0].DisplayValues = new String[] { GetString ("ReferencedModelScopeOptions_All"), GetString ("ReferencedModelScopeOptions_DirectOnly"), GetString ("ReferencedModelScopeOptions_None") };

                s_formatInfo.Fields[1] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[1].ID = AllowEditingId;
                s_formatInfo.Fields[1].DisplayName = GetString ("AllowEditingDisplayLabel");
                s_formatInfo.Fields[1].AllowCustomValue = false;
                s_formatInfo.Fields[1].Values = Enum.GetNames (typeof (AllowEditingOption));
                s_formatInfo.Fields[1].DisplayValues = new String[] { GetString ("AllowEditingOptions_Yes"), GetString ("AllowEditingOptions_No"), GetString ("AllowEditingOptions_MarkupFilesOnly") };

                s_formatInfo.Fields[2] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[2].ID = DiscoverComponentTypesId;
                s_formatInfo.Fields[2].DisplayName = GetString ("DiscoverComponentTypesDisplayLabel");
                s_formatInfo.Fields[2].AllowCustomValue = false;
                // From this descriptor on, fields are flagged advanced; the first two leave
                // IsAdvanced at its default.
                s_formatInfo.Fields[2].IsAdvanced = true;
                s_formatInfo.Fields[2].Values = Enum.GetNames (typeof (DiscoverComponentTypesOption));
                // The fourth label is a fixed literal rather than a resource lookup, so it is not
                // localized.
                s_formatInfo.Fields[2].DisplayValues = new String[] { GetString ("DiscoverComponentTypes_All"),
                                                                      GetString ("DiscoverComponentTypes_ScanForComponentsUsedInFile"),
                                                                      GetString ("DiscoverComponentTypes_ScanForSchemasStoredInFile"),
                                                                      "**DO NOT DISPLAY IN GUI**"
                                                                    };
                s_formatInfo.Fields[3] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[3].ID = ModelLoadOptionId;
                s_formatInfo.Fields[3].DisplayName = GetString ("ModelLoadOptionDisplayLabel");
                s_formatInfo.Fields[3].AllowCustomValue = false;
                s_formatInfo.Fields[3].IsAdvanced = true;
                s_formatInfo.Fields[3].Values = Enum.GetNames (typeof (ModelLoadOption));
                s_formatInfo.Fields[3].DisplayValues = new String[] { GetString ("ModelLoadOption_Always"), GetString ("ModelLoadOption_Explicit") };

                s_formatInfo.Fields[4] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[4].ID = ConnectionScopeOptionId;
                s_formatInfo.Fields[4].DisplayName = GetString ("ConnectionScopeOptionDisplayLabel");
                s_formatInfo.Fields[4].AllowCustomValue = false;
                s_formatInfo.Fields[4].IsAdvanced = true;
                s_formatInfo.Fields[4].Values = Enum.GetNames (typeof (ConnectionScopeOption));
                s_formatInfo.Fields[4].DisplayValues = new String[] { GetString ("ConnectionScopeOption_Model"), GetString ("ConnectionScopeOption_File"), GetString ("ConnectionScopeOption_Path") };

                s_formatInfo.Fields[5] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[5].ID = SearchPublicChildrenId;
                s_formatInfo.Fields[5].DisplayName = GetString ("SearchPublicChildrenDisplayLabel");
                s_formatInfo.Fields[5].AllowCustomValue = false;
                s_formatInfo.Fields[5].IsAdvanced = true;
                // Boolean options use bool.ToString, so the allowed values are "False" and "True".
                // These match what CreateConnectionInfoObjectFromOptions writes and what
                // Convert.ToBoolean accepts when parsing.
                s_formatInfo.Fields[5].Values = new String[] { false.ToString (), true.ToString () };
                s_formatInfo.Fields[5].DisplayValues = new String[] { GetString ("SearchPublicChildren_No"), GetString ("SearchPublicChildren_Yes") };

                s_formatInfo.Fields[6] = new ConnectionFormatFieldInfo ();
                s_formatInfo.Fields[6].ID = QualifiedPepBasedInstanceIdsId;
                s_formatInfo.Fields[6].DisplayName = GetString ("QualifiedPepBasedInstanceIdsDisplayLabel");
                s_formatInfo.Fields[6].AllowCustomValue = false;
                s_formatInfo.Fields[6].IsAdvanced = true;
                s_formatInfo.Fields[6].Values = new String[] { false.ToString (), true.ToString () };
                s_formatInfo.Fields[6].DisplayValues = new String[] { GetString ("QualifiedPepBasedInstanceIds_No"), GetString ("QualifiedPepBasedInstanceIds_Yes") };

                return s_formatInfo;
                }
            }
        #endregion

        /// <summary>
        /// The five enum fields get their defaults from CreateConnectionOptions, not from
        /// initializers.
        /// </summary>
        ReferencedModelScopeOption  m_referencedModelScope;     //!< Value of the ReferencedModels field
        AllowEditingOption          m_allowEditing;             //!< Value of the AllowEditing field
        DiscoverComponentTypesOption m_discoverComponentTypes;  //!< Value of the DiscoverComponentTypes field
        ModelLoadOption             m_modelLoadOption;          //!< Value of the ModelLoadOption field
        ConnectionScopeOption       m_connectionScope;          //!< Value of the ConnectionScopeOption field
        /// <summary>
        /// Starts true from its initializer. Unlike the enum fields, CreateConnectionOptions does
        /// not reset it, so it keeps its current value when an incoming ConnectionInfo lacks this
        /// field.
        /// </summary>
        Boolean                     m_searchPublicChildren = true;          //!< Value of the SearchPublicChildren field
        /// <summary>
        /// Starts false as a default bool. Like m_searchPublicChildren, only a present
        /// QualifiedPepBasedInstanceIds field changes it during parsing.
        /// </summary>
        bool                        m_qualifiedPepBasedInstanceIds;         //!< Value of the QualifiedPepBasedInstanceIds field

        /// <summary>
        /// Builds a new ConnectionInfo on each call, with one field per ConnectionFormat descriptor
        /// in the same order. For example, with default options the ReferencedModels field gets
        /// "All", ConnectionScopeOption gets "Model" and SearchPublicChildren gets "True".
        /// </summary>
        private ConnectionInfo CreateConnectionInfoObjectFromOptions()
            {
            ConnectionFormatInfo    formatInfo = ConnectionFormat;
            ConnectionFieldInfo     fieldInfo;
            List<ConnectionFieldInfo> list = new List<ConnectionFieldInfo> ();

            foreach (ConnectionFormatFieldInfo fieldFormatInfo in formatInfo.Fields)
                {
                fieldInfo = new ConnectionFieldInfo ();
                fieldInfo.ID = fieldFormatInfo.ID;

                // Both operands are typed String, so these comparisons match IDs by value.
                if (ReferencedModelsId == fieldInfo.ID)
                    {
                    // Enum.GetName returns null when the member holds a value that is not a named
                    // enum member, and that null becomes the field's Value.
                    fieldInfo.Value = Enum.GetName (typeof (ReferencedModelScopeOption), m_referencedModelScope);
                    }
                else if (AllowEditingId == fieldInfo.ID)
                    {
                    fieldInfo.Value = Enum.GetName (typeof (AllowEditingOption), m_allowEditing);
                    }
                else if (DiscoverComponentTypesId == fieldInfo.ID)
                    {
                    fieldInfo.Value = Enum.GetName (typeof (DiscoverComponentTypesOption), m_discoverComponentTypes);
                    }
                else if (ModelLoadOptionId == fieldInfo.ID)
                    {
                    fieldInfo.Value = Enum.GetName (typeof (ModelLoadOption), m_modelLoadOption);
                    }
                else if (ConnectionScopeOptionId == fieldInfo.ID)
                    {
                    fieldInfo.Value = Enum.GetName (typeof (ConnectionScopeOption), m_connectionScope);
                    }
                else if (SearchPublicChildrenId == fieldInfo.ID)
                    {
                    bool searchPublicChildren = m_searchPublicChildren;
                    fieldInfo.Value = searchPublicChildren.ToString ();
                    }
                else if (QualifiedPepBasedInstanceIdsId == fieldInfo.ID)
                    {
                    bool qaulifiedPepBasedInstanceIds = m_qualifiedPepBasedInstanceIds;
                    fieldInfo.Value = qaulifiedPepBasedInstanceIds.ToString ();
                    }
                else
                    fieldInfo.Value = "";
                
                // A descriptor with an unrecognized ID still produces a field, with an empty
                // value.
                list.Add (fieldInfo);
                }

            return new Bentley.ECSystem.Repository.ConnectionInfo ()
                {
                    Fields = list.ToArray()
                };
            }
        
        /// <summary>
        /// Resets the five enum options to All, Yes, All, Always and Model, then overwrites each
        /// one whose field is present in connectionInfo. A null connectionInfo, or a null GetField
        /// result for a field, leaves the default in place.
        /// </summary>
        private void CreateConnectionOptions (ConnectionInfo connectionInfo)
            {
            m_referencedModelScope = ReferencedModelScopeOption.All;
            m_allowEditing = AllowEditingOption.Yes;
            m_discoverComponentTypes = DiscoverComponentTypesOption.All;
            m_modelLoadOption = ModelLoadOption.Always;
            m_connectionScope = ConnectionScopeOption.Model;

            if (null != connectionInfo)
                {
                ConnectionFieldInfo fieldInfo = connectionInfo.GetField (ConnectionScopeOptionId);

                if (null != fieldInfo)
                    {
                    // Enum.Parse matches names case-sensitively, also accepts numeric text, and
                    // throws on a null or unknown value. A bad field therefore stops parsing
                    // partway, with the options parsed before it already assigned.
                    m_connectionScope = (ConnectionScopeOption) Enum.Parse (typeof (ConnectionScopeOption), fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (ReferencedModelsId);

                if (null != fieldInfo)
                    {
                    m_referencedModelScope = (ReferencedModelScopeOption) Enum.Parse (typeof (ReferencedModelScopeOption), fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (AllowEditingId);

                if (null != fieldInfo)
                    {
                    m_allowEditing = (AllowEditingOption) Enum.Parse (typeof (AllowEditingOption), fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (DiscoverComponentTypesId);

                if (null != fieldInfo)
                    {
                    m_discoverComponentTypes = (DiscoverComponentTypesOption) Enum.Parse (typeof (DiscoverComponentTypesOption), fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (ModelLoadOptionId);

                if (null != fieldInfo)
                    {
                    m_modelLoadOption = (ModelLoadOption) Enum.Parse (typeof (ModelLoadOption), fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (SearchPublicChildrenId);

                if (null != fieldInfo)
                    {
                    // Convert.ToBoolean accepts "True" or "False" ignoring case and surrounding
                    // whitespace, returns false for a null value and throws FormatException for
                    // other text.
                    m_searchPublicChildren = Convert.ToBoolean (fieldInfo.Value);
                    }

                fieldInfo = connectionInfo.GetField (QualifiedPepBasedInstanceIdsId);

                if (null != fieldInfo)
                    m_qualifiedPepBasedInstanceIds = Convert.ToBoolean (fieldInfo.Value);
                }
             }        
    
        /// <summary>
        /// Looks up a localized string in the "LocalizableStrings" resources of this assembly,
        /// creating the ResourceManager on first use. A key with no resource comes back wrapped, so
        /// "AllowEditingDisplayLabel" would read XX-&lt;AllowEditingDisplayLabel&gt;-XX. A null key
        /// returns null without touching the resources.
        /// </summary>
        private static String GetString (String key)
            {
            if (null == key)
                return null;

            if (null == s_resourceManager)
                {
                Assembly asm = Assembly.GetAssembly (typeof (DgnECConnectionOptions));
                s_resourceManager = new ResourceManager ("LocalizableStrings", asm);
                }

            String str = null;
            if (null != s_resourceManager)
                str = s_resourceManager.GetString (key);

            // If we can't find the resource string, just use the key in a special format that hackers will notice
            return (null != str) ? (str) : (String.Format (System.Globalization.CultureInfo.InvariantCulture, "XX-<{0}>-XX", key));
            }

        #region Public Constructors, Properties and Methods
        /// <summary>
        /// A null connectionInfo gives the same defaults as the parameterless constructor. A
        /// malformed field throws from here, as described in CreateConnectionOptions.
        /// </summary>
        public DgnECConnectionOptions (ConnectionInfo connectionInfo)
            {
            CreateConnectionOptions (connectionInfo);
            }

        public DgnECConnectionOptions ()
            {
            CreateConnectionOptions (null);
            }

        /// <summary>
        /// Each get builds a fresh ConnectionInfo, so edits to the returned object do not flow back
        /// into these options. Each set resets the enum options and re-parses them from the value,
        /// with the same exceptions as the constructor.
        /// </summary>
        public ConnectionInfo ConnectionInfoObject
            {
            get { return CreateConnectionInfoObjectFromOptions (); }
            set { CreateConnectionOptions (value); }
            }

        public ReferencedModelScopeOption ReferenceModelScope
            {
            get { return m_referencedModelScope; }
            set { m_referencedModelScope = value; }
            }

        public AllowEditingOption AllowEditing
            {
            get { return m_allowEditing; }
            set { m_allowEditing = value; }
            }

        public DiscoverComponentTypesOption DiscoverComponentTypes
            {
            get { return m_discoverComponentTypes; }
            set { m_discoverComponentTypes = value; }
            }

        public ModelLoadOption LoadModels
            {
            get { return m_modelLoadOption; }
            set { m_modelLoadOption = value; }
            }

        public ConnectionScopeOption ConnectionScope
            {
            get { return m_connectionScope; }
            set { m_connectionScope = value; }
            }

        public Boolean SearchPublicChildren
            {
            get { return m_searchPublicChildren; }
            set { m_searchPublicChildren = value; }
            }

        /// <summary>
        /// Get/Set the flag that indicates whether to use qualified schema names in PEP instances that are linked back to EC instances.
        /// </summary>
        public bool QualifiedPepBasedInstanceIds
            {
            get { return m_qualifiedPepBasedInstanceIds; }
            set { m_qualifiedPepBasedInstanceIds = value; }
            }

        #endregion
        }
    }
