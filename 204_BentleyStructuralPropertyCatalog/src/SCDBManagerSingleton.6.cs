/*
 * Reads metal deck and joist catalog definitions from XML files into in-memory collections,
 * overlaying display names and descriptions from a culture-specific copy of each file under a
 * "Transkit" folder. Each reader first builds a dictionary from ID to a name/text pair out of the
 * translation file, then walks the main file, builds the objects and applies any translation whose
 * ID matches. Errors in a translation file are swallowed unless RaiseHiddenExceptions is true,
 * while errors in a main listing make the Load methods return false. LoadMetalDeckTemplates works
 * against a master collection filled beforehand by LoadMetalDeckMasterTemplates, and
 * LoadJoistTypes resolves each type's template from an already loaded joist template list.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// This class defines the singleton for SCC managers.
    /// </summary>
    public sealed partial class SCDBManagerSingleton 
    {
        /// <summary>
        /// Load the metal deck templates from the XML file.
        /// </summary>
        /// <param name="configData">Pointer to the config data.</param>
        /// <param name="strCulture">The culture code.</param>
        /// <param name="localConvention">Pointer to local convention.</param>
        /// <param name="MetalDeckTemplates">Pointer to the collection to contain the
        /// read templates.</param>
        /// <param name="filter">Filter set to be used during load.</param>
        /// <param name="MetalDeckMasterCollection">Pointer to the master metal deck templates.</param>
        /// <returns>True if successful.</returns>
        public bool LoadMetalDeckTemplates(ScoreConfigData configData, string strCulture, 
            SCSLocalConventionDefinitions localConvention , ref CMSSMetalDeckMasterTemplateCollection MetalDeckMasterCollection, 
            ref CMSSMetalDeckTemplateCollection MetalDeckTemplates, SCSFilter filter)
        {
            // Starts true and is cleared only when reading the main template file fails; a failed
            // translation read leaves it true.
            bool loaded = true;
            string strMetalDeckTemplateFile = "";
            string strTranskitFile          = "";

            // Paths are built by plain concatenation, and a separator is inserted only when
            // DataDir lacks a trailing backslash. For example, DataDir "Data", culture "de-DE" and
            // file "Deck.xml" give "Data\Deck.xml" and "Data\Transkit\de-DE\Deck.xml"; DataDir
            // "Data\" gives the same two paths.
            if (configData.DataDir.EndsWith("\\"))
            {
                strMetalDeckTemplateFile = configData.DataDir + configData.DeckTemplateFile;
                strTranskitFile = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckTemplateFile;
            }
            else
            {
                strMetalDeckTemplateFile = configData.DataDir + "\\" + configData.DeckTemplateFile;
                strTranskitFile = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.DeckTemplateFile;
            }

            // Maps a template ID to a two-element array: index 0 holds the trimmed "name"
            // attribute and index 1 the trimmed inner text, used later as display name and
            // description.
            Dictionary<string, string[]> transkitMetalDeckTemplate = new Dictionary<string, string[]>();
            XmlDocument doc = new XmlDocument();
            // The translation file is optional. A missing or unparsable file, or an element
            // lacking "name" or "ID", ends up in the catch and is ignored unless
            // RaiseHiddenExceptions is true, in which case the error is rethrown with the original
            // exception as its inner exception.
            try
            {
                doc.Load(strTranskitFile);
                XmlNodeList MetalDeckTemplates_trans = doc.GetElementsByTagName("MetalDeckTemplate");
                foreach (XmlNode item in MetalDeckTemplates_trans)
                {
                    String[] data = new String[2];
                    // The indexer returns null when the attribute is absent, so reading Value
                    // throws and ends the whole translation pass; entries added before that point
                    // stay in the dictionary.
                    data[0] = item.Attributes["name"].Value.Trim();
                    data[1] = item.InnerText.Trim();
                    // Dictionary.Add throws on a repeated ID, which also ends the translation pass
                    // at that element.
                    transkitMetalDeckTemplate.Add(item.Attributes["ID"].Value, data);
                }
            }
            catch (System.Exception ex)
            {
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            // Set before the loop so that every template built below can take its Location from
            // the collection's directory.
            MetalDeckTemplates.TemplateDir = configData.DeckTemplateDir;
            
            XmlDocument docMetalDeckTemplates   = new XmlDocument();
            try
            {
                docMetalDeckTemplates.Load(strMetalDeckTemplateFile);
                // Guards the node walk; an empty or unparsable document throws from Load and goes
                // to the catch instead.
                if (docMetalDeckTemplates.DocumentElement.Name != string.Empty)
                {
                    XmlNodeList metalDeckTemplateNodes = docMetalDeckTemplates.GetElementsByTagName("MetalDeckTemplate");
                    // Reused for every optional attribute lookup below; GetNamedItem returns null
                    // when the attribute is absent.
                    XmlNode attID;
                    foreach (XmlNode myNode in metalDeckTemplateNodes)
                    {
                        // These locals are reset for each node, so an attribute missing on one
                        // template yields an empty value rather than the previous template's
                        // value.
                        string strID                        = string.Empty;
                        string strShapeID                   = string.Empty;
                        string strLargeIconFileName         = string.Empty;
                        string strSmallIconFileName         = string.Empty;
                        string strPluginName                = string.Empty;
                        string strPluginAssemblyName        = string.Empty;
                        string strPluginCodeBehindFileName   = string.Empty;
                        string strPluginCodeBehindLanguage   = string.Empty;	
                        string strDefinitionFile            = string.Empty;
                        string strUnitSystem                = string.Empty;
                        string strBaseDataVersion           = string.Empty;
                        bool   bPublished                   = false;

                        attID = myNode.Attributes.GetNamedItem("ID");
                        if (attID != null)
                        {
                            strID = attID.InnerText;
                        }

                        // The master template reference becomes the ShapeID, which is used both to
                        // build the template against the master collection and to register the
                        // template with its master further down.
                        attID = myNode.Attributes.GetNamedItem("MetalDeckMasterTemplate");
                        if (attID != null)
                        {
                            strShapeID = attID.InnerText;
                        }

                        attID = myNode.Attributes.GetNamedItem("LargeIcon");
                        if (attID != null)
                        {
                            strLargeIconFileName = attID.InnerText;
                        }

                        attID = myNode.Attributes.GetNamedItem("SmallIcon");
                        if (attID != null)
                        {
                            strSmallIconFileName = attID.InnerText;
                        }

                        // The unit system read here, or the default below, is handed to
                        // CreateMetalDeckTemplateFromFile and also stored on the template.
                        attID = myNode.Attributes.GetNamedItem("UnitSystem");
                        if (attID != null)
                        {
                            strUnitSystem = attID.InnerText;
                        }
                        else
                        {
                            //defaulted to old behavior
                            strUnitSystem = "USCU";
                        }

                        attID = myNode.Attributes.GetNamedItem("BaseDataVersion");
                        if (attID != null)
                        {
                            strBaseDataVersion = attID.InnerText;
                        }

                        attID = myNode.Attributes.GetNamedItem("Published");
                        if (attID != null)
                        {
                            // Convert.ToBoolean accepts only "true" or "false" in any letter case;
                            // any other text such as "1" or "yes" throws FormatException, which
                            // aborts the whole loop through the outer catch and makes the method
                            // return false.
                            bPublished = Convert.ToBoolean(attID.InnerText);
                        }

                        // Only "Definition" and "Plugin" children are read and any other child is
                        // ignored; when a child name repeats, the last one wins.
                        foreach (XmlNode node in myNode.ChildNodes)
                        {
                            switch (node.Name)
                            {
                                case "Definition":
                                    strDefinitionFile = node.InnerText;
                                    break;
                                case "Plugin":
                                    {
                                        XmlNode attribute = null;
                                        attribute = node.Attributes.GetNamedItem("ID");
                                        // A Plugin element without an ID attribute contributes
                                        // nothing, and its Assembly and CodeBehind children are
                                        // skipped as well.
                                        if (attribute != null)
                                        {
                                            strPluginName = attribute.Value.Trim();
                                            foreach (XmlNode pluginNode in node.ChildNodes)
                                            {
                                                switch (pluginNode.Name)
                                                {
                                                    case "Assembly":
                                                        strPluginAssemblyName = pluginNode.InnerText.Trim();
                                                        break;
                                                    case "CodeBehind":
                                                        strPluginCodeBehindFileName = pluginNode.InnerText.Trim();
                                                        // The Language attribute is required on CodeBehind:
                                                        // when absent, GetNamedItem returns null, reading
                                                        // Value throws and the whole load stops with a false
                                                        // result.
                                                        strPluginCodeBehindLanguage = pluginNode.Attributes.GetNamedItem("Language").Value.Trim();	
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }

                        // Stays null when no convention set is passed or it has no
                        // "STRUCT_METAL_DECK" entry; the template is then created without a local
                        // convention.
                        SCSLocalConvention aLocalConvention = null;
                        if (localConvention != null)
                        {
                            if (localConvention.ContainsKey("STRUCT_METAL_DECK"))
                            {
                                aLocalConvention = localConvention["STRUCT_METAL_DECK"];
                            }
                        }

                        //create template
                        CMSSMetalDeckTemplate MetalDeckTemplate = CreateMetalDeckTemplateFromFile(configData,
                            strShapeID, MetalDeckMasterCollection, strUnitSystem, 
                            aLocalConvention, 
                            strCulture, strDefinitionFile);
                        // Icon names are stored as given, or as an empty string when the attribute
                        // was missing.
                        if (!String.IsNullOrEmpty(strLargeIconFileName))
                            MetalDeckTemplate.IconLarge = strLargeIconFileName;
                        else
                            MetalDeckTemplate.IconLarge = String.Empty;
                        if (!String.IsNullOrEmpty(strSmallIconFileName))
                            MetalDeckTemplate.IconSmall = strSmallIconFileName;
                        else
                            MetalDeckTemplate.IconSmall = String.Empty;
                        MetalDeckTemplate.Location                  = MetalDeckTemplates.TemplateDir;
                        MetalDeckTemplate.DefinitionFile            = strDefinitionFile;
                        MetalDeckTemplate.PluginName                = strPluginName;
                        MetalDeckTemplate.PluginAssemblyName        = strPluginAssemblyName;
                        MetalDeckTemplate.CodeBehindFileName        = strPluginCodeBehindFileName;
                        MetalDeckTemplate.CodeBehindLanguage        = strPluginCodeBehindLanguage;
                        MetalDeckTemplate.ShapeID                   = strShapeID;
                        MetalDeckTemplate.UnitSystem                = strUnitSystem;
                        MetalDeckTemplate.BaseDataVersion           = strBaseDataVersion;
                        MetalDeckTemplate.IsPublished               = bPublished;
                        MetalDeckTemplate.Location                  = configData.DeckTemplateDir;

                        // A translation replaces the display name; the description is replaced
                        // only when the translated text is non-empty, so an empty translation
                        // keeps whatever description the template already has.
                        if (transkitMetalDeckTemplate.ContainsKey(strID))
                        {
                            MetalDeckTemplate.DisplayName = transkitMetalDeckTemplate[strID][0].Trim();
                            String description = transkitMetalDeckTemplate[strID][1];
                            if (!String.IsNullOrEmpty(description))
                            {
                                MetalDeckTemplate.Description = description;
                            }
                        }

                        //add template to collection
                        if (strID == MetalDeckTemplate.ID)
                        {
                            //update the master template list if it is updated.
                            if (MetalDeckMasterCollection.UpdateMetalDeckTemplateList(MetalDeckTemplate.ShapeID, MetalDeckTemplate.ID))
                            {
                                // Reached only when the ID of the created template equals the
                                // listing's ID attribute and UpdateMetalDeckTemplateList reports
                                // success for this shape; a template whose IDs differ is dropped
                                // without notice.
                                MetalDeckTemplates.Add(MetalDeckTemplate.ID, MetalDeckTemplate);
                            }
                            else
                            {
                                // When the master list does not accept the template, it is still
                                // kept if it is unpublished, while a published one is left out of
                                // the collection.
                                if (MetalDeckTemplate.IsPublished == false)
                                {
                                    MetalDeckTemplates.Add(MetalDeckTemplate.ID, MetalDeckTemplate);
                                }
                            }
                        }
                    } //end of foreach
                } //end of if (docMetalDeckTemplates.DocumentElement.Name != string.Empty)
            }
            catch (System.Exception ex)
            {
                // Templates added before the failing node remain in MetalDeckTemplates, so a false
                // result can come with a partly filled collection.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
                loaded = false;
            }

            // True also when the translation file could not be read, as long as the main listing
            // was processed to its end.
            return loaded;
        }

        /// <summary>
        /// Loads the metal deck master templates.
        /// </summary>
        /// <param name="configData">Pointer to the config data.</param>
        /// <param name="strCulture">The culture code.</param>
        /// <param name="metalDeckMaterTemplates">Pointer to the collection to containt the
        /// read master templates.</param>
        /// <param name="filter">Filter set to be used during load.</param>
        /// <returns>True if successful.</returns>
        private bool LoadMetalDeckMasterTemplates(ScoreConfigData configData, string strCulture, ref CMSSMetalDeckMasterTemplateCollection metalDeckMaterTemplates, SCSFilter filter)
        {
            // Cleared only when the main master listing fails; translation failures do not affect
            // it.
            bool loaded = true;
            // Unlike the other loaders, no separator is inserted here, so DataDir has to end with
            // a backslash for these paths to resolve; for example "Data\" and "Shapes.xml" give
            // "Data\Shapes.xml" and "Data\Transkit\en\Shapes.xml" for culture "en".
            string strMasterTemplateFile = configData.DataDir + configData.DeckShapeFile;
            string strTranskitFile = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckShapeFile;

            // Filled from "Shape" elements of the translation file, with the same name/text pair
            // layout as the other translation dictionaries.
            Dictionary<string, string[]> transkitMetalDeckMasterTemplate = new Dictionary<string, string[]>();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strTranskitFile);
                XmlNodeList MetalDeckMasterTemplates = doc.GetElementsByTagName("Shape");
                foreach (XmlNode item in MetalDeckMasterTemplates)
                {
                    String[] data = new String[2];
                    data[0] = item.Attributes["name"].Value.Trim();
                    data[1] = item.InnerText.Trim();
                    transkitMetalDeckMasterTemplate.Add(item.Attributes["ID"].Value, data);
                }
            }
            catch (System.Exception ex)
            {
                // A failure here is ignored unless RaiseHiddenExceptions is true; masters then
                // keep the names from their definitions.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }


            XmlDocument docMetalDeckMasterTemplate = new XmlDocument();
            try
            {
                docMetalDeckMasterTemplate.Load(strMasterTemplateFile);
                // Every MetalDeckMasterTemplate element anywhere in the listing is visited, in
                // document order.
                XmlNodeList metalDeckTemplateMasters = docMetalDeckMasterTemplate.GetElementsByTagName("MetalDeckMasterTemplate");
                foreach (XmlNode myNode in metalDeckTemplateMasters)
                {
                    string ID               = string.Empty;
                    string DefaultTemplate  = string.Empty;
                    string ParentID         = string.Empty;
                    bool bPublished         = false;

                    // ID is required: a missing attribute makes the indexer return null, reading
                    // Value throws and the load stops with false.
                    ID = myNode.Attributes["ID"].Value.Trim();

                    // The Published attribute is required too; an empty value leaves the master
                    // unpublished, otherwise the trimmed text must be "true" or "false" for
                    // Convert.ToBoolean.
                    if (string.IsNullOrEmpty(myNode.Attributes["Published"].Value.ToString()) == false)
                        bPublished = Convert.ToBoolean(myNode.Attributes["Published"].Value.Trim());

                    XmlNode node;
                    // DefaultTemplate and Parent are optional and stay empty when absent.
                    node = myNode.Attributes.GetNamedItem("DefaultTemplate");
                    if (node != null)
                    {
                        DefaultTemplate = node.Value;
                    }

                    node = myNode.Attributes.GetNamedItem("Parent");
                    if (node != null)
                    {
                        ParentID = node.Value;
                    }

                    // Elements whose trimmed ID is empty are skipped entirely.
                    if (string.Empty != ID)
                    {
                        //if the filter is used
                        bool bLoad = true;
                        // The filter applies only when it is present and lists at least one unit.
                        // A master with a Parent is kept or dropped by its parent's ID, otherwise
                        // by its own ID; for example, a master "M2" with Parent "M1" loads
                        // whenever the filter requires "M1", even if "M2" is not named.
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(ParentID))
                            {
                                if (!filter.IsMetalDeckMasterTemplateRequired(ParentID))
                                {
                                    bLoad = false;
                                }
                            }
                            else
                            {
                                if (!filter.IsMetalDeckMasterTemplateRequired(ID))
                                {
                                    bLoad = false;
                                }
                            }
                        }

                        if (bLoad == true)
                        {
                            // Takes the text of the last "Definition" child; other children are
                            // ignored.
                            string strDefinitionFile = string.Empty;                            
                            foreach (XmlNode myNodeChild in myNode.ChildNodes)
                            {
                                switch (myNodeChild.Name)
                                {
                                    case "Definition":
                                        {
                                            strDefinitionFile = myNodeChild.InnerText;
                                            break;
                                        }
                                }
                            }

                            CMSSMetalDeckMasterTemplate masterTemplate = null;
                            if (string.IsNullOrEmpty(strDefinitionFile) && string.IsNullOrEmpty(ParentID))
                            { //customized template, no real work
                                // Such a placeholder has no properties from a definition file;
                                // only the listing's attributes and any translation are applied to
                                // it below.
                                masterTemplate = new CMSSMetalDeckMasterTemplate();
                            }
                            else if (string.IsNullOrEmpty(ParentID))
                            {
                                // Builds the master from the definition file resolved against
                                // DeckShapeDir, along with its own property translations.
                                masterTemplate = CreateMasterMetalDeckTemplateFromFile(configData, strCulture, strDefinitionFile);
                            }

                            // The listing's ID replaces the ID read from the definition file, so
                            // the collection key and the master's ID always agree.
                            masterTemplate.ID = ID;
                            masterTemplate.DefaultTemplate = DefaultTemplate;
                            masterTemplate.IsPublished = bPublished;

                            // Unlike the template loop, both display name and description are
                            // replaced here, even when the translated description is empty.
                            if (transkitMetalDeckMasterTemplate.ContainsKey(ID))
                            {
                                masterTemplate.DisplayName = transkitMetalDeckMasterTemplate[ID][0].ToString();
                                masterTemplate.Description = transkitMetalDeckMasterTemplate[ID][1].ToString();
                            }

                            // Keyed by the listing ID.
                            metalDeckMaterTemplates.Add(ID, masterTemplate);
                        }
                    }
                } //end of foreach
            }
            catch (System.Exception ex)
            {
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
                // Masters added before the failure stay in the collection, so a false result can
                // come with a partial set.
                loaded = false;
            }

            return loaded;
        }

        /// <summary>
        /// Creates the master metal deck template from a file.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        /// <param name="strFilePathName">The path name of the metal deck template file without the base directory.</param>
        /// <returns>The created metal deck master template.</returns>
        private CMSSMetalDeckMasterTemplate CreateMasterMetalDeckTemplateFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            // DeckShapeDir is concatenated without a separator check, and the translation file
            // mirrors the relative definition path under "Transkit\<culture>\".
            String transkitTemplatePath = configData.DeckShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            // Maps a property ID to its translated name and description text.
            Dictionary<string, string[]> transkitShapeProperty = new Dictionary<string, string[]>();
            XmlDocument transkitDoc = new XmlDocument();
            try
            {
                transkitDoc.Load(transkitTemplatePath);
                XmlNodeList transkitModelPropertys = transkitDoc.GetElementsByTagName("Property");
                foreach (XmlNode item in transkitModelPropertys)
                {
                    String[] data = new String[2];
                    data[0] = item.Attributes["name"].Value.Trim();
                    data[1] = item.InnerText.Trim();
                    transkitShapeProperty.Add(item.Attributes["ID"].Value, data);
                }
            }
            catch (System.Exception ex)
            {
                // A missing or faulty translation file is ignored unless RaiseHiddenExceptions is
                // true; properties then keep their original names.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            //read template
            CMSSMetalDeckMasterTemplate template = null;

            // Remains null unless the definition file loads and its first MetalDeckMasterTemplate
            // element has an ID, so callers can receive null.
            XmlDocument doc = new XmlDocument();
            string strTemplatePathName = configData.DeckShapeDir + strFilePathName;
            try
            {
                doc.Load(strTemplatePathName);
                if (doc.DocumentElement.Name != string.Empty)
                {
                    XmlNodeList templates = doc.GetElementsByTagName("MetalDeckMasterTemplate");                    
                    // Only the first MetalDeckMasterTemplate element is considered, even if the
                    // file holds several.
                    if (templates.Count > 0)
                    {
                        string strID = string.Empty;                        
                        // Without an ID attribute no template is created and null is returned.
                        XmlNode idNode = templates[0].Attributes.GetNamedItem("ID");                                               
                        if (idNode != null)
                        {
                            strID = idNode.Value;
                            //create
                            template = new CMSSMetalDeckMasterTemplate();
                            template.ID = strID;

                            //read in property
                            SCSProperty prop;
                            // GetElementsByTagName searches the whole document, so Property
                            // elements anywhere in the file are read, not only those under the
                            // first template.
                            XmlNodeList propertyNodes = doc.GetElementsByTagName("Property");
                            foreach (XmlNode node in propertyNodes)
                            {
                                // Shape properties are parsed with an empty unit system and no
                                // local convention; a null result from CreateFromXml is skipped.
                                prop = SCSProperty.CreateFromXml(string.Empty, null, (XmlElement)node);                                
                                if (prop != null)
                                {
                                    // The translated name replaces the property's name, and the
                                    // description is replaced only when the translation text is
                                    // non-empty.
                                    if (transkitShapeProperty.ContainsKey(prop.ID))
                                    {
                                        prop.DisplayName = transkitShapeProperty[prop.ID][0].Trim();
                                        String description = transkitShapeProperty[prop.ID][1];
                                        if (!String.IsNullOrEmpty(description))
                                        {
                                            prop.Description = description;
                                        }
                                    }

                                    template.Properties.Add(prop.ID, prop);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception after the template was created still returns that template with the
                // properties read so far; one before creation returns null.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }
            return template;
        }


        /// <summary>
        /// Load the joist types from the XML file.
        /// </summary>
        /// <param name="configData">Pointer to the config data.</param>
        /// <param name="materialTypeList">Pointer to the material type list.</param>
        /// <param name="joistTemplateList">Pointer to the master template list.</param>
        /// <param name="tablePropertyTypeList">Pointer to the tale property types.</param>
        /// <param name="joistTypes">Pointer to the joist type to be loaded.</param>
        /// <param name="filter">The filter to be used for load.</param>
        /// <returns>True if successful.</returns>
        public bool LoadJoistTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList,
                CMSSJoistTemplateCollection joistTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
                ref CMSSJoistTypeCollection joistTypes, SCSFilter filter)
        {
            // Same path scheme as the metal deck templates: a separator is inserted only when
            // DataDir lacks a trailing backslash.
            string strTemplateFile  = "";
            string strTranskitFile  = "";

            if (configData.DataDir.EndsWith("\\"))
            {
                strTemplateFile = configData.DataDir + configData.JoistTypeFile;
                strTranskitFile = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistTypeFile;
            }
            else
            {
                strTemplateFile = configData.DataDir + "\\" + configData.JoistTypeFile;
                strTranskitFile = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.JoistTypeFile;
            }

            // Translations for both joist and girder elements share one dictionary, so an ID that
            // appears under both tags throws on Add and ends the translation pass.
            Dictionary<string, string[]> transkitJoistType = new Dictionary<string, string[]>();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strTranskitFile);
                String[] tagNames = { "JoistType", "GirderType" };
                foreach (string tagName in tagNames)
                {
                    XmlNodeList joistTypes_trans = doc.GetElementsByTagName(tagName);
                    foreach (XmlNode item in joistTypes_trans)
                    {
                        String[] data = new String[2];
                        data[0] = item.Attributes["name"].Value.Trim();
                        data[1] = item.InnerText.Trim();
                        transkitJoistType.Add(item.Attributes["ID"].Value, data);
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            // Joist types are processed before girder types, which fixes the order in which
            // entries reach joistTypes.
            String[] types = { "JoistType", "GirderType" };
            XmlDocument docJoistTypes       = new XmlDocument();
            try
            {
                docJoistTypes.Load(strTemplateFile);
                // An empty or unparsable file throws from Load and goes to the catch, which
                // returns false.
                if (docJoistTypes.DocumentElement.Name != string.Empty)
                {
                    foreach (string aTagName in types)
                    {
                        // Every element with the current tag name is visited, wherever it sits in
                        // the document.
                        XmlNodeList Joists  = docJoistTypes.GetElementsByTagName(aTagName);
                        foreach (XmlNode myNode in Joists)
                        {
                            XmlNode node;

                            //Joist type master parameter
                            CMSSJoistType JoistType = new CMSSJoistType(myNode.Attributes["ID"].Value, tablePropertyTypeList);
                            // The ID attribute read on the line above and the Published attribute
                            // are both required; a missing one throws and the load returns false.
                            // An empty Published value keeps the type's default.
                            if (string.IsNullOrEmpty(myNode.Attributes["Published"].Value.ToString()) == false)
                                JoistType.IsPublished = Convert.ToBoolean(myNode.Attributes["Published"].Value.ToString());
                            // BaseDataVersion is optional and is copied only when present.
                            if (myNode.Attributes.GetNamedItem("BaseDataVersion") != null)
                                JoistType.BaseDataVersion = myNode.Attributes["BaseDataVersion"].Value.ToString();

                            // Unrecognized child elements are ignored; a repeated child of a
                            // single-valued kind overwrites the earlier value.
                            foreach (XmlNode myNodeChild in myNode.ChildNodes)
                            {
                                switch (myNodeChild.Name)
                                {
                                    case "QueryCondition":
                                        {
                                            JoistType.SpecialCondition = myNodeChild.InnerText;
                                            break;
                                        }
                                    case "Template":
                                        {
                                            CMSSJoistTemplate template = null;
                                            // TryGetValue leaves template null when the name is
                                            // unknown; such a type is dropped at the Template
                                            // check below rather than raising an error.
                                            joistTemplateList.InnerCollection.TryGetValue(myNodeChild.InnerText, out template);
                                            JoistType.Template = template;
                                            break;
                                        }

                                    case "MainTableName":
                                        {
                                            JoistType.DBTableName = myNodeChild.InnerText;
                                            break;
                                        }
                                    case "DependencyDefinition":
                                        {
                                            string strTablePropertyType;
                                            string strCondition;
                                            // Each child must carry an ID attribute, while
                                            // Condition is optional. The detail key joins them
                                            // with a dash, so ID "Chord" with Condition "A>0"
                                            // gives key "Chord-A>0", and without a condition the
                                            // key is "Chord-" with an empty condition.
                                            foreach (XmlNode myNodeGrandChild in myNodeChild.ChildNodes)
                                            {
                                                strTablePropertyType = myNodeGrandChild.Attributes.GetNamedItem("ID").Value;
                                                node = myNodeGrandChild.Attributes.GetNamedItem("Condition");
                                                strCondition = string.Empty;
                                                if (node != null)
                                                {
                                                    strCondition = node.Value;
                                                    
                                                }
                                                JoistType.AddDetailTableInfo(strTablePropertyType + "-" + strCondition, strCondition, myNodeGrandChild.InnerText);
                                            }
                                            break;
                                        }
                                    case "DBConnection":
                                        {
                                            JoistType.DBConnectionName = myNodeChild.InnerText;
                                            break;
                                        }
                                    case "ExtendedProperties":
                                        {
                                            // Each child element's tag name becomes a property
                                            // name and its inner text the value.
                                            foreach (XmlNode myNodeGrandChild in myNodeChild.ChildNodes)
                                            {
                                                JoistType.AddProperty(myNodeGrandChild.Name, myNodeGrandChild.InnerText);
                                            }
                                            break;
                                        }
                                }
                            }

                            // The translated name replaces the display name, and the description
                            // is replaced only when its translation is non-empty.
                            if (transkitJoistType.ContainsKey(JoistType.ID))
                            {
                                JoistType.DisplayName = transkitJoistType[JoistType.ID][0].Trim();
                                string description = transkitJoistType[JoistType.ID][1];
                                if (!String.IsNullOrEmpty(description))
                                {
                                    JoistType.Description = description;
                                }
                            }


                            // Case-sensitive comparison with the invariant culture; entries read
                            // under the "GirderType" tag are flagged as girders.
                            if (string.Compare(aTagName, "GirderType", false, CultureInfo.InvariantCulture) == 0)
                            {
                                JoistType.IsGirder = true;
                            }

                            //Only load after the filter.
                            if (JoistType.Template != null)
                            {
                                // A type is added only when its template resolved; with no filter
                                // every such type is added, otherwise IsJoistTypeRequired decides.
                                if (filter == null || (filter != null && filter.IsJoistTypeRequired(JoistType)))
                                    joistTypes.Add(JoistType.ID, JoistType);
                            }
                        } //end of foreach (XmlNode myNode in Joists)
                    } //end of foreach (string aTagName in types)

                } //end of if (docJoistTypes.DocumentElement.Name != string.Empty)
            }
            catch (System.Exception ex)
            {
                // Types added before the failing node stay in joistTypes, so false can come with a
                // partly filled collection.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
                return false;
            }

            // True also when the translation file could not be read.
            return true;
        }

        /// <summary>
        /// This method creates a Joist Template from a file.  The Filename passed
        /// must not include the base directory.
        /// </summary>
        /// <param name="configData">The Score Content Manager config data.</param>
        /// <param name="strMasterTemplate">The Joist Master Template File.</param>
        /// <param name="joistMasterCollection">The Joist Master Template Collection.</param>
        /// <param name="unitSystem">The unit system to be loaded.</param>
        /// <param name="localConvention">Pointer to local convention.</param>
        /// <param name="strFilePathName">The Filename with a relative path.</param>
        /// <returns>The Joist Template created.</returns>
        private CMSSJoistTemplate CreateJoistTemplateFromFile(ScoreConfigData configData, 
            string strMasterTemplate, CMSSJoistMasterTemplateCollection joistMasterCollection,
            string unitSystem, SCSLocalConvention localConvention,
            string strCulture, string strFilePathName)
        {
            string strTemplatePathName;
            string strTranskitPathName;

            // The template and its translation are resolved under JoistTemplateDir, with a
            // separator inserted only when the directory lacks a trailing backslash; for example
            // "Joist" and "K\K1.xml" give "Joist\K\K1.xml" and
            // "Joist\Transkit\<culture>\K\K1.xml".
            if (configData.JoistTemplateDir.EndsWith("\\"))
            {
                strTemplatePathName = configData.JoistTemplateDir + strFilePathName;
                strTranskitPathName = configData.JoistTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            }
            else
            {
                strTemplatePathName = configData.JoistTemplateDir + "\\" + strFilePathName;                
                strTranskitPathName = configData.JoistTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
            }

            // Maps a property ID to its translated name and description text.
            Dictionary<string, string[]> transkitProperty = new Dictionary<string, string[]>();
            XmlDocument transkitDoc = new XmlDocument();
            try
            {
                transkitDoc.Load(strTranskitPathName);
                XmlNodeList transkitPropertys = transkitDoc.GetElementsByTagName("Property");
                foreach (XmlNode item in transkitPropertys)
                {
                    String[] data = new String[2];
                    data[0] = item.Attributes["name"].Value.Trim();
                    data[1] = item.InnerText.Trim();
                    transkitProperty.Add(item.Attributes["ID"].Value, data);
                }
            }
            catch (System.Exception ex)
            {
                // Translation errors are ignored unless RaiseHiddenExceptions is true.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            //read template
            SCSProperty newProperty;
            // Stays null unless the first JoistTemplate element has an ID, so callers can receive
            // null.
            CMSSJoistTemplate template = null;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strTemplatePathName);
                if (doc.DocumentElement.Name != string.Empty)
                {
                    // Only the first JoistTemplate element supplies the ID and geometric unit.
                    XmlNodeList templates = doc.GetElementsByTagName("JoistTemplate");
                    if (templates.Count > 0)
                    {
                        string strID                        = string.Empty;
                        string strGeometricUnit             = string.Empty;
                        XmlNode idNode = templates[0].Attributes.GetNamedItem("ID");
                        // GeoUnit is optional; an empty string is stored when absent.
                        XmlNode geoNode = templates[0].Attributes.GetNamedItem("GeoUnit");
                        if (geoNode != null)
                        {
                            strGeometricUnit = geoNode.Value;
                        }

                        if (idNode != null)
                        {
                            strID = idNode.Value;
                            // The category is set to K here regardless of the file's content.
                            template = new CMSSJoistTemplate(strID, CMSSJoistCategory.K);
                            template.GeometricUnit = strGeometricUnit;

                            //add master template properties.
                            if (joistMasterCollection.ContainsKey(strMasterTemplate))
                            {
                                // Master properties are copied in first, each marked as geometric
                                // and tagged with a "ShapeProperty" attribute, so that same-ID
                                // properties in the file below act as overrides. When the master
                                // name is not in the collection, the template holds only the
                                // file's properties.
                                CMSSJoistMasterTemplate joistMaster = joistMasterCollection[strMasterTemplate];
                                foreach (SCSProperty myProperty in joistMaster.Properties.Values)
                                {
                                    newProperty                 = template.Properties.AddProperty(null, myProperty, null);
                                    newProperty.Category        = SCSPropertyCategory.Geometric;
                                    newProperty.SetAttribute("ShapeProperty", "");
                                }
                            }

                            XmlNodeList properties = doc.GetElementsByTagName("Property");
                            foreach (XmlNode node in properties)
                            {
                                // Unlike master shape properties, template properties are parsed
                                // with the requested unit system and local convention; a null
                                // result is skipped.
                                newProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, (XmlElement)node);
                                if (newProperty != null)
                                {
                                    string strVerification;
                                    string strVariable;
                                    CMSSJoistTemplate detailTemplate = null;

                                    if (transkitProperty.ContainsKey(newProperty.ID))
                                    {
                                        newProperty.DisplayName = transkitProperty[newProperty.ID][0].Trim();
                                        string description = transkitProperty[newProperty.ID][1];
                                        if (!String.IsNullOrEmpty(description))
                                        {
                                            newProperty.Description = description;
                                        }
                                    }

                                    // When the ID already exists, from the master or from an
                                    // earlier Property in this file, the new values are merged
                                    // into the existing property, which is then marked overridden;
                                    // the parsed object itself is not added.
                                    if (template.Properties.ContainsKey(newProperty.ID))
                                    {
                                        SCSProperty myProperty = template.Properties[newProperty.ID];

                                        myProperty.UpdateProperty(newProperty);
                                        myProperty.SetAttribute(SCSProperty.OverriddenPropertyAttribute, "");
                                    }
                                    else
                                    {
                                        template.Properties.Add(newProperty.ID, newProperty);
                                    }

                                    // A VerificationTable attribute names a detail file in a
                                    // "Variable" subfolder, resolved against JoistTemplateDir by
                                    // the detail loader; for example "Web.xml" loads
                                    // "<JoistTemplateDir>\Variable\Web.xml" and attaches it under
                                    // this property's ID.
                                    if (newProperty.CheckAttribute("VerificationTable", ""))
                                    {
                                        strVerification = "Variable\\" + newProperty.Attributes["VerificationTable"];
                                        detailTemplate = this.CreateJoistDetailTemplateFromFile(configData, unitSystem, localConvention, strCulture, strVerification);
                                        template.AddDetailTemplate(newProperty.ID, detailTemplate);
                                    }

                                    // A property may name both a verification table and a variable
                                    // property table, and both are attached under the same
                                    // property ID; a detail load that fails yields null for that
                                    // table.
                                    if (newProperty.CheckAttribute("VariablePropertyTable", ""))
                                    {
                                        strVariable = "Variable\\" + newProperty.Attributes["VariablePropertyTable"];
                                        detailTemplate = this.CreateJoistDetailTemplateFromFile(configData, unitSystem, localConvention, strCulture, strVariable);
                                        template.AddDetailTemplate(newProperty.ID, detailTemplate);
                                    }


                                } //end of property load
                            } //end of foreach
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception after creation returns the template with the properties read so
                // far.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }
            return template;
        }

        /// <summary>
        /// This method creates a detail Joist Template from a file. 
        /// The Filename passed must not include the base directory.
        /// </summary>
        /// <param name="configData">The Score Content Manager config data.</param>
        /// <param name="strFilePathName">The Filename with a relative path.</param>
        /// <returns>The Joist Template created.</returns>
        private CMSSJoistTemplate CreateJoistDetailTemplateFromFile(ScoreConfigData configData, string unitSystem, SCSLocalConvention localConvention,
            string strCulture, string strFilePathName)
        {
            // The relative path from the caller already includes the "Variable\" prefix, and the
            // translation file mirrors it under "Transkit\<culture>\".
            string strTemplatePathName;
            string strTranskitPathName;
            if (configData.JoistTemplateDir.EndsWith("\\"))
            {
                strTemplatePathName = configData.JoistTemplateDir + strFilePathName;
                strTranskitPathName = configData.JoistTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            }
            else
            {
                strTemplatePathName = configData.JoistTemplateDir + "\\" + strFilePathName;
                strTranskitPathName = configData.JoistTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
            }

            // Maps a property ID to its translated name and description text.
            Dictionary<string, string[]> transkitProperty = new Dictionary<string, string[]>();
            XmlDocument transkitDoc = new XmlDocument();
            try
            {
                transkitDoc.Load(strTranskitPathName);
                XmlNodeList transkitPropertys = transkitDoc.GetElementsByTagName("Property");
                foreach (XmlNode item in transkitPropertys)
                {
                    String[] data = new String[2];
                    data[0] = item.Attributes["name"].Value.Trim();
                    data[1] = item.InnerText.Trim();
                    transkitProperty.Add(item.Attributes["ID"].Value, data);
                }
            }
            catch (System.Exception ex)
            {
                // Translation errors are ignored unless RaiseHiddenExceptions is true.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            //read template
            SCSProperty newProperty;
            // Stays null unless the file loads and its first JoistTemplate element has an ID.
            CMSSJoistTemplate template = null;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strTemplatePathName);
                if (doc.DocumentElement.Name != string.Empty)
                {
                    // As with the main template, only the first JoistTemplate element supplies the
                    // ID and geometric unit.
                    XmlNodeList templates = doc.GetElementsByTagName("JoistTemplate");
                    if (templates.Count > 0)
                    {
                        string strID;
                        string strGeometricUnit;
                        XmlNode idNode  = templates[0].Attributes.GetNamedItem("ID");
                        XmlNode geoNode = templates[0].Attributes.GetNamedItem("GeoUnit");
                        
                        strGeometricUnit = string.Empty;
                        if (geoNode != null)
                        {
                            strGeometricUnit = geoNode.Value;
                        }

                        if (idNode != null)
                        {
                            strID = idNode.Value;
                            // Detail templates get no master properties and no nested verification
                            // or variable tables, so detail loading stops at one level.
                            template = new CMSSJoistTemplate(strID, CMSSJoistCategory.K);
                            template.GeometricUnit = strGeometricUnit;
                            XmlNodeList properties = doc.GetElementsByTagName("Property");
                            foreach (XmlNode node in properties)
                            {
                                newProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, (XmlElement)node);
                                if (newProperty != null)
                                {
                                    if (transkitProperty.ContainsKey(newProperty.ID))
                                    {
                                        newProperty.DisplayName = transkitProperty[newProperty.ID][0].Trim();
                                        string description = transkitProperty[newProperty.ID][1];
                                        if (!String.IsNullOrEmpty(description))
                                        {
                                            newProperty.Description = description;
                                        }
                                    }

                                    // A Property ID repeated within the file is merged into the
                                    // first one, which is then marked overridden instead of being
                                    // added twice.
                                    if (template.Properties.ContainsKey(newProperty.ID))
                                    {
                                        SCSProperty myProperty = template.Properties[newProperty.ID];

                                        myProperty.UpdateProperty(newProperty);
                                        myProperty.SetAttribute(SCSProperty.OverriddenPropertyAttribute, "");
                                    }
                                    else
                                    {
                                        template.Properties.Add(newProperty.ID, newProperty);
                                    }                                  
                                } //end of property load
                            } //end of foreach
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception after creation returns the template with the properties read so
                // far; one before creation returns null.
                if (RaiseHiddenExceptions == true)
                    throw new System.Exception(ex.Message, ex);
            }

            // The result is attached to the parent template as is, including null.
            return template;
        }
    }
}
