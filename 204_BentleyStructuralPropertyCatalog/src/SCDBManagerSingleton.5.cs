/*
 * Builds catalog objects from XML definition files: section templates, shapes, local conventions,
 * section types, and metal deck types and templates. It also writes a section template back to an
 * index file and its definition files. Every method that reads a definition first tries an
 * optional translation file in a Transkit\<culture> folder beside it, fills an ID-keyed table of
 * display name and description, and then overlays those strings onto each parsed item whose ID
 * matches. The template loaders copy a parent shape's or master template's properties first, so
 * file properties with the same ID update those entries instead of duplicating them. Exceptions
 * caught in the try blocks are swallowed unless RaiseHiddenExceptions is set; in that case they
 * are rethrown wrapped, with the original as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public sealed partial class SCDBManagerSingleton
    {

		/// <summary>
		/// Builds one section template from strFilePathName under SectionTemplateDir. It returns
		/// null when the file fails to load, or when it has no SectionTemplate element with an ID.
		/// If loading fails after the template is created and RaiseHiddenExceptions is off, the
		/// partly filled template is returned. Parent shape properties go in first and the file's
		/// properties second, so a file property whose ID matches a shape property overrides it in
		/// place.
		/// </summary>
		private SCSSectionTemplate CreateSectionTemplateFromFile(ScoreConfigData configData, String strParentShape, SCSShapeCollection shapeCollection, String unitSystem, SCSLocalConvention localConvention, String strCulture, String strFilePathName, SCSSectionCategory category)
		{
			// The directory is concatenated directly, so SectionTemplateDir must end with a
			// backslash. For example, "Templates\" with "WF.xml" gives "Templates\WF.xml", and for
			// culture "de-DE" the translation is "Templates\Transkit\de-DE\WF.xml".
			String strFileListPath = configData.SectionTemplateDir + strFilePathName;
			String strFileListTransPath = configData.SectionTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
			// Maps a property ID to a two-element array: index 0 holds the translated display name
			// from the name attribute, and index 1 the description from the element text, both
			// trimmed.
			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			// Any of these ends this block: a missing translation file, a Property element without
			// a name or ID attribute, or a repeated ID. Entries read before the failure stay in
			// the table, so a duplicate ID on the third element keeps the first two translations.
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("Property");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				// With RaiseHiddenExceptions set, a missing translation stops the whole load,
				// because the wrapped exception leaves the method before the definition file is
				// read.
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}


			SCSSectionTemplate currSectionTemplate = null;
			{
				System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
				{
					// Load PropertyList
					try
					{
						propListDoc.Load(strFileListPath);
						if (propListDoc.DocumentElement.Name != "")
						{
							// Check if there is any Section Type Node
							System.Xml.XmlNodeList sectionTemplateNodes = propListDoc.GetElementsByTagName("SectionTemplate");
							// Only the first SectionTemplate element supplies the ID and GeoUnit.
							// Property elements, however, are collected from the whole document
							// below.
							if (sectionTemplateNodes.Count > 0)
							{
								// For unit system
								String geoUnit = String.Empty;
								System.Xml.XmlNode projType = sectionTemplateNodes[0].Attributes.GetNamedItem("ID");
								System.Xml.XmlNode geoUnitNode = sectionTemplateNodes[0].Attributes.GetNamedItem("GeoUnit");
								// GeometricUnit stays an empty string when the GeoUnit attribute
								// is absent.
								if (geoUnitNode != null)
								{
									geoUnit = geoUnitNode.Value;
								}
								// Without an ID attribute no template is created, and the method
								// returns null even though the file loaded.
								if (projType != null)
								{
									String projTypeID = projType.Value;
									currSectionTemplate = new SCSSectionTemplate(projTypeID, category);
									currSectionTemplate.GeometricUnit = geoUnit;

									// An unknown parent shape name leaves the template with only
									// its own properties from the file.
									if (shapeCollection.ContainsKey(strParentShape))
									{
										SCSShape parentShape = shapeCollection[strParentShape];
										foreach (SCSProperty parentProp in parentShape.Properties.Values)
										{
											SCSProperty property;
											// Copies each parent shape property into the template.
											// The Geometric category and the ShapeProperty marker
											// set next distinguish these inherited entries from
											// the TemplateProperty entries added from the file.
											property = currSectionTemplate.Properties.AddProperty(null, parentProp, null);
											property.Category = SCSPropertyCategory.Geometric;
											property.SetAttribute("ShapeProperty", "");
										}
									}

									// Retrieve Properties
									System.Xml.XmlNodeList propertyNodes = propListDoc.GetElementsByTagName("Property");
									foreach (System.Xml.XmlNode propertyNode in propertyNodes)
									{
										SCSProperty property;
										// CreateFromXml receives the caller's unit system and
										// local convention. A null return skips the element
										// without stopping the loop.
										property = SCSProperty.CreateFromXml(unitSystem, localConvention, (System.Xml.XmlElement)propertyNode);
										if (property != null)
										{
											// Translation is applied before the merge, so the
											// property handed to UpdateProperty already carries
											// the translated display name and, when non-empty, the
											// translated description. An empty translated
											// description keeps the one from the definition file.
											if (microStationDictionary.ContainsKey(property.ID))
											{
												property.DisplayName = microStationDictionary[property.ID][0].Trim();
												String description = microStationDictionary[property.ID][1];
												if (!String.IsNullOrEmpty(description))
												{
													property.Description = description;
												}
											}

											// A matching ID means the entry came from the parent
											// shape or from an earlier Property element with the
											// same ID in this file. Either way, the existing entry
											// is updated and flagged as overridden rather than
											// added twice.
											if (currSectionTemplate.Properties.ContainsKey(property.ID))
											{
												SCSProperty overriddenProperty = currSectionTemplate.Properties[property.ID];
												overriddenProperty.UpdateProperty(property);
												overriddenProperty.SetAttribute(SCSProperty.OverriddenPropertyAttribute, "");
											}
											else
											{
												currSectionTemplate.Properties.Add(property.ID, property);
												// Register Attribute
												SCSProperty addedProperty = currSectionTemplate.Properties[property.ID];
												addedProperty.SetAttribute("TemplateProperty", "");
											}


										}
									}

									// Retrieve Ignore Stock Property
									System.Xml.XmlNodeList ignoreNodes = propListDoc.GetElementsByTagName("IgnoreStockProperty");
									// Each IgnoreStockProperty element contributes its raw,
									// untrimmed text as one entry.
									foreach (System.Xml.XmlNode ignoreNode in ignoreNodes)
									{
										currSectionTemplate.IgnoreStockProperty.Add(ignoreNode.InnerText);
									}


								}
							}
						}
					}
					catch (Exception ex)
					{
						// When exceptions are hidden, the template built so far is still returned.
						// A failure in the middle of the property loop therefore yields a template
						// holding only the properties processed before it.
						if (RaiseHiddenExceptions)
						{
							throw new System.Exception(ex.Message, ex);
						}
					}
				}
			}

			// Return new Section Template Object
			return currSectionTemplate;
		}

		/// <summary>
		/// Returns a new shape holding copies of every property of the shape keyed parentID, or
		/// null when shapes has no such key. The copy's ID is left as the parameterless SCSShape
		/// constructor sets it.
		/// </summary>
		private SCSShape CreateShapeFromParent(String parentID, SCSShapeCollection shapes)
		{
			SCSShape result = null;
			SCSShape parentShape = null;
			if (shapes.ContainsKey(parentID))
			{
				// The shape is created only inside this branch, so an unknown parent yields null
				// rather than an empty shape.
				result = new SCSShape();
				parentShape = shapes[parentID];

				foreach (SCSProperty parentProp in parentShape.Properties.Values)
				{
					result.Properties.AddProperty(null, parentProp, null);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a shape from a file under ShapeDir, using the first Shape element's ID and
		/// formation attributes and then every Property element in the file. It returns null when
		/// the file fails to load or has no Shape element with an ID, provided exceptions are
		/// hidden. A failure inside the property loop returns the shape with the properties added
		/// so far.
		/// </summary>
		private SCSShape CreateShapeFromFile(ScoreConfigData configData, String strCulture, String strFilePathName)
		{
			// As with templates, ShapeDir is joined without a separator, so it needs a trailing
			// backslash.
			String strFileListPath = configData.ShapeDir + strFilePathName;
			String strFileListTransPath = configData.ShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("Property");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}

			SCSShape currShape = null;
			{
				System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
				{
					// Load PropertyList
					try
					{
						propListDoc.Load(strFileListPath);
						if (!String.IsNullOrEmpty(propListDoc.DocumentElement.Name))
						{
							// Check if there is any Shape Node
							System.Xml.XmlNodeList shapeNodes = propListDoc.GetElementsByTagName("Shape");
							if (shapeNodes.Count > 0)
							{
								System.Xml.XmlNode shapeID = shapeNodes[0].Attributes.GetNamedItem("ID");
								if (shapeID != null)
								{
									System.Xml.XmlNode formation = shapeNodes[0].Attributes.GetNamedItem("formation");
									String shapeIDIndex = shapeID.Value;
									// The comparison is case-sensitive: formation="cold" selects
									// the SCSShape(true) constructor. "Cold", any other value, or
									// a missing attribute selects the default constructor.
									if (formation != null && String.Compare(formation.Value, "cold", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
									{
										currShape = new SCSShape(true);
										currShape.ID = shapeIDIndex;
									}
									else
									{
										currShape = new SCSShape();
										currShape.ID = shapeIDIndex;
									}

									// Retrieve Properties
									System.Xml.XmlNodeList propertyNodes = propListDoc.GetElementsByTagName("Property");
									foreach (System.Xml.XmlNode propertyNode in propertyNodes)
									{
										SCSProperty property;
										// Shape properties are parsed with an empty unit system
										// and no local convention, whereas template properties use
										// the caller's.
										property = SCSProperty.CreateFromXml(String.Empty, null, (System.Xml.XmlElement)propertyNode);
										if (property != null)
										{
											if (microStationDictionary.ContainsKey(property.ID))
											{
												property.DisplayName = microStationDictionary[property.ID][0].Trim();
												String description = microStationDictionary[property.ID][1];
												if (!String.IsNullOrEmpty(description))
												{
													property.Description = description;
												}
											}
											// Properties are added straight in, with no override
											// step as in the template loaders, since no inherited
											// set is copied in first.
											currShape.Properties.Add(property.ID, property);
										}
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						if (RaiseHiddenExceptions)
						{
							throw new System.Exception(ex.Message, ex);
						}
					}
				}
			}

			// Return new Shape Object
			return currShape;
		}

		/// <summary>
		/// Builds a local convention for strSubSystem from a file in the EngineeringConvention
		/// folder under DataDir, using the same translation overlay as the other loaders. It
		/// returns null unless the first LocalConvention element carries an ID attribute.
		/// </summary>
		private SCSLocalConvention CreateLocalConventionDefFromFile(ScoreConfigData configData, String strSubSystem, String strCulture, String strFilePathName)
		{
			// DataDir is concatenated directly, so it must end with a backslash. For example, file
			// "EC.xml" resolves to DataDir + "EngineeringConvention\EC.xml", and its translation
			// to DataDir + "EngineeringConvention\Transkit\<culture>\EC.xml".
			String strFileListPath = configData.DataDir + "EngineeringConvention\\" + strFilePathName;
			String strFileListTransPath = configData.DataDir + "EngineeringConvention\\Transkit\\" + strCulture + "\\" + strFilePathName;
			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("Property");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}

			SCSLocalConvention currObject = null;
			{
				System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
				{
					// Load PropertyList
					try
					{
						propListDoc.Load(strFileListPath);
						if (propListDoc.DocumentElement.Name != "")
						{
							// Check if there is any Local Convention Node
							System.Xml.XmlNodeList nodes = propListDoc.GetElementsByTagName("LocalConvention");
							if (nodes.Count > 0)
							{
								System.Xml.XmlNode ID = nodes[0].Attributes.GetNamedItem("ID");
								if (ID != null)
								{
									String ID_Value = ID.Value;

									// Create Local Convention Object
									currObject = new SCSLocalConvention(ID_Value, strSubSystem);

									// Retrieve Properties
									System.Xml.XmlNodeList propertyNodes = propListDoc.GetElementsByTagName("Property");
									foreach (System.Xml.XmlNode propertyNode in propertyNodes)
									{
										SCSProperty property;
										property = SCSProperty.CreateFromXml(null, null, (System.Xml.XmlElement)propertyNode);
										if (property != null)
										{
											if (microStationDictionary.ContainsKey(property.ID))
											{
												property.DisplayName = microStationDictionary[property.ID][0].Trim();
												String description = microStationDictionary[property.ID][1];
												if (!String.IsNullOrEmpty(description))
												{
													property.Description = description;
												}
											}

											// Every parsed property is added directly, since no
											// inherited set exists here to override.
											currObject.Properties.Add(property.ID, property);
										}
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						if (RaiseHiddenExceptions)
						{
							throw new System.Exception(ex.Message, ex);
						}
					}
				}
			}

			// Return new Local Convention Object
			return currObject;
		}
		/// <summary>
		/// Reads every SectionType element of the section-type file under DataDir and adds each one
		/// that resolves to a loaded template and passes the filter into sectionTypes, keyed by ID.
		/// It returns true when the whole file was processed and false on any caught failure. Types
		/// added before a failure remain in sectionTypes.
		/// </summary>
		public Boolean LoadSectionTypes(ScoreConfigData configData, String strCulture, SCSMaterialTypeCollection materialTypeList, SCSSectionTemplateCollection shapeTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList, ref SCSSectionTypeCollection sectionTypes, SCSFilter filter)
		{
			String strFileListPath = configData.DataDir + configData.SectionTypeFile;
			// Section-type translations live under DataDir + "Transkit\<culture>\" with the same
			// file name as SectionTypeFile. They are read from SectionType elements, not Property
			// elements.
			String strFileListTransPath = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.SectionTypeFile;
			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("SectionType");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}

			// Load Property List
			System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
			{
				try
				{
					propListDoc.Load(strFileListPath);
					if (propListDoc.DocumentElement.Name != "")
					{
						// Check if there is any Section Type Node
						System.Xml.XmlNodeList nodes = propListDoc.GetElementsByTagName("SectionType");
						// Each SectionType element anywhere in the document is processed in
						// document order, and each produces a fresh SCSSectionType.
						foreach (System.Xml.XmlNode node in nodes)
						{
							// Retrieve Node Basic Information
							String sectionTypeID = String.Empty;
							String dbTableName = String.Empty;
							String qryCondition = String.Empty;
							String defaultMaterialID = String.Empty;

							// The ID attribute is required. A SectionType element without it
							// throws here, which aborts the remaining elements and makes the
							// method return false.
							SCSSectionType shapeType = new SCSSectionType(node.Attributes["ID"].Value, tablePropertyTypeList);
							// The Published attribute is required too, because a missing one makes
							// the indexer return null and throws. An empty value leaves
							// IsPublished at its default. Convert.ToBoolean accepts only true or
							// false in any letter case, so "yes" raises FormatException and fails
							// the load.
							if (!String.IsNullOrEmpty(node.Attributes["Published"].Value.ToString()))
							{
								shapeType.IsPublished = Convert.ToBoolean(node.Attributes["Published"].Value.ToString());
							}


							// Retrieve Basic Property
							foreach (System.Xml.XmlNode currNode in node.ChildNodes)
							{
								switch (currNode.Name)
								{
									case "QueryCondition":
										shapeType.SpecialCondition = currNode.InnerText;
										break;
									case "Template":
										SCSSectionTemplate sectionTemplate = null;
										// TryGetValue sets sectionTemplate to null when the named
										// template is not in the collection, and that later causes
										// this type to be dropped.
										shapeTemplateList.InnerCollection.TryGetValue(currNode.InnerText, out sectionTemplate);
										shapeType.Template = sectionTemplate;
										break;
									case "DBTableName":
										shapeType.DBTableName = currNode.InnerText;
										break;
									case "DBConnection":
										shapeType.DBConnectionName = currNode.InnerText;
										break;
									case "DefaultMaterialType":
										shapeType.AssociatedMaterialTypeID = currNode.InnerText;
										break;
									case "DefaultMaterial":
										shapeType.DefaultMaterialID = currNode.InnerText;
										break;
									case "DesignationPattern":
										shapeType.DesignationPattern = currNode.InnerText;
										break;
									case "ApplicableMaterials":
										String apMat = currNode.InnerText;
										if (!String.IsNullOrEmpty(apMat))
										{
											// The list is split on commas without trimming.
											// "S235,S355" adds "S235" and "S355", while "S235,
											// S355" adds "S235" and " S355" with a leading space.
											String[] appMatIDs = apMat.Split(',');
											for (int i = 0; i < appMatIDs.Length; i++)
											{
												shapeType.ApplicableMaterials.Add(appMatIDs[i]);
											}
										}
										break;
									case "ExtendedProperties":
										// Each child element becomes a name/value pair, with its
										// element name as the key and its text as the value. For
										// example, <Grade>50</Grade> adds ("Grade", "50").
										foreach (System.Xml.XmlNode propertyNode in currNode.ChildNodes)
										{
											shapeType.AddProperty(propertyNode.Name, propertyNode.InnerText);
										}
										break;

								}
							}

							// The lookup uses the ID taken from the element's ID attribute. An
							// empty translated description leaves Description as the constructor
							// set it.
							if (microStationDictionary.ContainsKey(shapeType.ID))
							{
								shapeType.DisplayName = microStationDictionary[shapeType.ID][0].Trim();
								String description = microStationDictionary[shapeType.ID][1];
								if (!String.IsNullOrEmpty(description))
								{
									shapeType.Description = description;
								}
							}

							// A section type without a resolvable template is skipped silently. A
							// null filter keeps every remaining type; otherwise
							// IsSectionTypeRequired decides.
							if (shapeType.Template != null)
							{
								if (filter == null ||
									filter != null && filter.IsSectionTypeRequired(shapeType))
								{
									sectionTypes.Add(shapeType.ID, shapeType);
								}
							}

						}
					}
				}
				catch (Exception ex)
				{
					if (RaiseHiddenExceptions)
					{
						throw new System.Exception(ex.Message, ex);
					}
					// Reached only when RaiseHiddenExceptions is off. A failure in the translation
					// block never gets here, because it is caught separately above.
					return false;
				}


				return true;
			}
		}


		// Save section template to the template index and definition files
		public String SaveSectionTemplate(String strVersion, SCSSectionTemplate scsSectionTemplate)
		{

			// Three documents are involved: the template index, the new definition file and its
			// translation file.
			System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
			System.Xml.XmlDocument sectionTemplateDoc = new System.Xml.XmlDocument();
			System.Xml.XmlDocument sectionTemplateTransKitDoc = new System.Xml.XmlDocument();
			// The configuration is looked up by version before the try block, so an exception from
			// this lookup propagates whatever RaiseHiddenExceptions says.
			ScoreConfigData configData = _configDataStore[strVersion];

			try
			{
				// Load ShapeTemplate Index file
				propListDoc.Load(configData.DataDir + configData.SectionTemplateFile);

				// Check if the given template ID is new or an existing one
				System.Xml.XPath.XPathNavigator navigator = propListDoc.CreateNavigator();
				// The XPath is evaluated from the document root. It matches only SectionTemplate
				// elements directly under a root element named SectionTemplates.
				System.Xml.XPath.XPathNodeIterator templateNodeIterator = navigator.Select("SectionTemplates/SectionTemplate");

				bool isEditMode = false;

				// The loop keeps going after a match, so several entries with the same ID still
				// just set the flag. Working on a clone keeps MoveToAttribute from moving the
				// iterator's current node.
				while (templateNodeIterator.MoveNext())
				{
					System.Xml.XPath.XPathNavigator node = templateNodeIterator.Current.Clone();
					if (node.HasAttributes && node.MoveToAttribute("ID", ""))
					{
						if (node.Value == scsSectionTemplate.ID)
						{
							isEditMode = true;
						}
					}
				}

				// The index changes only for a new ID. In edit mode the existing entry, including
				// its UnitSystem, Shape, Definition and Plugin values, is left as it was, and only
				// the definition files are rewritten.
				if (!isEditMode)
				{
					// Root element of the index
					System.Xml.XmlElement projectTypeElement = propListDoc.DocumentElement;

					// Create SectionTemplate element
					System.Xml.XmlElement shapeTemplateNode = propListDoc.CreateElement("SectionTemplate");
					shapeTemplateNode.SetAttribute("ID", scsSectionTemplate.ID);
					shapeTemplateNode.SetAttribute("UnitSystem", scsSectionTemplate.UnitSystem);
					shapeTemplateNode.SetAttribute("Shape", scsSectionTemplate.ShapeID);

					// InsertAfter with the root's last child appends the new entry at the end. For
					// an empty root, LastChild is null and the entry becomes the first child,
					// which gives the same result.
					projectTypeElement.InsertAfter(shapeTemplateNode, projectTypeElement.LastChild);

					// Create definition element
					System.Xml.XmlElement definitionNode = propListDoc.CreateElement("Definition");
					definitionNode.InnerText = scsSectionTemplate.DefinitionFile;
					shapeTemplateNode.AppendChild(definitionNode);

					// Create plugin element
					System.Xml.XmlElement pluginNode = propListDoc.CreateElement("Plugin");
					pluginNode.SetAttribute("ID", scsSectionTemplate.PluginName);
					shapeTemplateNode.AppendChild(pluginNode);

					// Create assembly element, but it stays inside plugin element
					System.Xml.XmlElement assemblyNode = propListDoc.CreateElement("Assembly");
					assemblyNode.InnerText = scsSectionTemplate.PluginAssemblyName;
					pluginNode.AppendChild(assemblyNode);

					// Create code behind element inside plugin element
					System.Xml.XmlElement codeBehindNode = propListDoc.CreateElement("CodeBehind");
					codeBehindNode.SetAttribute("Language", scsSectionTemplate.CodeBehindLanguage);
					codeBehindNode.InnerText = scsSectionTemplate.CodeBehindFileName;
					// Placing CodeBehind after Assembly gives Plugin the children Assembly then
					// CodeBehind, as in <Plugin ID=".."><Assembly>..</Assembly><CodeBehind
					// Language="..">..</CodeBehind></Plugin>.
					pluginNode.InsertAfter(codeBehindNode, assemblyNode);

					// Save file
					propListDoc.Save(configData.DataDir + configData.SectionTemplateFile);
				}

				// Section template file path
				String sectionTemplateDir = configData.DataDir + "SectionTemplates\\";
				// The translation file is always written under the en-US folder, whatever culture
				// the caller works in.
				String sectionTemplateTransKitDir = configData.DataDir + "SectionTemplates\\Transkit\\en-US\\";

				// The SectionTemplates and translation directories are created when missing, so the
				// definition files the index refers to are always written.
				System.IO.Directory.CreateDirectory(sectionTemplateTransKitDir);
				// After the CreateDirectory call above, this check normally holds, because
				// creating the Transkit\en-US path also creates its SectionTemplates parent.
				if (System.IO.Directory.Exists(sectionTemplateDir))
				{
					// Create XML declaration
					System.Xml.XmlDeclaration xmlDeclaration1 = sectionTemplateDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
					// DocumentElement is still null here, so InsertBefore with a null reference
					// appends the declaration. Because the document is empty, it ends up first,
					// ahead of the root added next.
					sectionTemplateDoc.InsertBefore(xmlDeclaration1, sectionTemplateDoc.DocumentElement);
					System.Xml.XmlDeclaration xmlDeclaration2 = sectionTemplateTransKitDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
					sectionTemplateTransKitDoc.InsertBefore(xmlDeclaration2, sectionTemplateTransKitDoc.DocumentElement);

					// Create section template element
					System.Xml.XmlElement sectionTemplateNode = sectionTemplateDoc.CreateElement("SectionTemplate");
					sectionTemplateNode.SetAttribute("ID", scsSectionTemplate.ID);
					sectionTemplateDoc.AppendChild(sectionTemplateNode);

					System.Xml.XmlElement sectionTemplateTransKitNode = sectionTemplateTransKitDoc.CreateElement("SectionTemplate");
					sectionTemplateTransKitNode.SetAttribute("ID", scsSectionTemplate.ID);
					sectionTemplateTransKitNode.SetAttribute("type", "Parametric");
					sectionTemplateTransKitDoc.AppendChild(sectionTemplateTransKitNode);

					foreach (SCSProperty property in scsSectionTemplate.Properties.Values)
					{
						// Only database linked properties are saved
						if (property.Attributes != null && property.CheckAttribute(SCSProperty.DBLinkAttribute))
						{
							// Create property node
							sectionTemplateNode.AppendChild(property.SaveToXML(sectionTemplateDoc));

							// Create Translation property element
							System.Xml.XmlElement transKitPropertyNode = sectionTemplateTransKitDoc.CreateElement("Property");
							// The element carries the ID and name attributes and the text that the
							// loaders read back into their translation table.
							transKitPropertyNode.SetAttribute("ID", property.ID);
							transKitPropertyNode.SetAttribute("name", property.DisplayName);
							transKitPropertyNode.InnerText = property.Description;
							sectionTemplateTransKitNode.AppendChild(transKitPropertyNode);
						}
					}

					// Deleting first is harmless when a file is absent, because File.Delete does
					// not throw for a missing file.
					if (isEditMode)
					{
						// Remove old file if file exists
						System.IO.File.Delete(sectionTemplateDir + scsSectionTemplate.DefinitionFile);
						System.IO.File.Delete(sectionTemplateTransKitDir + scsSectionTemplate.DefinitionFile);
					}

					// Save section template file
					sectionTemplateDoc.Save(sectionTemplateDir + scsSectionTemplate.DefinitionFile);
					// The index was already saved before these writes, so a failure here leaves a
					// new index entry whose definition file may not exist.
					sectionTemplateTransKitDoc.Save(sectionTemplateTransKitDir + scsSectionTemplate.DefinitionFile);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// An empty string signals failure to the caller. On success the method returns the
				// SectionTemplates directory, not the definition file path.
				return string.Empty;
			}

			//Successfully save the section template
			return configData.DataDir + "SectionTemplates\\";
		}



		// Load Meta deck types in a culture, constrained by many criterias
		public Boolean LoadMetalDeckTypes(ScoreConfigData configData, String strCulture, SCSMaterialTypeCollection materialTypeList, CMSSMetalDeckTemplateCollection metaldeckTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList, ref CMSSMetalDeckTypeCollection metaldeckTypes, SCSFilter filter)
		{
			// Reads every MetalDeckType element of the deck-type file and adds each one that
			// resolves to a loaded deck template and passes the filter into metaldeckTypes, keyed
			// by ID. It returns true on completion and false on a caught failure, keeping any
			// types added before it.
			String strFileListPath = "";
			String strFileListTransPath = "";
			// The separator check lets DataDir work with or without a trailing backslash. "Data"
			// and "Data\" both yield "Data\Decks.xml" for a DeckTypeFile of "Decks.xml".
			if (configData.DataDir.EndsWith("\\"))
			{
				strFileListPath = configData.DataDir + configData.DeckTypeFile;
				strFileListTransPath = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckTypeFile;
			}
			else
			{
				strFileListPath = configData.DataDir + "\\" + configData.DeckTypeFile;
				strFileListTransPath = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.DeckTypeFile;

			}
			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				// Deck translations come from MetalDeckType elements keyed by their ID attribute.
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("MetalDeckType");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}

			// Load Property List
			System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
			{
				try
				{
					propListDoc.Load(strFileListPath);
					if (propListDoc.DocumentElement.Name != "")
					{
						// Check if there is any Metal Deck Type Node
						System.Xml.XmlNodeList nodes = propListDoc.GetElementsByTagName("MetalDeckType");
						foreach (System.Xml.XmlNode node in nodes)
						{
							// Retrieve Node Basic Information
							String metaldeckTypeID = String.Empty;
							String dbTableName = String.Empty;
							String qryCondition = String.Empty;
							String defaultMaterialID = String.Empty;

							CMSSMetalDeckType metaldeckType = new CMSSMetalDeckType(node.Attributes["ID"].Value, tablePropertyTypeList);
							// Published is required here as in LoadSectionTypes, whereas
							// BaseDataVersion below is optional and is set only when the attribute
							// exists.
							if (!String.IsNullOrEmpty(node.Attributes["Published"].Value.ToString()))
							{
								metaldeckType.IsPublished = Convert.ToBoolean(node.Attributes["Published"].Value.ToString());
							}

							if (node.Attributes.GetNamedItem("BaseDataVersion") != null)
							{
								metaldeckType.BaseDataVersion = node.Attributes["BaseDataVersion"].Value.ToString() as String;
							}

							// Retrieve Basic Property
							foreach (System.Xml.XmlNode currNode in node.ChildNodes)
							{
								// A deck type takes several table names from its children: the
								// main and series tables, uniform load, diaphragm shear and
								// flexibility factor tables, plus composite variants for
								// superimposed load and diaphragm shear. A child whose name does
								// not match a case label exactly is ignored.
								switch (currNode.Name)
								{
									case "QueryCondition":
										metaldeckType.SpecialCondition = currNode.InnerText;
										break;
									case "Template":
										CMSSMetalDeckTemplate meatalTemplate = null;
										// A template name that is not in the collection leaves
										// Template null, and that drops this deck type below.
										metaldeckTemplateList.InnerCollection.TryGetValue(currNode.InnerText, out meatalTemplate);
										metaldeckType.Template = meatalTemplate;
										break;
									case "MainTableName":
										metaldeckType.DBTableName = currNode.InnerText;
										break;
									case "SeriesTableName":
										metaldeckType.DBSeriesTableName = currNode.InnerText;
										break;
									case "AllowableSuperimposedLoadTableComposite":
										metaldeckType.SupperimposedLoadTableNameForCompositeDeck = currNode.InnerText;
										break;
									case "AllowableDiaphramShearTableComposite":
										metaldeckType.DiapharmShearTableNameForCompositeDeck = currNode.InnerText;
										break;
									case "AllowableUniformLoadTable":
										metaldeckType.UniformLoadTableName = currNode.InnerText;
										break;
									case "AllowableDiaphramShearTable":
										metaldeckType.DiaphramTableName = currNode.InnerText;
										break;
									case "FlexcibilityFactorTable":
										metaldeckType.FlexcibilityFactorTableName = currNode.InnerText;
										break;
									case "DBConnection":
										metaldeckType.DBConnectionName = currNode.InnerText;
										break;
									case "DefaultMaterialType":
										metaldeckType.AssociatedMaterialTypeID = currNode.InnerText;
										break;
									case "ExtendedProperties":
										foreach (System.Xml.XmlNode propertyNode in currNode.ChildNodes)
										{
											metaldeckType.AddProperty(propertyNode.Name, propertyNode.InnerText);
										}
										break;

								}
							}

							if (microStationDictionary.ContainsKey(metaldeckType.ID))
							{
								metaldeckType.DisplayName = microStationDictionary[metaldeckType.ID][0].Trim();
								String description = microStationDictionary[metaldeckType.ID][1];
								if (!String.IsNullOrEmpty(description))
								{
									metaldeckType.Description = description;
								}
							}

							if (metaldeckType.Template != null)
							{
								// A null filter keeps every deck type that has a template;
								// otherwise IsMetalDeckTypeRequired decides.
								if (filter == null ||
									filter != null && filter.IsMetalDeckTypeRequired(metaldeckType))
								{
									metaldeckTypes.Add(metaldeckType.ID, metaldeckType);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					if (RaiseHiddenExceptions)
					{
						throw new System.Exception(ex.Message, ex);
					}
					// Reached only with hidden exceptions. Deck types already added stay in
					// metaldeckTypes.
					return false;
				}


				return true;
			}
		}

		/// <summary>
		/// Builds a metal deck template from a file under DeckTemplateDir. It seeds the template
		/// with the properties of the master template named strMasterTemplate, then merges the
		/// file's Property elements over them. It returns null when loading fails before creation
		/// or when there is no MetalDeckTemplate element with an ID. Unlike section templates, no
		/// IgnoreStockProperty list is read, and added properties get no TemplateProperty marker.
		/// </summary>
		private CMSSMetalDeckTemplate CreateMetalDeckTemplateFromFile(ScoreConfigData configData, String strMasterTemplate, CMSSMetalDeckMasterTemplateCollection metalDeckMasterCollection, String unitSystem, SCSLocalConvention localConvention, String strCulture, String strFilePathName)
		{
			String strFileListPath = "", strFileListTransPath = "";
			if (configData.DeckTemplateDir.EndsWith("\\"))
			{
				strFileListPath = configData.DeckTemplateDir + strFilePathName;
				strFileListTransPath = configData.DeckTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
			}
			else
			{
				strFileListPath = configData.DeckTemplateDir + "\\" + strFilePathName;
				strFileListTransPath = configData.DeckTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
			}

			Dictionary<String, String[]> microStationDictionary = new Dictionary<String, String[]>();
			// Load Culture Strings
			System.Xml.XmlDocument propListTransDoc = new System.Xml.XmlDocument();
			try
			{
				propListTransDoc.Load(strFileListTransPath);
				System.Xml.XmlNodeList propLists = propListTransDoc.GetElementsByTagName("Property");
				foreach (System.Xml.XmlNode propNode in propLists)
				{
					String[] valuePair = new String[2];
					valuePair[0] = propNode.Attributes["name"].Value.Trim();
					valuePair[1] = propNode.InnerText.Trim();
					microStationDictionary.Add(propNode.Attributes["ID"].Value, valuePair);
				}
			}
			catch (Exception ex)
			{
				if (RaiseHiddenExceptions)
				{
					throw new System.Exception(ex.Message, ex);
				}
				// Don't throw any exception... translation is optional
			}

			CMSSMetalDeckTemplate currMetalDeckTemplate = null;
			{
				System.Xml.XmlDocument propListDoc = new System.Xml.XmlDocument();
				{
					// Load PropertyList
					try
					{
						propListDoc.Load(strFileListPath);
						if (propListDoc.DocumentElement.Name != "")
						{
							// Check if there is any Metal Deck Template Node
							System.Xml.XmlNodeList metalDeckTemplateNodes = propListDoc.GetElementsByTagName("MetalDeckTemplate");
							if (metalDeckTemplateNodes.Count > 0)
							{
								// For unit system
								String geoUnit = String.Empty;
								System.Xml.XmlNode projType = metalDeckTemplateNodes[0].Attributes.GetNamedItem("ID");
								System.Xml.XmlNode geoUnitNode = metalDeckTemplateNodes[0].Attributes.GetNamedItem("GeoUnit");
								if (geoUnitNode != null)
								{
									geoUnit = geoUnitNode.Value;
								}
								if (projType != null)
								{
									String projTypeID = projType.Value;
									// The category starts empty and is set later from a DeckType
									// property, if the file has one.
									currMetalDeckTemplate = new CMSSMetalDeckTemplate(projTypeID, "");
									currMetalDeckTemplate.GeometricUnit = geoUnit;
									// Copy master template properties
									if (metalDeckMasterCollection.ContainsKey(strMasterTemplate))
									{
										CMSSMetalDeckMasterTemplate metalDeckMasterProperty = metalDeckMasterCollection[strMasterTemplate];
										foreach (SCSProperty property in metalDeckMasterProperty.Properties.Values)
										{
											SCSProperty newProperty = currMetalDeckTemplate.Properties.AddProperty(null, property, null);
											newProperty.Category = SCSPropertyCategory.Geometric;
											newProperty.SetAttribute("ShapeProperty", "");
										}
									}
									// Retrieve Properties
									System.Xml.XmlNodeList propertyNodes = propListDoc.GetElementsByTagName("Property");
									foreach (System.Xml.XmlNode propertyNode in propertyNodes)
									{
										SCSProperty property;
										property = SCSProperty.CreateFromXml(unitSystem, localConvention, (System.Xml.XmlElement)propertyNode);
										if (property != null)
										{
											// DeckType is read from the freshly parsed property
											// before the merge, so it applies whether the property
											// is new or overrides a master one. With several
											// DeckType elements, the last one read sets Category.
											if (property.ID == "DeckType")
											{
												currMetalDeckTemplate.Category = property.SValue;
											}

											if (microStationDictionary.ContainsKey(property.ID))
											{
												property.DisplayName = microStationDictionary[property.ID][0].Trim();
												String description = microStationDictionary[property.ID][1];
												if (!String.IsNullOrEmpty(description))
												{
													property.Description = description;
												}
											}

											// A master template property with the same ID is
											// updated in place and flagged as overridden;
											// otherwise the parsed property is added as a new
											// entry.
											if (currMetalDeckTemplate.Properties.ContainsKey(property.ID))
											{
												SCSProperty overriddenProperty = currMetalDeckTemplate.Properties[property.ID];
												overriddenProperty.UpdateProperty(property);
												overriddenProperty.SetAttribute(SCSProperty.OverriddenPropertyAttribute, "");
											}
											else
											{
												currMetalDeckTemplate.Properties.Add(property.ID, property);
											}


										}
									}


								}
							}
						}
					}
					catch (Exception ex)
					{
						// With exceptions hidden, a template created before the failure is
						// returned with the properties merged so far.
						if (RaiseHiddenExceptions)
						{
							throw new System.Exception(ex.Message, ex);
						}
					}
				}
			}

			// Return new Metal Deck Template Object
			return currMetalDeckTemplate;
		}

	}

}
