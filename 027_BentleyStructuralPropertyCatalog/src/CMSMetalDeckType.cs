using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;
using System.Data;
using Bentley.Structural.PropertyCatalog.Client.MetalDecks;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Deck type created from a template. Its database table names and table properties are loaded
    /// from the server on the first read that needs them.
    /// </summary>
    public class CMSMetalDeckType
    {
        private string m_strID;
        private string m_strDisplayName;
        private string m_strDescription;
        private CMSMetalDeckTemplate m_Template;
        private SpcTablePropertyTypeCollection m_MasterTblPropertyTypeList;
        private SpcTablePropertyCollection m_Properties;
        private string m_masterTableName;
        private string m_sperimposedLoadTableComposite;
        private string m_diaphramShearTableComposite;
        private string m_uniformLoadTable;
        private string m_diaphramShearTable;
        private string m_flexcibilityFactorTable;
        private string m_connectionName;
        private SpcCatalogManager _catalogManager;

        private bool _isPublished;
        private string _strBaseDataVersion;

        private string m_strMaterialTypeID = string.Empty;

        private bool _bPersistent = true;

        internal bool _needUpdateFromServer;
        internal delegate int LockSectionNameAtServer(string strTypeID, string strSectionID );
        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckType UpdateFromServer(string strID);
        internal UpdateFromServer TypeReceiver;

        internal CMSMetalDeckType()
        {
            // With this constructor, the catalog manager and the master property type list stay
            // null, so a later server pull or AddProperty fails on the missing list.
            m_Properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal CMSMetalDeckType(SpcCatalogManager catalogManager, string UID)
        {
            _catalogManager = catalogManager;
            m_strID = UID;
            m_strDisplayName = m_strID;
            m_Properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal CMSMetalDeckType(SpcCatalogManager catalogManager, string UID, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            _catalogManager = catalogManager;
            m_strID = UID;
            m_strDisplayName = m_strID;
            m_Template = null;
            m_masterTableName = "";
            m_sperimposedLoadTableComposite = "";
            m_diaphramShearTableComposite = "";
            m_uniformLoadTable = "";
            m_diaphramShearTable = "";
            m_flexcibilityFactorTable = "";
            m_connectionName = "";
            m_MasterTblPropertyTypeList = tblPropTypeList;
            m_Properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal CMSMetalDeckType(SpcCatalogManager catalogManager, string UID, CMSMetalDeckTemplate metaldeckTemplate, SpcTablePropertyTypeCollection tablePropTypeList)
        {
            _catalogManager = catalogManager;
            m_strID = UID;
            m_strDisplayName = m_strID;

            m_Template = metaldeckTemplate;
            // Example: template "Deck A" with type "T 1" gives the table name "Deck_A_T_1".
            m_masterTableName = metaldeckTemplate.ID + "_" + UID;
            m_masterTableName = m_masterTableName.Replace(' ', '_');
            m_sperimposedLoadTableComposite = "";
            m_diaphramShearTableComposite = "";
            m_uniformLoadTable = "";
            m_diaphramShearTable = "";
            m_flexcibilityFactorTable = "";
            m_connectionName = "MetalDeckDatabase";
            m_MasterTblPropertyTypeList = tablePropTypeList;
            m_Properties = new SpcTablePropertyCollection(_catalogManager);
        }

        //***************************************************************************************/
        //* Properties
        //***************************************************************************************/

        private void IfReqUpdateFromServer()
        {
            if (_needUpdateFromServer && TypeReceiver != null)
            {
                Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckType serverType = 
                    TypeReceiver(m_strID);


                m_connectionName = serverType.DBConnectionName;
                m_masterTableName = serverType.DBTableName;
                m_sperimposedLoadTableComposite = serverType.SupperimposedLoadTableNameForCompositeDeck;
                m_diaphramShearTableComposite = serverType.DiapharmShearTableNameForCompositeDeck;
                m_uniformLoadTable = serverType.UniformLoadTableName;
                m_diaphramShearTable = serverType.DiaphramTableName;
                m_flexcibilityFactorTable = serverType.FlexcibilityFactorTableName;

                m_strDescription = serverType.Description;
                m_strDisplayName = serverType.DisplayName;

                _isPublished = serverType.IsPublished;
                _bPersistent = serverType.Persistent;
                m_strMaterialTypeID = serverType.AssociatedMaterialTypeID;
                foreach (Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSTableProperty pt in serverType.Properties.InnerCollection.Values)
                {
                    SpcTablePropertyType ptType = null;
                    // An unknown type ID leaves ptType null, and such a property is skipped.
                    m_MasterTblPropertyTypeList.TryGetValue(pt.Type.ID, out ptType); 
                    if (ptType == null)
                        continue;
                    SpcTableProperty tableProp = new SpcTableProperty(_catalogManager, pt.ID, ptType);
                    tableProp.Description = pt.Description;
                    tableProp.DisplayName = pt.DisplayName;
                    foreach (Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSProperty prop in pt.Properties.InnerCollection.Values)
                    {
                        SpcProperty property = SpcCatalogManager.ConvertServerPropertyToClient(prop, _catalogManager.ClientInfo.UnitSystem);                        
                        tableProp.Properties.Add(property.ID, property);
                    }

                    // Only the type and value IDs are passed on. The stored property is the master
                    // list's available value, not the tableProp built from the server data.
                    AddProperty(tableProp.Type.ID, tableProp.ID);
                }
                // The flag is cleared only after every property is added, so an exception partway
                // causes a full retry on the next read.
                _needUpdateFromServer = false;
            }
        }

        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

        public string ID
        {
            get { return m_strID; }
            set { m_strID = value; }
        }

        public string DisplayName
        {
            get { IfReqUpdateFromServer(); return m_strDisplayName; }
            set { m_strDisplayName = value; }
        }

        public string Description
        {
            get { IfReqUpdateFromServer(); return m_strDescription; }
            set { m_strDescription = value; }
        }

        public string DBTableName
        {
            get { IfReqUpdateFromServer(); return m_masterTableName; }
            set { m_masterTableName = value; }
        }

        public string DBConnectionName
        {
            get { IfReqUpdateFromServer(); return m_connectionName; }
            set { m_connectionName = value; }
        }

        public CMSMetalDeckTemplate Template
        {
            get { IfReqUpdateFromServer(); return m_Template; }
            set { m_Template = value; }
        }

        public Dictionary<string, SpcTableProperty> Properties
        {
            get { IfReqUpdateFromServer(); return m_Properties; }
        }

        public SpcTableProperty this[string key]
        {
            get
            {
                IfReqUpdateFromServer();
                if (m_Properties.ContainsKey(key))
                    return m_Properties[key];
                return null;
            }
        }

        public bool Persistent
        {
            get { IfReqUpdateFromServer(); return _bPersistent; }
            set { _bPersistent = value; }
        }

        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        //***************************************************************************************/
        //* Properties for Editor usage
        //***************************************************************************************/
        public string AssociatedMaterialTypeID
        {
            get { IfReqUpdateFromServer(); return m_strMaterialTypeID; }
            set { m_strMaterialTypeID = value; }
        }
        public bool IsPublished
        {
            get { IfReqUpdateFromServer(); return _isPublished; }
        }


        //***************************************************************************************/
        //* Functions
        //***************************************************************************************/
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SpcTablePropertyType pType = m_MasterTblPropertyTypeList[strTablePropertyType];
            if (pType != null)
            {
                SpcTableProperty pValue = pType.AvailableValues[strValue];
                // One value per property type: a second value of a type that is already present is
                // ignored, not replaced.
                if (pValue != null && !m_Properties.ContainsKey(pValue.Type.ID))
                {
                    m_Properties.Add(pValue.Type.ID, pValue);
                }
            }
        }

        public override string ToString()
        {
            IfReqUpdateFromServer();
            return m_strDisplayName;
        }

        // The input strFileds is a SQL format string 
        // return a string out of selected fileds;
        public string GetFieldSelectionString(string strFields)
        {
            IfReqUpdateFromServer();

            StringBuilder sb = new StringBuilder();
            char[] spliter = new char[2] { ' ', ',' };
            // Splitting on spaces and commas produces empty entries, for example "a, b" gives "a",
            // "", "b". Those entries match no property and are skipped.
            string[] fields = strFields.Split(spliter);
            if (fields != null)
            {
                // "*" must be the first entry and selects every template property. Other entries
                // are looked up by property ID, and unknown ones are dropped.
                if (fields[0] == "*")
                {
                    bool bFirst = true;
                    foreach (SpcProperty prop in m_Template.Properties.Values)
                    {
                        if (!bFirst)
                            sb.Append(" , ");

                        sb.Append(prop.GetFieldStringForSQL());

                        if (bFirst)
                            bFirst = false;
                    }
                }
                else
                {
                    bool bFirst = true;
                    foreach (string str in fields)
                    {
                        SpcProperty prop = null;
                        m_Template.Properties.TryGetValue(str, out prop);
                        if (prop != null)
                        {
                            if (!bFirst)
                                sb.Append(" , ");

                            sb.Append(prop.GetFieldStringForSQL());

                            if (bFirst)
                                bFirst = false;
                        }
                    }
                }
            }
            return sb.ToString();
        }

        public CMSParametricMetalDeck CreateParametricmetalDeck(DataRow dr)
        {
            CMSParametricMetalDeck pMetalDeck = new
                CMSParametricMetalDeck(_catalogManager, dr["Designation"].ToString(), this);

            pMetalDeck.StartInput();
            pMetalDeck.Persistent = true;

            foreach (SpcProperty prop in m_Template.Properties.Values)
            {
                SpcProperty fProp = pMetalDeck.AddProperty(null, prop, null);

                // Double values start as null, so a double that is not linked to the database
                // stays unset.
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    fProp.DNativeData = null;
                }

                string strVal = "";
                if (prop.DBLinked == true)
                {
                    try
                    {
                        Object oVal = dr[prop.DBID];
                        if (oVal != null)
                            strVal = oVal.ToString();
                        else
                            strVal = "";
                    }
                    catch
                    {
                        // Value might be null or event fails
                        strVal = "";
                    }

                    if (prop.PropertyType == SpcPropertyType.SCDouble)
                    {
                        // Reads the column again outside the try block, so a missing column throws
                        // here even though the string read above was guarded. A DBNull value
                        // leaves the double unset.
                        if (!dr.IsNull(prop.DBID))
                            fProp.DNativeData = Convert.ToDouble(dr[prop.DBID],CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        fProp.SNativeData = strVal;
                    }
                }
            }
            // Update stautus
            if (dr["Obsolete"] != null && dr["Obsolete"] != DBNull.Value)
                pMetalDeck.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            if (dr["Published"] != null && dr["Published"] != DBNull.Value)
                pMetalDeck.IsPublished = Convert.ToBoolean(dr["Published"].ToString());

            pMetalDeck.EndInput();

            return pMetalDeck;
        }
    }
}
