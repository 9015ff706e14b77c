using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{   
    /// <summary>
    /// Antenna template; Category is Antenna unless it is set to something else.
    /// </summary>
    [DataContractAttribute]
    public class CMSSAntennaTemplate
    {   
        public CMSSAntennaTemplate()
        {
            _properties = new SCSPropertyCollection();
            _category = CMSSAntennaCategory.Antenna;
        }
        
        public CMSSAntennaTemplate(string UID)
        {
            _strID = UID;
            _strDisplayName = UID;
            _properties = new SCSPropertyCollection();
            _category = CMSSAntennaCategory.Antenna;
        }
        
        #region CMSS XML Node Contents

        /// <summary>
        /// Key of the template; the detail templates and the antenna type table names are built
        /// from it.
        /// </summary>
        string _strID;
        /// <summary>
        /// The uuid of the Material Template, which is shown in the catalog even if DisplayName is
        /// changed. It cannot change from one version to other.
        /// </summary>
        [DataMember]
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

        string _strDisplayName;
        /// <summary>
        ///  The Name of the Material Display in GUI. Its not a UID/GUID as it can change from one version to other.
        /// </summary>
        [DataMember]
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

        string _strDefinitionFile;
        /// <summary>
        /// Name of the Template file(.cmss) that defines the proerties including its UI interface and default values.
        /// </summary>
        [DataMember]
        public string DefinitionFile
        {
            get
            {
                return _strDefinitionFile;
            }
            set
            {
                _strDefinitionFile = value;
            }
        }

        CMSSAntennaCategory _category ;
        [DataMember]
        public CMSSAntennaCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        string _strPluginName;
        /// <summary>
        ///  This is the fully quilified class names with namespace (if any ) of the 
        /// Plugin Interface Implementation class. 
        /// </summary>
        [DataMember]
        public string PluginName
        {
            get
            {
                return _strPluginName;
            }
            set
            {
                _strPluginName = value;
            }
        }

        string _strPluginAssemblyName;
        /// <summary>
        /// This is the complete path of the Plugin Module, i.e. the .NET DLL.
        /// </summary>
        [DataMember]
        public string PluginAssemblyName
        {
            get
            {
                return _strPluginAssemblyName;
            }
            set
            {
                _strPluginAssemblyName = value;
            }
        }
        #region data that has to be moved to a sperate class


        string _strCodeBehindLanguage;
        /// <summary>
        /// This contains the name of the language in which the code behind file is written
        /// </summary>
        [DataMember]
        public string CodeBehindLanguage
        {
            get
            {
                return _strCodeBehindLanguage;
            }
            set
            {
                _strCodeBehindLanguage = value;
            }
        }

        string _strCodeBehindFileName;
        /// <summary>
        /// This contains the file name of the code behind (e.g. PreLoadScript.cs, PreLoadScript.VB, 
        /// PreLoadScript.vcjsharp) which defines the custom logic for materials geometry creation,
        /// select list rules and other checks
        /// </summary>
        [DataMember]
        public string CodeBehindFileName
        {
            get
            {
                return _strCodeBehindFileName;
            }
            set
            {
                _strCodeBehindFileName = value;
            }
        }
        #endregion
        string _strTemplateDir;
        /// <summary>
        /// This is the location of the Template definition file. This is used at GUI level to load it.
        /// </summary>
        [DataMember]
        public string Location
        {
            get
            {
                return _strTemplateDir;
            }
            set
            {
                _strTemplateDir = value;
            }
        }

        string _strDescription;
        /// <summary>
        /// This is the Description of the Material. It can change from one version to the other.
        /// </summary>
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

		#endregion

        SCSPropertyCollection _properties;
        /// <summary>
        /// This is the collection of the CMSSProperty which comes implicitely from the CMSSProperty object instance
        /// and is used at the Server side to reproduce the interface. The Management cockpit uses it to reiterate 
        /// and generate the DataGrid like interface for creating the Material Type from the Template. GUI uses it
        /// to build Forms to help in showing the Material Types and creating them.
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

        /// <summary>
        /// Throws when the name is missing, because it uses the collection's indexer.
        /// </summary>
        public SCSProperty this[string propName]
        {
            get
            {
                return _properties[propName];
            }
        }

        #region Masterformat

        /// <summary>
        /// Not a data member, so detail templates are lost on serialization. The field stays null
        /// until the first AddDetailTemplate call.
        /// </summary>
        CMSSAntennaTemplateCollection _detailTemplates;
        public CMSSAntennaTemplateCollection DetailTemplates
        {
            get
            {
                return _detailTemplates;
            }
        }

        /// <summary>
        /// Returns null when nothing has been added yet or when the ID is unknown.
        /// </summary>
        public CMSSAntennaTemplate GetDetailTemplate(string propID)
        {
            CMSSAntennaTemplate template = null;
            if (_detailTemplates != null)
            {
                _detailTemplates.TryGetValue(propID, out template);
            }
            return template;
        }

        /// <summary>
        /// Returns false without replacing the existing entry when propID is already present. A
        /// null propID throws.
        /// </summary>
        public bool AddDetailTemplate(string propID, CMSSAntennaTemplate mTempDetail)
        {
            if(_detailTemplates == null)
            {
                _detailTemplates = new CMSSAntennaTemplateCollection();
            }

            if (!_detailTemplates.ContainsKey(propID))
            {
                _detailTemplates.Add(propID, mTempDetail);
                return true;
            }
            return false;
        }

        #endregion
    }
}
