/*
 * Describes one pipe support template: its ID and display name, the owning category, icon and
 * definition file paths, plugin and code-behind names, the unit settings, and a collection of
 * template-specific properties. UpdateInLocalCovention fills in missing stock properties from a
 * local convention. It skips every property whose ID appears in the ignore list, so that list
 * controls which convention properties the template never takes on. The indexer is a read-only
 * shortcut into the same property collection. The unit system stored on the template is passed
 * along whenever a stock property is added.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSPipeSupportTemplate
    {
        #region Private member attributes

        private string _strTemplateID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefinitionFile;
        private string _strPluginName;
        private string _strPluginAssemblyName;
        private string _strTemplateDir;
        private string _strLargeIcon;
        private string _strSmallIcon;
        private SCSPropertyCollection _properties;
        /// <summary>
        /// Stock property IDs that UpdateInLocalCovention must not add to this template, even when
        /// the local convention defines them.
        /// </summary>
        private List<string> _ignoreStockPropertyList = new List<string>();
        private string _strCodeBehindFileName;
        private string _strCodeBehindLanguage;
        private string _pipeSupportMasterID;
        /// <summary>
        /// Both unit settings are plain strings stored as given; UnitSystem is the one handed to
        /// AddProperty when stock properties are merged in.
        /// </summary>
        private string _strGeometricUnit;
        private string _strUnitSystem;
        private CMSSPipeSupportCategory _category;
        private bool _isPublished;
        private string _strBaseDataVersion;
        #endregion


        #region Constructors

        /// <summary>
        /// Default Constructor
        /// This Default Constructor is used for restoring data from database
        /// </summary>
        public CMSSPipeSupportTemplate()
        {

            // Only the property collection is created; every string, the category and the ignore
            // list contents are left for the restoring code to assign.
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// Basic Constructor
        /// </summary>
        /// <param name="strUID">name of the template</param>
        /// <param name="category">the pipe support category owning the template</param>
        public CMSSPipeSupportTemplate(string strUID, CMSSPipeSupportCategory category)
        {
            // The display name starts equal to the ID, and can be changed later without affecting
            // the ID; the definition file, plugin names, icons and units stay null.
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _category = category;
            _properties = new SCSPropertyCollection();
        }

        private void InitializeAssemblyInfo(string strUID, CMSSPipeSupportCategory category)
        {
            // Make up the file name from the family name
            _strDefinitionFile = (string)(strUID + ".xml");
            StringBuilder sb = new System.Text.StringBuilder("SC_");
            sb.Append(strUID);
            sb.Append("_Helper");
            sb.Replace(' ', '_');
            _category = category;
            _strPluginName = sb.ToString();
            _strPluginAssemblyName = string.Format("Bentley.Structural.PropertyCatalog.Plugins.{0}", _strPluginName.Substring(0));
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// ID of the template
        /// </summary>
        [DataMember]
        public string ID
        {
            get
            {
                return _strTemplateID;
            }
            set
            {
                _strTemplateID = value;
            }
        }

        [DataMember]
        public CMSSPipeSupportCategory Category
        {
            // Holds a reference to the owning category object as given, with no back-link or
            // validation.
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Large icon for this template
        /// </summary>
        [DataMember]
        public string IconLarge
        {
            get
            {
                return _strLargeIcon;
            }
            set
            {
                _strLargeIcon = value;
            }
        }

        [DataMember]
        public string IconSmall
        {
            get
            {
                return _strSmallIcon;
            }
            set
            {
                _strSmallIcon = value;
            }
        }

        /// <summary>
        /// the definition file for this template relative to the category file
        /// </summary>
        [DataMember]
        public string DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [DataMember]
        public string PluginName
        {
            get { return _strPluginName; }
            set { _strPluginName = value; }
        }

        [DataMember]
        public string PluginAssemblyName
        {
            get { return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        [DataMember]
        public string Location
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        /// <summary>
        /// Template Description
        /// </summary>
        ///
        [DataMember]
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
        /// template dependent pipe support properties
        /// </summary>
        [DataMember]
        public SCSPropertyCollection Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }

        [DataMember]
        public string PipeSupportMasterID
        {
            get { return _pipeSupportMasterID; }
            set { _pipeSupportMasterID = value; }
        }


        /// <summary>
        /// GetProperty operator for a template
        /// </summary>
        /// <param name="propName"></param>
        /// <returns></returns>
        public SCSProperty this[string propName]
        {
            get
            {
                // Read-only lookup by property name that delegates to the collection's own
                // indexer, so the result for an unknown name is whatever that indexer does.
                return _properties[propName];
            }
        }

        [DataMember]
        public IList<string> IgnoreStockProperty
        {
            get
            {
                // Returns the live list, so a caller that adds or removes IDs through this
                // reference directly changes which stock properties the next merge skips.
                return _ignoreStockPropertyList;
            }
            // Copies the incoming items into the existing list instead of replacing it; a
            // deserialized template has no list yet, so one is made, and a null value leaves it
            // empty.
            set
            {
                if (_ignoreStockPropertyList == null)
                {
                    _ignoreStockPropertyList = new List<string>();
                }
                _ignoreStockPropertyList.Clear();
                if (value != null)
                {
                    _ignoreStockPropertyList.AddRange(value);
                }
            }
        }

        [DataMember]
        public string CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        [DataMember]
        public string UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        [DataMember]
        public string GeometricUnit
        {
            get { return _strGeometricUnit; }
            set { _strGeometricUnit = value; }
        }

        [DataMember]
        public string CodeBehindLanguage
        {
            get { return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
        }

        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        [DataMember]
        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        #endregion

        /// <summary>
        /// Update template from the new local conventions
        /// </summary>
        /// <param name="localConvention">the local convention providing the stock properties</param>
        public void UpdateInLocalCovention(SCSLocalConvention localConvention)
        {
            // Adds to the template each convention property whose ID it lacks, unless that ID is
            // in the ignore list; existing properties are never replaced or updated. For example,
            // a convention with A, B and C, a template holding A and an ignore list holding C adds
            // only B. Calling the method again with the same convention adds nothing more.
            foreach (SCSProperty property in localConvention.Properties.Values)
            {
                // The check is by property ID, so a template property with the same ID as a
                // convention property keeps its own values, even when the convention's version
                // differs.
                if (!_properties.ContainsKey(property.ID))
                {
                    if (!_ignoreStockPropertyList.Contains(property.ID))
                    {
                        // Passes null as the first argument, together with the template's unit
                        // system, and keeps the returned property so that its attributes can be
                        // set.
                        SCSProperty NewProperty = _properties.AddProperty(null, property, _strUnitSystem);
                        // Only properties added here get an empty DBLink attribute; properties
                        // that were already on the template keep whatever DBLink value they had.
                        NewProperty.SetAttribute(SCSProperty.DBLinkAttribute, "");
                    }
                }
            }
        }
    }
}
