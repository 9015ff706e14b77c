/*
 * Reads the catalog's XML definition files from the configured directories into in-memory
 * collections: the database list, unit systems, table property types, antenna templates and
 * antenna types. Most loaders work in two passes. First they read an optional culture-specific
 * translation file under Transkit\<culture>\ into dictionaries keyed by ID. Then they parse the
 * main file and override display names and descriptions wherever an ID matches. Errors in either
 * pass are swallowed unless RaiseHiddenExceptions is set, in which case they are rethrown wrapped.
 * Antenna types resolve their template by ID through the template collection, so
 * LoadAntennaTemplates has to run before LoadAntennaTypes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.ServiceModel;
using System.Reflection;
using Bentley.Structural.PropertyCatalog.ServiceContracts;
using Bentley.Structural.PropertyCatalog.ServerData;
namespace Bentley.Structural.PropertyCatalog.ServerData
{ 
    /// <summary>
    /// A singleton class containing the data and interfaces to access the property databases.
    /// </summary>
    public sealed partial class SCDBManagerSingleton
    {
        /// <summary>
        /// Loads a list of data bases from the local directory.
        /// </summary>
        /// <param name="configData">The product configuration data.</param>
        /// <returns>true on success. </returns>
        private bool LoadDatabaseList(ScoreConfigData configData)
        {
            // If _databseListStore has a non-empty entry for this version the
            // database list has already been loaded and does not need
            // to be loaded again; an empty one is loaded again.
            if (_databseListStore.ContainsKey(configData.Version) && _databseListStore[configData.Version].Count > 0)
                return true;
            // Create a new _databaseList.
            SCSDatabaseCollection _databaseList = new SCSDatabaseCollection();
            // Put the new list in _databseListStore.
            _databseListStore[configData.Version] = _databaseList;

            // File path name of the file containing the list of databases.
            string strFilePathName =
                   configData.DataDir +
                   configData.DbconnectionFile;

            // Create the xml document to read the data base list.
            XmlDocument doc = new XmlDocument();
            // Suspend the notifications of the database list while
            // it is being read.
            _databaseList.LockAllNotification();
            // The new, empty collection is stored before the file is read. A failed or empty load
            // therefore leaves an empty entry for this version, and the next call reads the file
            // again. The finally block unlocks notifications even when the exception is rethrown.
            try
            {
                // Load the databse list.
                doc.Load(strFilePathName);
               // Check if the list is not empty.
               if (doc.DocumentElement.Name != "")
               {
                   // Get all database items.
                   XmlNodeList mlist = doc.GetElementsByTagName("Database");
                   // Enumerate through the databases...
                   foreach (XmlNode node in mlist)
                   {
                       // Get a database from the list node.
                       SCSDatabase DataBase = SCSDatabase.CreateFromXml(node as XmlElement, configData.DataDir);
                       // CreateFromXml can return null for an entry; such entries are skipped and
                       // the loop goes on with the next Database element. Databases are keyed by
                       // their Name.
                       if (DataBase != null)
                           _databaseList.Add(DataBase.Name, DataBase);
                   }
               }
            }
            catch (Exception e)
            {
                // With RaiseHiddenExceptions off, a missing or malformed file is ignored here. A
                // failure before any database was added shows up only as the false return below.
                // Databases added before the failure stay in the list and make the result true.
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
            }
            finally
            {
                // Resume the notifications of the database list.
                _databaseList.UnLockAllNotification();
            }
            // If there are no databases then the list cannot be loaded.
            if (_databaseList.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Loads a unit  system for the property database.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        /// <param name="strCulture">The culture of the translations.</param>
        /// <param name="unitSystems">The unit systems to fill.</param>
        /// <returns>true on success.</returns>
        private bool LoadUnitSystem(   ScoreConfigData configData,
                                        string strCulture,
                                        ref SCSUnitSystemCollection unitSystems)
        {
            // Both paths are plain concatenations, so DataDir must already end with a directory
            // separator. The translation file has the same name inside a per-culture folder: a
            // culture of de-DE gives DataDir + Transkit\de-DE\ + UnitSystemFile.
            string strFilePathName =   configData.DataDir + @"" + configData.UnitSystemFile;
            string strTranslationFileName = configData.DataDir  + @"Transkit\" + strCulture + @"\" + configData.UnitSystemFile;
            bool retVal = true;
            // The three dictionaries are keyed first by unit system ID. The first holds the unit
            // system's name and description, the second the name and description of each kind of
            // quantity, and the third each unit's name and description per kind of quantity. Every
            // string[2] holds the display name at index 0 and the description at index 1.
            Dictionary<string, string[]> unitSystemTranslations = new Dictionary<string, string[]>();
            Dictionary<string, Dictionary<string, string[]>> kindOfQuantitiesTranslations = new Dictionary<string, Dictionary<string, string[]>>();
            Dictionary<string, Dictionary<string, Dictionary<string, string[]>>> unitsTranslations = new Dictionary<string, Dictionary<string, Dictionary<string, string[]>>>();


            XmlDocument translationDocument = new XmlDocument();
            // Translation pass. Any exception here, such as a missing translation file or a
            // duplicate ID that makes Dictionary.Add throw, stops reading translations but keeps
            // whatever was collected so far. Loading of the unit systems continues regardless, and
            // retVal is not touched.
            try
            {
                translationDocument.Load(strTranslationFileName);
                XmlNode attri = null;
                XmlNodeList unitSystemNodes = translationDocument.GetElementsByTagName("UnitSystem");
                foreach (XmlNode unitSystemNode in unitSystemNodes)
                {
                    string unitSystemId = string.Empty;
                    // Index 1 stays null unless a Description child is found for this unit system.
                    string[] unitSystemDesc = new string [2];
                    
                    // A UnitSystem element without an ID attribute is skipped together with all
                    // its children. Without a name attribute, the ID itself becomes the display
                    // name.
                    attri = unitSystemNode.Attributes.GetNamedItem("ID");
                    if (attri != null)
                    {
                        unitSystemId = attri.Value;
                        attri = unitSystemNode.Attributes.GetNamedItem("name");
                        if (attri != null)
                        {
                            unitSystemDesc[0] = attri.Value;
                        }
                        else
                        {
                            unitSystemDesc[0] = unitSystemId;
                        }
                        string kindOfQuantityId = string.Empty;
                        Dictionary<string, Dictionary<string, string[]>> kindOfQuantityUnitTranslation = new Dictionary<string, Dictionary<string, string[]>>();
                        // These per-system dictionaries are filled from the KindOfQuantity
                        // children. They are registered under the unit system ID only after all
                        // children have been read.
                        Dictionary<string, string[]> kindOfQuaniiesitiesTranslation = new Dictionary<string, string[]>();
                        foreach (XmlNode node in unitSystemNode.ChildNodes)
                        {
                            switch (node.Name)
                            {
                                case "Description":
                                    unitSystemDesc[1] = node.InnerText.Trim();
                                    break;

                                // A KindOfQuantity without an ID is ignored together with its
                                // units. Its description comes from its own Description child, not
                                // from the unit system's.
                                case "KindOfQuantity":
                                    string[] kindOfQuantityDesc = new string[2];
                                    Dictionary<string, string[]> unitTranslations = new Dictionary<string, string[]>();
                                    attri = null;
                                    kindOfQuantityId = string.Empty;
                                    attri = node.Attributes.GetNamedItem("ID");
                                    if (attri != null)
                                    {
                                        kindOfQuantityId = attri.Value;
                                        attri = node.Attributes.GetNamedItem("name");
                                        if (attri != null)
                                        {
                                            kindOfQuantityDesc[0] = attri.Value;
                                        }
                                        else
                                        {
                                            kindOfQuantityDesc[0] = kindOfQuantityId;
                                        }

                                        string unitId = string.Empty;
                                        foreach (XmlNode unitNode in node.ChildNodes)
                                        {
                                            attri = null;
                                            unitId = string.Empty;
                                            string[] unitDesc = new string [2];
                                            switch (unitNode.Name)
                                            {
                                                case "Description":
                                                    kindOfQuantityDesc[1] = unitNode.InnerText.Trim();
                                                    break;

                                                // Units follow the same pattern with one difference.
                                                // With a name attribute, the element text is the
                                                // description; without one, the ID becomes the
                                                // display name and the description is set empty.
                                                // Units without an ID are dropped.
                                                case "unit":
                                                    attri = unitNode.Attributes.GetNamedItem("ID");
                                                    if (attri != null)
                                                    {
                                                        unitId = attri.Value;
                                                        attri = unitNode.Attributes.GetNamedItem("name");
                                                        if (attri != null)
                                                        {
                                                            unitDesc[0] = attri.Value;
                                                            unitDesc[1] = unitNode.InnerText.Trim();
                                                        } 
                                                        else 
                                                        {
                                                            unitDesc[0] = unitId;
                                                            unitDesc[1] = string.Empty;
                                                        }
                                                        unitTranslations.Add(unitId, unitDesc);
                                                    }
                                                    break;
                                            }
                                        }
                                        // Dictionary.Add throws on a repeated kind-of-quantity ID
                                        // within one unit system, which ends the whole translation
                                        // pass at this point.
                                        kindOfQuaniiesitiesTranslation.Add(kindOfQuantityId, kindOfQuantityDesc);
                                        kindOfQuantityUnitTranslation.Add(kindOfQuantityId, unitTranslations);
                                    }
                                    break;
                            }
                        }
                        kindOfQuantitiesTranslations.Add(unitSystemId, kindOfQuaniiesitiesTranslation);
                        unitsTranslations.Add(unitSystemId, kindOfQuantityUnitTranslation);
                        unitSystemTranslations.Add(unitSystemId, unitSystemDesc);
                    }
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
            }
                {
                    // Create an xml document to read the data base.
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        // Main pass. A missing ID, base or UnitType attribute makes the attribute
                        // indexer return null, so reading Value throws. An unparseable tolerance
                        // also throws. Either way the load ends with false when exceptions are
                        // hidden, and everything added before that point stays in unitSystems.
                        doc.Load(strFilePathName);
                        if (doc.DocumentElement.Name != "")
                        {
                            XmlNodeList unitSystemNodes = doc.GetElementsByTagName("UnitSystem");
                            foreach (XmlNode node in unitSystemNodes)
                            {
                                // Translations are applied only when the translation file has an
                                // entry for the unit system ID; otherwise the defaults are kept.
                                SCSUnitSystem unitSystem = unitSystems.Add(node.Attributes["ID"].Value.ToString());
                                // Name and Description are both overwritten when a translation
                                // exists. A translation entry that had no Description child
                                // therefore sets Description to null.
                                if (unitSystemTranslations.ContainsKey(unitSystem.UnitSystemID))
                                {
                                    unitSystem.Name = unitSystemTranslations[unitSystem.UnitSystemID][0];
                                    unitSystem.Description = unitSystemTranslations[unitSystem.UnitSystemID][1];
                                }

                                if (node != null)
                                {

                                    // Loop through all kind of quantity
                                    foreach (XmlNode kindOfQuantitynode in node.ChildNodes)
                                    {
                                        // This node contains kind of quantitites.
                                        if (kindOfQuantitynode.Name == "KindOfQuantity")
                                        {
                                            // Get the kind of quantity id.
                                            SCSKindOfQuantity kindOfQuantity = new SCSKindOfQuantity (kindOfQuantitynode.Attributes["ID"].Value.ToString()); 
                                            XmlNode attri = null;
                                            // IDGenString from unitIDGenExpression lasts only for
                                            // a non-alias kind of quantity; in the alias branch
                                            // below it is replaced by the aliased quantity's
                                            // value.
                                            attri = kindOfQuantitynode.Attributes.GetNamedItem("unitIDGenExpression");

                                            if (attri != null)
                                            {
                                                kindOfQuantity.IDGenString = attri.Value;
                                            }
                                                


                                            //---------- read kind of quantities
                                            XmlNode aliasNameNode = kindOfQuantitynode.Attributes.GetNamedItem("alias");
                                            // An alias copies base unit, ID generation string,
                                            // tolerance and possible-unit list from another kind
                                            // of quantity of the same unit system. That one is
                                            // looked up in KindOfQuantities, which is filled only
                                            // at the end of each iteration. The aliased quantity
                                            // must therefore be defined earlier within this unit
                                            // system.
                                            if (aliasNameNode != null)
                                            {
                                                string kindOfQuantityAlias = aliasNameNode.Value;
                                                SCSKindOfQuantity aliasKindOfQuantity = unitSystem.KindOfQuantities[kindOfQuantityAlias];
                                                kindOfQuantity.BaseUnit = aliasKindOfQuantity.BaseUnit;
                                                kindOfQuantity.IDGenString = aliasKindOfQuantity.IDGenString;
                                                kindOfQuantity.Tolerance = aliasKindOfQuantity.Tolerance;
                                                // The translation is looked up by the alias's own
                                                // ID, not by the aliased one, so an alias can carry
                                                // its own display name. The description is replaced
                                                // only when the translated one is non-empty.
                                                if (kindOfQuantitiesTranslations.ContainsKey(unitSystem.UnitSystemID) && kindOfQuantitiesTranslations [unitSystem.UnitSystemID ].ContainsKey ( kindOfQuantity.ID))
                                                {
                                                    kindOfQuantity.DisplayName = kindOfQuantitiesTranslations[unitSystem.UnitSystemID][kindOfQuantity.ID][0];
                                                    string description = kindOfQuantitiesTranslations[unitSystem.UnitSystemID][kindOfQuantity.ID][1];
                                                    if (!string.IsNullOrEmpty(description))
                                                    {
                                                        kindOfQuantity.Description = description;
                                                    }
                                                }
                                                // Only unit IDs are copied into the alias's
                                                // possible-unit list; no SCSUnit objects are created
                                                // for the alias.
                                                kindOfQuantity.AliasID = kindOfQuantityAlias;
                                                foreach (string unitId in aliasKindOfQuantity.PossibleUnits)
                                                {
                                                    kindOfQuantity.AddToPossibleUnitList(unitId);
                                                }
                                            }
                                            else
                                            {
                                                // A non-alias kind of quantity must carry a base
                                                // attribute. Without it the indexer returns null,
                                                // and the load of all unit systems stops with false.
                                                kindOfQuantity.BaseUnit = kindOfQuantitynode.Attributes["base"].Value.ToString();
                                                if (kindOfQuantitiesTranslations.ContainsKey(unitSystem.UnitSystemID) && kindOfQuantitiesTranslations[unitSystem.UnitSystemID].ContainsKey(kindOfQuantity.ID))
                                                {
                                                    kindOfQuantity.DisplayName = kindOfQuantitiesTranslations[unitSystem.UnitSystemID][kindOfQuantity.ID][0];
                                                    string description = kindOfQuantitiesTranslations[unitSystem.UnitSystemID][kindOfQuantity.ID][1];
                                                    if (!string.IsNullOrEmpty(description))
                                                    {
                                                        kindOfQuantity.Description = description;
                                                    }
                                                }
                                                XmlNode attributeNode = kindOfQuantitynode.Attributes.GetNamedItem("tolerance");
                                                if (attributeNode != null)
                                                {
                                                    // Parsing uses the invariant culture and
                                                    // NumberStyles.Any, so the file reads the same on
                                                    // any machine locale: "0.001" is 0.001 everywhere,
                                                    // and "1e-3" is accepted too. Unlike a conversion
                                                    // factor, an unparseable tolerance throws and fails
                                                    // the load.
                                                    kindOfQuantity.Tolerance = Double.Parse(attributeNode.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                //------------ read units
                                                foreach (XmlNode unitNode in kindOfQuantitynode.ChildNodes)
                                                {
                                                    // Only unit elements are read in this loop; any
                                                    // other child is skipped.
                                                    if (unitNode.Name == "unit")
                                                    {
                                                        // Get the unit id.
                                                        SCSUnit unit = new SCSUnit(unitNode.Attributes["ID"].Value.ToString());
                                                        unit.UnitType = SCSUnit.GetUnitTypeFromString(unitNode.Attributes["UnitType"].Value.ToString());
                                                        unit.KindOfQuantity = kindOfQuantity;
                                                        // Every unit goes into the possible-unit list before
                                                        // the Units store is checked. A duplicate unit ID
                                                        // therefore still appears in the list, even though
                                                        // Units keeps only the first definition.
                                                        kindOfQuantity.AddToPossibleUnitList(unit.ID);
                                                        // An alias unit borrows the conversion data and
                                                        // description of a unit already in unitSystem.Units.
                                                        // Units spans all kinds of quantity of the system,
                                                        // so the target may belong to any earlier kind of
                                                        // quantity. If the target is not there yet, the
                                                        // alias keeps the values its constructor gave it.
                                                        if (unit.UnitType == SCSUnitType.SCAlias)
                                                        {
                                                            // The id of the referenced unit is stored
                                                            // as an attribute.
                                                            XmlNode idNode = unitNode.Attributes.GetNamedItem("AliasID");
                                                            if (idNode != null)
                                                            {
                                                                string aliasId = idNode.Value;
                                                                // Check if unit system contains this unit, which is
                                                                // is being referenced.
                                                                if (unitSystem.Units.ContainsKey(aliasId))
                                                                {
                                                                    SCSUnit aliasUnit = unitSystem.Units[aliasId];
                                                                    unit.ConversionFactorToBase = aliasUnit.ConversionFactorToBase;
                                                                    unit.ConversionExpressionToBase = aliasUnit.ConversionExpressionToBase;
                                                                    unit.ConversionExpressionFromBase = aliasUnit.ConversionExpressionFromBase;
                                                                    unit.Description = aliasUnit.Description;

                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Children are applied in document order, which
                                                            // matters for the factor case below.
                                                            foreach (XmlNode unitchildNode in unitNode.ChildNodes)
                                                            {
                                                                // Check which conversion factor is supplied.
                                                                switch (unitchildNode.Name)
                                                                {
                                                                    // A parsed factor replaces any expressions: "25.4"
                                                                    // gives 25.4, and text that does not parse falls
                                                                    // back to 1.0. Both expressions are cleared here, so
                                                                    // an expression element placed before the factor
                                                                    // element is lost. One placed after it is kept.
                                                                    case "ConversionFactorToBase":
                                                                        double factor;
                                                                        if (Double.TryParse(unitchildNode.InnerText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out factor ))
                                                                        {
                                                                            unit.ConversionFactorToBase = factor;
                                                                        }
                                                                        else
                                                                        {
                                                                            unit.ConversionFactorToBase = 1.0;
                                                                        }
                                                                        unit.ConversionExpressionToBase = string.Empty;
                                                                        unit.ConversionExpressionFromBase = string.Empty;
                                                                        break;
                                                                    case "ConversionExpressionToBase":
                                                                        unit.ConversionExpressionToBase = unitchildNode.InnerText;
                                                                        break;
                                                                    case "ConversionExpressionFromBase":
                                                                        unit.ConversionExpressionFromBase = unitchildNode.InnerText;
                                                                        break;
                                                                }
                                                            }
                                                            // Unit translations are reached through unit system
                                                            // ID, then kind-of-quantity ID, then unit ID. Only
                                                            // this non-alias branch applies them, so alias units
                                                            // keep the description copied from their target.
                                                            if (unitsTranslations.ContainsKey(unitSystem.UnitSystemID) && unitsTranslations[unitSystem.UnitSystemID].ContainsKey(kindOfQuantity.ID))
                                                            {
                                                                Dictionary<string, string[]> unitTranslations = unitsTranslations[unitSystem.UnitSystemID][kindOfQuantity.ID];
                                                                if (unitTranslations.ContainsKey(unit.ID))
                                                                {
                                                                    unit.DisplayName = unitTranslations[unit.ID][0];
                                                                    string description = unitTranslations[unit.ID][1];
                                                                    if (!string.IsNullOrEmpty(description))
                                                                    {
                                                                        unit.Description = description;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Store the unit
                                                        if (!unitSystem.Units.ContainsKey(unit.ID))
                                                        {
                                                            // The first unit with a given ID wins; a later
                                                            // duplicate is not stored and no error is raised.
                                                            unitSystem.Units.Add(unit.ID, unit);
                                                        }
                                                    }
                                                }
                                            }
                                            // Store the kind of quantity
                                            if (!unitSystem.KindOfQuantities.ContainsKey(kindOfQuantity.ID))
                                            {
                                                // Likewise, the first kind of quantity with a given
                                                // ID is kept. It is stored only after its units are
                                                // read, and later siblings can alias it from then
                                                // on.
                                                unitSystem.KindOfQuantities.Add(kindOfQuantity.ID, kindOfQuantity);

                                            }
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                    catch (Exception e)
                    {
                        if (this.RaiseHiddenExceptions)
                            throw new Exception(e.Message, e);
                        // The translation pass never changes retVal, so a missing translation file
                        // still yields true.
                        retVal = false;
                    }
                    return retVal;
                }
        }

        /// <summary>
        /// Fills tablePropertyTypeList from TablePropertyTypesFile in the same two passes as the
        /// unit systems: translations first, then the definitions. Every type in the file is added;
        /// filter, when not null, limits only which values each type keeps. Returns false only when
        /// the main pass throws with exceptions hidden.
        /// </summary>
        private bool LoadTablePropertyTypes(  ScoreConfigData configData,
                                                string currentCulture,
                                                ref SCSTablePropertyTypeCollection tablePropertyTypeList,
                                                SCSFilter filter)
        {
          

        string strFilePathName = configData.DataDir + @"" + configData.TablePropertyTypesFile;
        string strTranslationFileName = configData.DataDir + @"Transkit\" + currentCulture + @"\" + configData.TablePropertyTypesFile;
        // tablePropertyTypeTranslation maps a type ID to its name and description.
        // tablePropertyTranslation maps a type ID to a dictionary from value ID to that value's
        // name and description.
        Dictionary<string, string[]> tablePropertyTypeTranslation = new Dictionary<string, string[]>();
        Dictionary<string, Dictionary<string, string[]>> tablePropertyTranslation = new Dictionary<string, Dictionary<string, string[]>>();
        try
        {
            XmlDocument translationDocument = new XmlDocument();
            translationDocument.Load(strTranslationFileName);

            XmlNodeList tablePropertyTypeNodes = translationDocument.GetElementsByTagName("TablePropertyType");
            foreach (XmlNode tablePropertyTypeNode in tablePropertyTypeNodes)
            {
                string[] tablePropertyTypeData = new string[2];
                Dictionary<string, string[]> tablePropertyInfo = new Dictionary<string, string[]>(); 
                // Here the name attribute is required. A type without it throws and ends the whole
                // translation pass, unlike the unit system translations, where a missing name
                // falls back to the ID.
                tablePropertyTypeData[0] = tablePropertyTypeNode.Attributes["name"].Value.ToString();
                foreach (XmlNode tablePropertyTypeChildNode in tablePropertyTypeNode.ChildNodes)
                {
                    string[] tablePropertyData = new string[2];
                    switch (tablePropertyTypeChildNode.Name)
                    {
                        case "Description":
                            tablePropertyTypeData[1] = tablePropertyTypeChildNode.InnerText.Trim();
                            break;

                        // Each TableProperty needs both a name and an ID attribute. A repeated
                        // value ID within one type makes Add throw and ends the translation pass.
                        case "TableProperty":
                            tablePropertyData[0] = tablePropertyTypeChildNode.Attributes["name"].Value.ToString();
                            tablePropertyData[1] = tablePropertyTypeChildNode.InnerText.Trim();
                            tablePropertyInfo.Add(tablePropertyTypeChildNode.Attributes["ID"].Value.ToString(), tablePropertyData);
                            break;
                    }
                }
                tablePropertyTypeTranslation.Add(tablePropertyTypeNode.Attributes["ID"].Value.ToString(), tablePropertyTypeData);
                tablePropertyTranslation.Add(tablePropertyTypeNode.Attributes["ID"].Value.ToString(), tablePropertyInfo);
            } 
        }
        catch (Exception e)
        {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
        }

            // Create an xml document to read the data base.
            XmlDocument doc = new XmlDocument();
              // Loads all table proerty types.
            try
            {


                // Main pass. An exception returns false when hidden, and types already added stay
                // in the list with whatever values they had received by then.
                doc.Load(strFilePathName);
                if (doc.DocumentElement.Name != "")
                {
                    XmlNodeList mlist = doc.GetElementsByTagName("TablePropertyType");
                    foreach (XmlNode node in mlist)
                    {
                        string tablePropertyTypeId = node.Attributes["ID"].Value.ToString();
                        // The collection's Add takes the ID and returns the type object that the
                        // rest of this iteration fills in.
                        SCSTablePropertyType tablePropertyType = tablePropertyTypeList.Add(tablePropertyTypeId);
                        if (tablePropertyTypeTranslation.ContainsKey(tablePropertyTypeId))
                        {
                            tablePropertyType.DisplayName = tablePropertyTypeTranslation[tablePropertyTypeId][0];
                            tablePropertyType.Description = tablePropertyTypeTranslation[tablePropertyTypeId][1];
                        }
                        // Get parent
                        string parent = null;
                        XmlNode parentNode = node.Attributes.GetNamedItem("parent");
                        // The parent attribute is optional; without it, or when it is empty, the
                        // type gets no parents.
                        if (parentNode != null)
                        {
                            parent = parentNode.Value;
                        }
                        // Separate parents
                        if (!string.IsNullOrEmpty(parent))
                        {
                            // ParseParentAttribute turns the attribute into tokens, and each token
                            // is resolved as a type ID through tablePropertyTypeList. A lookup
                            // that returns null is skipped without an error. Types from this file
                            // are added in document order, so a parent defined later in the file
                            // is not found here unless the list already held it.
                            string[] tableTokens = SCSTableProperty.ParseParentAttribute(parent);
                            for (int i = 0; i < tableTokens.Length; i++)
                            {
                                SCSTablePropertyType parentPropertyType = tablePropertyTypeList[tableTokens[i]];
                                if (parentPropertyType != null)
                                {
                                    tablePropertyType.AddParent(parentPropertyType);
                                }
                            }
                        } 
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Only element children become values; comments and whitespace nodes
                            // are passed over. Each value is created before the filter check, so a
                            // malformed value fails the load even when the filter would have
                            // excluded it.
                            if (childNode.NodeType == XmlNodeType.Element)
                            {
                                SCSTableProperty newTableProperty =
                                    SCSTableProperty.CreateFromXml(tablePropertyType, childNode as XmlElement);

                                
                                // A null filter keeps every value. Otherwise the filter decides
                                // for each pair of type ID and value ID.
                                if (filter == null || (filter != null 
                                            && filter.IsTablePropertyValueRequired(tablePropertyType.ID, newTableProperty.ID)))
                                {
                                    tablePropertyType.AvailableValues.Add(newTableProperty.ID, newTableProperty);
                                    // Translations are applied only to values that passed the
                                    // filter. The description is replaced only when the translated
                                    // one is non-empty.
                                    if (tablePropertyTranslation.ContainsKey(tablePropertyTypeId))
                                    {
                                        Dictionary<string, string[]> tablePropertyTypes = tablePropertyTranslation[tablePropertyTypeId];
                                        if (tablePropertyTypes.ContainsKey(newTableProperty.ID))
                                        {
                                            newTableProperty.DisplayName = tablePropertyTypes[newTableProperty.ID][0];
                                            string description = tablePropertyTypes[newTableProperty.ID][1];
                                            if (!string.IsNullOrEmpty(description))
                                            {
                                                newTableProperty.Description = tablePropertyTypes[newTableProperty.ID][1];
                                            }
                                        }
                                    }
                                }
                                 
                            } 
                        }
                    } 
                } 
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one antenna template from a file under AntennaTemplateDir, with an optional
        /// per-culture translation of property names. Returns null when the file has no
        /// AntennaTemplate element with an ID, or when loading fails before the template is
        /// created. A failure after that returns the partly filled template.
        /// </summary>
        private CMSSAntennaTemplate CreateAntennaTemplateFromFile(ScoreConfigData configData, string unitSystem, SCSLocalConvention localConvention, string strCulture, string strFilePathName)
        {
            string strFilePath = configData.AntennaTemplateDir + @"" + strFilePathName;
            string strTranslationFilePath = configData.AntennaTemplateDir + @"Transkit\" + strCulture + @"\" + strFilePathName;
            // Maps a property ID to its translated name at index 0 and description at index 1.
            Dictionary<string, string[]> propertyDefinition = new Dictionary<string, string[]>(); 

            try
            {
                XmlDocument translationDocument = new XmlDocument();
                // A missing translation file is tolerated when exceptions are hidden; properties
                // then keep the names from the definition file.
                translationDocument.Load(strTranslationFilePath);
                XmlNodeList propertyNodes = translationDocument.GetElementsByTagName("Property");
                foreach (XmlNode propertyNode in propertyNodes)
                {
                    string[] properties = new string[2];
                    // Each translated Property needs both name and ID attributes. A missing one,
                    // or a repeated ID, ends the translation pass.
                    properties[0] = propertyNode.Attributes["name"].Value.Trim();
                    properties[1] = propertyNode.InnerText.Trim();
                    propertyDefinition.Add(propertyNode.Attributes["ID"].Value.ToString(), properties);
                }
            
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
            }
            {
                CMSSAntennaTemplate antennaTemplate = null;
                {
                    // Create an xml document to read the data base.
                    XmlDocument doc = new XmlDocument();
                    {
                        try
                        {
                            doc.Load(strFilePath);
                            if (doc.DocumentElement.Name != "")
                            {
                                XmlNodeList nodeTemplates = doc.GetElementsByTagName("AntennaTemplate");
                               
                                if (nodeTemplates.Count > 0)
                                {
                                    // Only the first AntennaTemplate element supplies the
                                    // template's ID.
                                    XmlNode attributeNode = nodeTemplates[0].Attributes.GetNamedItem("ID");
                                    if (attributeNode != null)
                                    {
                                        string id = attributeNode.Value;
                                      
                                        antennaTemplate = new CMSSAntennaTemplate(id);
                                        // GetElementsByTagName searches the whole document, so it
                                        // collects every Property element at any depth, not only
                                        // those directly under the first template.
                                        XmlNodeList nodes = doc.GetElementsByTagName("Property");
                                        foreach (XmlNode node in nodes)
                                        {
                                            CMSSAntennaTemplate antennaTemplateDetail = null;
                                            // The unit system name and the local convention are
                                            // passed on to each property. When CreateFromXml
                                            // returns null, that element is skipped.
                                            SCSProperty property = SCSProperty.CreateFromXml(unitSystem, localConvention, node as XmlElement);
                                            if (property != null)
                                            {
                                                if (propertyDefinition.ContainsKey(property.ID))
                                                {
                                                    property.DisplayName = propertyDefinition[property.ID][0].Trim();
                                                    string propertyDesc = propertyDefinition[property.ID][1];
                                                    if (!string.IsNullOrEmpty(propertyDesc))
                                                    {
                                                        property.Description = propertyDesc;
                                                    }
                                                }

                                                // A repeated property ID does not add a second
                                                // entry. Instead, the stored property receives the
                                                // newer one through UpdateProperty.
                                                if (antennaTemplate.Properties.ContainsKey(property.ID))
                                                {
                                                    antennaTemplate.Properties[property.ID].UpdateProperty(property);
                                                }
                                                else 
                                                { 
                                                    antennaTemplate.Properties.Add(property.ID, property);
                                                }
                                                // When CheckAttribute accepts the VerificationTable
                                                // attribute, its value names a detail template in
                                                // the Variable folder. That template is loaded
                                                // recursively with the same unit system, convention
                                                // and culture. For a value of Density.xml the file
                                                // read is AntennaTemplateDir + Variable\Density.xml,
                                                // with its translation at
                                                // Transkit\<culture>\Variable\Density.xml. The
                                                // detail is attached under the property ID and can
                                                // be null if that file yields no template.
                                                if (property.CheckAttribute("VerificationTable", ""))
                                                {
                                                    string detailTemplate = "Variable\\" + property.Attributes["VerificationTable"];
                                                    string propertyID = property.ID;
                                                    antennaTemplateDetail = CreateAntennaTemplateFromFile(configData, unitSystem, localConvention, strCulture, detailTemplate);
                                                    antennaTemplate.AddDetailTemplate(propertyID, antennaTemplateDetail);
                                                }
                                                // VariablePropertyTable is handled the same way. A
                                                // property that carries both attributes calls
                                                // AddDetailTemplate twice with the same property ID.
                                                if (property.CheckAttribute("VariablePropertyTable", ""))
                                                {
                                                    string detailTemplate = "Variable\\" + property.Attributes["VariablePropertyTable"];
                                                    string propertyID = property.ID;
                                                    antennaTemplateDetail = CreateAntennaTemplateFromFile(configData, unitSystem, localConvention, strCulture, detailTemplate);
                                                    antennaTemplate.AddDetailTemplate(propertyID, antennaTemplateDetail);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            if (this.RaiseHiddenExceptions)
                                throw new Exception(e.Message, e);
                        }
                        // Reached both after success and after a hidden exception, so callers have
                        // to expect either null or a partly built template.
                        return antennaTemplate;
                    }
                }
            }
        }
        
        /// <summary>
        /// Loads a list of antenna types from the local directory.
        /// </summary>
        /// <param name="configData">The product configuration data.</param>
        /// <returns>true on success. </returns>
        public bool LoadAntennaTypes(ScoreConfigData configData,
                                       string currentCulture,
                                       CMSSAntennaTemplateCollection antennaTemplateList,
                                       SCSTablePropertyTypeCollection tablePropertyTypeList,
                                       ref CMSSAntennaTypeCollection antennaTypes,
                                       SCSFilter filter)
        {

            // File path name of the file containing the antenna type definitions.
            string strFilePathName = configData.DataDir + @"" + configData.AntennaTypeDefFile;
            // Translated antenna type names are keyed by the AntennaType ID. The description is
            // the element's text.
            string strTranslationFileName = configData.DataDir + @"Transkit\" + currentCulture + @"\" + configData.AntennaTypeDefFile;
            bool retVal = true;
            Dictionary<string, string[]> antennaTypeTranslations = new Dictionary<string, string[]>();
            // As in the other loaders, a missing or malformed translation file only leaves the
            // default names in place when exceptions are hidden.
            try
            {
                // Create an xml document to read the translations.
                XmlDocument translationDoc = new XmlDocument();
                translationDoc.Load(strTranslationFileName);
                XmlNodeList antennaTypeNodes = translationDoc.GetElementsByTagName("AntennaType");
                foreach (XmlNode antennaTypeNode in antennaTypeNodes)
                {
                    string[] translateData = new string[2];
                    // Both name and ID attributes are required. A missing one or a repeated ID
                    // ends the translation pass, keeping the entries read so far.
                    translateData[0] = antennaTypeNode.Attributes["name"].Value.Trim();
                    translateData[1] = antennaTypeNode.InnerText.Trim();
                    antennaTypeTranslations.Add(antennaTypeNode.Attributes["ID"].Value.ToString() , translateData);
                }
                
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
            }

            {
                // Create an xml document to read the data base.
                XmlDocument doc = new XmlDocument();
                try
                {
                    // Main pass. Each AntennaType element becomes a CMSSAntennaType built around
                    // the shared tablePropertyTypeList. A failure returns false when hidden, and
                    // types added before it stay in antennaTypes.
                    doc.Load(strFilePathName);
                    if (doc.DocumentElement.Name != "")
                    {
                        XmlNodeList nodes = doc.GetElementsByTagName("AntennaType");
                        foreach (XmlNode node in nodes)
                        {
                            CMSSAntennaType newType = new CMSSAntennaType (tablePropertyTypeList);
                            newType.ID = node.Attributes["ID"].Value;
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                switch (childNode.Name)
                                {
                                    case "Template":
                                        // The template is resolved by ID from antennaTemplateList
                                        // at this moment, so that collection must already be
                                        // filled by LoadAntennaTemplates. What the indexer yields
                                        // for an unknown ID depends on the collection.
                                        newType.Template = antennaTemplateList[childNode.InnerText];
                                        break;

                                    case "DBTableName":
                                        newType.DBTableName = childNode.InnerText;
                                        break;

                                    case "DensityTableName":
                                        // The density table name goes into DetailTableInfo under
                                        // the fixed key DensityTableName. It shares that
                                        // dictionary with the dependency entries below, which are
                                        // keyed by their own IDs.
                                        newType.DetailTableInfo.Add("DensityTableName", childNode.InnerText);
                                        break;

                                    case "DBConnection":
                                        newType.DBConnectionName = childNode.InnerText;
                                        break;

                                    case "DependencyDefinition":
                                        foreach (XmlNode dependentNode in childNode.ChildNodes)
                                        {
                                            // Each child of DependencyDefinition must have an ID
                                            // attribute. Its text is stored in DetailTableInfo
                                            // under that ID.
                                            string detailId = dependentNode.Attributes.GetNamedItem("ID").Value;
                                            newType.DetailTableInfo.Add(detailId, dependentNode.InnerText);
                                        }
                                        break;
                                    case "ExtendedProperties":
                                        foreach (XmlNode extendedProperty in childNode.ChildNodes)
                                        {
                                            // Each child of ExtendedProperties is passed to
                                            // AddProperty with its element name and its text;
                                            // <Color>Red</Color> passes Color and Red.
                                            newType.AddProperty(extendedProperty.Name, extendedProperty.InnerText);
                                        }
                                        break;
                                }
                            }

                            // Translation is applied after all children have been read. The
                            // description is replaced only when the translated one is non-empty.
                            if (antennaTypeTranslations.ContainsKey(newType.ID))
                            {
                                newType.DisplayName = antennaTypeTranslations[newType.ID][0].Trim();
                                string desc = antennaTypeTranslations[newType.ID][1];
                                if (!string.IsNullOrEmpty(desc))
                                {
                                    newType.Description = desc;
                                }
                            }
                            // Types are keyed by the ID attribute, which is required: without it,
                            // reading Value throws and the load ends with false.
                            antennaTypes.Add(newType.ID, newType);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (this.RaiseHiddenExceptions)
                        throw new Exception(e.Message, e);
                    retVal = false;
                }
                return retVal;
            }
        }
        /// <summary>
        /// Loads the antenna templates.
        /// </summary>
        /// <param name="configData">The config data.</param>
        /// <param name="AntennaTemplates">The antenna templates.</param>
        /// <returns>true on success.</returns>
        private bool LoadAntennaTemplates(  ScoreConfigData configData,
                                             string currentCulture,
                                             SCSLocalConventionDefinitions localConvention,
                                             ref CMSSAntennaTemplateCollection AntennaTemplates,
                                             SCSFilter filter)
        {
            // Same path scheme as the other loaders. The list file and its translation live under
            // DataDir, while the definition files it names are read from AntennaTemplateDir.
            string strFilePathName = configData.DataDir + @"" + configData.AntennatemplateDefFile;
            string strTranslationFileName = configData.DataDir + @"Transkit\" + currentCulture + @"\" + configData.AntennatemplateDefFile;
            bool retVal = true;
            // Maps a template ID to its translated name and description.
            Dictionary<string, string[]> antennaTemplateTranslation = new Dictionary<string, string[]>();
            try
            {
                XmlDocument translationDocument = new XmlDocument();
                translationDocument.Load(strTranslationFileName);
                XmlNodeList translationNodes = translationDocument.GetElementsByTagName("AntennaTemplate");
                foreach (XmlNode node in translationNodes)
                {
                    string[] data = new string[2];
                    data[0] = node.Attributes["name"].Value.Trim();
                    data[1] = node.InnerText.Trim();
                    antennaTemplateTranslation.Add(node.Attributes["ID"].Value.ToString() , data);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                    throw new Exception(e.Message, e);
            }

            {
                XmlDocument doc = new XmlDocument();
                {
                    try
                    {
                        doc.Load(strFilePathName);
                        if (doc.DocumentElement.Name != "")
                        {
                            // Each AntennaTemplate element in this list names a definition file
                            // and optional plugin data. The template object itself is built from
                            // that definition file.
                            XmlNodeList nodeTemplates = doc.GetElementsByTagName("AntennaTemplate");
                            XmlNode templateIDNode = null;
                            foreach (XmlNode nodeTemplate in nodeTemplates)
                            {
                                string id = string.Empty;
                                string definitionFile = string.Empty;
                                string pluginAssemblyName = string.Empty;
                                string codeBehindLocation = string.Empty;
                                string codeBehindFileName = string.Empty;
                                string codeBehindLanguage = string.Empty;
                                string templateColor = string.Empty;

                                // For an attribute node, InnerText is its value, so id holds the
                                // list entry's ID. The template is stored under the ID read from
                                // its definition file instead.
                                templateIDNode = nodeTemplate.Attributes.GetNamedItem("ID");
                                if (templateIDNode != null)
                                    id = templateIDNode.InnerText;

                                foreach (XmlNode callBackNode in nodeTemplate.ChildNodes)
                                {
                                    switch (callBackNode.Name)
                                    {
                                        case "Definition":
                                            definitionFile = callBackNode.InnerText;
                                            break;
                                        // Plugin requires an ID attribute and CodeBehind a
                                        // Language attribute; a missing one throws and fails the
                                        // load. Without a Plugin element, the four plugin fields
                                        // keep their initial values.
                                        case "Plugin":
                                            pluginAssemblyName = callBackNode.Attributes.GetNamedItem("ID").Value.ToString();

                                            foreach (XmlNode pluginNode in callBackNode.ChildNodes)
                                            {
                                                switch (pluginNode.Name)
                                                {
                                                    case "Assembly":
                                                        codeBehindLocation = pluginNode.InnerText;
                                                        break;
                                                    case "CodeBehind":

                                                        codeBehindLanguage = pluginNode.Attributes.GetNamedItem("Language").Value.ToString();
                                                        codeBehindFileName = pluginNode.InnerText;
                                                        break;
                                                }
                                            }
                                            break;

                                    }
                                }
                                // If the definitions contain a local convention under
                                // STRUCT_Antenna, it is used for the properties of every template;
                                // otherwise null is passed on.
                                SCSLocalConvention localAntennaConvention = null;
                                if (localConvention != null && localConvention.ContainsKey("STRUCT_Antenna"))
                                {
                                    localAntennaConvention = localConvention["STRUCT_Antenna"];
                                }

                                // definitionFile is relative to AntennaTemplateDir. Any detail
                                // templates it references are loaded recursively by the same call.
                                CMSSAntennaTemplate temp = this.CreateAntennaTemplateFromFile(configData, templateColor, localAntennaConvention, currentCulture, definitionFile);
                                // PluginAssemblyName receives the Assembly element's text, while
                                // PluginName below receives the Plugin element's ID attribute.
                                temp.PluginAssemblyName = codeBehindLocation;
                                
                                // Every template records the collection's TemplateDir as its
                                // location.
                                temp.Location = AntennaTemplates.TemplateDir;
                                temp.PluginName = pluginAssemblyName;
                                temp.CodeBehindFileName = codeBehindFileName;
                                temp.CodeBehindLanguage = codeBehindLanguage;
                                if (antennaTemplateTranslation.ContainsKey(temp.ID))
                                {
                                    temp.DisplayName = antennaTemplateTranslation[id][0].Trim();
                                    string desc = antennaTemplateTranslation[temp.ID][1];
                                    if (!string.IsNullOrEmpty(desc))
                                    {
                                        temp.Description = desc;
                                    }
                                }
                                // Templates are keyed by the ID from their definition file.
                                // LoadAntennaTypes later resolves its Template elements against
                                // these keys.
                                AntennaTemplates.Add(temp.ID, temp);
                            }
                        } 
                    }
                    catch (Exception e)
                    {
                        if (this.RaiseHiddenExceptions)
                            throw new Exception(e.Message, e);
                        retVal = false;
                    }
                    // The translation pass never changes retVal. Only a failure while reading the
                    // list or building a template returns false.
                    return retVal;
                }
            }
        }  
    }
}
