/*
 * Describes one joist template: identity and display text, definition file, plugin and code-behind
 * names, icon paths, location, units, a category that defaults to K, and published and girder
 * flags. Its property definitions live in an SCSPropertyCollection, which the string indexer
 * reads. A template can also own child detail templates keyed by a property ID. They are kept in a
 * CMSSJoistTemplateCollection that AddDetailTemplate creates on its first call, and
 * GetDetailTemplate reads them back. DetailTemplates carries no DataMember attribute, so detail
 * templates are not part of the serialized form.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CMSSJoistTemplate
    {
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

        private string _strCodeBehindFileName;
        private string _strCodeBehindLanguage;

        /// <summary>
        /// Holds only the ID string of a master template; nothing in this class checks it against
        /// any master template collection.
        /// </summary>
        private string _masterTemplateID;
        private string _strGeometricUnit;
        private string _strUnitSystem;
        
        /// <summary>
        /// Stays null until the first AddDetailTemplate call. Both GetDetailTemplate and the
        /// DetailTemplates getter must cope with that.
        /// </summary>
        private CMSSJoistTemplateCollection _detailTemplates;

        private bool _isPublished;

        private bool _bGirder;
        private string _strBaseDataVersion;

        /// <summary>
        /// Category used when the parameterless constructor builds the template. The two-argument
        /// constructor overwrites it with its argument.
        /// </summary>
        CMSSJoistCategory _category = CMSSJoistCategory.K;

        public CMSSJoistTemplate()
        {
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// The given ID also becomes the initial display name, and Properties starts empty.
        /// Example: new CMSSJoistTemplate("T1", c) has ID and DisplayName both "T1".
        /// </summary>
        public CMSSJoistTemplate(string strUID, CMSSJoistCategory category)
        {
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _category = category;
            _properties = new SCSPropertyCollection();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ID
        {
            get { return _strTemplateID; }
            set { _strTemplateID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CMSSJoistCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IconLarge
        {
            get { return _strLargeIcon; }
            set { _strLargeIcon = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IconSmall
        {
            get { return _strSmallIcon; }
            set { _strSmallIcon = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PluginName
        {
            get { return _strPluginName; }
            set { _strPluginName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PluginAssemblyName
        {
            get { return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MasterTemplateID
        {
            get { return _masterTemplateID; }
            set { _masterTemplateID = value; }
        }

        /// <summary>
        /// Read-only pass-through to the property collection's indexer. This class adds no check
        /// for an unknown name, and there is no setter.
        /// </summary>
        public SCSProperty this[string propName]
        {
            get { return _properties[propName]; }
        }

        /// <summary>
        /// Returns true when jTempDetail was stored under propID. Returns false when propID is
        /// already taken, and the existing entry is never replaced. Example: adding "A" twice keeps
        /// the first template, and the second call returns false.
        /// </summary>
        public bool AddDetailTemplate(string propID, CMSSJoistTemplate jTempDetail)
        {
            // Lazy creation means a template that never gets a detail template never allocates the
            // collection.
            if (this._detailTemplates == null)
            {
                _detailTemplates = new CMSSJoistTemplateCollection();
            }

            // Checking first avoids the exception that the collection's Add would raise from its
            // inner Dictionary on a duplicate key.
            if (!_detailTemplates.ContainsKey(propID))
            {
                _detailTemplates.Add(propID, jTempDetail);

                // as for now, we just add new detail template
                return true;
            }
            return false;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GeometricUnit
        {
            get {return _strGeometricUnit;}
            set{ _strGeometricUnit = value;}
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeBehindLanguage
        {
            get { return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
        }

        /// <summary>
        /// Can return null before any detail template has been added, and it is not a data member.
        /// </summary>
        public CMSSJoistTemplateCollection DetailTemplates
        {
            get {return _detailTemplates;}
        }

        /// <summary>
        /// Is Published 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPublished
        {
            get { return _isPublished; }
            set {  _isPublished = value; }
        }

        /// <summary>
        /// Is Template is to make Girder
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsGirder
        {
            get { return _bGirder; }
            set { _bGirder = value; }
        }

        /// <summary>
        /// Date of basedata are created
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseDataVersion
        {
            get { return this._strBaseDataVersion; }
            set { this._strBaseDataVersion = value; }
        }

        /// <summary>
        /// Detail templates
        /// </summary>
        /// <param name="propID">ID of the detail tables</param>
        /// <returns>Detail template with given id</returns>
        public CMSSJoistTemplate GetDetailTemplate(string propID)
        {
            // Starting at null lets the no-collection path and the unknown-key path both return
            // null instead of throwing.
            CMSSJoistTemplate joistTemplate = null;

            if (_detailTemplates == null)
            {
                return joistTemplate;
            }

            // The boolean result is ignored because TryGetValue sets the out value to null on a
            // miss, and null already signals absence to the caller.
            _detailTemplates.TryGetValue(propID, out joistTemplate);

            return joistTemplate;
        }
    }

}
