using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{   
    /// <summary>
    /// Data contract for a metal deck template; the ID is the key the template collection and the
    /// deck types look it up by.
    /// </summary>
    [DataContractAttribute]
    public class CMSSMetalDeckTemplate
    {
        /// <summary>
        /// Properties is never null after either constructor, so the indexer below can be used on a
        /// fresh template.
        /// </summary>
        public CMSSMetalDeckTemplate()
        {
            _properties = new SCSPropertyCollection();
        }    

        /// <summary>
        /// The display name starts equal to the ID and may be changed later without changing the
        /// key.
        /// </summary>
        public CMSSMetalDeckTemplate(string strUID, string category )
        {            
            _strTemplateID = strUID;
            _strDisplayName = strUID;           
            _category = category;
            _properties = new SCSPropertyCollection();
        }

        string _strTemplateID;
        [DataMember]
        public string ID
        {
           set
            {
                _strTemplateID = value;
            }
            get 
            {
                return _strTemplateID;
            }
        }
          
	    #region SCS storage categories

        /// <summary>
        /// Templates built with the parameterless constructor keep "F" as their category; the
        /// two-argument constructor replaces it with the caller's value, which may be null.
        /// </summary>
        string _category = "F";

        /// <summary>
        /// Gets or sets the folder where the property catalog will store this
        /// </summary>
        [DataMember]
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
        #endregion


        #region CMSS XML Node Contents

        string _strLargeIcon;
        /// <summary>
        /// Large Icon (24 X 24 pixel) for the Material Template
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

        string _strSmallIcon;
        /// <summary>
        /// Small Icon (16 X 16 pixel) for the Material Template
        /// </summary>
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

        SCSPropertyCollection _properties;
        /// <summary>
        /// This is the collection of the SCSProperty which comes implicitely from the CMSSProperty object instance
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

        string _shapeID;
        /// <summary>
        /// This contains the ShapeID value that was SProfile class ID value. This is used to create the shape
        /// geometry at the client side.
        /// </summary>
        [DataMember]
        public string ShapeID
        {
            get
            {
                return _shapeID;
            }
            set
            {
                _shapeID = value;
            }
        }

        /// <summary>
        /// Goes straight to the property collection's indexer, so an unknown name fails there
        /// rather than returning null, unlike the indexer on CMSSMetalDeckType.
        /// </summary>
        public SCSProperty this[string propName]
        {
            get
            {
                // Throws NullReferenceException if Properties has been set to null.
                return _properties[propName];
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

        string _strUnitSystem;
        /// <summary>
        /// This contains the units system i.e. US or Metric for which the database and Material Types are defined
        ///  This is temporary.
        /// </summary>
        [DataMember]
        public string UnitSystem
        {
            get
            {
                return _strUnitSystem;
            }
            set
            {
                _strUnitSystem = value;
            }
        }

        /// <summary>
        /// This contains the geometric unit system i.e. metres, feet etc for which the Material Types 
        /// would define the Geometry. This is temporary.
        /// </summary>
        string _strGeometricUnit;
        /// <summary>
        /// The summary above is attached to the field, not to this property.
        /// </summary>
        [DataMember]
        public string GeometricUnit
        {
            get
            {
                return _strGeometricUnit;
            }
            set
            {
                _strGeometricUnit = value;
            }
        }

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

        bool _isPublished = false;
        /// <summary>
        /// This contains the value that the object has been published so all customers can use it
        /// </summary>
        [DataMember]
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
            set
            {
                _isPublished = value;
            }
        }

        string _strBaseDataVersion;
        /// <summary>
        /// This contains the base data version on which the customor data is based
        /// </summary>
        [DataMember]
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
        #endregion
    }
}
