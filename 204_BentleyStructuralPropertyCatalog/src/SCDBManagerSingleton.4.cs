/*
 * Reads the XML catalogs of material templates, material types, section templates and local
 * conventions. Each catalog can have a per-culture description file under Transkit\<culture>\ that
 * supplies display names and descriptions keyed by ID. Every loader first fills an ID-to-{name,
 * description} dictionary from that localized file. It then walks the definition file, builds one
 * object per element, overlays any localized text, and adds the object to the caller's ref
 * collection. Section and material templates draw on the matching part of a local convention set,
 * and material types look their template up in an already loaded template collection, so templates
 * must be loaded before types. Errors are dropped unless RaiseHiddenExceptions is set: a failed
 * description file only leaves names untranslated, while a failed definition file makes the loader
 * return false and keeps whatever it added before the failure.
 */
using Bentley.Structural.PropertyCatalog.DBDriver;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Manages Material and Cross-Section templates
    /// </summary>
    public sealed partial class SCDBManagerSingleton
    {
        /// <summary>
        /// Open the Materials xml file and merge with the localized description file. 
        /// The files are merged together into MaterialTemplates.
        /// </summary>
        private bool LoadMaterialTemplates(ScoreConfigData configData, String currentCulture, SCSLocalConventionDefinitions localConvention, ref SCSMaterialTemplateCollection MaterialTemplates, SCSFilter filter)
        {
            // Paths are built by plain string concatenation, so DataDir must end in a separator.
            // For example, DataDir "Data\", file "Materials.xml" and culture "de-DE" give
            // "Data\Materials.xml" and "Data\Transkit\de-DE\Materials.xml".
            String MaterialTempFilePathName = configData.DataDir + configData.MaterialtemplateDefFile;
            String MaterialTempDescFilePathName = configData.DataDir + @"Transkit\" + currentCulture + @"\" + configData.MaterialtemplateDefFile;
            bool returnValue = true;

            // Maps a template ID to {display name, description}. It is filled from the localized
            // file and consulted after each template is built, so a template with no entry here
            // keeps the name its definition gave it.
            System.Collections.Generic.Dictionary <string, string[]> MaterialncDescriptionList = new System.Collections.Generic.Dictionary <string, string[]>();

            // read description list file name localized prior to the other dgn file
            XmlDocument MaterialDescDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            MaterialDescDoc.XmlResolver = null;
            try
            {

                // A missing or unreadable localized file is not fatal. The catch below leaves the
                // dictionary empty or partly filled, and loading goes on with untranslated names.
                MaterialDescDoc.Load(MaterialTempDescFilePathName);
                XmlNodeList xMlDescNode = MaterialDescDoc.GetElementsByTagName("MaterialTemplate");

                foreach (XmlNode xNode in xMlDescNode)
                {
                    string[] strNameDesc = new string[2];
                    // An element without a name attribute throws here, and one without ID, or with
                    // an ID already seen, throws at the Add below. Either case ends the
                    // description pass at that element and keeps the entries added so far.
                    strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                    // InnerText joins all text inside the element, so any nested markup is
                    // flattened into one description string.
                    strNameDesc[1] = xNode.InnerText.Trim();

                    MaterialncDescriptionList.Add(xNode.Attributes["ID"].Value, strNameDesc);
                }
            }
            catch (System.Exception convertException)
            {
                // The error reaches the caller only when RaiseHiddenExceptions is set, rewrapped
                // with the same message and the original as inner exception. Otherwise it is
                // dropped and returnValue stays true, because localization is optional.
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(convertException.Message, convertException);
                }
            }


            XmlDocument MaterialDefDoc = new XmlDocument();// declare a XML document
            MaterialDefDoc.XmlResolver = null;
            {
                // Every failure in the definition pass, including the missing-attribute and null
                // cases noted below, lands in this one catch, so a single bad element stops all
                // later elements from loading.
                try// in case the loading function doesn't work
                {
                    //Material template definition
                    MaterialDefDoc.Load(MaterialTempFilePathName);// load the XML document

                    if (MaterialDefDoc.DocumentElement.Name != "")// check if the xmldoc contain any data
                    {
                        // GetElementsByTagName searches the whole document, so MaterialTemplate
                        // elements at any depth are read, in document order.
                        XmlNodeList materialNodes = MaterialDefDoc.GetElementsByTagName("MaterialTemplate");//require the structural material templates

                        //parent node
                        XmlNode parentNode = null;


                        // get each of the material template nodes
                        foreach (XmlNode node in materialNodes)
                        {

                            //property id
                            string id = String.Empty;
                            // Each of these stays empty when its element is absent, and the empty
                            // value is still copied onto the template below.
                            string dgnDefinitionFile = String.Empty;

                            string pluginName = String.Empty;
                            string pluginAssemblyName = String.Empty;
                            string pluginCodeBehindFileName = String.Empty;
                            string pluginCodeBehindLanguage = String.Empty;

                            parentNode = node.Attributes.GetNamedItem("ID");
                            if (parentNode != null)
                            {
                                id = parentNode.InnerText;
                            }

                            // Only Definition and Plugin children are recognized and any other
                            // child is ignored. When one of them appears twice, the later one
                            // wins.
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                // process the child nodes

                                switch (childNode.Name)
                                {
                                    case "Definition":
                                        dgnDefinitionFile = childNode.InnerText;
                                        break;

                                    case "Plugin":
                                        // A Plugin without an ID attribute, or a CodeBehind
                                        // without a Language attribute, throws here. The outer
                                        // catch then stops the whole load and the method returns
                                        // false.
                                        pluginName = childNode.Attributes.GetNamedItem("ID").Value.ToString();
                                        foreach (XmlNode pluginChildNode in childNode.ChildNodes)
                                        {
                                            switch (pluginChildNode.Name)
                                            {
                                                case "Assembly":
                                                    pluginAssemblyName = pluginChildNode.InnerText;
                                                    break;
                                                case "CodeBehind":
                                                    pluginCodeBehindLanguage = pluginChildNode.Attributes.GetNamedItem("Language").Value.ToString();
                                                    pluginCodeBehindFileName = pluginChildNode.InnerText;
                                                    break;
                                            }
                                        }
                                        break;
                                }
                            }

                            //Try to load the material template
                            SCSLocalConvention materialLocalConvention = null;
                            // Only the STRUCT_MATERIAL entry of the convention set is handed on. A
                            // null set, or a set without that key, gives null, and that null is
                            // passed through to every property the template builds.
                            if (localConvention != null && localConvention.ContainsKey("STRUCT_MATERIAL"))
                                materialLocalConvention = localConvention["STRUCT_MATERIAL"];
                            // The unit system is passed as empty. CreateMaterialTemplateFromFile
                            // returns null when its file cannot be read or has no MaterialTemplate
                            // element with an ID. The setter calls below then throw, which ends
                            // this loop through the catch and makes the method return false.
                            SCSMaterialTemplate materialTemplate = CreateMaterialTemplateFromFile(configData, String.Empty, materialLocalConvention, currentCulture, dgnDefinitionFile);
                            materialTemplate.PluginAssemblyName = pluginAssemblyName;
                            // Every template records the collection's TemplateDir as its Location.
                            materialTemplate.Location = MaterialTemplates.TemplateDir;
                            materialTemplate.PluginName = pluginName;
                            materialTemplate.CodeBehindFileName = pluginCodeBehindFileName;
                            materialTemplate.CodeBehindLanguage = pluginCodeBehindLanguage;

                            //Names and Descriptions
                            if (MaterialncDescriptionList.ContainsKey(materialTemplate.ID))
                            {
                                // The lookup uses the ID that came from the template's own
                                // definition file. A match replaces the display name, while an
                                // empty localized description leaves the existing Description in
                                // place.
                                materialTemplate.DisplayName = MaterialncDescriptionList[materialTemplate.ID][0].Trim();
                                string strDescription = MaterialncDescriptionList[materialTemplate.ID][1];
                                if (!string.IsNullOrEmpty(strDescription))
                                {
                                    materialTemplate.Description = strDescription;
                                }
                            }

                            // Templates are keyed by the ID read from their own definition file,
                            // not by the ID attribute of the list entry.
                            MaterialTemplates.Add(materialTemplate.ID, materialTemplate);
                        }
                    }
                }
                catch (System.Exception loadException)
                {
                    if (RaiseHiddenExceptions)
                    {
                        //Throw a new exception to be caught higher in the stack.
                        throw new System.Exception(loadException.Message, loadException);
                    }
                    // Templates added before the failure stay in MaterialTemplates, so a false
                    // result can mean a partial load rather than an empty one.
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Open the materials type definition xml file and merge with the localized description file. 
        /// The files are merged together into materialTypes
        /// </summary>
        /// <param name="currentCulture">A parameter of string type specifying culture</param>
        /// <param name="filter">the filter for the material types</param>
        public bool LoadMaterialTypes(ScoreConfigData configData, String currentCulture, SCSMaterialTemplateCollection materialTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
                                        ref SCSMaterialTypeCollection materialTypes, SCSFilter filter)
        {
            // Uses the same layout as the template loader: the localized copy has the same file
            // name under Transkit\<culture>\ below DataDir.
            String MaterialTypeFilePathName = configData.DataDir + configData.MaterialTypeDefFile;
            String MaterialTypeDescFilePathName = configData.DataDir + @"Transkit\" + currentCulture + @"\" + configData.MaterialTypeDefFile;
            bool returnValue = true;

            // Maps a type ID to {display name, description}. It stays empty, or partly filled, if
            // the localized file fails to load.
            System.Collections.Generic.Dictionary <string, string[]> MaterialTypeDescriptionList = new System.Collections.Generic.Dictionary <string, string[]>();

            // read description list file name localized prior to the other dgn file
            XmlDocument MaterialTypeDescDoc = new XmlDocument();
            MaterialTypeDescDoc.XmlResolver = null;
            try
            {
                MaterialTypeDescDoc.Load(MaterialTypeDescFilePathName);
                // Elements are matched by tag name at any depth. Each one must carry both name and
                // ID attributes, or the description pass stops at that element.
                XmlNodeList xMlDescNode = MaterialTypeDescDoc.GetElementsByTagName("MaterialType");

                foreach (XmlNode xNode in xMlDescNode)
                {
                    string[] strNameDesc = new string[2];
                    strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                    strNameDesc[1] = xNode.InnerText.Trim();

                    MaterialTypeDescriptionList.Add(xNode.Attributes["ID"].Value, strNameDesc);
                }
            }
            catch (System.Exception convertException)
            {
                // When RaiseHiddenExceptions is false, a bad description file only costs the
                // localized names; returnValue is unaffected.
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(convertException.Message, convertException);
                }
            }

            XmlDocument materialTypeDefDoc = new XmlDocument();// declare a XML document
            materialTypeDefDoc.XmlResolver = null;
            {
                // Any exception from here on ends the definition pass at the current element and
                // makes the method return false.
                try// in case the loading function doesn't work
                {
                    //Material type definition
                    materialTypeDefDoc.Load(MaterialTypeFilePathName);// load the XML document

                    if (materialTypeDefDoc.DocumentElement.Name != "")// check if the xmldoc contain any data
                    {
                        XmlNodeList materialTypeNodes = materialTypeDefDoc.GetElementsByTagName("MaterialType");//require the structural material type info

                        // get each of the material type nodes
                        foreach (XmlNode node in materialTypeNodes)
                        {
                            // A new type object is made per element. Every type is constructed
                            // with the same table property type list passed in by the caller.
                            SCSMaterialType materialType = new SCSMaterialType(tablePropertyTypeList);

                            // Unlike the template loader, a type element without an ID attribute
                            // throws here, which ends the load and returns false.
                            materialType.ID = node.Attributes["ID"].Value;

                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                // process the child nodes
                                switch (childNode.Name)
                                {
                                    case "Template":
                                        // Resolves the template by ID in the template collection
                                        // passed in, so LoadMaterialTemplates must have filled it
                                        // first. A type whose Template stays null is dropped at
                                        // the end of this element's processing.
                                        materialType.Template = materialTemplateList[childNode.InnerText];
                                        break;

                                    case "DBTableName":
                                        materialType.DBTableName = childNode.InnerText;
                                        break;

                                    case "DensityTableName":
                                        // The density table name goes into DetailTableInfo under
                                        // the fixed key DensityTableName, next to the dependency
                                        // entries added below.
                                        materialType.DetailTableInfo.Add(@"DensityTableName", childNode.InnerText);
                                        break;

                                    case "DBConnection":
                                        materialType.DBConnectionName = childNode.InnerText;
                                        break;

                                    case "DependencyDefinition":
                                        foreach (XmlNode subChildNode in childNode.ChildNodes)
                                        {
                                            // Each dependency child is keyed by its ID attribute.
                                            // A child without one, or a comment or text node
                                            // (which has no attributes), throws and ends the load.
                                            String detailType = subChildNode.Attributes.GetNamedItem("ID").Value;
                                            materialType.DetailTableInfo.Add(detailType, subChildNode.InnerText);
                                        }
                                        break;

                                    case "ExtendedProperties":
                                        foreach (XmlNode subChildNode in childNode.ChildNodes)
                                        {
                                            // Each extended property child is passed to
                                            // AddProperty as its tag name and inner text. For
                                            // example, <Grade>S355</Grade> gives name Grade and
                                            // value S355.
                                            materialType.AddProperty(subChildNode.Name, subChildNode.InnerText);
                                        }
                                        break;
                                }
                            }

                            //Names and Descriptions
                            if (MaterialTypeDescriptionList.ContainsKey(materialType.ID))
                            {
                                // Localized display name. An empty localized description keeps any
                                // description already on the type.
                                materialType.DisplayName = MaterialTypeDescriptionList[materialType.ID][0].Trim();
                                string strDescription = MaterialTypeDescriptionList[materialType.ID][1];
                                if (!string.IsNullOrEmpty(strDescription))
                                {
                                    materialType.Description = strDescription;
                                }
                            }

                            // Types with no resolved template are never added, whatever the filter
                            // says. With a null filter every type that has a template is added;
                            // otherwise only the types that IsMaterialTypeRequired accepts are
                            // added.
                            if (materialType.Template != null)
                            {
                                // first we filter by material template type
                                if (filter == null || (filter != null && filter.IsMaterialTypeRequired(materialType)))
                                    materialTypes.Add(materialType.ID, materialType);
                            }
                        }
                    }
                }
                catch (System.Exception loadException)
                {
                    if (RaiseHiddenExceptions)
                    {
                        //Throw a new exception to be caught higher in the stack.
                        throw new System.Exception(loadException.Message, loadException);
                    }
                    // Types added before the failure remain in materialTypes.
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Locates and loads a section template from the supplied template directory.
        /// </summary>
        /// <param name="shapeCollection">shape collection</param>
        /// <param name="strCulture">A parameter of string type specifying culture</param>
        /// <param name="filter">the filter for the section templates</param>
        /// <returns>true if the load index succeeded. False if the load failed.</returns>
        public bool LoadSectionTemplates(ScoreConfigData configData, String strCulture, SCSLocalConventionDefinitions localConvention,
                                           ref SCSShapeCollection shapeCollection, ref SCSSectionTemplateCollection SectionTemplates, SCSFilter filter)
        {

            // Builds the definition and localized paths the same way as the other loaders, from
            // DataDir and the culture folder.
            String strStructureTypeFilePathName = configData.DataDir + configData.SectionTemplateFile;
            string strStructureTypeDescFilePathName = configData.DataDir + @"Transkit\" + strCulture + @"\" + configData.SectionTemplateFile;
            bool returnValue = true;

            // Keyed by the list entry's ID attribute, which is also the key used for the lookup
            // further down.
            System.Collections.Generic.Dictionary <string, string[]> SectionDescriptionList = new System.Collections.Generic.Dictionary <string, string[]>();

            // read description list file name localized prior to the other dgn file
            XmlDocument SectionDescDoc = new XmlDocument();
            SectionDescDoc.XmlResolver = null;
            try
            {

                SectionDescDoc.Load(strStructureTypeDescFilePathName);
                // Any SectionTemplate element in the localized file contributes an entry, whatever
                // its depth.
                XmlNodeList xMlDescNode = SectionDescDoc.GetElementsByTagName("SectionTemplate");

                foreach (XmlNode xNode in xMlDescNode)
                {
                    string[] strNameDesc = new string[2];
                    strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                    strNameDesc[1] = xNode.InnerText.Trim();

                    SectionDescriptionList.Add(xNode.Attributes["ID"].Value, strNameDesc);
                }
            }
            catch (System.Exception convertException)
            {
                // A localized file that cannot be read is skipped silently unless
                // RaiseHiddenExceptions is set.
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(convertException.Message, convertException);
                }
            }

            XmlDocument CellTemplDoc = new XmlDocument();// declare a XML document
            CellTemplDoc.XmlResolver = null;
            {
                // The definition pass runs even when the description pass failed. Only a failure
                // here turns the result to false.
                try// in case the loading function doesn't work
                {
                    //Cell templates
                    CellTemplDoc.Load(strStructureTypeFilePathName);// load the XML document

                    if (CellTemplDoc.DocumentElement.Name != "")// check if the xmldoc contain any data
                    {
                        // Every SectionTemplate element in the file, at any depth, becomes one
                        // candidate template.
                        XmlNodeList SecNodes = CellTemplDoc.GetElementsByTagName("SectionTemplate");//require the structural cells

                        //parent node
                        XmlNode parentNode = null;

                        // get each of the project nodes
                        foreach (XmlNode node in SecNodes)
                        {
                            // Get the Property ID value:
                            string sectionTemplateId = String.Empty;
                            // All values default to empty, so an absent attribute or child still
                            // yields a template with empty fields.
                            string largeicon = String.Empty;
                            string smallIcon = String.Empty;
                            string dgnDefinitionFile = String.Empty;
                            string shapeId = String.Empty;

                            string pluginName = String.Empty;
                            string pluginAssemblyName = String.Empty;
                            string pluginCodeBehindFileName = String.Empty;
                            string pluginCodeBehindLanguage = String.Empty;
                            string strUnitSystem = String.Empty;
                            bool IsPublished = false;

                            // The list entry's ID must later equal the ID produced by the
                            // definition file, or the template is discarded.
                            parentNode = node.Attributes.GetNamedItem("ID");
                            if (parentNode != null)
                            {
                                sectionTemplateId = parentNode.InnerText;
                            }



                            // Shape names the shape in shapeCollection that the template belongs
                            // to. It stays empty when the attribute is absent.
                            parentNode = node.Attributes.GetNamedItem("Shape");
                            if (parentNode != null)
                            {
                                shapeId = parentNode.InnerText;
                            }


                            parentNode = node.Attributes.GetNamedItem("LargeIcon");
                            if (parentNode != null)
                            {
                                largeicon = parentNode.InnerText;
                            }

                            parentNode = node.Attributes.GetNamedItem("SmallIcon");
                            if (parentNode != null)
                            {
                                smallIcon = parentNode.InnerText;
                            }

                            parentNode = node.Attributes.GetNamedItem("UnitSystem");
                            if (parentNode != null)
                            {
                                strUnitSystem = parentNode.InnerText;
                            }
                            else
                            {
                                // Templates without a UnitSystem attribute are treated as USCU.
                                strUnitSystem = "USCU"; //by default all material templates are in USCU
                            }

                            parentNode = node.Attributes.GetNamedItem("Published");
                            if (parentNode != null)
                            {
                                // Convert.ToBoolean accepts only true or false, in any letter
                                // case. Other text, such as 1 or yes, throws and ends the whole
                                // load with false. A missing attribute leaves the template
                                // unpublished.
                                IsPublished = System.Convert.ToBoolean(parentNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            //default
                            SCSSectionCategory cellTemplateType = SCSSectionCategory.SolidSection;

                            // Category starts as SolidSection, so a template with no Category
                            // child is solid.
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                // process the child nodes
                                switch (childNode.Name)
                                {
                                    case "Category":
                                        // The comparison is exact and case-sensitive.
                                        // OpenThinWalled and ClosedThinWalled select the
                                        // thin-walled kinds, while anything else, including
                                        // openthinwalled, falls back to SolidSection. A later
                                        // Category child overrides an earlier one.
                                        if (string.Compare(childNode.InnerText, "OpenThinWalled", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            cellTemplateType = SCSSectionCategory.OpenThinWalledSection;
                                        }
                                        else if (string.Compare(childNode.InnerText, "ClosedThinWalled", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            cellTemplateType = SCSSectionCategory.ClosedThinWalled;
                                        }
                                        else
                                        {
                                            cellTemplateType =  SCSSectionCategory.SolidSection;
                                        }

                                        break;

                                    case "Definition":
                                        dgnDefinitionFile = childNode.InnerText;
                                        break;

                                    case "Plugin":
                                        XmlNode aParentNode = null;
                                        aParentNode = childNode.Attributes.GetNamedItem("ID");
                                        if (aParentNode == null)
                                        {
                                            // This continue applies to the loop over child nodes.
                                            // A Plugin without an ID is skipped whole, its
                                            // Assembly and CodeBehind children are not read, and
                                            // the next child is processed.
                                            continue;
                                        }
                                        else
                                        {
                                            // Unlike the material loader, plugin values here are
                                            // trimmed of surrounding whitespace.
                                            pluginName = aParentNode.Value.Trim();
                                        }
                                        foreach (XmlNode pluginChildNode in childNode.ChildNodes)
                                        {
                                            switch (pluginChildNode.Name)
                                            {
                                                case "Assembly":
                                                    pluginAssemblyName = pluginChildNode.InnerText.Trim();
                                                    break;
                                                case "CodeBehind":
                                                    // A CodeBehind without a Language attribute still
                                                    // throws and ends the load.
                                                    pluginCodeBehindLanguage = pluginChildNode.Attributes.GetNamedItem("Language").Value.Trim();
                                                    pluginCodeBehindFileName = pluginChildNode.InnerText.Trim();
                                                    break;
                                            }
                                        }
                                        break;
                                }
                            }

                            //Try to load the section template
                            SCSLocalConvention sectionLocalConvention = null;
                            // Only the STRUCT_CROSS_SECTION part of the convention set reaches the
                            // section template. This is the key that LoadLocalCoventions fills
                            // from both legacy and V2 files.
                            if (localConvention != null && localConvention.ContainsKey("STRUCT_CROSS_SECTION"))
                                sectionLocalConvention = localConvention["STRUCT_CROSS_SECTION"];
                            // The shape ID and collection, unit system, convention, culture,
                            // definition file and category gathered above all feed the
                            // construction. Several of these values are also assigned again on the
                            // result below.
                            SCSSectionTemplate sectionTemplate = CreateSectionTemplateFromFile(configData, shapeId, shapeCollection,
                                                                                                strUnitSystem, sectionLocalConvention, strCulture, dgnDefinitionFile, cellTemplateType);

                            //Icons
                            if (!string.IsNullOrEmpty(largeicon))
                            {
                                // Icons absent from the list entry are stored as string.Empty, not
                                // left unset.
                                sectionTemplate.IconLarge = largeicon;
                            }
                            else
                            {
                                sectionTemplate.IconLarge = string.Empty;
                            }
                            if (!string.IsNullOrEmpty(smallIcon))
                            {
                                sectionTemplate.IconSmall = smallIcon;
                            }
                            else
                            {
                                sectionTemplate.IconSmall = string.Empty;
                            }
                            // The template records the collection's TemplateDir as its Location,
                            // together with the definition file it came from.
                            sectionTemplate.Location = SectionTemplates.TemplateDir;
                            sectionTemplate.DefinitionFile = dgnDefinitionFile;

                            sectionTemplate.PluginName = pluginName;
                            sectionTemplate.PluginAssemblyName = pluginAssemblyName;
                            sectionTemplate.CodeBehindFileName = pluginCodeBehindFileName;
                            sectionTemplate.CodeBehindLanguage = pluginCodeBehindLanguage;

                            sectionTemplate.ShapeID = shapeId;
                            sectionTemplate.UnitSystem = strUnitSystem;
                            // The published flag decides below whether the template survives when
                            // its shape update fails.
                            sectionTemplate.IsPublished = IsPublished;
                            sectionTemplate.Location = SectionTemplates.TemplateDir;

                            //Names and Descriptions
                            if (SectionDescriptionList.ContainsKey(sectionTemplateId))
                            {
                                // Unlike the material loader, the localized lookup uses the list
                                // entry's ID attribute rather than the ID of the built template. A
                                // non-empty localized description replaces the existing one.
                                sectionTemplate.DisplayName = SectionDescriptionList[sectionTemplateId][0].Trim();
                                string strDescription = SectionDescriptionList[sectionTemplateId][1];
                                if (!string.IsNullOrEmpty(strDescription))
                                {
                                    sectionTemplate.Description = strDescription;
                                }
                            }

                            // A template is kept only when the list entry's ID equals the ID its
                            // definition produced. A mismatch drops it silently.
                            if (sectionTemplateId == sectionTemplate.ID)
                            {
                                // When UpdateSectionTemplateList returns true the template is
                                // added. When it returns false, the template is added only if it
                                // is unpublished, so a published template whose shape update fails
                                // is dropped.
                                if (shapeCollection.UpdateSectionTemplateList(sectionTemplate.ShapeID, sectionTemplate.ID))
                                    SectionTemplates.Add(sectionTemplate.ID, sectionTemplate);
                                else
                                {
                                    if (!sectionTemplate.IsPublished) //if published section template has shape id which was not pubslished as shape then ignore this section
                                        SectionTemplates.Add(sectionTemplate.ID, sectionTemplate);
                                }

                            }

                        }
                    }
                }
                catch (System.Exception loadException)
                {
                    if (RaiseHiddenExceptions)
                    {
                        throw new System.Exception(loadException.Message, loadException);
                    }
                    // Templates added before the failure stay in SectionTemplates, and shapes
                    // already updated keep their changes.
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Obtains the local convention description from local convention file corresponding to current culture
        /// Description is a multilingual element
        /// </summary>
        /// <param name="strCulture">A parameter of string type specifying culture</param>
        /// <param name="filter">the filter for the local conventions</param>
        /// <returns>true if the load succeeded</returns>
        public bool LoadLocalCoventions(ScoreConfigData configData, String strCulture, ref SCSLocalConventionCollection localConventions, SCSFilter filter)
        {
            // The localized file shares the definition file name under Transkit\<culture>\ below
            // DataDir.
            String strLocalConventionFilePathName = configData.DataDir + configData.LocalConventionFile;
            String strLocalConventionDescFilePathName = configData.DataDir + @"Transkit\" + strCulture + @"\" + configData.LocalConventionFile;
            bool returnValue = true;

            // Maps a configuration ID to {display name, description}, filled from either the V2 or
            // the legacy element name.
            System.Collections.Generic.Dictionary<string, string[]> localConventionsDescriptionList = new System.Collections.Generic.Dictionary<string, string[]>();

            // read description list file name localized prior to the other dgn file
            XmlDocument localConventionDescDoc = new XmlDocument();
            localConventionDescDoc.XmlResolver = null;
            try
            {
                localConventionDescDoc.Load(strLocalConventionDescFilePathName);
                // The V2 element name is tried first.
                XmlNodeList xMlDescNode = localConventionDescDoc.GetElementsByTagName("LocalConfigurationV2");

                foreach (XmlNode xNode in xMlDescNode)
                {
                    string[] strNameDesc = new string[2];
                    strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                    strNameDesc[1] = xNode.InnerText.Trim();

                    localConventionsDescriptionList.Add(xNode.Attributes["ID"].Value, strNameDesc);
                }

                //(V8.0) if V2 is not found then read initial local convention format
                if (xMlDescNode.Count == 0)
                {
                    // Legacy LocalConfiguration entries are read only when the file has no
                    // LocalConfigurationV2 element at all, so a file that mixes both keeps just
                    // its V2 entries.
                    xMlDescNode = localConventionDescDoc.GetElementsByTagName("LocalConfiguration");
                    foreach (XmlNode xNode in xMlDescNode)
                    {
                        string[] strNameDesc = new string[2];
                        strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                        strNameDesc[1] = xNode.InnerText.Trim();

                        localConventionsDescriptionList.Add(xNode.Attributes["ID"].Value, strNameDesc);
                    }
                }
            }
            catch (System.Exception convertException)
            {
                // A localized file that fails to load leaves conventions with the descriptions
                // from their definition file.
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(convertException.Message, convertException);
                }
            }

            XmlDocument localconventionDefDoc = new XmlDocument();
            localconventionDefDoc.XmlResolver = null;
            try
            {
                //Local Convention definition
                localconventionDefDoc.Load(strLocalConventionFilePathName);// load the XML document

                if (localconventionDefDoc.DocumentElement.Name != "")// check if the xmldoc contain any data
                {
                    // The definition file follows the same rule: V2 elements take precedence, and
                    // the legacy form is read only when no V2 element exists.
                    XmlNodeList localConventionNodes = localconventionDefDoc.GetElementsByTagName("LocalConfigurationV2");//require the structural cells
                    //(V8.0) if V2 is not found then read initial local convention format
                    if (localConventionNodes.Count == 0)
                    {
                        // Legacy branch: each LocalConfiguration becomes a definition set holding
                        // at most a cross-section convention.
                        localConventionNodes = localconventionDefDoc.GetElementsByTagName("LocalConfiguration");//require the structural cells
                        //parent node
                        XmlNode parentNode = null;

                        // get each local convention definition node
                        foreach (XmlNode node in localConventionNodes)
                        {
                            string id = string.Empty;

                            parentNode = node.Attributes.GetNamedItem("ID");
                            if (parentNode != null)
                            {
                                id = parentNode.InnerText;
                            }

                            // Each configuration becomes its own definition set, which maps a
                            // convention kind to its convention.
                            SCSLocalConventionDefinitions localConvention = new SCSLocalConventionDefinitions();
                            localConvention.ID = id;
                            String dgnDefinitionFile = string.Empty;

                            // Legacy entries carry a single Definition file. Their Description
                            // child is read past, and this branch applies no localized name or
                            // description.
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                // process the child nodes

                                switch (childNode.Name)
                                {
                                    case "Definition":
                                        dgnDefinitionFile = childNode.InnerText;
                                        break;

                                    case "Description":
                                        break;
                                }
                            }

                            //(V8.0)
                            //Cross Section Luna local convention file
                            SCSLocalConvention structSectionLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_CROSS_SECTION", strCulture, dgnDefinitionFile);
                            // A legacy definition file always stands for the cross-section
                            // convention. When no convention is built, the set is still added,
                            // just without that entry.
                            if (structSectionLocalConvention != null)
                                localConvention.Add("STRUCT_CROSS_SECTION", structSectionLocalConvention);

                            if (id == localConvention.ID)
                            {
                                localConventions.Add(localConvention.ID, localConvention);
                            }

                        }
                    }
                    else
                    {
                        // V2 branch: each configuration lists a separate file per convention kind.
                        XmlNode parentNode = null;

                        // get each local convention definition node
                        foreach (XmlNode node in localConventionNodes)
                        {
                            string id = string.Empty;
                            string strDescription = string.Empty;

                            parentNode = node.Attributes.GetNamedItem("ID");
                            if (parentNode != null)
                            {
                                id = parentNode.InnerText;
                            }

                            SCSLocalConventionDefinitions localConvention = new SCSLocalConventionDefinitions();
                            localConvention.ID = id;
                            String dgnDefinitionFile = string.Empty;

                            // In V2 each child names a convention kind directly.
                            // STRUCT_CROSS_SECTION, STRUCT_METAL_DECK and STRUCT_BAR_JOIST each
                            // load their own file under that key, Description sets the base
                            // description, and any other child is ignored.
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                // process the child nodes

                                switch (childNode.Name)
                                {
                                    //Luna V2 local convention format
                                    //Structure Section Local Convention
                                    case "STRUCT_CROSS_SECTION":
                                        {
                                            // dgnDefinitionFile is overwritten by each kind in
                                            // turn and only carries the current child's file.
                                            dgnDefinitionFile = childNode.InnerText;
                                            //Cross Section Luna local convention file
                                            SCSLocalConvention structSectionLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_CROSS_SECTION", strCulture, dgnDefinitionFile);
                                            // A convention that could not be built is left out
                                            // rather than stored as null. The set then lacks that
                                            // key, which callers test with ContainsKey.
                                            if (structSectionLocalConvention != null)
                                                localConvention.Add("STRUCT_CROSS_SECTION", structSectionLocalConvention);
                                            break;
                                        }
                                    //Metal Deck Local convention file
                                    case "STRUCT_METAL_DECK":
                                        {
                                            dgnDefinitionFile = childNode.InnerText;
                                            SCSLocalConvention deckLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_METAL_DECK", strCulture, dgnDefinitionFile);
                                            if (deckLocalConvention != null)
                                                localConvention.Add("STRUCT_METAL_DECK", deckLocalConvention);
                                            break;
                                        }
                                    //Bar joist Local Convention file
                                    case "STRUCT_BAR_JOIST":
                                        {
                                            dgnDefinitionFile = childNode.InnerText;
                                            //Bar Joist Luna local convention file
                                            SCSLocalConvention barJoistLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_BAR_JOIST", strCulture, dgnDefinitionFile);
                                            if (barJoistLocalConvention != null)
                                                localConvention.Add("STRUCT_BAR_JOIST", barJoistLocalConvention);
                                            break;
                                        }
                                    case "Description":
                                        {
                                            strDescription = childNode.InnerText;
                                            break;
                                        }
                                }
                            }

                            // The description from the definition file is set first, so that a
                            // non-empty localized description can replace it below. An empty
                            // localized description keeps it.
                            localConvention.Description = strDescription;

                            //local Convention Descriptions
                            if (localConventionsDescriptionList.ContainsKey(id))
                            {
                                // The display name comes only from the localized file. A
                                // configuration without an entry there keeps whatever display name
                                // the set starts with.
                                localConvention.DisplayName = localConventionsDescriptionList[id][0].Trim();
                                string strDescriptionTr = localConventionsDescriptionList[localConvention.ID][1];
                                if (!string.IsNullOrEmpty(strDescriptionTr))
                                {
                                    localConvention.Description = strDescriptionTr;
                                }
                            }

                            if (id == localConvention.ID)
                            {
                                // The set is added even when none of its convention kinds could be
                                // built.
                                localConventions.Add(localConvention.ID, localConvention);
                            }

                        }
                    }

                }
            }
            catch (System.Exception loadException)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(loadException.Message, loadException);
                }
                // Configurations added before the failure remain in localConventions.
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Builds one material template from a definition file relative to MaterialTemplateDir,
        /// with property names localized from the matching Transkit file. It returns null when the
        /// file cannot be read or has no MaterialTemplate element with an ID. If a failure comes
        /// after the template was created, the partly filled template is returned. It calls itself
        /// for properties that name a verification or variable property table.
        /// </summary>
        private SCSMaterialTemplate CreateMaterialTemplateFromFile(ScoreConfigData configData, string unitSystem, 
                                                                   SCSLocalConvention localConvention, String strCulture, String strFilePathName)
        {
            // For example, with strFilePathName Variable\X.xml and culture fr-FR, the localized
            // file is MaterialTemplateDir + Transkit\fr-FR\Variable\X.xml, so nested tables keep
            // their Variable subfolder under the culture folder.
            string fileName = configData.MaterialTemplateDir + strFilePathName;
            string descFileName = configData.MaterialTemplateDir + @"Transkit\" + strCulture + @"\" + strFilePathName;

            // Maps a property ID to {display name, description}. It stays empty if the localized
            // file is missing.
            System.Collections.Generic.Dictionary <string, string[]> PropertyMap = new System.Collections.Generic.Dictionary <string, string[]>();

            System.Xml.XmlDocument XMLDescDoc = new System.Xml.XmlDocument();
            XMLDescDoc.XmlResolver = null;
            try
            {
                XMLDescDoc.Load(descFileName);

                // Property elements anywhere in the localized file are collected. A duplicate ID
                // or a missing name or ID attribute ends this pass at that element.
                System.Xml.XmlNodeList xMlDescNode = XMLDescDoc.GetElementsByTagName("Property");

                foreach (XmlNode xNode in xMlDescNode)
                {
                    string[] strNameDesc = new string[2];
                    strNameDesc[0] = xNode.Attributes["name"].Value.Trim();
                    strNameDesc[1] = xNode.InnerText.Trim();

                    PropertyMap.Add(xNode.Attributes["ID"].Value, strNameDesc);
                }
            }
            catch (System.Exception convertException)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(convertException.Message, convertException);
                }
            }

            // Stays null unless a MaterialTemplate element with an ID is found, and that null is
            // what callers receive in that case.
            SCSMaterialTemplate materialTemplate = null;
            System.Xml.XmlDocument xMLDocument = new System.Xml.XmlDocument();// declare a XML document
            xMLDocument.XmlResolver = null;
            {
                try// in case the loading function doesn't work
                {
                    //Material template definition from the xml file
                    xMLDocument.Load(fileName);// load the XML document

                    if (xMLDocument.DocumentElement.Name != "")// check if the xmldoc contain any data
                    {
                        XmlNodeList nodeList = xMLDocument.GetElementsByTagName("MaterialTemplate");//require the structural material templates

                        // Only the first MaterialTemplate element supplies the ID. Any further
                        // MaterialTemplate elements in the file are not built as separate
                        // templates.
                        if (nodeList.Count > 0)
                        {
                            XmlNode parentNode = nodeList[0].Attributes.GetNamedItem("ID");
                            if (parentNode != null)
                            {
                                // For an attribute node, Value gives the same text that the list
                                // loaders read through InnerText.
                                string id = parentNode.Value;
                                materialTemplate = new SCSMaterialTemplate(id);

                                // Retrieve list of properties.
                                XmlNodeList propertyNodes = xMLDocument.GetElementsByTagName("Property");

                                // Iterate through each property and add it to the node.
                                foreach (XmlNode propertyNode in propertyNodes)
                                {
                                    SCSMaterialTemplate propertyDetailTemplate = null;
                                    // Property elements are collected from the whole document, not
                                    // just from under the first MaterialTemplate. The unit system
                                    // and convention passed in reach every property. When
                                    // CreateFromXml returns null, that element is skipped.
                                    SCSProperty property = SCSProperty.CreateFromXml(unitSystem, localConvention, (XmlElement)propertyNode);

                                    if (property != null)
                                    {
                                        if (PropertyMap.ContainsKey(property.ID))
                                        {
                                            // Localized display name and, when non-empty,
                                            // description, matched by the property's own ID.
                                            property.DisplayName = PropertyMap[property.ID][0].Trim();
                                            string strDescription = PropertyMap[property.ID][1];
                                            if (!string.IsNullOrEmpty(strDescription))
                                            {
                                                property.Description = strDescription;
                                            }
                                        }

                                        // A repeated property ID is merged into the existing
                                        // property through UpdateProperty instead of being added
                                        // twice.
                                        if (materialTemplate.Properties.ContainsKey(property.ID))
                                            materialTemplate.Properties[property.ID].UpdateProperty(property);
                                        else
                                            materialTemplate.Properties.Add(property.ID, property);

                                        // See if there is a verification table
                                        if (property.CheckAttribute("VerificationTable", ""))
                                        {
                                            // The table name is resolved under the Variable
                                            // subfolder and loaded recursively with the same unit
                                            // system, convention and culture. For example,
                                            // VerificationTable=Grades.xml reads
                                            // MaterialTemplateDir + Variable\Grades.xml. The
                                            // result is stored as a detail template under the
                                            // property's ID.
                                            string dgnDefinitionFile = @"Variable\" + property.Attributes["VerificationTable"];
                                            string materialDescription = property.ID;
                                            propertyDetailTemplate = CreateMaterialTemplateFromFile(configData, unitSystem, localConvention, strCulture, dgnDefinitionFile);
                                            materialTemplate.AddDetailTemplate(materialDescription, propertyDetailTemplate);
                                        }

                                        // See if there is a Variable Property Table
                                        if (property.CheckAttribute("VariablePropertyTable", ""))
                                        {
                                            // Same recursion for a variable property table. When a
                                            // property carries both attributes, AddDetailTemplate
                                            // is called twice with the same property ID.
                                            string dgnmaterialDefinitionFile = @"Variable\" + property.Attributes["VariablePropertyTable"];
                                            string materialDescription = property.ID;
                                            propertyDetailTemplate = CreateMaterialTemplateFromFile(configData, unitSystem, localConvention, strCulture, dgnmaterialDefinitionFile);
                                            materialTemplate.AddDetailTemplate(materialDescription, propertyDetailTemplate);
                                        }
                                    }
                                }



                            }
                        }
                    }
                }
                catch (System.Exception loadException)
                {
                    // Without RaiseHiddenExceptions the error is dropped and whatever template
                    // exists is returned, which may be null or only partly filled.
                    if (RaiseHiddenExceptions)
                    {
                        throw new System.Exception(loadException.Message, loadException);
                    }
                }
                return materialTemplate;
            }
        }
    }
}
