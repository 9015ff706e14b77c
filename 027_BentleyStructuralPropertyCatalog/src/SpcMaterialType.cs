/*
 * Describes one material type of the structural property catalog: its ID, display name, database
 * table and connection, the template whose properties each material of the type copies, and chosen
 * table property values keyed by property type. It builds SpcMaterial objects in three ways: blank
 * from the template, from a database row, or from a row as a detail material using a detail
 * template. It also keeps in-memory materials by name, apart from the database. SaveToXml writes
 * the type's identity and its chosen table properties to XML. Alias lookups map designations to
 * alias names and back through an alias table that is read from a file only when first needed and
 * then kept.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

#endregion

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Material Type
    /// </summary>
    public class SpcMaterialType
    {
        #region - Name: Constructor(s) - Summary: Constructor for the SpcMaterialType, and a parameterized version.
        /// <summary>
        /// Constructor for the SpcMaterialType.
        /// </summary>
        public SpcMaterialType(SpcCatalogManager catalogManager)
        {
            // AddProperty needs the master table property type list, which only the internal
            // constructors set.
            _catalogManager = catalogManager;
            _properties = new SpcTablePropertyCollection(_catalogManager);
            _NonPersistantMaterials = new SpcMaterialCollection(_catalogManager);
        }

        /// <summary>
        /// ID, template and table name stay null here, so SaveToXml and the material factories need
        /// the template set through the Template property first.
        /// </summary>
        internal SpcMaterialType(SpcCatalogManager catalogManager, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            _catalogManager = catalogManager;
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
            _NonPersistantMaterials = new SpcMaterialCollection(_catalogManager);
        }

        /// <summary>
        /// Parameterized constructor for the SpcMaterialType.
        /// </summary>
        /// <param name="sID">ID of the type</param>
        /// <param name="template">Material Template that the type is built off of</param>
        /// <param name="tblPropTypeList">List of table properites</param>
        internal SpcMaterialType(SpcCatalogManager catalogManager, string sID, SpcMaterialTemplate template, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            // The display name starts equal to the ID and the connection name is fixed. For
            // example, template "Steel" and ID "Hot Rolled" give table "Steel_Hot Rolled", then
            // "Steel_Hot_Rolled" after spaces are replaced.
            _catalogManager = catalogManager;
            _strID = sID;
            _strDisplayName = sID;
            _template = template;
            _tableName = template.ID + "_" + sID;
            _tableName = _tableName.Replace(' ', '_');
            _connectionName = "MaterialDatabase";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
            _NonPersistantMaterials = new SpcMaterialCollection(_catalogManager);
        }
        #endregion

        #region - Name: Alias Table Methods/Properties
        // Alias table
        internal System.Data.DataTable AliasTable
        {
            get
            {
                // Null until LoadAliasTable reads the alias file, or when the file has no ALIAS
                // table.
                return _aliasTable;
            }
            set
            {
                _aliasTable = value;
            }
        }
        #endregion

        #region - Name: Public Methods/Properties - Summary: The public properties and indexers exposed by this SpcMaterialType class to other SpcMaterialType objects.

        /// <summary>
        /// Catalog manager holding this material type.
        /// </summary>
        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        /// <summary>
        /// ID of the material type.
        /// </summary>
        public string ID
        {
            get
            {
                return _strID;
            }

            set
            {
                _strID = value;
            }
        }

        /// <summary>
        /// Display Name of the material type.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _strDisplayName;
            }

            set
            {
                _strDisplayName = value;
            }
        }

        /// <summary>
        /// Description of the material type.
        /// </summary>
        public string Description
        {
            get
            {
                return _strDescription;
            }

            set
            {
                _strDescription = value;
            }
        }

        /// <summary>
        /// DB table name.
        /// </summary>
        public string DBTableName
        {
            get
            {
                return _tableName;
            }

            set
            {
                _tableName = value;
            }
        }

        /// <summary>
        /// DB connection name.
        /// </summary>
        public string DBConnectionName
        {
            get
            {
                return _connectionName;
            }

            set
            {
                _connectionName = value;
            }
        }

        /// <summary>
        /// Template.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public SpcMaterialTemplate Template
        {
            get
            {
                return _template;
            }

            set
            {
                _template = value;
            }
        }

        /// <summary>
        /// Returns a collection of Table Properties that are part of this Material Type. Includes table property as well as the material mapper type that was used to describe the external table data.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Dictionary<string, SpcTableProperty> Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Indexer for the SpcMaterialType class. Can be used to retrieve a table property object directly by indexing on the table property type name.
        /// </summary>
        /// <param name="key">Table property type to be retrieved.</param>
        /// <returns>SpcTableProperty object matching the name string passed to this indexing search.</returns>
        public SpcTableProperty this[string key]
        {
            get
            {
                // Returns null for an unknown key instead of throwing the dictionary's
                // KeyNotFoundException.
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }

                return null;
            }
        }

        /// <summary>
        /// Materials made by CreateNonPersistantMaterial, keyed by name and kept only in memory;
        /// excluded from XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Dictionary<string, SpcMaterial> NonPersistantMaterials
        {
            get
            {
                return _NonPersistantMaterials;
            }
        }

        public Dictionary<string, string> DetailTableInfo
        {
            get
            {
                // Created on first access, so callers never see null from the getter.
                if (_detailTableInfo == null)
                {
                    _detailTableInfo = new Dictionary<string, string>();
                }

                return _detailTableInfo;
            }
            set
            {
                if (_detailTableInfo == null)
                {
                    _detailTableInfo = new Dictionary<string, string>();
                }

                _detailTableInfo = value;
            }
        }
        #endregion

        #region - Name: Public Methods

        /// <summary>
        /// SaveToXml, returns a XML element to describe the object SpcMaterialType.
        /// </summary>
        /// <param name="doc">The XML document that this collection should be attached to during xml serialization.</param>
        /// <returns></returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            // Only ID, template ID, table name, connection and chosen table properties are
            // written; DisplayName and Description are not. _template must be set, or reading its
            // ID throws.
            XmlElement typeRoot = doc.CreateElement("MaterialType");
            typeRoot.SetAttribute("ID", _strID);

            XmlElement node = doc.CreateElement("Template");
            node.InnerText = _template.ID;
            typeRoot.AppendChild(node);

            node = doc.CreateElement("DBTableName");
            node.InnerText = _tableName;
            typeRoot.AppendChild(node);

            node = doc.CreateElement("DBConnection");
            node.InnerText = _connectionName;
            typeRoot.AppendChild(node);

            // The ExtendedProperties element is left out entirely when no table property was
            // chosen.
            if (_properties.Count > 0)
            {
                node = doc.CreateElement("ExtendedProperties");
                typeRoot.AppendChild(node);

                foreach (SpcTableProperty item in _properties.Values)
                {
                    // Each child element is named after the property type ID and holds the chosen
                    // value's ID. Type IDs must therefore be valid XML names, because
                    // CreateElement throws otherwise.
                    XmlElement child = doc.CreateElement(item.Type.ID);
                    child.InnerText = item.ID;
                    node.AppendChild(child);
                }
            }

            return typeRoot;
        }

        /// <summary>
        /// AddProperty, adds a SpcTableProperty from the list of available properties within the root catalog manager.
        /// </summary>
        /// <param name="strTablePropertyType">Table property mapper to use to determine what value of SpcTableProerpty to attach from the catalog managers master list.</param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool AddProperty(string strTablePropertyType, string strValue)
        {
            // Returns true when the type or value is simply not found. Returns false only when an
            // exception is thrown, for instance when Dictionary.Add finds the property type
            // already present.
            bool retVal = true;

            try
            {
                SpcTablePropertyType type = _masterTblPropertyTypeList[strTablePropertyType];

                if (type != null)
                {
                    SpcTableProperty prop = type.AvailableValues[strValue];
                    if (prop != null)
                    {
                        // Keyed by the property's type ID, so a type holds at most one chosen
                        // value.
                        _properties.Add(prop.Type.ID, prop);
                    }
                }
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Each template property is cloned, so editing the new material's values leaves the
        /// template's own property objects unchanged.
        /// </summary>
        public SpcMaterial CreateBlankMaterial(string strName)
        {
            SpcMaterial material = new SpcMaterial(_catalogManager, strName, this);

            foreach (SpcProperty aProperty in _template.Properties.Values)
            {
                SpcProperty prop = (SpcProperty)aProperty.Clone();
                material.Properties.Add(prop.ID, prop);
            }

            // Sets the material's Name property value to the given name.
            material["Name"].SNativeData = strName;

            return material;
        }

        public SpcMaterial CreateNonPersistantMaterial(string strName)
        {
            // Returns null when a material with this name already exists, leaving the existing one
            // in place.
            if (!_NonPersistantMaterials.ContainsKey(strName))
            {
                SpcMaterial material = CreateBlankMaterial(strName);
                _NonPersistantMaterials.Add(strName, material);

                return material;
            }

            return null;
        }

        /// <summary>
        /// Delete a non persistant material from the list.
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public bool DeleteNonPersistantMaterial(string strName)
        {
            // Returns false when the name is not present; nothing else changes.
            if (_NonPersistantMaterials.ContainsKey(strName))
            {
                _NonPersistantMaterials.Remove(strName);
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return _strDisplayName;
        }

        public SpcMaterial CreateMaterial(System.Data.DataRow dr)
        {
            // The row must have a Name column; the material is named from its string value.
            SpcMaterial material = new SpcMaterial(_catalogManager, dr["Name"].ToString(), this);

            foreach (SpcProperty aProperty in _template.Properties.Values)
            {
                SpcProperty prop = material.Properties.AddProperty(null, aProperty, null);

                // always get the double value from material
                prop.DNativeData = null;

                // Database-linked properties take the row's column named by the property's DBID.
                // An empty cell arrives as DBNull, whose ToString is an empty string, so the value
                // becomes "".
                if (prop.DBLinked)
                {
                    // get the server value according to XML                   
                    object dbObjValue = dr[aProperty.DBID];
                    string strDR = "";
                    if (dbObjValue != null)
                        strDR = dbObjValue.ToString();
                    else
                        strDR = "";

                    prop.SNativeData = strDR;
                }
                else if (prop.IsVariableProperty)
                {
                    // Variable properties get their values from detail rows fetched through the
                    // catalog manager, filtered by this material's name. With the quote escaped, a
                    // name A'B yields the filter Name = 'A''B'.
                    List<SpcMaterial> detailMaterialList = _catalogManager.GetMaterialDetails(ID, prop.ID, "Name = '" + EscapeFilterValue(material.Name) + "'");
                    
                    material.CreateDetailDataStore(prop, detailMaterialList);
                }
            }

            // The indexer throws on a missing column and returns DBNull rather than null for an
            // empty cell, so this test checks for both a null stored value and DBNull.
            if (dr["Obsolete"] != null && dr["Obsolete"] != DBNull.Value)
            {
                // Convert.ToBoolean on a string accepts "True" or "False" in any case and throws
                // FormatException on other text such as "1".
                material.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            }

            if (dr["Published"] != null && dr["Published"] != DBNull.Value)
            {
                material.IsPublished = Convert.ToBoolean(dr["Published"].ToString());
            }

            return material;
        }

        public SpcMaterial CreateDetailMaterial(string propName, System.Data.DataRow dr)
        {
            // Returns null when the template defines no detail template for this property name.
            SpcMaterialTemplate dTemplate = _template.GetDetailTemplate(propName);

            if (dTemplate == null)
                return null;

            // Detail materials are built against the detail template rather than this type, and
            // every column named by a property's DBID must exist in the row, or the indexer
            // throws.
            SpcMaterial material = new SpcMaterial(_catalogManager, dr["Name"].ToString(), dTemplate);

            foreach (SpcProperty prop in dTemplate.Properties.Values)
            {
                // always get the server value according to XML                   
                object dbObjValue = dr[prop.DBID];
                string strDR = "";
                if (dbObjValue != null)
                    strDR = dbObjValue.ToString();
                else
                    strDR = "";

                prop.SNativeData = strDR;

                material.Properties.AddProperty(null, prop, null);
            }

            if (dr["Obsolete"] != null && dr["Obsolete"] != DBNull.Value)
            {
                material.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            }

            if (dr["Published"] != null && dr["Published"] != DBNull.Value)
            {
                material.IsPublished = Convert.ToBoolean(dr["Published"].ToString());
            }

            return material;
        }

        public bool GetAliasNameFromDesignation(string Designation, out string aliasName)
        {
            // Returns false when the alias table cannot be loaded or the query throws. Returns
            // true otherwise, even if no row or several rows match, and in those cases aliasName
            // stays null.
            bool retVal = false;
            aliasName = null;

            if (!LoadAliasTable())
                return false;

            if (_aliasTable != null)
            {
                try
                {
                    // Only the row value is trimmed and the comparison is case-sensitive, so row "
                    // A1 " matches "A1" but not "a1" or " A1".
                    var results = from r in _aliasTable.Rows.Cast<System.Data.DataRow>()
                                  where String.Compare(r["Designation"].ToString().Trim(), Designation, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                                  select r;
                    if (results != null && (results.Count() == 1))
                    {
                        aliasName = results.ElementAt(0)["AliasName"].ToString();
                    }

                    retVal = true;
                }
                catch
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        public bool GetDesignationFromAliasName(string aliasName, out string Designation)
        {
            // Mirrors GetAliasNameFromDesignation with the columns swapped: Designation stays null
            // unless exactly one AliasName row matches.
            bool retVal = false;
            Designation = null;

            if(!LoadAliasTable())
                return false;

            if (_aliasTable != null)
            {
                try
                {
                    var results = from r in _aliasTable.Rows.Cast<System.Data.DataRow>()
                                  where String.Compare(r["AliasName"].ToString().Trim(), aliasName, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                                  select r;

                    if (results != null && (results.Count() == 1))
                    {
                        Designation = results.ElementAt(0)["Designation"].ToString();
                    }

                    retVal = true;
                }
                catch
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        internal bool LoadAliasTable()
        {
            // Once loaded, the table is reused and the alias file is not read again.
            if (_aliasTable != null)
                return true;

            // The alias manager looks the file up by the type ID plus a suffix, so ID "Steel"
            // gives key "Steel-MATERIAL".
            string strKey = _strID + "-MATERIAL";
            string strAliasFile = _catalogManager.ClientInfo.AliasManager.GetAliasFilePathName(strKey);
            if (string.IsNullOrEmpty(strAliasFile))
                return false;

            try
            {
                System.Data.DataSet dSet = new System.Data.DataSet();
                dSet.ReadXml(strAliasFile);

                // When the file holds no ALIAS table, this is null and the method still returns
                // true. The lookups then return false, and the next call tries to load again.
                _aliasTable = dSet.Tables["ALIAS"];
            }
            catch
            {
                // A file that fails to read leaves the cache empty, so later calls retry.
                _aliasTable = null;

                return false;
            }

            return true;
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted filter literal: A'B
            // becomes A''B. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region - Name: Private Member Variables - Summary: The class level member variables maintained by this SpcMaterialType class.

        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private SpcMaterialTemplate _template;
        /// <summary>
        /// Master list of table property types, consulted only by AddProperty.
        /// </summary>
        private SpcTablePropertyTypeCollection _masterTblPropertyTypeList;
        /// <summary>
        /// Chosen table property values keyed by property type ID.
        /// </summary>
        private Dictionary<string, SpcTableProperty> _properties;
        private string _tableName;
        private string _connectionName;

        /// <summary>
        /// In-memory materials keyed by name; see CreateNonPersistantMaterial and
        /// DeleteNonPersistantMaterial.
        /// </summary>
        private SpcMaterialCollection _NonPersistantMaterials;

        /// <summary>
        /// Null until DetailTableInfo is first read or set.
        /// </summary>
        private Dictionary<string, string> _detailTableInfo;
        #endregion

        /// <summary>
        /// Cached alias rows loaded by LoadAliasTable and searched by both alias lookup methods.
        /// </summary>
        private System.Data.DataTable _aliasTable;

        private SpcCatalogManager _catalogManager; // Object to refer to the catalog stored in the catalog manager.
    }
}
