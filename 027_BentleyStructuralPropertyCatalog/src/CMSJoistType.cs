/*
 * Models one joist section type in the structural property catalog. It holds the type's identity,
 * table and connection names, template, table properties, materials and designation pattern, and
 * it builds parametric joist or girder objects from DataRows. Most getters first call
 * IfReqUpdateFromServer, which pulls the type's data from the server once when
 * _needUpdateFromServer is set and a TypeReceiver delegate is attached. The creation methods walk
 * the template's properties and then the detail template's properties, and they set every value
 * between StartInput and EndInput on the new object. Sections that are not in the database go into
 * an in-memory DataTable checked by Designation. Alias lookups read an XML file found through the
 * alias manager, and the table is kept once it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.Text.RegularExpressions;
using System.Globalization;

using Bentley.Structural.PropertyCatalog.Client.Joists;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Dispose releases only the alias table; the finalizer path does no cleanup of its own.
    /// </summary>
    public class CMSJoistType : IDisposable
    {
        /// <summary>
        /// Each constructor that takes a UID also uses it as the initial display name, and
        /// LoadAliasTable appends "-SECTION" to it to name the alias folder.
        /// </summary>
        string _strID;
        string _strDisplayName;
        string _strDescription;
        /// <summary>
        /// Starts empty, so AssociatedMaterialTypeID returns "" rather than null until it is set or
        /// updated from the server.
        /// </summary>
        string _strMaterialTypeID = string.Empty;
        string _strDefaultMaterial = string.Empty;
        /// <summary>
        /// The server update appends to this list and does not clear it first.
        /// </summary>
        List<string> _applicableMaterials = new List<string>();
        /// <summary>
        /// Drives the non-persistent table columns, the SQL field list and the properties of every
        /// created joist. Two constructors leave it null, so it must be assigned through Template
        /// before those members are used.
        /// </summary>
        CMSJoistTemplate _template;
        /// <summary>
        /// Lookup of table property types by ID. AddProperty and the server update resolve type IDs
        /// against it.
        /// </summary>
        SpcTablePropertyTypeCollection _masterTblPropertyTypeList;
        /// <summary>
        /// Keyed by table property type ID, so the type holds at most one property of each type.
        /// </summary>
        SpcTablePropertyCollection _properties;
        String _masterTableName;
        String _connectionName;
        /// <summary>
        /// Stays null until the first AddDetailTableInfo. FindDetailTableInfo uses the null to
        /// decide whether to trigger the server update.
        /// </summary>
        Dictionary<string, CMSDetailTableInfo> _detailTableInfo;
        /// <summary>
        /// Created lazily, by either NonPersistentSections or AddNewNonPersistentSection, whichever
        /// runs first.
        /// </summary>
        DataTable _NonPersistentSectionTable;

        /// <summary>
        /// Once this is non-null, LoadAliasTable returns at once without reading the file again.
        /// </summary>
        DataTable _aliasTable;
        SpcCatalogManager _catalogManager;
        bool _isPublished;
        bool _bPersistent = true;

        // string used to store BaseUnti version for which catlog is built
        private string _strBaseDataVersion;

        string _strDesignationPattern = string.Empty;

        /// <summary>
        /// Only creates the property collection. ID, catalog manager, template and property type
        /// list all remain unset.
        /// </summary>
        internal CMSJoistType()
        {
            _properties = new SpcTablePropertyCollection(_catalogManager); ;
        }

        /// <summary>
        /// Sets only the manager and ID. There is no template or property type list, so AddProperty
        /// and the creation methods need those assigned elsewhere.
        /// </summary>
        internal CMSJoistType(SpcCatalogManager catalogManager, string UID)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;

            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Has a property type list but no template, and the table and connection names are empty
        /// strings rather than null.
        /// </summary>
        internal CMSJoistType(SpcCatalogManager catalogManager, string UID, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;

            _template = null;
            _masterTableName = "";
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;

            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// The section template is dereferenced at once, so it must not be null.
        /// </summary>
        internal CMSJoistType(SpcCatalogManager catalogManager, string UID, CMSJoistTemplate sectionTemplate, SpcTablePropertyTypeCollection tablePropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;

            _template = sectionTemplate;
            // Joins the template ID and UID with an underscore and then turns every space into an
            // underscore. Template "K Series" with UID "Std 1" gives "K Series_Std 1", which
            // becomes "K_Series_Std_1".
            _masterTableName = sectionTemplate.ID + "_" + UID;
            _masterTableName = _masterTableName.Replace(' ', '_');
            _connectionName = "SectionDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;

            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// The finalizer passes false, and Dispose(false) does nothing, so the alias table is
        /// released only through an explicit Dispose call.
        /// </summary>
        ~CMSJoistType()
        {
            Dispose(false);
        }

        /// <summary>
        /// Assigning a table here bypasses the file lookup in LoadAliasTable. The getter does not
        /// trigger the server update.
        /// </summary>
        internal System.Data.DataTable AliasTable
        {
            get
            {
                return _aliasTable;
            }
            set
            {
                _aliasTable = value;
            }
        }

        /// <summary>
        /// When true and TypeReceiver is attached, the next getter that calls IfReqUpdateFromServer
        /// fills this object from the server.
        /// </summary>
        internal bool _needUpdateFromServer;
        internal UpdateFromServer TypeReceiver;
        internal LockSectionNameAtServer LockSectionName;
        /// <summary>
        /// Supplies the server-side description of a type for the given type ID.
        /// </summary>
        internal delegate CMSSJoistType UpdateFromServer(string strID);
        internal delegate int LockSectionNameAtServer(string strTypeID, string strSectionID);

        /// <summary>
        /// Overwrites local names, description, flags, materials and pattern with the server's
        /// values. It adds detail table info and properties on top of what is already held. The
        /// flag is cleared only after every step succeeds, so an exception leaves it set and the
        /// next getter runs the whole update again.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_needUpdateFromServer && TypeReceiver != null)
            {
                // The returned object is dereferenced without a check, so the delegate is expected
                // to return data.
                CMSSJoistType serverData = TypeReceiver(_strID);

                _connectionName = serverData.DBConnectionName;
                _masterTableName = serverData.DBTableName;

                if (serverData.DetailTableInfo != null)
                {
                    // AddDetailTableInfo uses Dictionary.Add, so a detail ID that is already
                    // present throws here.
                    foreach (CMSSDetailTableInfo dInfo in serverData.DetailTableInfo)
                    {
                        this.AddDetailTableInfo(dInfo.ID, dInfo.Condition, dInfo.TableName);
                    }
                }
                _strDescription = serverData.Description;
                _strDisplayName = serverData.DisplayName;

                _isPublished = serverData.IsPublished;
                _bPersistent = serverData.Persistent;

                _strMaterialTypeID = serverData.AssociatedMaterialTypeID;
                _strDefaultMaterial = serverData.DefaultMaterialID;

                _strDesignationPattern = serverData.DesignationPattern;

                foreach (string mat in serverData.ApplicableMaterials)
                {
                    _applicableMaterials.Add(mat);
                }

                // For each server table property, the client type must be known and the value is
                // then added by type and ID.
                foreach (SCSTableProperty tableProperty in serverData.Properties.InnerCollection.Values)
                {
                    SpcTablePropertyType tablePropType = null;
                    // An unknown type ID leaves tablePropType null, and such a property is skipped.
                    _masterTblPropertyTypeList.TryGetValue(tableProperty.Type.ID, out tablePropType);
                    if (tablePropType == null)
                        continue;
                    // This temporary object gets the server description, display name and
                    // converted properties. AddProperty then stores the entry found in the type's
                    // AvailableValues under that ID, not this temp object.
                    SpcTableProperty temp = new SpcTableProperty(_catalogManager, tableProperty.ID, tablePropType);
                    temp.Description = tableProperty.Description;
                    temp.DisplayName = tableProperty.DisplayName;

                    foreach (SCSProperty type in tableProperty.Properties.InnerCollection.Values)
                    {
                        // Server properties are converted into the client's unit system as each
                        // one is copied.
                        SpcProperty prop = SpcCatalogManager.ConvertServerPropertyToClient(type, _catalogManager.ClientInfo.UnitSystem);
                        temp.Properties.Add(prop.ID, prop);
                    }
                    // AddProperty keeps an existing property of the same type, so a second server
                    // property of one type is ignored.
                    this.AddProperty(temp.Type.ID, temp.ID);
                }
                _needUpdateFromServer = false;
            }
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        /// <summary>
        /// Unlike most getters, ID never triggers the server update, because the update itself
        /// needs the ID.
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
        /// Getters run the pending server update first, but setters do not. A value set before the
        /// update is overwritten when a later get triggers it.
        /// </summary>
        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        public string Description
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }

        public string DBTableName
        {
            get
            {
                IfReqUpdateFromServer();
                return _masterTableName;
            }
            set
            {
                _masterTableName = value;
            }
        }

        public string DBConnectionName
        {
            get
            {
                IfReqUpdateFromServer();
                return _connectionName;
            }
            set
            {
                _connectionName = value;
            }
        }

        public CMSJoistTemplate Template
        {
            get
            {
                IfReqUpdateFromServer();
                return _template;
            }
            set
            {
                _template = value;
            }
        }

        /// <summary>
        /// Returns the held collection itself, so callers that add or remove entries change this
        /// type's properties.
        /// </summary>
        public Dictionary<string, SpcTableProperty> Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        /// <summary>
        /// Returns null for a type ID that has no property instead of throwing.
        /// </summary>
        public SpcTableProperty this[string key]
        {
            get
            {
                IfReqUpdateFromServer();
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }

        public bool Persistent
        {
            get
            {
                IfReqUpdateFromServer();
                return _bPersistent;
            }
            set
            {
                _bPersistent = value;
            }
        }

        /// <summary>
        /// Plain storage with no server update. Nothing in this class sets or reads it.
        /// </summary>
        public string BaseDataVersion
        {
            get
            {
              return _strBaseDataVersion;
            }
            set
            {
                _strBaseDataVersion = value;
            }
        }

        /// <summary>
        /// Builds the table on first access and reuses it afterward. The table name uses
        /// _masterTableName as it stands at that moment, without a server update, so master name
        /// "K_Std" gives "NONPERSITANT_K_Std".
        /// </summary>
        public DataTable NonPersistentSections
        {
            get
            {
                if (_NonPersistentSectionTable == null)
                {
                    String strTableName = "NONPERSITANT_" + _masterTableName;
                    _NonPersistentSectionTable = new DataTable(strTableName);

                    // The template must be set before the first access.
                    foreach (SpcProperty property in this._template.Properties.Values)
                    {
                        // Only input properties plus Designation become columns. Each column is
                        // named by DBID and typed by GetSystemType, which is the same layout
                        // AddNewNonPersistentSection builds.
                        if (property.IsInput || property.ID == "Designation")
                        {
                            DataColumn dc = new DataColumn();
                            dc.DataType = SpcProperty.GetSystemType(property.PropertyType.ToString());
                            dc.ColumnName = property.DBID;

                            _NonPersistentSectionTable.Columns.Add(dc);
                        }
                    }
                }

                return _NonPersistentSectionTable;
            }
        }

        public string AssociatedMaterialTypeID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strMaterialTypeID;
            }
            set
            {
                _strMaterialTypeID = value;
            }
        }

        public string DefaultMaterialID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDefaultMaterial;
            }
            set
            {
                _strDefaultMaterial = value;
            }
        }

        public string DesignationPattern
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDesignationPattern;
            }
            set
            {
                _strDesignationPattern = value;
            }
        }

        /// <summary>
        /// Returns the held list, so changes made by callers persist in this type.
        /// </summary>
        public List<string> ApplicableMaterials
        {
            get
            {
                IfReqUpdateFromServer();
                return _applicableMaterials;
            }
        }

        /// <summary>
        /// Read-only. Only the server update assigns it.
        /// </summary>
        public bool IsPublished
        {
            get
            {
                IfReqUpdateFromServer();
                return _isPublished;
            }
        }

        /// <summary>
        /// Xml 序列化
        /// </summary>
        /// <param name="doc">接受保存的Xml文档对象</param>
        /// <returns>返回生成好的节点元素对象</returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            // Runs the update first so the XML carries server-supplied names.
            IfReqUpdateFromServer();
            // Layout: a SectionType element with an ID attribute and child elements Template,
            // DBTableName and DBConnection. It is built in the given document but not appended to
            // it; the caller places the returned element.
            XmlElement sectionTypeElement = doc.CreateElement("SectionType");
            sectionTypeElement.SetAttribute("ID", _strID);

            XmlElement templateElmt = doc.CreateElement("Template");
            // The template must be set, because its ID is written without a check.
            templateElmt.InnerText = _template.ID;
            sectionTypeElement.AppendChild(templateElmt);

            templateElmt = doc.CreateElement("DBTableName");
            templateElmt.InnerText = _masterTableName;
            sectionTypeElement.AppendChild(templateElmt);

            templateElmt = doc.CreateElement("DBConnection");
            templateElmt.InnerText = _connectionName;
            sectionTypeElement.AppendChild(templateElmt);

            // ExtendedProperties is written only when properties exist. Each child is named by the
            // property's type ID and holds the property ID, so type "Coating" with value "Painted"
            // gives <Coating>Painted</Coating>. The type ID must therefore be a valid XML element
            // name.
            if (_properties.Count > 0)
            {
                templateElmt = doc.CreateElement("ExtendedProperties");
                sectionTypeElement.AppendChild(templateElmt);

                foreach (SpcTableProperty tp in _properties.Values)
                {
                    XmlElement tpElement = doc.CreateElement(tp.Type.ID);
                    tpElement.InnerText = tp.ID;
                    templateElmt.AppendChild(tpElement);
                }
            }
            return sectionTypeElement;
        }

        /// <summary>
        /// Resolves the type, then the value within the type's AvailableValues, and stores the
        /// result under the type ID. If a property of that type is already held, it is kept and the
        /// new value is ignored.
        /// </summary>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SpcTablePropertyType tablePropType = _masterTblPropertyTypeList[strTablePropertyType];
            if (tablePropType != null)
            {
                SpcTableProperty tableProperty = tablePropType.AvailableValues[strValue];
                if (tableProperty != null && !_properties.ContainsKey(tableProperty.Type.ID))
                {
                    _properties.Add(tableProperty.Type.ID, tableProperty);
                }
            }
        }

        /// <summary>
        /// Shows the display name, which defaults to the ID unless it is set or updated from the
        /// server.
        /// </summary>
        public override string ToString()
        {
            IfReqUpdateFromServer();
            return _strDisplayName;
        }


        /// <summary>
        /// Turns a list of property IDs into a SQL select list built from each template property's
        /// GetFieldStringForSQL, joined with " , ".
        /// </summary>
        public string GetFieldSelectionString(string strFields)
        {
            IfReqUpdateFromServer();
            StringBuilder sb = new StringBuilder();
            // Both spaces and commas split the list, so "Depth, Weight" yields "Depth", "" and
            // "Weight". The empty token matches no property and is skipped, leaving two fields.
            string[] fields = strFields.Split(new char[] { ' ', ',' });
            if (fields != null)
            {
                // Only a leading "*" selects every template property, in dictionary order, and
                // then the remaining tokens are ignored.
                if (fields[0] == "*")
                {
                    // The flag puts the separator before every field except the first appended
                    // one, so skipped IDs leave no stray separators.
                    bool flag = true;
                    foreach (SpcProperty property in _template.Properties.Values)
                    {
                        if (!flag)
                        {
                            sb.Append(" , ");
                        }
                        sb.Append(property.GetFieldStringForSQL());
                        if (flag)
                        {
                            flag = false;
                        }
                    }
                }
                else
                {
                    bool flag = true;
                    foreach (string id in fields)
                    {
                        SpcProperty prop = null;
                        // IDs that are not in the template are dropped silently. A list with no
                        // known IDs returns an empty string.
                        _template.Properties.TryGetValue(id, out prop);
                        if (prop != null)
                        {
                            if (!flag)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(prop.GetFieldStringForSQL());
                            if (flag)
                            {
                                flag = false;
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        public CMSParametricJoist CreateParametricGirder(DataRow dr, DataRow drDetail, string strLoadSpec)
        {
            // "LRFD" (exact case) gives "F". Any other spec looks at the detail template's
            // FactoredLoad native unit: exactly "kip" gives "K", and anything else gives "kN". The
            // detail template must exist on that path.
            String loadUnit = "K";
            if (String.Compare(strLoadSpec, "LRFD", StringComparison.InvariantCulture) == 0)
            {
                loadUnit = "F";
            }
            else
            {
                if (String.Compare(this._template.DetailTemplate["FactoredLoad"].NativeUnit, "kip", StringComparison.InvariantCulture) == 0)
                {
                    loadUnit = "K";
                }
                else
                {
                    loadUnit = "kN";
                }
            }

            // Designation is depth, "G", joist spaces, "N", load and unit. Depth 48, 8 spaces,
            // load 12 and unit "K" give "48G8N12K". The cells come from both rows, so a missing
            // column throws here before any input starts.
            String girderDes = drDetail["GirderDepth"].ToString() + "G" + dr["JoistSpaces"].ToString() + "N" + drDetail["FactoredLoad"].ToString() + loadUnit;
            CMSParametricJoist girder = new CMSParametricJoist(_catalogManager, girderDes, this);

            // All property values are set between StartInput and EndInput.
            girder.StartInput();
            girder.Persistent = true;

            // Every template property is added, whether or not it is linked to the database.
            foreach (SpcProperty prop in _template.Properties.Values)
            {
                SpcProperty pTemp = girder.AddProperty(null, prop, null);
                // Designation first gets the built name. If it is DB-linked, the master row value
                // then replaces it.
                if (prop.ID == "Designation")
                {
                    pTemp.SNativeData = girder.Name;
                }

                // Non-input doubles start without a value, so a missing or unreadable cell leaves
                // them empty rather than holding a default.
                if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                {
                    pTemp.DNativeData = null;
                }

                String strValue = "";
                if (prop.DBLinked)
                {
                    try
                    {
                        Object dt = dr[prop.DBID];
                        if (dt != null)
                        {
                            strValue = dt.ToString();
                        }
                        else
                        {
                            strValue = "";
                        }

                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                        {
                            pTemp.DNativeData = Convert.ToDouble(dr[prop.DBID], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            pTemp.SNativeData = strValue;
                        }

                    }
                    catch (Exception)
                    {
                        strValue = "";
                    }
                }
            }

            //Add Detail Template
            if (this._template.DetailTemplate != null)
            {
                // An ID already added from the master template is reused, and if it is DB-linked
                // its value is read again from drDetail, so the detail row's value replaces the
                // master's.
                foreach (SpcProperty prop in _template.DetailTemplate.Properties.Values)
                {
                    SpcProperty pTemp;
                    // the joist table is a joined table of Master and Detail, so there could be 
                    // overlapping between the readed Master properties to those from detail, just
                    // ignore the overlap with DB data
                    if (!girder.Properties.ContainsKey(prop.ID))
                    {
                        pTemp = girder.AddProperty(null, prop, null);
                        if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                        {
                            pTemp.DNativeData = null;
                        }
                    }
                    else
                    {
                        pTemp = girder.Properties[prop.ID];
                    }

                    String strValue = "";
                    if (prop.DBLinked)
                    {
                        try
                        {
                            Object dt = drDetail[prop.DBID];
                            if (dt != null)
                            {
                                strValue = dt.ToString();
                            }
                            else
                            {
                                strValue = "";
                            }

                            if (prop.PropertyType == SpcPropertyType.SCDouble)
                            {
                                pTemp.DNativeData = Convert.ToDouble(drDetail[prop.DBID], CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                pTemp.SNativeData = strValue;
                            }

                        }
                        catch (Exception)
                        {
                            strValue = "";
                        }
                    }
                }
            }

            // The columns must exist, and a value that is not DBNull must parse as "True" or
            // "False" (any case), or it throws out of the method after StartInput and before
            // EndInput.
            if (!dr.IsNull("Obsolete"))
            {
                girder.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            }

            if (!dr.IsNull("Published"))
            {
                girder.IsPublished = Convert.ToBoolean(dr["Published"].ToString());
            }

            // Closes the input started above. It is reached only if the Obsolete and Published
            // reads did not throw.
            girder.EndInput();

            return girder;
        }

        /// <summary>
        /// Delegates to CreateParametricJoist, so the name comes from the row's Designation column,
        /// not from the built girder designation.
        /// </summary>
        public CMSParametricJoist CreateParametricGirder(DataRow dr, DataRow drDetail)
        {
            return CreateParametricJoist(dr, drDetail);
        }

        /// <summary>
        /// Named by the master row's Designation column, which must exist. Master properties are
        /// read from dr and detail properties from drDetail, with the detail value winning for
        /// shared DB-linked IDs.
        /// </summary>
        public CMSParametricJoist CreateParametricJoist(DataRow dr, DataRow drDetail)
        {
            // Create a new Joist/Girder element
            // Set Its properties
            CMSParametricJoist joist = new CMSParametricJoist(_catalogManager, dr["Designation"].ToString(), this);

            joist.StartInput();
            joist.Persistent = true;

            foreach (SpcProperty prop in _template.Properties.Values)
            {
                SpcProperty pTemp = joist.AddProperty(null, prop, null);
                if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                {
                    pTemp.DNativeData = null;
                }

                String strValue = "";
                if (prop.DBLinked)
                {
                    try
                    {
                        Object dt = dr[prop.DBID];
                        if (dt != null)
                        {
                            strValue = dt.ToString();
                        }
                        else
                        {
                            strValue = "";
                        }

                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                        {
                            pTemp.DNativeData = Convert.ToDouble(dr[prop.DBID], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            pTemp.SNativeData = strValue;
                        }

                    }
                    catch (Exception)
                    {
                        strValue = "";
                    }
                }
            }

            //Add Detail Template
            if (this._template.DetailTemplate != null)
            {
                foreach (SpcProperty prop in _template.DetailTemplate.Properties.Values)
                {
                    SpcProperty pTemp;
                    // the joist table is a joined table of Master and Detail, so there could be 
                    // overlapping between the readed Master properties to those from detail, just
                    // ignore the overlap with DB data
                    if (!joist.Properties.ContainsKey(prop.ID))
                    {
                        pTemp = joist.AddProperty(null, prop, null);
                        if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                        {
                            pTemp.DNativeData = null;
                        }
                    }
                    else
                    {
                        pTemp = joist.Properties[prop.ID];
                    }

                    String strValue = "";
                    if (prop.DBLinked)
                    {
                        try
                        {
                            Object dt = drDetail[prop.DBID];
                            if (dt != null)
                            {
                                strValue = dt.ToString();
                            }
                            else
                            {
                                strValue = "";
                            }

                            if (prop.PropertyType == SpcPropertyType.SCDouble)
                            {
                                pTemp.DNativeData = Convert.ToDouble(drDetail[prop.DBID], CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                pTemp.SNativeData = strValue;
                            }

                        }
                        catch (Exception)
                        {
                            strValue = "";
                        }
                    }
                }
            }

            // The columns must exist, and a value that is not DBNull must hold "True" or "False"
            // text, or it throws out of the method after StartInput and before EndInput.
            if (!dr.IsNull("Obsolete"))
            {
                joist.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            }

            if (!dr.IsNull("Published"))
            {
                joist.IsPublished = Convert.ToBoolean(dr["Published"].ToString());
            }

            joist.EndInput();

            return joist;
        }

        /// <summary>
        /// create parametric joist proxy coming from DataRows after a SQL join
        /// We assume that there is no overlapping properties from two tables
        /// </summary>
        /// <param name="drJoined"></param>
        /// <returns></returns>
        public CMSParametricJoist CreateParametricJoist(DataRow drJoined)
        {
            // Create a new Joist/Girder element
            // Set Its properties
            CMSParametricJoist joist = new CMSParametricJoist(_catalogManager, drJoined["Designation"].ToString(), this);

            joist.StartInput();
            joist.Persistent = true;

            foreach (SpcProperty prop in _template.Properties.Values)
            {
                SpcProperty pTemp = joist.AddProperty(null, prop, null);
                if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                {
                    pTemp.DNativeData = null;
                }

                String strValue = "";
                if (prop.DBLinked)
                {
                    try
                    {
                        Object dt = drJoined[prop.DBID];
                        if (dt != null)
                        {
                            strValue = dt.ToString();
                        }
                        else
                        {
                            strValue = "";
                        }

                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                        {
                            pTemp.DNativeData = Convert.ToDouble(drJoined[prop.DBID], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            pTemp.SNativeData = strValue;
                        }

                    }
                    catch (Exception)
                    {
                        strValue = "";
                    }
                }
            }

            //Add Detail Template
            if (this._template.DetailTemplate != null)
            {
                foreach (SpcProperty prop in _template.DetailTemplate.Properties.Values)
                {
                    SpcProperty pTemp;
                    // the joist table is a joined table of Master and Detail, so there could be 
                    // overlapping between the readed Master properties to those from detail, just
                    // ignore the overlap with DB data
                    if (!joist.Properties.ContainsKey(prop.ID))
                    {
                        pTemp = joist.AddProperty(null, prop, null);
                        if (prop.PropertyType == SpcPropertyType.SCDouble && prop.IsInput == false)
                        {
                            pTemp.DNativeData = null;
                        }

                        String strValue = "";
                        if (prop.DBLinked)
                        {
                            try
                            {
                                Object dt = drJoined[prop.DBID];
                                if (dt != null)
                                {
                                    strValue = dt.ToString();
                                }
                                else
                                {
                                    strValue = "";
                                }

                                if (prop.PropertyType == SpcPropertyType.SCDouble)
                                {
                                    pTemp.DNativeData = Convert.ToDouble(drJoined[prop.DBID], CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    pTemp.SNativeData = strValue;
                                }

                            }
                            catch (Exception)
                            {
                                strValue = "";
                            }
                        }
                    }
                }
            }

            // Obsolete and Publish flag
            if (!drJoined.IsNull("Obsolete"))
            {
                // As in the two-row overload, a missing column or text that is not a boolean
                // throws before EndInput.
                joist.IsObsolete = Convert.ToBoolean(drJoined["Obsolete"].ToString());
            }

            if (!drJoined.IsNull("Published"))
            {
                joist.IsPublished = Convert.ToBoolean(drJoined["Published"].ToString());
            }

            joist.EndInput();

            return joist;
        }

        /// <summary>
        /// Returns 0 after adding the section and 1 when a row with the same Designation is already
        /// stored.
        /// </summary>
        public int AddNewNonPersistentSection(SpcSection section)
        {
            String strTableName;
            DataRow[] rows;

            // The first call builds the same columns as NonPersistentSections and skips the
            // duplicate check, since the new table is empty.
            if (_NonPersistentSectionTable == null)
            {
                strTableName = "NONPERSITANT_" + _masterTableName;
                _NonPersistentSectionTable = new DataTable(strTableName);
                foreach (SpcProperty property in this._template.Properties.Values)
                {
                    if (property.IsInput || property.ID == "Designation")
                    {
                        DataColumn dc = new DataColumn();
                        dc.DataType = SpcProperty.GetSystemType(property.PropertyType.ToString());
                        dc.ColumnName = property.DBID;

                        _NonPersistentSectionTable.Columns.Add(dc);
                    }
                }
            }
            else
            {
                String strFilter;

                // An exact comparison, so adding "10K1" is not refused when only "10K12" is
                // stored. Single quotes are doubled to escape them in the filter expression. A
                // null designation gives '', which matches only an empty stored designation.
                strFilter = "Designation = '" + (section["Designation"].SValue ?? "").Replace("'", "''") + "'";
                rows = _NonPersistentSectionTable.Select(strFilter);

                if (rows.Length > 0)
                {
                    return 1;
                }
            }

            // The row is filled from the section's own properties, not the template's.
            DataRow dr = _NonPersistentSectionTable.NewRow();

            // An input property whose DBID has no column makes the row indexer throw, and the
            // section is not added.
            foreach (SpcProperty property in section.Properties.Values)
            {
                if (property.IsInput || property.ID == "Designation")
                {
                    // Only properties whose type maps to String or Double are copied; any other
                    // input property leaves its cell empty.
                    if (SpcProperty.GetSystemType(property.PropertyType.ToString()) == typeof(String))
                    {
                        // Cells are addressed by DBID, the name the columns were created under.
                        dr[property.DBID] = section[property.ID].SValue;
                    }
                    else if (SpcProperty.GetSystemType(property.PropertyType.ToString()) == typeof(Double))
                    {
                        // The section's text is parsed with the invariant culture, so "12.5" gives
                        // 12.5 under any locale. Non-numeric text throws FormatException, and null
                        // text converts to 0.
                        String strValue = section[property.ID].SValue;
                        dr[property.DBID] = Convert.ToDouble(strValue, CultureInfo.InvariantCulture);
                    }
                }
            }

            // The row is stored only after every cell is set, so a failure above adds nothing.
            _NonPersistentSectionTable.Rows.Add(dr);

            return 0;
        }

        /// <summary>
        /// Returns true when a table is already held or the file was read. It returns false when
        /// the alias manager gives no path or ReadXml fails.
        /// </summary>
        internal bool LoadAliasTable()
        {
            if (_aliasTable != null)
            {
                return true;
            }
            //Get the Alias Name from AliasManager
            String strFolderID = this._strID + "-SECTION";

            string strFilePathName = this._catalogManager.ClientInfo.AliasManager.GetAliasFilePathName(strFolderID);
            if (string.IsNullOrEmpty(strFilePathName))
            {
                return false;
            }

            try
            {
                DataSet ds = new DataSet();

                ds.ReadXml(strFilePathName);

                // Takes only the table named "ALIAS". If the file has none, the field stays null
                // while the method still returns true.
                _aliasTable = ds.Tables["ALIAS"];
            }
            catch
            {
                _aliasTable = null;
                return false;
            }


            return true;
        }

        // find from Designation to AliasName of this Section Type
        public bool GetAliasNameFromDesignation(String Designation, out String aliasName)
        {
            // Returns false when the table cannot be loaded, is absent, or the query throws, for
            // example on a missing column. Otherwise it returns true even when no row or several
            // rows match, and aliasName then stays null.
            Boolean bHasAlias = false;
            IEnumerable<DataRow> query;
            aliasName = null;
            if (!this.LoadAliasTable())
            {
                return false;
            }

            // LoadAliasTable can succeed with no ALIAS table, and that case reaches here with the
            // table null and returns false.
            if (_aliasTable != null)
            {
                try
                {
                    //get all Alias form DataTable
                    query = from DataRow r in _aliasTable.Rows
                            where (String.Compare(r["Designation"].ToString().Trim(), Designation, false, CultureInfo.InvariantCulture) == 0)
                            select r;

                    // The query is lazy, so Count runs it inside the try. An alias is taken only
                    // when exactly one row matches.
                    if (query != null && query.Count<DataRow>() == 1)
                    {
                        aliasName = query.ElementAt(0)["AliasName"].ToString();
                    }

                    bHasAlias = true;
                }
                catch
                {
                    bHasAlias = false;
                }
            }

            return bHasAlias;
        }

        // get Designation from the input aliasName
        public bool GetDesignationFromAliasName(String aliasName, out String Designation)
        {
            // Same contract as GetAliasNameFromDesignation, searching the trimmed AliasName column
            // and returning that row's Designation.
            Boolean bHasAlias = false;
            IEnumerable<DataRow> query;
            Designation = null;
            if (!this.LoadAliasTable())
            {
                return false;
            }

            if (_aliasTable != null)
            {
                try
                {
                    //get all Alias form DataTable
                    query = from DataRow r in _aliasTable.Rows
                            where (String.Compare(r["AliasName"].ToString().Trim(), aliasName, false, CultureInfo.InvariantCulture) == 0)
                            select r;

                    if (query != null && query.Count<DataRow>() == 1)
                    {
                        Designation = query.ElementAt(0)["Designation"].ToString();
                    }

                    bHasAlias = true;
                }
                catch
                {
                    bHasAlias = false;
                }
            }

            return bHasAlias;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only an explicit Dispose releases the alias table and suppresses finalization. The
        /// finalizer path skips both.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._aliasTable != null)
                    this._aliasTable.Dispose();

                // Free other state (managed objects).
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Triggers the lazy update first, so a server-supplied pattern is in effect.
        /// </summary>
        public bool CheckDesignation(string strDesignation)
        {
            IfReqUpdateFromServer();
            bool bRlt = false;

            // Matching ignores case and culture, and IsMatch finds the pattern anywhere unless it
            // is anchored. With "^\d+K\d+$", "10k1" passes, but "10K1A" fails.
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            // A new Regex is compiled on every call. A pattern that is not valid throws
            // ArgumentException here.
            Regex reg = new Regex(_strDesignationPattern, options);

            bRlt = reg.IsMatch(strDesignation);

            return bRlt;
        }

        /// <summary>
        /// The argument order differs from CMSDetailTableInfo's constructor, which takes ID, table
        /// name and then condition.
        /// </summary>
        public void AddDetailTableInfo(string sID, string sCondition, string sTableName)
        {
            CMSDetailTableInfo info = new CMSDetailTableInfo(sID, sTableName, sCondition);
            if (_detailTableInfo == null)
            {
                _detailTableInfo = new Dictionary<string, CMSDetailTableInfo>();
            }
            // Dictionary.Add throws when the ID is already present, so each detail ID may be added
            // once.
            _detailTableInfo.Add(sID, info);
        }

        /// <summary>
        /// Triggers the server update only while no detail table has been added. If the update
        /// supplies none, null is returned. Returns the first entry whose
        /// condition is exactly equal, or null when none is.
        /// </summary>
        public CMSDetailTableInfo FindDetailTableInfo(string sCondition)
        {
            if (_detailTableInfo == null)
            {
                this.IfReqUpdateFromServer();
            }
            if (_detailTableInfo == null)
            {
                return null;
            }
            // The condition match is an exact, case-sensitive string equality. When several
            // entries share a condition, the one returned follows the dictionary's enumeration
            // order.
            CMSDetailTableInfo tableInfo = _detailTableInfo.Values.Where((CMSDetailTableInfo tInfo) => {
                    return tInfo.Condition == sCondition; }
                    ).FirstOrDefault<CMSDetailTableInfo>();
            return tableInfo;
        }

    }
}
