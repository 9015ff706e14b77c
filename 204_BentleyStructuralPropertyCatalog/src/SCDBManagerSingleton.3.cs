/*
 * Builds the pipe support part of the catalog from XML files: masters, then templates, then types.
 * Each is read from an index file under the data directory, plus a per-culture transkit copy that
 * supplies display names and descriptions by ID. Masters must be loaded first, because a template
 * copies its master's properties from the master collection. Templates must come before types,
 * because a type is kept only when its Template element names a loaded template. Each loader first
 * reads its transkit file into an ID-keyed dictionary and then applies it while building objects.
 * Errors are swallowed unless RaiseHiddenExceptions is set, in which case they are rethrown
 * wrapped.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.ServiceModel.Channels;
    using System.Xml;
    using Bentley.Structural.PropertyCatalog.DBDriver;

    /// <summary>
    /// This calss SCDBManagerSingleton is the main driver of the catalog driver
    /// </summary>
    /// <remarks>This class is a singleton, to get an instance of the class call the getinstance method</remarks>
    public sealed partial class SCDBManagerSingleton
    {
        #region Methods
        #region Pipe Support Template

        /// <summary>
        /// Loads the PipeSupportTemplates from PipeSupportTemplate.xml file.
        /// </summary>
        /// <param name="configData">Catalog Driver configuration data.</param>
        /// <param name="strCulture">Culture name.</param>
        /// <param name="localConvention">meta data for local conversion.</param>
        /// <param name="pipeSupportMasterCollection">pipesupport masters.</param>
        /// <param name="PipeSupportTemplates">V6 Pipe Support Templates.</param>
        /// <param name="filter">The Filter parameter to be passed for loading the Pipe Support Template.</param>
        /// <returns>True if the loading is successful, false otherwise.</returns>
        public bool LoadPipeSupportTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention, ref CMSSPipeSupportMasterCollection pipeSupportMasterCollection, ref CMSSPipeSupportTemplateCollection PipeSupportTemplates, SCSFilter filter)
        {
            // The path is a plain concatenation, so DataDir must already end with a directory
            // separator; DataDir "D\" and file "PipeSupportTemplate.xml" give
            // "D\PipeSupportTemplate.xml".
            string psTemplateFilePath = configData.DataDir + configData.PipeSupportTemplateFile;   //// path to the PipeSupportTemplate.xml
            // The translated copy sits in a Transkit subfolder named by culture, so culture
            // "de-DE" gives DataDir + "Transkit\de-DE\" + the same file name.
            string psTranskitFilePath = configData.DataDir + @"Transkit\" + strCulture + "\\" + configData.PipeSupportTemplateFile;   //// path to the PipeSupportTemplate.xml in the Transkit
            bool result = true;

            ////// Read the display names and descriptions from transkit.
            Dictionary<string, string[]> psTemplates = new Dictionary<string, string[]>();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            // With a null resolver, Load does not fetch external DTDs or entities that the file
            // refers to; the same setting is repeated for every document in this class.
            xmlDocument.XmlResolver = null;

            // The transkit file is optional. A missing file or a malformed entry only ends this
            // read, and entries added before the failure remain. Templates are then built without
            // translations for the rest.
            try
            {
                xmlDocument.Load(psTranskitFilePath);
                System.Xml.XmlNodeList psTemplateNodeList = xmlDocument.GetElementsByTagName("PipeSupportTemplate");

                foreach (System.Xml.XmlNode psTemplateNode in psTemplateNodeList)
                {
                    string[] psTemplate = new string[2];
                    psTemplate[0] = psTemplateNode.Attributes["name"].Value.Trim();
                    psTemplate[1] = psTemplateNode.InnerText.Trim();
                    // Add throws on a duplicate ID, and a missing name or ID attribute throws on
                    // the null access; either case lands in the catch below and stops reading
                    // further translations.
                    psTemplates.Add(psTemplateNode.Attributes["ID"].Value, psTemplate);
                }
            }
            catch (Exception e)
            {
                // With RaiseHiddenExceptions off, the error is dropped and loading goes on. With
                // it on, the original exception becomes the inner exception of a new one that
                // leaves the method.
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            System.Xml.XmlDocument psTemplateDoc = new System.Xml.XmlDocument();
            psTemplateDoc.XmlResolver = null;
            try
            {
                // Unlike the transkit read, an error anywhere in this block abandons all remaining
                // templates and makes the method return false; templates already added stay in the
                // collection.
                psTemplateDoc.Load(psTemplateFilePath);

                if (psTemplateDoc.DocumentElement.Name != string.Empty)
                {
                    // GetElementsByTagName matches PipeSupportTemplate elements at any depth in
                    // the document, not only direct children of the root.
                    System.Xml.XmlNodeList psTemplateNodeList = psTemplateDoc.GetElementsByTagName("PipeSupportTemplate");
                    System.Xml.XmlNode attribNode = null;

                    foreach (System.Xml.XmlNode psTemplateNode in psTemplateNodeList)
                    {
                        // Every value is reset per element, so an attribute present on one
                        // template never carries over to the next one that lacks it.
                        string pstemplateID            = string.Empty;
                        string psMasterID              = string.Empty;
                        string imageFileName_L         = string.Empty;
                        string imageFileName_S         = string.Empty;
                        string pluginName              = string.Empty;
                        string pluginAssemblyName      = string.Empty;
                        string codeBehindFileName      = string.Empty;
                        string codeBehindCodeLanguange = string.Empty;
                        string psDefinitionFile        = string.Empty;
                        string psTemplateUnitSystemString = string.Empty;
                        bool isPublished               = false;

                        ////// Get the attributes
                        attribNode = psTemplateNode.Attributes.GetNamedItem("ID");
                        if (attribNode != null)
                        {
                            pstemplateID = attribNode.InnerText;
                        }

                        attribNode = psTemplateNode.Attributes.GetNamedItem("PipeSupportMaster");
                        if (attribNode != null)
                        {
                            psMasterID = attribNode.InnerText;
                        }

                        attribNode = psTemplateNode.Attributes.GetNamedItem("LargeIcon");
                        if (attribNode != null)
                        {
                            imageFileName_L = attribNode.InnerText;
                        }

                        attribNode = psTemplateNode.Attributes.GetNamedItem("SmallIcon");
                        if (attribNode != null)
                        {
                            imageFileName_S = attribNode.InnerText;
                        }

                        attribNode = psTemplateNode.Attributes.GetNamedItem("UnitSystem");
                        if (attribNode != null)
                        {
                            psTemplateUnitSystemString = attribNode.InnerText;
                        }
                        else
                        {
                            // Templates without a UnitSystem attribute are treated as USCU; this
                            // string is passed on to property parsing in the definition file and
                            // stored on the template.
                            psTemplateUnitSystemString = "USCU";
                        }

                        attribNode = psTemplateNode.Attributes.GetNamedItem("Published");
                        if (attribNode != null)
                        {
                            // Convert.ToBoolean accepts only "True" or "False", ignoring case and
                            // surrounding whitespace. Any other text throws FormatException, which
                            // ends the whole load through the outer catch.
                            isPublished = System.Convert.ToBoolean(attribNode.InnerText);
                        }

                        // SolidPipeSupport is kept as the category when the template has no
                        // Category child.
                        CMSSPipeSupportCategory pipeCategory = CMSSPipeSupportCategory.SolidPipeSupport;
                        ////// Read the template nodes to get other info
                        foreach (System.Xml.XmlNode templateNode in psTemplateNode.ChildNodes)
                        {
                            switch (templateNode.Name)
                            {
                                case "Category":
                                    {
                                        // The comparison is case-sensitive, so "openthinwalled" or
                                        // any unrecognised text yields SolidPipeSupport; if
                                        // several Category children exist, the last one wins.
                                        if (string.Compare(templateNode.InnerText, "OpenThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                        {
                                            pipeCategory = CMSSPipeSupportCategory.OpenThinWalledPipeSupport;
                                        }
                                        else if (string.Compare(templateNode.InnerText, "ClosedThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                        {
                                            pipeCategory = CMSSPipeSupportCategory.ClosedThinWalled;
                                        }
                                        else
                                        {
                                            pipeCategory = CMSSPipeSupportCategory.SolidPipeSupport;
                                        }
                                    }
                                    break;

                                case "Definition":
                                    // The definition file name is relative;
                                    // CreatePipeSupportTemplateFromFile prefixes it with the
                                    // template directory from the configuration.
                                    psDefinitionFile = templateNode.InnerText;
                                    break;
                                case "Plugin":
                                    {
                                        System.Xml.XmlNode pluginTypeAttrib = null;
                                        pluginTypeAttrib = templateNode.Attributes.GetNamedItem("ID");
                                        // A Plugin element without an ID attribute is ignored
                                        // entirely, so its Assembly and CodeBehind children are
                                        // not read and all plugin values stay empty.
                                        if (pluginTypeAttrib == null)
                                        {
                                            break;
                                        }

                                        pluginName = pluginTypeAttrib.Value.Trim();
                                        foreach (System.Xml.XmlNode pluginNode in templateNode.ChildNodes)
                                        {
                                            switch (pluginNode.Name)
                                            {
                                                case "Assembly":
                                                    pluginAssemblyName = pluginNode.InnerText.Trim();
                                                    break;
                                                case "CodeBehind":
                                                    {
                                                        codeBehindFileName = pluginNode.InnerText.Trim();
                                                        // A CodeBehind element must carry a Language
                                                        // attribute. Without it the null access throws, and
                                                        // the outer catch ends the load for every remaining
                                                        // template.
                                                        codeBehindCodeLanguange = pluginNode.Attributes.GetNamedItem("Language").Value.Trim();
                                                    }
                                                    break;
                                            }
                                        }

                                        break;
                                    }
                            }
                        }
                        ////// End Template node
                        /////////// Create the profile from file /////////////////////
                        SCSLocalConvention localLegConvention = null;
                        // Only the STRUCT_CROSS_PipeSupport entry of the conventions is used for
                        // template properties; a null dictionary or a missing key passes null to
                        // the property parser.
                        if (localConvention != null && localConvention.ContainsKey("STRUCT_CROSS_PipeSupport"))
                        {
                            localLegConvention = localConvention["STRUCT_CROSS_PipeSupport"];
                        }

                        // CreatePipeSupportTemplateFromFile returns null when its definition file
                        // fails to load or has no ID, and only that template is then skipped.
                        CMSSPipeSupportTemplate pipeSupportTemplate = this.CreatePipeSupportTemplateFromFile(configData, psMasterID, pipeSupportMasterCollection, psTemplateUnitSystemString, localLegConvention, strCulture, psDefinitionFile, pipeCategory);
                        if (pipeSupportTemplate == null)
                        {
                            continue;
                        }

                        // Both icons are always assigned explicitly, so a template without the
                        // attribute gets an empty string rather than an unset value.
                        if (!string.IsNullOrEmpty(imageFileName_L))
                        {
                            pipeSupportTemplate.IconLarge = imageFileName_L;
                        }
                        else
                        {
                            pipeSupportTemplate.IconLarge = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(imageFileName_S))
                        {
                            pipeSupportTemplate.IconSmall = imageFileName_S;
                        }
                        else
                        {
                            pipeSupportTemplate.IconSmall = string.Empty;
                        }

                        // Location comes from the target collection's TemplateDir, while
                        // DefinitionFile keeps the relative name read from the index file.
                        pipeSupportTemplate.Location = PipeSupportTemplates.TemplateDir;
                        pipeSupportTemplate.DefinitionFile = psDefinitionFile;
                        pipeSupportTemplate.PluginName = pluginName;
                        pipeSupportTemplate.PluginAssemblyName = pluginAssemblyName;
                        pipeSupportTemplate.CodeBehindFileName = codeBehindFileName;
                        pipeSupportTemplate.CodeBehindLanguage = codeBehindCodeLanguange;
                        pipeSupportTemplate.PipeSupportMasterID = psMasterID;
                        pipeSupportTemplate.UnitSystem = psTemplateUnitSystemString;
                        pipeSupportTemplate.IsPublished = isPublished;
                        pipeSupportTemplate.Location = PipeSupportTemplates.TemplateDir;
                        // Translations are found by the ID attribute from the index file; without
                        // an entry, the display name and description keep whatever the template
                        // object already holds.
                        if (psTemplates.ContainsKey(pstemplateID))
                        {
                            pipeSupportTemplate.DisplayName = psTemplates[pstemplateID][0].Trim();
                            string pipeDescription = psTemplates[pipeSupportTemplate.ID][1];
                            // An empty transkit text leaves the description unchanged, while the
                            // display name is replaced in any case.
                            if (!string.IsNullOrEmpty(pipeDescription))
                            {
                                pipeSupportTemplate.Description = pipeDescription;
                            }
                        }

                        ////// Add it to the collection
                        if (pstemplateID == pipeSupportTemplate.ID)
                        {
                            // The template is kept only when the index ID equals the ID inside its
                            // definition file; index ID "PS1" pointing at a definition with ID
                            // "PS2" is not added.
                            PipeSupportTemplates.Add(pipeSupportTemplate.ID, pipeSupportTemplate);
                        }
                        ////// End for first node
                    }

                    ////// End for each template in the file
                }
                ////// End Document Check
                ////// End of Try
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                // Only errors in the main index file set false; errors in the transkit read above
                // never change the result.
                result = false;
            }

            return result;
        }
        #endregion Pipe Support Template

        #region Create the Pipe Support Template

        /// <summary>
        /// Create Pipe Support Template from XML file.
        /// </summary>
        /// <param name="configData">Catalog Driver configuration data.</param>
        /// <param name="strParentPipeSupportMaster">parent pipesupport master id.</param>
        /// <param name="pipeSupportMasterCollection">parent pipesupport master .</param>
        /// <param name="unitSystem">unit system.</param>
        /// <param name="localConvention">meta data for local conversion.</param>
        /// <param name="strCulture">Culture name.</param>
        /// <param name="strFilePathName">file path of the Pipe Support Template to be loaded.</param>
        /// <param name="category">category of the Pipe Support Template to be loaded.</param>
        /// <returns>CMSS pipesupport template.</returns>
        private CMSSPipeSupportTemplate CreatePipeSupportTemplateFromFile(ScoreConfigData configData, string strParentPipeSupportMaster, CMSSPipeSupportMasterCollection pipeSupportMasterCollection, string unitSystem, SCSLocalConvention localConvention, string strCulture, string strFilePathName, CMSSPipeSupportCategory category)
        {
            // Definitions are resolved against PipeSupportTemplateDir rather than DataDir, and
            // their translated copy sits in that directory's Transkit\<culture> folder.
            string psFilePath            = configData.PipeSupportTemplateDir + strFilePathName;
            string psFileTranskitPath    = configData.PipeSupportTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;  ////  path to the profile .xml file in the transkit

            //// Read the display name and descriptions from transkit.
            Dictionary<string, string[]> psProperties = new Dictionary<string, string[]>();      
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.XmlResolver = null;

            // As with the index transkit, a read failure here only loses property translations,
            // keeping those read before it, unless RaiseHiddenExceptions is set.
            try
            {
                xmlDocument.Load(psFileTranskitPath);
                System.Xml.XmlNodeList profileNodeList = xmlDocument.GetElementsByTagName("Property");

                foreach (System.Xml.XmlNode profileNode in profileNodeList)
                {
                    string[] psProperty = new string[2];
                    psProperty[0] = profileNode.Attributes["name"].Value.Trim();
                    psProperty[1] = profileNode.InnerText.Trim();
                    psProperties.Add(profileNode.Attributes["ID"].Value, psProperty);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // The template is created only once the first PipeSupportTemplate element proves to
            // have an ID, so a file without one returns null.
            CMSSPipeSupportTemplate pipeSupportTemplate = null;
            System.Xml.XmlDocument psTemplateDoc = new System.Xml.XmlDocument();
            psTemplateDoc.XmlResolver = null;
            // If an exception occurs after the template object is created, the catch does not
            // reset it. The caller then receives the template holding the properties added so far.
            try
            {
                psTemplateDoc.Load(psFilePath);
                if (psTemplateDoc.DocumentElement.Name != string.Empty)
                {
                    System.Xml.XmlNodeList psTemplateNodeList = psTemplateDoc.GetElementsByTagName("PipeSupportTemplate");
                    if (psTemplateNodeList.Count > 0)
                    {
                        string geometricUnit = string.Empty;
                        // Only the first PipeSupportTemplate element supplies the ID and GeoUnit;
                        // any further elements with that name are not read for these values.
                        System.Xml.XmlNode psTemplateIdNode = psTemplateNodeList[0].Attributes.GetNamedItem("ID");
                        System.Xml.XmlNode psTemplateGeoUnitNode = psTemplateNodeList[0].Attributes.GetNamedItem("GeoUnit");
                        if (psTemplateGeoUnitNode != null)
                        {
                            // GeoUnit is optional; without it GeometricUnit is set to an empty
                            // string.
                            geometricUnit = psTemplateGeoUnitNode.Value;
                        }

                        if (psTemplateIdNode != null)
                        {
                            string psTemplateID = psTemplateIdNode.Value;
                            pipeSupportTemplate = new CMSSPipeSupportTemplate(psTemplateID, category);
                            pipeSupportTemplate.GeometricUnit = geometricUnit;

                            // An unknown or empty master ID means no inherited properties, and the
                            // template then holds only those from its own file.
                            if (pipeSupportMasterCollection.ContainsKey(strParentPipeSupportMaster))
                            {
                                CMSSPipeSupportMaster master = pipeSupportMasterCollection[strParentPipeSupportMaster];
                                foreach (SCSProperty pro in master.Properties.Values)
                                {
                                    // Master properties are added first, so properties with the
                                    // same ID in the definition file below override them instead
                                    // of being added twice.
                                    SCSProperty tmpPro = pipeSupportTemplate.Properties.AddProperty(null, pro, null);
                                    // Each inherited property is forced into the Geometric
                                    // category and tagged PipeSupportMasterProperty to mark where
                                    // it came from.
                                    tmpPro.Category = SCSPropertyCategory.Geometric;
                                    tmpPro.SetAttribute("PipeSupportMasterProperty", string.Empty);
                                }
                            }

                            // Every Property element anywhere in the definition is read, including
                            // nested ones.
                            System.Xml.XmlNodeList legNodeList = psTemplateDoc.GetElementsByTagName("Property");

                            //// Add and overload properties
                            foreach (System.Xml.XmlNode legNode in legNodeList)
                            {
                                // Each element is parsed with the template's unit system and the
                                // cross-section local convention; a null result is skipped without
                                // error.
                                SCSProperty property = SCSProperty.CreateFromXml(unitSystem, localConvention, (XmlElement)legNode);
                                if (property != null)
                                {
                                    //// Get the displayname and description if exist.
                                    if (psProperties.ContainsKey(property.ID))
                                    {
                                        property.DisplayName = psProperties[property.ID][0].Trim();
                                        string pipeDescription = psProperties[property.ID][1];
                                        if (!string.IsNullOrEmpty(pipeDescription))
                                        {
                                            property.Description = pipeDescription;
                                        }
                                    }

                                    // A property whose ID came from the master is updated in place
                                    // and flagged with OverriddenPropertyAttribute. For example, a
                                    // master property W plus a template W gives one W marked
                                    // overridden, while a template-only H is added and tagged
                                    // TemplateProperty.
                                    if (pipeSupportTemplate.Properties.ContainsKey(property.ID))
                                    {
                                        SCSProperty currentProp = pipeSupportTemplate.Properties[property.ID];
                                        currentProp.UpdateProperty(property);
                                        currentProp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {
                                        pipeSupportTemplate.Properties.Add(property.ID, property);
                                        // The stored property is read back by ID before it is
                                        // tagged.
                                        SCSProperty currentProp = pipeSupportTemplate.Properties[property.ID];
                                        currentProp.SetAttribute("TemplateProperty", string.Empty);
                                    }
                                }
                            }
                            //// End for properties loop

                            //// Add properties to ignore
                            System.Xml.XmlNodeList ignoreStockPropList = psTemplateDoc.GetElementsByTagName("IgnoreStockProperty");
                            foreach (System.Xml.XmlNode ignoreStockPropNode in ignoreStockPropList)
                            {
                                // Each IgnoreStockProperty element contributes its raw, untrimmed
                                // text.
                                pipeSupportTemplate.IgnoreStockProperty.Add(ignoreStockPropNode.InnerText);
                            }

                            //// End of Properties reading 
                        }

                        //// End of template ID check
                    }

                    //// End of template check
                }

                //// End Document Check       
            }
            catch (Exception e)
            {
                // Errors are swallowed unless RaiseHiddenExceptions is set. The result then tells
                // apart only "no template" (null) and a template that may be partly filled.
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return pipeSupportTemplate;
        }
        #endregion Create the Pipe Support Template

        #region PipeSupportType
        /// <summary>
        /// Loads the Pipe Support types from file.
        /// </summary>
        /// <param name="configData">Catalog Driver configuration data.</param>
        /// <param name="strCulture">Culture name.</param>
        /// <param name="materialTypeList">material types.</param>
        /// <param name="pipeSUpportTemplateList">list of pipe support templates.</param>
        /// <param name="tablePropertyTypeList">table property types.</param>
        /// <param name="pipeSupportTypes">pipesupport types.</param>
        /// <param name="filter">The filter parameter which is to be passsed while reading Pipe Support Type</param>
        /// <returns>True if the loading is successful, false otherwise.</returns>
        public bool LoadPipeSupportTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList, CMSSPipeSupportTemplateCollection pipeSUpportTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList, ref CMSSPipeSupportTypeCollection pipeSupportTypes, SCSFilter filter)
        {
            // Both paths follow the same DataDir and Transkit\<culture> layout as the template
            // index file, using the configured type file name.
            string psTypeFilePath     = configData.DataDir + configData.PipeSupportTypeFile;   //// path to the PipeSupportType.xml 
            string psTypeTranskitPath = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.PipeSupportTypeFile;   //// path to the PipeSupportType.xml in the transkit

            ////// Read the display name and descriptions from transkit.
            Dictionary<string, string[]> psTypes = new Dictionary<string, string[]>();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.XmlResolver = null;
            // A missing or malformed transkit only loses translations, keeping the entries read
            // before the failure.
            try
            {
                xmlDocument.Load(psTypeTranskitPath);
                System.Xml.XmlNodeList profileTypeNodeList = xmlDocument.GetElementsByTagName("PipeSupportType");

                foreach (System.Xml.XmlNode profileTypeNode in profileTypeNodeList)
                {
                    string[] profileType = new string[2];
                    profileType[0] = profileTypeNode.Attributes["name"].Value.Trim();
                    profileType[1] = profileTypeNode.InnerText.Trim();
                    psTypes.Add(profileTypeNode.Attributes["ID"].Value, profileType);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            System.Xml.XmlDocument psTypeDoc = new System.Xml.XmlDocument();
            psTypeDoc.XmlResolver = null;
            try
            {
                // Any exception below, including a missing ID or Published attribute on one type,
                // ends the loop and returns false; types added before the failure remain in
                // pipeSupportTypes.
                psTypeDoc.Load(psTypeFilePath);
                if (psTypeDoc.DocumentElement.Name != string.Empty)
                {
                    System.Xml.XmlNodeList psTypeNodeList = psTypeDoc.GetElementsByTagName("PipeSupportType");
                    foreach (System.Xml.XmlNode psTypeNode in psTypeNodeList)
                    {
                        // The ID attribute is required, since a missing one throws on the null
                        // access. The same table property type collection is handed to every type.
                        CMSSPipeSupportType pipeSupportType = new CMSSPipeSupportType(psTypeNode.Attributes["ID"].Value, tablePropertyTypeList);
                        // Published must be present as an attribute. If it is empty, IsPublished
                        // keeps its default; any other text goes through Convert.ToBoolean and
                        // must parse.
                        if (!string.IsNullOrEmpty(psTypeNode.Attributes["Published"].Value.ToString()))
                        {
                            pipeSupportType.IsPublished = System.Convert.ToBoolean(psTypeNode.Attributes["Published"].Value.ToString());
                        }

                        // Child elements are matched by name and unknown names are ignored. A
                        // repeated child such as Template overwrites the earlier value, while
                        // ApplicableMaterials appends to the list.
                        foreach (System.Xml.XmlNode psTypeAttribNode in psTypeNode.ChildNodes)
                        {
                            switch (psTypeAttribNode.Name)
                            {
                                case "QueryCondition":
                                    pipeSupportType.SpecialCondition = psTypeAttribNode.InnerText;
                                    break;
                                case "Template":
                                {
                                    CMSSPipeSupportTemplate template = null;
                                    // TryGetValue leaves template null when the named template was
                                    // not loaded, for example because LoadPipeSupportTemplates
                                    // dropped it; such a type is discarded at the end.
                                    pipeSUpportTemplateList.InnerCollection.TryGetValue(psTypeAttribNode.InnerText, out template);
                                    pipeSupportType.Template = template;
                                    break;
                                }
                                case "DBTableName":
                                    pipeSupportType.DBTableName = psTypeAttribNode.InnerText;
                                    break;
                                case "DBConnection":
                                    pipeSupportType.DBConnectionName = psTypeAttribNode.InnerText;
                                    break;
                                case "DefaultMaterialType":
                                    pipeSupportType.AssociatedMaterialTypeID = psTypeAttribNode.InnerText;
                                    break;
                                case "DefaultMaterial":
                                    pipeSupportType.DefaultMaterialID = psTypeAttribNode.InnerText;
                                    break;
                                case "DesignationPattern":
                                    pipeSupportType.DesignationPattern = psTypeAttribNode.InnerText;
                                    break;
                                case "ApplicableMaterials":
                                    {
                                        string applicableMaterials = psTypeAttribNode.InnerText;
                                        if (string.IsNullOrEmpty(applicableMaterials))
                                        {
                                            break;
                                        }

                                        // The list is split on commas without trimming, so "A, B"
                                        // yields "A" and " B", and "A,,B" yields an empty middle
                                        // entry.
                                        string[] materialList = applicableMaterials.Split(new char[] { ',' });
                                        for (int i = 0; i < materialList.Length; i++)
                                        {
                                            pipeSupportType.ApplicableMaterials.Add(materialList[i]);
                                        }

                                        break;
                                    }
                                case "ExtendedProperties":
                                    foreach (System.Xml.XmlNode propNode in psTypeAttribNode.ChildNodes)
                                    {
                                        // Each child node's name becomes the property key and its
                                        // text the value; an XML comment inside the element would
                                        // arrive here named "#comment".
                                        pipeSupportType.AddProperty(propNode.Name, propNode.InnerText);
                                    }

                                    break;
                            }
                        }

                        //// Get the displayname and description from transkit.
                        if (psTypes.ContainsKey(pipeSupportType.ID))
                        {
                            pipeSupportType.DisplayName = psTypes[pipeSupportType.ID][0].Trim();
                            string pipeDescription = psTypes[pipeSupportType.ID][1];
                            if (!string.IsNullOrEmpty(pipeDescription))
                            {
                                pipeSupportType.Description = pipeDescription;
                            }
                        }

                        // A type is kept only when its Template resolved, so a type naming an
                        // unloaded template, or having no Template child, is not added.
                        if (pipeSupportType.Template != null)
                        {
                            pipeSupportTypes.Add(pipeSupportType.ID, pipeSupportType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }

                return false;
            }

            return true;
        }
        #endregion PipeSupportType
        #region PipeSupportMaster

        /// <summary>
        /// Loads pipesupports from xml
        /// </summary>
        /// <param name="configData">Catalog Driver configuration data.</param>
        /// <param name="strCulture">Culture name.</param>
        /// <param name="pipeSupports">the masters instance to fill.</param>
        /// <param name="filter">The Filter parameter to be passed for loading the Pipe Support Mastr.</param>
        /// <returns>true if successfull.</returns>
        private bool LoadPipeSupportMasters(ScoreConfigData configData, string strCulture, ref CMSSPipeSupportMasterCollection pipeSupports, SCSFilter filter)
        {
            // Stays true unless the main master file fails; transkit errors never change it.
            bool result = true;
            string psFilePath       = configData.DataDir + configData.PipeSupportMasterFile;  //// Path to the PipeSupportMaster.xml
            string psTranskitFile   = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.PipeSupportMasterFile;  //// Path to the PipeSupportMaster.xml in Transkit 

            ////// Read the display name and descriptions from transkit.
            Dictionary<string, string[]> psMasters = new Dictionary<string, string[]>();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.XmlResolver = null;
            // A missing transkit or a bad entry only loses translations, keeping the entries read
            // before the failure.
            try
            {
                xmlDocument.Load(psTranskitFile);
                System.Xml.XmlNodeList psMasterNodeList = xmlDocument.GetElementsByTagName("PipeSupport");

                foreach (System.Xml.XmlNode psMasterNode in psMasterNodeList)
                {
                    string[] psMaster = new string[2];
                    psMaster[0] = psMasterNode.Attributes["name"].Value.Trim();
                    psMaster[1] = psMasterNode.InnerText.Trim();
                    psMasters.Add(psMasterNode.Attributes["ID"].Value, psMaster);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            System.Xml.XmlDocument psMasterDoc = new System.Xml.XmlDocument();
            psMasterDoc.XmlResolver = null;
            try
            {
                // A missing ID or Published attribute, an invalid Published value, or an error
                // while adding a master ends the whole loop and yields false; masters already
                // added stay in the collection.
                psMasterDoc.Load(psFilePath);
                System.Xml.XmlNodeList psMasterNodeList = psMasterDoc.GetElementsByTagName("PipeSupportMaster");

                foreach (System.Xml.XmlNode psMasterNode in psMasterNodeList)
                {
                    string psMasterID = string.Empty;
                    string psMasterDefFile = string.Empty;
                    string defaultPsTemplate = string.Empty;
                    string parentID = string.Empty;
                    bool published = false;

                    // ID and Published are required attributes; a missing one throws on the null
                    // access, and the ID is trimmed before use.
                    psMasterID = psMasterNode.Attributes["ID"].Value.Trim();
                    // An empty Published value leaves published false; non-empty text must parse
                    // as a boolean.
                    if (!string.IsNullOrEmpty(psMasterNode.Attributes["Published"].Value.ToString()))
                    {
                        published = System.Convert.ToBoolean(psMasterNode.Attributes["Published"].Value.Trim());
                    }

                    // DefaultTemplate and Parent are optional and stay empty strings when absent.
                    System.Xml.XmlNode attribNode = psMasterNode.Attributes.GetNamedItem("DefaultTemplate");
                    if (attribNode != null)
                    {
                        defaultPsTemplate = attribNode.Value;
                    }

                    attribNode = psMasterNode.Attributes.GetNamedItem("Parent");
                    if (attribNode != null)
                    {
                        parentID = attribNode.Value;
                    }

                    // A master whose trimmed ID is empty is skipped without error.
                    if (string.Empty != psMasterID)
                    {
                        bool parentMember = true;
                        // With a filter holding at least one filter unit, masters that have a
                        // Parent are excluded and only root masters load; with no filter or an
                        // empty one, every master loads.
                        if (filter != null && filter.FilterUnits.Count() > 0 && !string.IsNullOrEmpty(parentID))
                        {
                            parentMember = false;
                        }

                        if (parentMember)
                        {
                            foreach (System.Xml.XmlNode childNode in psMasterNode.ChildNodes)
                            {
                                switch (childNode.Name)
                                {
                                    case "Definition":
                                        psMasterDefFile = psMasterNode.InnerText;
                                        break;
                                }
                            }

                            CMSSPipeSupportMaster pipeSupportMaster = null;

                            // A master is built in one of three ways. With no definition and no
                            // parent it starts empty. With a parent it copies the parent's
                            // properties, even if a definition was also named. Otherwise it is
                            // read from its definition file.
                            if ((string.IsNullOrEmpty(psMasterDefFile)) && string.IsNullOrEmpty(parentID))
                            {
                                pipeSupportMaster = new CMSSPipeSupportMaster();
                            }
                            else if (!string.IsNullOrEmpty(parentID))
                            {
                                // The parent must appear earlier in the file, because only masters
                                // already added can be found; otherwise null is returned and the
                                // master is skipped.
                                pipeSupportMaster = this.CreatePipeSupportMasterFromParent(parentID, pipeSupports);
                            }
                            else
                            {
                                pipeSupportMaster = this.CreatePipeSupportMasterFromFile(configData, strCulture, psMasterDefFile);
                            }

                            // A master that could not be built, from an unknown parent or an
                            // unreadable definition, is skipped and the load goes on.
                            if (pipeSupportMaster == null)
                            {
                                continue;
                            }

                            // The ID from this index file replaces whatever ID the definition file
                            // set.
                            pipeSupportMaster.ID = psMasterID;
                            pipeSupportMaster.DefaultTemplate = defaultPsTemplate;
                            pipeSupportMaster.IsPublished = published;
                            // The parent ID is recorded on the master alongside the properties
                            // copied from that parent.
                            pipeSupportMaster.PaterntShapID = parentID;
                            ////// Get the displayname and description if exist.
                            if (psMasters.ContainsKey(psMasterID))
                            {
                                // Unlike the template and type loaders, the description is
                                // assigned even when the transkit text is empty.
                                pipeSupportMaster.DisplayName = psMasters[psMasterID][0].ToString();
                                pipeSupportMaster.Description = psMasters[psMasterID][1].ToString();
                            }

                            ////// End for parent
                            pipeSupports.Add(psMasterID, pipeSupportMaster);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(ex.Message, ex);
                }

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Create pipesupport Master from file.
        /// </summary>
        /// <param name="configData">Catalog Driver configuration data.</param>
        /// <param name="strCulture">Culture name.</param>
        /// <param name="strFilePathName">file path name.</param>
        /// <returns>the created pipesupport master.</returns>
        private CMSSPipeSupportMaster CreatePipeSupportMasterFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            // Definitions resolve against PipeSupportMasterDir, and their property translations
            // come from that directory's Transkit\<culture> copy.
            string psFilePath         = configData.PipeSupportMasterDir + strFilePathName;
            string psFileTranskitPath = configData.PipeSupportMasterDir + "Transkit\\" + strCulture + "\\" + strFilePathName;  ////  path to the Master .xml file in the transkit

            ////// Read the display name and descriptions from transkit.
            Dictionary<string, string[]> psProperties = new Dictionary<string, string[]>();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.XmlResolver = null;
            // A failed transkit read only loses property translations unless RaiseHiddenExceptions
            // is set.
            try
            {
                xmlDocument.Load(psFileTranskitPath);
                System.Xml.XmlNodeList propertyNodeList = xmlDocument.GetElementsByTagName("Property");
                foreach (System.Xml.XmlNode propNode in propertyNodeList)
                {
                    string[] profileType = new string[2];
                    profileType[0] = propNode.Attributes["name"].Value.Trim();
                    profileType[1] = propNode.InnerText.Trim();
                    psProperties.Add(propNode.Attributes["ID"].Value, profileType);
                }
            }
            catch (Exception e)
            {
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // Stays null unless the file has a PipeSupportMaster element carrying an ID, and the
            // caller then skips this master.
            CMSSPipeSupportMaster psMaster = null;
            System.Xml.XmlDocument psMasterDoc = new System.Xml.XmlDocument();
            psMasterDoc.XmlResolver = null;
            try
            {
                psMasterDoc.Load(psFilePath);
                if (!string.IsNullOrEmpty(psMasterDoc.DocumentElement.Name))
                {
                    System.Xml.XmlNodeList psMasterNodeList = psMasterDoc.GetElementsByTagName("PipeSupportMaster");
                    if (psMasterNodeList.Count > 0)
                    {
                        // Only the first PipeSupportMaster element supplies the ID and the
                        // formation attribute.
                        System.Xml.XmlNode attribNode = psMasterNodeList[0].Attributes.GetNamedItem("ID");
                        if (attribNode != null)
                        {
                            System.Xml.XmlNode formationAttrib = psMasterNodeList[0].Attributes.GetNamedItem("formation");
                            string strPsMasterID = attribNode.Value;
                            // A formation value equal to "cold" (case-sensitive) selects the
                            // constructor taking true; any other value, or no attribute, uses the
                            // default constructor.
                            if (formationAttrib != null && string.Compare(formationAttrib.Value, "cold", false, CultureInfo.InvariantCulture) == 0)
                            {
                                psMaster = new CMSSPipeSupportMaster(true);
                                psMaster.ID = strPsMasterID;
                            }
                            else
                            {
                                psMaster = new CMSSPipeSupportMaster();
                                psMaster.ID = strPsMasterID;
                            }

                            // Every Property element in the file becomes a master property, at any
                            // depth.
                            System.Xml.XmlNodeList propList = psMasterDoc.GetElementsByTagName("Property");

                            //// Add and overload properties
                            foreach (System.Xml.XmlNode propNode in propList)
                            {
                                // Master properties are parsed with an empty unit system and no
                                // local convention, unlike template properties, which get both.
                                SCSProperty property = SCSProperty.CreateFromXml(string.Empty, null, (System.Xml.XmlElement)propNode);
                                if (property != null)
                                {
                                    //// Get displayname and description if exist.
                                    if (psProperties.ContainsKey(property.ID))
                                    {
                                        property.DisplayName = psProperties[property.ID][0].Trim();
                                        string propertyDescription = psProperties[property.ID][1];
                                        if (!string.IsNullOrEmpty(propertyDescription))
                                        {
                                            property.Description = propertyDescription;
                                        }
                                    }

                                    // Properties are added directly by ID, with no override or
                                    // tagging step as in templates.
                                    psMaster.Properties.Add(property.ID, property);
                                }
                            }

                            //// End for properties
                        }
                    }
                }

                ////// End Document Check       
            }
            catch (Exception ex)
            {
                // An error after the master is created leaves it non-null, so the caller receives
                // the properties read so far.
                if (this.RaiseHiddenExceptions)
                {
                    throw new System.Exception(ex.Message, ex);
                }
            }

            return psMaster;
        }
        /// <summary>
        /// Create pipesupport Master from parent .
        /// </summary>
        /// <param name="parentID">id of the parent pipesupport master.</param>
        /// <param name="pipeSupports">pipeSupports masters.</param>
        /// <returns>the created pipesupport master, null if the parent is not found.</returns>
        private CMSSPipeSupportMaster CreatePipeSupportMasterFromParent(string parentID, CMSSPipeSupportMasterCollection pipeSupports)
        {
            CMSSPipeSupportMaster child    = null;
            CMSSPipeSupportMaster parent   = null;
            // Only a parent already in the collection can serve; an unknown ID leaves the child
            // null.
            if (pipeSupports.ContainsKey(parentID))
            {
                child = new CMSSPipeSupportMaster();
                parent = pipeSupports[parentID];
                foreach (SCSProperty property in parent.Properties.Values)
                {
                    // The child gets each parent property through AddProperty; its ID, default
                    // template and other fields are set by the caller afterwards.
                    child.Properties.AddProperty(null, property, null);
                }
            }

            return child;
        }
        #endregion PipeSupportMaster
        #endregion Methods
    }
}
