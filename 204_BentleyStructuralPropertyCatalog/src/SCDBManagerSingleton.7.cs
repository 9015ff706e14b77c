/*
 * Reads joist master templates and joist and girder templates from XML files, and runs queries
 * against database connections held for each catalog version. Each XML file may have a matching
 * per-culture Transkit file whose ID-keyed entries override display names and descriptions.
 * LoadJoistTemplates takes a master collection of the kind LoadJoistMasterTemplates fills, hands
 * it to each template's construction and uses its answers to decide which templates are kept. Most
 * methods catch exceptions and rethrow only when RaiseHiddenExceptions is set; otherwise they
 * return false, null or partial results. SaveNewSectionType appends a section type to the section
 * type XML and its Transkit file and creates a database table, writing the files only after the
 * table is created.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Xml;
    using System.Data.SqlClient;
    using System.Data.OleDb;
    using System.Data;
    using System.Reflection;
    using System.IO;
    using System.Globalization;

    /// <summary>
    /// This is Database manager singleton instance of the ServerData
    /// </summary>
    public sealed partial class SCDBManagerSingleton
    {
        #region other data objects

        /// <summary>
        /// loads the joist templates
        /// </summary>
        /// <param name="configData">config data</param>
        /// <param name="strCulture">current culture</param>
        /// <param name="localConvention">local conventions</param>
        /// <param name="JoistMasterCollection">joist master tempate collection</param>
        /// <param name="JoistTemplates">joist templates</param>
        /// <param name="filter">filter</param>
        /// <returns>bool</returns>
        public bool LoadJoistTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention,
                                         ref CMSSJoistMasterTemplateCollection JoistMasterCollection, ref CMSSJoistTemplateCollection JoistTemplates, SCSFilter filter)
        {
            // Both paths put the file name under DataDir and add a separator only when DataDir
            // lacks a trailing backslash. For example, DataDir "C:\Data", file "Joists.xml" and
            // culture "fr" give "C:\Data\Joists.xml" and "C:\Data\Transkit\fr\Joists.xml".
            string strJoistTemplateFileName = "";
            string strTransKitFileName = "";
            if (configData.DataDir.EndsWith("\\"))
            {
                strJoistTemplateFileName = configData.DataDir + configData.JoistTemplateFile;
                strTransKitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistTemplateFile;
            }
            else
            {
                strJoistTemplateFileName = configData.DataDir + "\\" + configData.JoistTemplateFile;
                strTransKitFileName = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.JoistTemplateFile;
            }
            // Only a failure in the main template file sets this to false; a missing or unreadable
            // Transkit file leaves it true.
            bool bRet = true;
            #region trans generation
            // Maps a template ID to its translated name at index 0 and its description at index 1,
            // read from both the JoistTemplate and GirderTemplate elements of the culture file.
            Dictionary<string, string[]> transKitStore = new Dictionary<string, string[]>();

            XmlDocument transDoc = new XmlDocument();
            try
            {
                transDoc.Load(strTransKitFileName);
                string[] joistTemplateTags = new string[] { "JoistTemplate", "GirderTemplate" };
                foreach (string joistTemplate in joistTemplateTags)
                {
                    XmlNodeList transNodeList = transDoc.GetElementsByTagName(joistTemplate);
                    foreach (XmlNode transNode in transNodeList)
                    {
                        string[] transValues = new string[2];
                        // Attributes["name"] and Attributes["ID"] return null when absent, so an
                        // element lacking either throws and ends the Transkit scan. An ID that was
                        // already added also makes Add throw and ends the scan. Entries stored
                        // before that point remain.
                        transValues[0] = transNode.Attributes["name"].Value.Trim();
                        transValues[1] = transNode.InnerText.Trim();
                        transKitStore.Add(transNode.Attributes["ID"].Value, transValues);
                    }
                }
            }
            catch (Exception e)
            {
                // Transkit failures, including a missing file, are swallowed unless
                // RaiseHiddenExceptions is set, and templates then keep their untranslated names.
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
            }
            #endregion
            // All joist elements are processed before any girder element, and the tag of the
            // current pass later decides IsGirder.
            string[] joistTemplateIDs = new string[] { "JoistTemplate", "GirderTemplate" };
            JoistTemplates.TemplateDir = configData.JoistTemplateDir;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(strJoistTemplateFileName);

                if (xmlDocument.DocumentElement.Name != "")
                {
                    foreach (string joistTemplate in joistTemplateIDs)
                    {
                        XmlNodeList nodeList = xmlDocument.GetElementsByTagName(joistTemplate);
                        XmlNode node = null;

                        foreach (XmlNode jointTempNode in nodeList)
                        {
                            string templateID = string.Empty;
                            string masterTemplateID = string.Empty;
                            string smallIcon = string.Empty;
                            string largeIcon = string.Empty;
                            string pluginName = string.Empty;
                            string assemblyName = string.Empty;
                            string codeBehindFile = string.Empty;
                            string codeBehindLang = string.Empty;
                            string templateDefFile = string.Empty;
                            string unitSystem = string.Empty;
                            string baseDataVersion = string.Empty;
                            // An attribute missing from the element leaves its default: an empty
                            // string, unpublished, or USCU for the unit system.
                            bool bPublished = false;

                            node = jointTempNode.Attributes.GetNamedItem("ID");
                            if (node != null)
                                templateID = node.InnerText;

                            node = jointTempNode.Attributes.GetNamedItem("JoistMasterTemplate");
                            if (node != null)
                                masterTemplateID = node.InnerText;

                            node = jointTempNode.Attributes.GetNamedItem("LargeIcon");
                            if (node != null)
                                largeIcon = node.InnerText;

                            node = jointTempNode.Attributes.GetNamedItem("SmallIcon");
                            if (node != null)
                                smallIcon = node.InnerText;

                            node = jointTempNode.Attributes.GetNamedItem("UnitSystem");
                            if (node != null)
                                unitSystem = node.InnerText;
                            else
                                unitSystem = "USCU";
                            node = jointTempNode.Attributes.GetNamedItem("BaseDataVersion");
                            if (node != null)
                                baseDataVersion = node.InnerText;

                            node = jointTempNode.Attributes.GetNamedItem("Published");
                            // Convert.ToBoolean accepts "true" or "false" in any case. Other text
                            // throws into the outer catch, which ends the whole load with bRet
                            // false.
                            if (node != null)
                                bPublished = Convert.ToBoolean(node.InnerText);

                            // Only Definition and Plugin children are read, and a later Definition
                            // replaces an earlier one.
                            foreach (XmlNode child in jointTempNode.ChildNodes)
                            {
                                switch (child.Name)
                                {
                                    case "Definition":
                                        templateDefFile = child.InnerText;
                                        break;
                                    case "Plugin":
                                        XmlNode pluginNode = null;
                                        pluginNode = child.Attributes.GetNamedItem("ID");
                                        // Plugin name, assembly and code-behind are read only when
                                        // the Plugin element carries an ID attribute.
                                        if (pluginNode != null)
                                        {
                                            pluginName = pluginNode.Value.Trim();
                                            foreach (XmlNode pluginSubNode in child.ChildNodes)
                                            {
                                                switch (pluginSubNode.Name)
                                                {
                                                    case "Assembly":
                                                        assemblyName = pluginSubNode.InnerText.Trim();
                                                        break;
                                                    case "CodeBehind":
                                                        codeBehindFile = pluginSubNode.InnerText.Trim();
                                                        // A CodeBehind element without a Language attribute
                                                        // throws here and ends the load through the outer
                                                        // catch.
                                                        codeBehindLang = pluginSubNode.Attributes.GetNamedItem("Language").Value.Trim();
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            // The STRUCT_BAR_JOIST convention is passed to template creation when
                            // the definitions contain it; otherwise null is passed.
                            SCSLocalConvention lc = null;
                            if (localConvention != null && localConvention.ContainsKey("STRUCT_BAR_JOIST"))
                            {
                                lc = localConvention["STRUCT_BAR_JOIST"];
                            }

                            // Construction receives the master ID, the master collection, the unit
                            // system, the convention, the culture and the definition file name.
                            // The values read above are then copied onto the result.
                            CMSSJoistTemplate template = CreateJoistTemplateFromFile(configData, masterTemplateID, JoistMasterCollection, unitSystem, lc, strCulture, templateDefFile);

                            if (!string.IsNullOrEmpty(largeIcon))
                                template.IconLarge = largeIcon;
                            else
                                template.IconLarge = string.Empty;

                            if (!string.IsNullOrEmpty(smallIcon))
                                template.IconSmall = smallIcon;
                            else
                                template.IconSmall = string.Empty;

                            template.Location = JoistTemplates.TemplateDir;
                            template.DefinitionFile = templateDefFile;
                            template.PluginName = pluginName;
                            template.PluginAssemblyName = assemblyName;
                            template.CodeBehindFileName = codeBehindFile;
                            template.CodeBehindLanguage = codeBehindLang;
                            template.MasterTemplateID = masterTemplateID;
                            template.UnitSystem = unitSystem;
                            template.BaseDataVersion = baseDataVersion;
                            template.IsPublished = bPublished;
                            // Location ends up as configData.JoistTemplateDir, the same value
                            // given to JoistTemplates.TemplateDir at the start.
                            template.Location = configData.JoistTemplateDir;

                            // A Transkit entry always replaces the display name, but replaces the
                            // description only when its text is not empty.
                            if (transKitStore.ContainsKey(templateID))
                            {
                                template.DisplayName = transKitStore[templateID][0].Trim();
                                string strDesc = transKitStore[template.ID][1];
                                if (!string.IsNullOrEmpty(strDesc))
                                    template.Description = strDesc;
                            }

                            // The template is kept only when the ID read from the element equals
                            // the ID of the created template; a missing ID attribute leaves
                            // templateID empty.
                            if (templateID == template.ID)
                            {
                                // A case-sensitive invariant comparison of the current tag marks
                                // templates from the GirderTemplate pass as girders.
                                if (string.Compare(joistTemplate, "GirderTemplate", false, CultureInfo.InvariantCulture) == 0)
                                {
                                    template.IsGirder = true;
                                }

                                // When UpdateJoistTemplateList returns true for this master and
                                // template ID, the template is added. When it returns false, the
                                // template is still added if it is unpublished, so only a
                                // published template is dropped.
                                if (JoistMasterCollection.UpdateJoistTemplateList(template.MasterTemplateID, template.ID))
                                {
                                    JoistTemplates.Add(template.ID, template);
                                }
                                else if (template.IsPublished == false)
                                {
                                    JoistTemplates.Add(template.ID, template);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in the main file stops at the element being read. Templates already
                // added stay in JoistTemplates, and false is returned unless the exception is
                // rethrown.
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
                bRet = false;
            }
            return bRet;
        }



        /// <summary>
        /// loads the joist master templates
        /// </summary>
        /// <param name="configData">config data</param>
        /// <param name="strCulture">current culture</param>
        /// <returns>bool</returns>
        private bool LoadJoistMasterTemplates(ScoreConfigData configData, string strCulture, ref CMSSJoistMasterTemplateCollection joistMaterTemplates, SCSFilter filter)
        {
            bool bRet = true;

            // DataDir is joined directly to the file names here, so it has to end with a
            // backslash. For example, "C:\Data\" and "Shapes.xml" give "C:\Data\Shapes.xml".
            string strJoistShapeFileName = configData.DataDir + configData.JoistShapeFile;
            string strTransKitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistShapeFile;
            #region trans generation
            XmlDocument transDoc = new XmlDocument();
            // Shape elements of the culture file map each master ID to its translated name and
            // description. A missing attribute or a repeated ID stops the scan, and earlier
            // entries are kept.
            Dictionary<string, string[]> transKitStore = new Dictionary<string, string[]>();
            try
            {
                transDoc.Load(strTransKitFileName);
                XmlNodeList transNodeList = transDoc.GetElementsByTagName("Shape");
                foreach (XmlNode transNode in transNodeList)
                {
                    string[] transValues = new string[2];
                    transValues[0] = transNode.Attributes["name"].Value.Trim();
                    transValues[1] = transNode.InnerText.Trim();
                    transKitStore.Add(transNode.Attributes["ID"].Value, transValues);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
            }
            #endregion
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(strJoistShapeFileName);
                XmlNodeList nodeList = xmlDocument.GetElementsByTagName("JoistMasterTemplate");
                foreach (XmlNode node in nodeList)
                {
                    string templateID = string.Empty;
                    string defaultID = string.Empty;
                    bool bPublished = false;

                    // Attributes["ID"] and Attributes["Published"] are read without a null check,
                    // so an element lacking either ends the whole load through the catch below
                    // with false. An empty Published value leaves the master unpublished.
                    string id = node.Attributes["ID"].Value.Trim();
                    if (!string.IsNullOrEmpty(node.Attributes["Published"].Value.ToString()))
                        bPublished = Convert.ToBoolean(node.Attributes["Published"].Value.Trim());
                    XmlNode attNode = node.Attributes.GetNamedItem("DefaultTemplate");
                    if (attNode != null)
                        defaultID = attNode.Value;

                    // When a Parent attribute is present, the filter checks the parent ID instead
                    // of the element's own ID.
                    XmlNode attParentTemplate = node.Attributes.GetNamedItem("Parent");
                    if (attParentTemplate != null)
                        templateID = attParentTemplate.Value;

                    if (string.Empty != id)
                    {
                        bool bDisplay = true;
                        #region Product Visibility
                        // Filtering applies only when a filter with at least one unit is supplied;
                        // otherwise every master with a non-empty ID is added.
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(templateID))
                            {
                                if (!filter.IsJoistMasterTemplateRequired(templateID))
                                {
                                    bDisplay = false;
                                }
                            }
                            else
                            {
                                if (!filter.IsJoistMasterTemplateRequired(id))
                                {
                                    bDisplay = false;
                                }
                            }
                        }
                        #endregion
                        if (bDisplay)
                        {
                            string defFile = string.Empty;

                            if (string.IsNullOrEmpty(defFile))
                            {
                                // Only the Definition child names a file, and the last Definition
                                // child wins.
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    switch (child.Name)
                                    {
                                        case "Definition":
                                            defFile = child.InnerText;
                                            break;
                                    }
                                }
                            }

                            CMSSJoistMasterTemplate template = null;
                            // A master with neither a definition nor a parent becomes an empty
                            // template. A master with a definition and no parent is built from
                            // that file under JoistShapeDir.
                            if (string.IsNullOrEmpty(defFile) && string.IsNullOrEmpty(templateID))
                            {
                                template = new CMSSJoistMasterTemplate();
                            }
                            else if (string.IsNullOrEmpty(templateID))
                            {
                                template = CreateMasterJoistTemplateFromFile(configData, strCulture, defFile);
                            }

                            // ID, DefaultTemplate and IsPublished from this element override
                            // whatever the definition file set. A Transkit entry then sets both
                            // display name and description, even when the description is empty.
                            template.ID = id;
                            template.DefaultTemplate = defaultID;
                            template.IsPublished = bPublished;
                            if (transKitStore.ContainsKey(id))
                            {
                                template.DisplayName = transKitStore[id][0].ToString();
                                template.Description = transKitStore[id][1].ToString();
                            }
                            joistMaterTemplates.Add(id, template);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Create joist master template from given file
        /// </summary>
        /// <param name="configData">configuration data</param>
        /// <param name="strCulture">current culture</param>
        /// <param name="strFilePathName">file path name</param>
        /// <returns>joist master template</returns>
        private CMSSJoistMasterTemplate CreateMasterJoistTemplateFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            // Both paths join JoistShapeDir directly to the relative name, with the Transkit copy
            // under Transkit\<culture>\. For example, "C:\Shapes\", culture "de" and "M1.xml" give
            // "C:\Shapes\M1.xml" and "C:\Shapes\Transkit\de\M1.xml".
            string xmlFileName = configData.JoistShapeDir + strFilePathName;
            string strTransKitFileName = configData.JoistShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            #region trans generation
            Dictionary<string, string[]> transKitStore = new Dictionary<string, string[]>();
            XmlDocument transDoc = new XmlDocument();
            try
            {
                transDoc.Load(strTransKitFileName);
                // Translations here are keyed by property ID and read from the Property elements
                // of the culture file.
                XmlNodeList transNodeList = transDoc.GetElementsByTagName("Property");
                foreach (XmlNode transNode in transNodeList)
                {
                    string[] transValues = new string[2];
                    transValues[0] = transNode.Attributes["name"].Value.Trim();
                    transValues[1] = transNode.InnerText.Trim();
                    transKitStore.Add(transNode.Attributes["ID"].Value, transValues);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
            }
            #endregion
            // Stays null, and null is returned, when there is no joistmastertemplates element, the
            // first one lacks an ID, or loading fails without RaiseHiddenExceptions set.
            CMSSJoistMasterTemplate template = null;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                //Load the xml file

                xmlDocument.Load(xmlFileName);

                if (xmlDocument.DocumentElement.Name != "")
                {
                    // Only the first joistmastertemplates element supplies the template ID.
                    XmlNodeList nodeList = xmlDocument.GetElementsByTagName("joistmastertemplates");

                    if (nodeList.Count > 0)
                    {
                        XmlNode node = nodeList[0].Attributes.GetNamedItem("ID");

                        if (node != null)
                        {
                            string id = node.Value;
                            template = new CMSSJoistMasterTemplate();
                            template.ID = id;
                            //Populate the properties
                            nodeList = xmlDocument.GetElementsByTagName("Property");
                            // Every Property element in the document is collected, wherever it
                            // sits. Any element for which CreateFromXml returns null is skipped.
                            foreach (XmlNode propNode in nodeList)
                            {
                                SCSProperty prop = SCSProperty.CreateFromXml(string.Empty, null, (XmlElement)propNode);
                                if (prop != null)
                                {
                                    #region Trans kit
                                    if (transKitStore.ContainsKey(prop.ID))
                                    {
                                        prop.DisplayName = transKitStore[prop.ID][0].Trim();
                                        string strDesc = transKitStore[prop.ID][1];
                                        if (!string.IsNullOrEmpty(strDesc))
                                            prop.Description = strDesc;
                                    }
                                    #endregion
                                    template.Properties.Add(prop.ID, prop);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Once the template exists, a failure while reading properties returns it with
                // only the properties added so far, unless RaiseHiddenExceptions is set.
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
            }
            return template;
        }
        #endregion
        #region Database related methods

        /// <summary>
        /// Returns the generic structures DataTable based on the input query
        /// </summary>
        /// <param name="strVersion">version</param>
        /// <param name="strConnectionName">database connection name</param>
        /// <param name="strSQL">sql statement</param>
        /// <returns>data table representing the resultset</returns>
        public DataTable FireQuery_DataTable(string strVersion, string strConnectionName, string strSQL)
        {
            // The connection is looked up in the database collection stored for the version. Only
            // the first table of the result is returned, and null when the query yields no DataSet
            // or no tables.
            SCSDatabase database = null;
            SCSDatabaseCollection databases = this._databseListStore[strVersion];
            databases.InnerCollection.TryGetValue(strConnectionName, out database);

            DataSet dSet = database.ExecuteQuery(strSQL);
            if (dSet == null)
            {
                return null;
            }
            if (dSet.Tables.Count > 0)
            {
                return dSet.Tables[0];
            }
            return null;
        }
        /// <summary>
        /// Sends deltaTable to the named connection of the version, passing that database's own
        /// connection string, and returns the string the database call reports.
        /// </summary>
        public string UpdateDBusingDataTable(string strVersion, string strConnectionName, DataTable deltaTable)
        {
            SCSDatabase database = null;
            SCSDatabaseCollection databases = this._databseListStore[strVersion];
            databases.InnerCollection.TryGetValue(strConnectionName, out database);
            return database.UpdateDBusingDataTable(deltaTable, database.ConnectionString);
        }
        /// <summary>
        /// Fires the DML query on the input version.
        /// </summary>
        /// <param name="strVersion">version</param>
        /// <param name="strConnectionName">database connection name</param>
        /// <param name="strDMLQuery">DML query statement</param>
        /// <returns>true on success else error</returns>
        public bool FireDMLQuery(string strVersion, string strConnectionName, string strDMLQuery)
        {
            // A null or empty statement returns false before any lookup.
            if (string.IsNullOrEmpty(strDMLQuery))
            {
                return false;
            }
            // Lookup or execution failures return false unless RaiseHiddenExceptions is set.
            try
            {
                SCSDatabase database = null;
                SCSDatabaseCollection databases = this._databseListStore[strVersion];
                databases.InnerCollection.TryGetValue(strConnectionName, out database);
                return database.ExecuteDMLQuery(strDMLQuery);

            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
                return false;
            }
        }
        /// <summary>
        /// reads the text file
        /// </summary>
        /// <param name="strFileName">filename</param>
        /// <returns>informmation from text file</returns>       
        public string[] GetTextFileContent(string strFileName)
        {
            // File.ReadAllLines returns one array entry per line and throws for a missing file; no
            // catch applies here.
            return File.ReadAllLines(strFileName);
        }
        /// <summary>
        /// Finds the dataset based on the scsquary input.
        /// </summary>
        /// <param name="strVersion">catalog version</param>
        /// <param name="queryInput">query </param>
        /// <returns>result data table</returns>
        public DataTable FindDataSet(string strVersion, SCSQueryInput queryInput)
        {
            DataTable RetTable = null;
            SCSDatabaseCollection databases = this._databseListStore[strVersion];

            bool bFirst = true;
            try
            {
                foreach (SCSQueryInputUnit queryInputUnit in queryInput.Values)
                {
                    SCSDatabase database = null;
                    databases.InnerCollection.TryGetValue(queryInputUnit.DBConnectionName, out database);
                    // Each query unit runs on its own connection, and units whose connection name
                    // is not found for the version are skipped.
                    if (database != null)
                    {
                        DataSet dSet = database.ExecuteQuery(queryInputUnit.SQLStatement);
                        // A query that yields no DataSet stops the loop and returns the rows
                        // gathered so far, or null if it was the first.
                        if (dSet == null)
                        {
                            return RetTable;
                        }

                        // The first result's first table becomes the returned table, and later
                        // ones are merged into it with DataTable.Merge. Rows with matching primary
                        // keys are combined and new columns are added. For example, two units
                        // returning 3 and 4 keyless rows give 7 rows.
                        if (bFirst)
                        {
                            bFirst = false;
                            RetTable = dSet.Tables[0];
                        }
                        else
                        {
                            RetTable.Merge(dSet.Tables[0]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop, and the partly merged table is returned unless
                // RaiseHiddenExceptions is set.
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
            }
            return RetTable;
        }
        /// <summary>
        /// Returns help file directory path
        /// </summary>
        /// <param name="strVersion">Catalog version</param>
        /// <returns>directory path</returns>
        public string GetHelpPath(string strVersion)
        {
            ScoreConfigData configData = this._configDataStore[strVersion];
            // HelpPath is appended to DataDir without a separator, and a trailing backslash is
            // added. For example, "C:\Data\" and "Help" give "C:\Data\Help\".
            return configData.DataDir + configData.HelpPath + "\\";
        }
        /// <summary>
        /// Returns Data directory path 
        /// </summary>
        /// <param name="strVersion">catalog version</param>
        /// <returns>directory path</returns>
        public string GetDataDir(string strVersion)
        {
            ScoreConfigData configData = this._configDataStore[strVersion];
            return configData.DataDir;
        }

        #endregion
        /// <summary>
        /// This function creates new section type and saves the information to the section type file
        /// under data directory and corresponding trans files.
        /// </summary>
        /// <param name="strVersion">catalog version</param>
        /// <param name="scsSectionType">Input section type</param>
        /// <returns>true on success</returns>
        public bool SaveNewSectionType(string strVersion, SCSSectionType scsSectionType)
        {
            // Both XML documents are changed in memory first and written to disk only after the
            // CREATE TABLE statement succeeds, so a failed table creation leaves the files
            // untouched.
            ScoreConfigData cfgData = this._configDataStore[strVersion];
            SCSDatabaseCollection databases = this._databseListStore[strVersion];

            try
            {
                XmlDocument xmlBaseDoc = new XmlDocument();
                string strBaseFile = cfgData.DataDir + cfgData.SectionTypeFile;
                xmlBaseDoc.Load(strBaseFile);

                XmlElement xelBaseRoot = xmlBaseDoc.DocumentElement;
                XmlElement psxElement = scsSectionType.SaveToXml(xmlBaseDoc);
                // The new section type becomes the last child of the base file's root.
                xelBaseRoot.InsertAfter(psxElement, xelBaseRoot.LastChild);

                string strCurCulture = "";
                // The Transkit file updated is the one for the culture DetermineCulture picks for
                // this configuration.
                this.DetermineCulture(cfgData, ref strCurCulture);

                XmlDocument xmlTransDoc = new XmlDocument();
                string strTransFile = cfgData.DataDir + "Transkit\\" + strCurCulture + "\\" + cfgData.SectionTypeFile;
                xmlTransDoc.Load(strTransFile);

                XmlElement xelTransRoot = xmlTransDoc.DocumentElement;
                // The new entry uses the layout the loaders read: ID and name attributes, with the
                // description as inner text.
                XmlElement xelNode = xmlTransDoc.CreateElement("SectionType");
                xelNode.SetAttribute("ID", scsSectionType.ID);
                xelNode.SetAttribute("name", scsSectionType.DisplayName);
                xelNode.InnerText = scsSectionType.Description;
                xelTransRoot.InsertAfter(xelNode, xelTransRoot.LastChild);

                SCSDatabase odbDatabase = null;
                databases.InnerCollection.TryGetValue(scsSectionType.DBConnectionName, out odbDatabase);

                // The table gets an integer REC_ID primary key plus one column per template
                // property that has the DB link attribute, named by its DBID. For example, table
                // "Beams" with a double "D" and a string "N" builds "CREATE TABLE [Beams] (REC_ID
                // int Primary Key , [D] FLOAT ,[N] nvarchar(100) ,", and trimming the final comma
                // and adding ")" completes it.
                string strDBName = "CREATE TABLE " + QuoteIdentifier(scsSectionType.DBTableName) + " (";
                strDBName += "REC_ID int Primary Key , ";
                foreach (SCSProperty prop in scsSectionType.Template.Properties.Values)
                {
                    if (prop.Attributes != null)
                        if (prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                        {
                            strDBName += QuoteIdentifier(prop.DBID) + " " + GetSQLDatatype(prop.PropertyType) + " ,";
                        }
                }

                strDBName = strDBName.Trim(new char[] { ',' }) + ")";
                // The statement runs through FireDMLQuery on the singleton instance, so its
                // failures come back as false rather than as exceptions.
                if (_instance.FireDMLQuery(strVersion, scsSectionType.DBConnectionName, strDBName))
                {
                    xmlBaseDoc.Save(strBaseFile);
                    xmlTransDoc.Save(strTransFile);
                }
                return true;
            }
            catch (Exception e)
            {
                // Load or save errors return false unless RaiseHiddenExceptions is set.
                if (this.RaiseHiddenExceptions)
                {
                    throw new Exception(e.Message, e);
                }
                return false;
            }
        }

        #region helper functions

        /// <summary>
        /// Encloses a table or column name in brackets
        /// </summary>
        /// <param name="name">table or column name</param>
        /// <returns>bracketed name</returns>
        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in square brackets and doubles each closing bracket inside it, so
            // "a]b" becomes "[a]]b]" and null becomes "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Gets the sql column data type name based on the scs property type
        /// </summary>
        /// <param name="type">scs peroperty data type</param>
        /// <returns>string value of type in sql</returns>
        private static string GetSQLDatatype(SCSPropertyType type)
        {
            // String properties map to nvarchar(100), doubles to FLOAT, and every other type keeps
            // nvarchar(50).
            string sqlDataType = "nvarchar(50)";
            switch (type)
            {
                case SCSPropertyType.SCString:
                    sqlDataType = "nvarchar(100)";
                    break;

                case SCSPropertyType.SCDouble:
                    sqlDataType = "FLOAT";
                    break;
            }
            return sqlDataType;
        }
        /// <summary>
        /// This function returns the collection of all loaded catalogs' version
        /// </summary>
        /// <returns>array of strings</returns>
        public string[] GetAllAvailableCatalogVersions()
        {
            // Keys come back in the store's enumeration order; no sorting happens here.
            return this._configDataStore.Keys.ToArray<string>();
        }

        /// <summary>
        /// This function returns the collection of all available cultures
        /// </summary>
        /// <param name="strCatalogVer">string representing the version of catalog</param>
        /// <returns>array of strings</returns>
        public string[] GetAllAvailableCultures(string strCatalogVer)
        {
            ScoreConfigData configData = null;
            this._configDataStore.TryGetValue(strCatalogVer, out configData);
            // An unknown version gives null rather than an empty array.
            if (configData != null)
            {
                return configData.AvailableCultures.Keys.ToArray<string>();
            }
            return null;
        }

        /// <summary>
        /// Version comparer, used to sort the catalog versions
        /// </summary>
        private class VersionComparer : IComparer<string>
        {
            public int Compare(string a, string b)
            {
                string aPrefix, bPrefix;
                int[] aVersionNumbers, bVersionNumbers;

                GetVersionPrefixAndNumbers(a, out aPrefix, out aVersionNumbers);
                GetVersionPrefixAndNumbers(b, out bPrefix, out bVersionNumbers);

                // Prefixes are compared case-insensitively first, and only equal prefixes lead on
                // to the numbers. Numbers are compared position by position up to the shorter
                // list, so [8,1] against [8,2] gives -1, while [8,1] against [8,1,5] gives 0.
                int result = string.Compare(aPrefix, bPrefix, true);

                if (result != 0)
                    return result;

                for (int i = 0, n = Math.Min(aVersionNumbers.Length, bVersionNumbers.Length); i < n; ++i)
                {
                    int aNum = aVersionNumbers[i];
                    int bNum = bVersionNumbers[i];

                    if (aNum > bNum) return (1);
                    if (aNum < bNum) return (-1);
                }

                return (0);
            }
        }

        #endregion

        /// <summary>
        /// A private instance of singleton
        /// </summary>
        private static SCDBManagerSingleton _instance = null;
    }

}
