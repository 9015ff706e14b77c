using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

#region lay_Datainfo_Structure
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    // Collection of database connections
    public class SCSDatabaseCollection : ISCSTrackable
    {
        private bool _bModified = false;
        private bool _bLockEvent = false;

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();

        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        //	Dictionary of databases.		
        public Dictionary<string, SCSDatabase> InnerCollection = new Dictionary<string, SCSDatabase>();

        //	constructor
        public SCSDatabaseCollection()
        {
        }

        //	Get a collection of the instance id's in this collection.
        public Dictionary<string, SCSDatabase>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        //	Get a collection of the instance keys (instance name's) in this collection.
        public Dictionary<string, SCSDatabase>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        //	Add an instance to this collection.
        public void Add(string strKey, SCSDatabase p)
        {
            InnerCollection.Add(strKey, p);
        }

        //	Does this collection contain this particular instance?
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        //	Get an instance from this collection.
        public SCSDatabase this[string strKey]
        {
            get { return InnerCollection[strKey]; }
        }

        //	The number of instances in this collection.
        public int Count
        {
            get { return InnerCollection.Count; }
        }

        // Constructor with add and remove callbacks
        public SCSDatabaseCollection(
            OnModified callback1		//	OnModified delegate
            , OnBeforeRemove callback2			//	OnBeforeRemove delegate
            )
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        // Connection addition.
        public bool AddConnection(
            string ConnectionName		//	Name of the connection.
            , string ConnecrtionString		//	Connection string to use.
            )
        {
            // Always returns true, even when the name is empty and nothing is added. A duplicate
            // name throws from Dictionary.Add before clients are notified.
            SCSDatabase pNewConnection = null;

            string sTemp = ConnectionName;
            if (sTemp != string.Empty)
            {
                //	Create the database																			
                pNewConnection = new SCSDatabase(sTemp);
                pNewConnection.ConnectionString = ConnecrtionString;
            }

            //	Add the new database to the database collection
            if (pNewConnection != null)
            {
                // The dictionary key is the new connection's Name, which comes from the
                // constructor argument.
                this.Add(pNewConnection.Name, pNewConnection);

                // Notify clients..
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)ESCSInstanceCol_Operator.Object_Created, pNewConnection.Name);
            }

            return true;
        }

        //	Get all available connections
        string[] GetAllConnections()
        {
            if (Count == 0)
                return null;

            string[] Connections = new string[Count];

            try
            {
                Keys.CopyTo(Connections, 0);
            }
            catch
            {
                return null;
            }

            return Connections;
        }

        //	Is the collection marked as modified?
        public bool IsModified()
        {
            return _bModified;
        }

        //	Set whether the collection is marked as modified.
        //	@param[in]	Modified	Is the collection modified?
        public void SetModified(bool Modified)
        {
            // Send Instance Saved	msg to clients..
            if (_bLockEvent == false && _bModified == true && Modified == false && OnModifiedDelegate != null)
                OnModifiedDelegate((int)ESCSInstanceCol_Operator.Object_Saved, "");

            _bModified = Modified;
        }

        //	Lock all notifications..i.e., mute instance notifications..
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        //	Unlock notifications..
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

    }	//	SCSDatabaseCollection class

    //*****************************************************************
    /// <summary>	
    /// A set of local convention definitions.	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSLocalConventionDefinitions
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        //	Dictionary that holds local conventions		
		[System.Runtime.Serialization.DataMemberAttribute]
        internal Dictionary<string, SCSLocalConvention> InnerCollection = new Dictionary<string, SCSLocalConvention>();

        //	constructor
        public SCSLocalConventionDefinitions()
        {
        }

        //	constructor
        public SCSLocalConventionDefinitions(string strID)
        {
            this._strID = strID;
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { this._strID = value; }
        }

        //	Get a collection of the instance id's in this collection.
        public Dictionary<string, SCSLocalConvention>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        //	Get a collection of the instance keys (instance name's) in this collection.
        public Dictionary<string, SCSLocalConvention>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        //	Add an instance to this collection.
        public void Add(string strKey, SCSLocalConvention p)
        {
            InnerCollection.Add(strKey, p);
        }

        //	Does this collection contain this particular instance?
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        //	Get an instance from this collection.
        public SCSLocalConvention this[string strKey]
        {
            get { return InnerCollection[strKey]; }
        }

        //	The number of instances in this collection.
        public int Count
        {
            get { return InnerCollection.Count; }
        }

        public void ClearDefinitions()
        {
            InnerCollection.Clear();
        }

    }


    //*****************************************************************
    /// <summary>	
    /// A local convention.	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSLocalConvention
    {
        private string _strID;								//  Identifier	
        private string _strSubsystemID;		//	Sub system identifier																								
        private string _strDefinitionFile;		//	local convention definition file	
        private SCSPropertyCollection _properties;		//	local convention properties		

        // constructor
        public SCSLocalConvention()
        {
            _properties = new SCSPropertyCollection();
        }

        // constructor
        public SCSLocalConvention(string strID, string strSubSystem)
        {
            this._strID = strID;
            this._strSubsystemID = strSubSystem;
            _properties = new SCSPropertyCollection();
        }

        //	Get the ID of the element held by this entry.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { this._strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string SubSystemID
        {
            get { return _strSubsystemID; }
            set { _strSubsystemID = value; }
        }

        //	get the list of properties
        [System.Runtime.Serialization.DataMemberAttribute]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
        }

        public SCSProperty this[string strPropID]
        {
            get { return _properties[strPropID]; }
        }

    }


    //*****************************************************************
    /// <summary>	
    /// A Collection to hold all local convention classes	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSLocalConventionCollection : ISCSTrackable
    {
        private bool _bModified = false;			//	Whether the collection is modified	
        private bool _bLockEvent = false;		//	Whether to send an event?	
        public delegate void OnModified(int iOperation, string sID);	//	OnModified delegate		
        public delegate void OnBeforeRemove();			//	OnBeforeRemove delegate		

        private OnModified OnModifiedDelegate;			//	OnModified delegate	
        private OnBeforeRemove OnBeforeRemoveDelegate;	//	OnBeforeRemove delegate			

        //	Dictionary that holds local conventions		
		[System.Runtime.Serialization.DataMemberAttribute]
        internal Dictionary<string, SCSLocalConventionDefinitions> InnerCollection = new Dictionary<string, SCSLocalConventionDefinitions>();

        //	constructor
        public SCSLocalConventionCollection()
        {
        }

        //	Get a collection of the instance id's in this collection.
        public Dictionary<string, SCSLocalConventionDefinitions>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        //	Get a collection of the instance keys (instance name's) in this collection.
        public Dictionary<string, SCSLocalConventionDefinitions>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        //	Add an instance to this collection.
        public void Add(string strKey, SCSLocalConventionDefinitions p)
        {
            InnerCollection.Add(strKey, p);
        }

        //	Does this collection contain this particular instance?
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        //	Get an instance from this collection.
        public SCSLocalConventionDefinitions this[string strKey]
        {
            get { return InnerCollection[strKey]; }
        }

        //	The number of instances in this collection.
        public int Count
        {
            get { return InnerCollection.Count; }
        }

        // Constructor with add and remove callbacks														
        public SCSLocalConventionCollection(OnModified callback1		//	OnModified delegate
                                                        , OnBeforeRemove callback2		//	OnBeforeRemove delegate													
                                                        )
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        //	Add a local convention definition	
        public SCSLocalConventionDefinitions Add(string name)
        {
            // Does this instance already exist
            if (this.ContainsKey(name))
                return null;

            SCSLocalConventionDefinitions p = new SCSLocalConventionDefinitions(name);
            Add(name, p);

            return p;
        }

        //	Is the collection marked as modified?
        public bool IsModified()
        {
            return _bModified;
        }

        //	Set whether the collection is marked as modified.
        //	@param[in]	Modified	Is the collection modified?
        public void SetModified(bool Modified)
        {
            // Send Instance Saved	msg to clients..
            if (_bLockEvent == false && _bModified == true && Modified == false && OnModifiedDelegate != null)
                OnModifiedDelegate((int)ESCSInstanceCol_Operator.Object_Saved, "");

            _bModified = Modified;
        }

        //	Lock all notifications..i.e., mute instance notifications..
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        //	Unlock notifications..
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Each definition set is emptied before the outer dictionary is cleared. Any definitions
        /// object still held elsewhere is left empty too.
        /// </summary>
        public void Clear()
        {
            foreach (SCSLocalConventionDefinitions ccrDef in InnerCollection.Values)
            {
                ccrDef.ClearDefinitions();
            }

            InnerCollection.Clear();
        }
    }


    //*****************************************************************
    /// <summary>	
    /// A Structural Shape.	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSShape
    {
        private string _strID;
        private string _strDescription;
        private string _strDisplayName;
        private string _strDefaultTemplate;
        private string _strParentID=string.Empty;
        private SCSPropertyCollection _properties;
        private bool _isPublished;
        private bool _isColdFormed;
        private List<string> _sectionTemplateIDList = new List<string>();

        public SCSShape()
        {
            _isColdFormed = false;
            _properties = new SCSPropertyCollection();
        }

        public SCSShape(bool bColdFormed)
        {
            this._isColdFormed = bColdFormed;
            _properties = new SCSPropertyCollection();
        }

        // MetaData data items..

        //	Get the ID of the element held by this entry.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { this._strID = value; }
        }

        //  The element display name.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        //  An optional descripton of the shape, subject to localization.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        //  The default template of the shape.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DefaultTemplate
        {
            get { return _strDefaultTemplate; }
            set { _strDefaultTemplate = value; }
        }

        //  The ID of the parent shape.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string PaterntShapID
        {
            get { return _strParentID; }
            set { _strParentID = value; }
        }

        //	Properties of the shape.
        [System.Runtime.Serialization.DataMemberAttribute]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsColdFormed
        {
            get { return _isColdFormed; }
            set { _isColdFormed = value; }
        }

        //  Methods		

        public void AddTemplateID(string strTemplateID)
        {
            // Keeps the template ID list free of duplicates. The check is a linear scan over the
            // list, compared with ordinary string equality, which is case-sensitive.
            IEnumerable<string> templateidlist = from s in _sectionTemplateIDList
                                                 where s == strTemplateID
                                                 select s;

            if (templateidlist.Count() == 0)
            {
                _sectionTemplateIDList.Add(strTemplateID);
            }
        }

        public void SetParent(string shapeID)
        {
            _strParentID = shapeID;
        }

    }


    //*****************************************************************
    /// <summary>	
    /// Unit type	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSKindOfQuantity
    {
        private string _strID;				//	name of the unit type
        private string _strIDGenString = "";
        private string _strAliasID = "";			//  A simple string identifier that qualifies the Name.										
        private double _tolerance = 0.001;			//  Precision	
        private string _strDisplayName = "";		//  Display name
        private string _strDescription = "";		//  Description		
        private string _strBaseUnit;			//	base unit of the qty
        private List<string> _unitList = new List<string>();	// units allowed 

        public SCSKindOfQuantity()
        {
        }

        /// <summary>
        /// Display name and alias both start equal to the ID until they are set separately.
        /// </summary>
        public SCSKindOfQuantity(string UID)
        {
            _strID = UID;
            _strDisplayName = UID;
            _strAliasID = UID;
        }

        //	Get the id held by this entry.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { this._strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string IDGenString
        {
            get { return _strIDGenString; }
            set { _strIDGenString = value; }
        }

        //	Get the Alias held by this entry
        [System.Runtime.Serialization.DataMemberAttribute]
        public string AliasID
        {
            get { return _strAliasID; }
            set { _strAliasID = value; }
        }

        //	Default tolerance 
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        //	Get the Display name
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        //	Get the Description
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        //	Get the base unit
        [System.Runtime.Serialization.DataMemberAttribute]
        public string BaseUnit
        {
            get { return _strBaseUnit; }
            set { _strBaseUnit = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public List<string> PossibleUnits
        {
            get { return _unitList;}
            set { _unitList = value; }
        }

        /// <summary>
        /// No duplicate check is made, so the same unit can appear more than once.
        /// </summary>
        public void AddToPossibleUnitList(string strUnitID)
        {
            _unitList.Add(strUnitID);
        }

    }


    //*****************************************************************
    /// <summary>	
    /// Material template definition	
    /// </summary>
    //*****************************************************************
    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSMaterialTemplate
    {
        private string _strID;		//	template ID
        private string _strDisplayName;		//	display name
        private string _strDescription;		//	description of the template
        private string _strDefinitionFile;		//	path to the xml definition file for the template	
        private string _strPluginName;					//	plugin name
        private string _strPluginAssemblyName;			//	Assembly name of the plugin
        private string _strTemplateDir;				//	Directory location of the template
        private string _strCodeBehindFileName;			//	Filename if the code behind file
        private string _strCodeBehindLanguage;			//	code behind language
        private SCSPropertyCollection _properties;		//	template properties
        private SCSMaterialTemplateCollection _detailTemplates = null; //	dictionary of types. key =  metatag related to the detail property

        public SCSMaterialTemplate() { _properties = new SCSPropertyCollection(); }

        public SCSMaterialTemplate(string UID)
        {
            _strID = UID;
            _strDisplayName = UID;
            _properties = new SCSPropertyCollection();
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string PluginName
        {
            get { return _strPluginName; }
            set { _strPluginName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string PluginAssemblyName
        {
            get { return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string CodeBehindLanguage
        {
            get { return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Location
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public SCSProperty this[string propName]
        {
            get { return _properties[propName]; }
        }

        /// <summary>
        /// Stays null until AddDetailTemplate has run once. It is not a data member, so detail
        /// templates are not carried through serialization.
        /// </summary>
        public SCSMaterialTemplateCollection DetailTemplates
        {
            get { return _detailTemplates; }
        }

        /// <summary>
        /// Returns null when nothing has been added yet or the ID is unknown.
        /// </summary>
        public SCSMaterialTemplate GetDetailTemplate(string propID)
        {
            SCSMaterialTemplate matTemplate = null;
            if (_detailTemplates != null)
                _detailTemplates.TryGetValue(propID, out matTemplate);
            return matTemplate;
        }

        /// <summary>
        /// The detail collection is created on the first add. The first template added for a
        /// property ID is kept, and a duplicate returns false.
        /// </summary>
        public bool AddDetailTemplate(string propID, SCSMaterialTemplate mTempDetail)
        {
            if (_detailTemplates == null)
            {
                _detailTemplates = new SCSMaterialTemplateCollection();
            }

            if (!_detailTemplates.ContainsKey(propID))
            {
                _detailTemplates.Add(propID, mTempDetail);
                return true;
            }

            return false;
        }
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSMaterialTemplateCollection : ISCSTrackable
    {
        private bool _bModified = false;			//	Whether the collection is modified	
        private bool _bLockEvent = false;		//	Whether to send an event?	
        public delegate void OnModified(int iOperation, string sID);	//	OnModified delegate		
        public delegate void OnBeforeRemove();			//	OnBeforeRemove delegate		

        private OnModified OnModifiedDelegate;			//	OnModified delegate	
        private OnBeforeRemove OnBeforeRemoveDelegate;	//	OnBeforeRemove delegate			
        private string _strTemplateDir;				//	Directory of all templates


        //	Dictionary that holds templates		
		[System.Runtime.Serialization.DataMemberAttribute]
        internal Dictionary<string, SCSMaterialTemplate> InnerCollection = new Dictionary<string, SCSMaterialTemplate>();

        //	constructor
        public SCSMaterialTemplateCollection()
        {
        }

        //	Get a collection of the instance id's in this collection.
        public Dictionary<string, SCSMaterialTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        //	Get a collection of the instance keys (instance name's) in this collection.
        public Dictionary<string, SCSMaterialTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        //	Add an instance to this collection.
        public void Add(string strKey, SCSMaterialTemplate p)
        {
            InnerCollection.Add(strKey, p);
        }

        //	Does this collection contain this particular instance?
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        //	Get an instance from this collection.
        public SCSMaterialTemplate this[string strKey]
        {
            get { return InnerCollection[strKey]; }
        }

        public bool TryGetValue(string strKey, out SCSMaterialTemplate template)
        {
            return InnerCollection.TryGetValue(strKey, out template);
        }

        //	The number of instances in this collection.
        public int Count
        {
            get { return InnerCollection.Count; }
        }

        // Constructor with add and remove callbacks														
        public SCSMaterialTemplateCollection(OnModified callback1		//	OnModified delegate
                                                        , OnBeforeRemove callback2		//	OnBeforeRemove delegate													
                                                        )
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        //	Add a template	
        public SCSMaterialTemplate Add(string name)
        {
            // Does this instance already exist
            if (this.ContainsKey(name))
                return null;

            SCSMaterialTemplate p = new SCSMaterialTemplate(name);
            Add(name, p);

            return p;
        }

        //	define/get the directory of all templates	
        public string TemplateDir
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        //	Is the collection marked as modified?
        public bool IsModified()
        {
            return _bModified;
        }

        //	Set whether the collection is marked as modified.
        //	@param[in]	Modified	Is the collection modified?
        public void SetModified(bool Modified)
        {
            // Send Instance Saved	msg to clients..
            if (_bLockEvent == false && _bModified == true && Modified == false && OnModifiedDelegate != null)
                OnModifiedDelegate((int)ESCSInstanceCol_Operator.Object_Saved, "");
            _bModified = Modified;
        }

        //	Lock all notifications..i.e., mute instance notifications..
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        //	Unlock notifications..
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Removes only the templates, leaving TemplateDir and the modified flag unchanged.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }
    }	//	SCSMaterialTemplateCollection class


    //*****************************************************************
    /// <summary>	
    /// A represenation of a Material type.	
    /// </summary>
    //*****************************************************************

    [System.Runtime.Serialization.DataContractAttribute]
    public class SCSMaterialType
    {
        //	MetaData data items..		
        private string _strID;			//  Material type ID
        private string _strDisplayName;		//  Display material name
        private string _strDescription;		//  Material description
        private SCSMaterialTemplate _template;		//	Template used to create this type
        private SCSTablePropertyTypeCollection _masterTblPropertyTypeList;	//	Master list of type to which this type is linked
        private string _tableName;		//	table in the db that holds data related to this type
        private string _connectionName;		//	The db connection that this type uses
        private SCSTablePropertyCollection _properties;		//	List of type specific parameters
        private Dictionary<string, SCSMaterialType> _detailTables = null; //	Dictionary of types. key =  metatag related to the detail property
        private Dictionary<string, string> _detailTableInfo = null; //	Dictionary of types. key =  metatag related to the detail property
        private string _strTemplateID = string.Empty;	//  template ID

        /// <summary>
        /// Leaves the template, master property type list and table name null. AddProperty,
        /// SaveToXml and GetFieldSelectionString then fail until these are set.
        /// </summary>
        public SCSMaterialType() { _properties = new SCSTablePropertyCollection(); }

        public SCSMaterialType(SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        public SCSMaterialType(string sID, SCSMaterialTemplate template, SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _strID = sID;
            _strDisplayName = sID;
            _template = template;
            // Reads template.ID directly, so a null template throws here before any field beyond
            // ID and DisplayName is set.
            _strTemplateID = _template.ID;

            // The table name is derived as template ID + "_" + type ID with spaces turned into
            // underscores. For example template "Steel" and type "Grade A" give "Steel_Grade_A".
            // Two types whose IDs differ only by space versus underscore map to the same table.
            _tableName = template.ID + "_" + sID;
            _tableName = _tableName.Replace(' ', '_');
            // New types always start on the "MaterialDatabase" connection, and this can be changed
            // through DBConnectionName.
            _connectionName = "MaterialDatabase";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        //	Get the ID of the element held by this entry.		
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID
        {
            get { return _strID; }
            set { this._strID = value; }
        }

        //  The element display name.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        //  An optional descripton of the element, subject to localization.										
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        //  Get the table name in the db that holds related data
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DBTableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        //  Get the db connection that this table uses
        [System.Runtime.Serialization.DataMemberAttribute]
        public string DBConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        //	Get the template used to create this type
        public SCSMaterialTemplate Template
        {
            get { return _template; }
            set
            {
                _template = value;
                // The template ID is kept in step with the template. Only TemplateID is a data
                // member, so after deserialization Template is null and only the ID survives.
                _strTemplateID = _template.ID;
            }
        }

        //	Get the template id used to create this type
        [System.Runtime.Serialization.DataMemberAttribute]
        public string TemplateID
        {
            get { return _strTemplateID; }
            set { _strTemplateID = value; }
        }

        // list of all type specific parameters
        [System.Runtime.Serialization.DataMemberAttribute]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public Dictionary<string, string> DetailTableInfo
        {
            get
            {
                // The dictionary is created lazily on first read, so this getter never returns
                // null.
                if (_detailTableInfo == null)
                {
                    _detailTableInfo = new Dictionary<string, string>();
                }
                return _detailTableInfo;
            }
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing, unlike the indexer on the
        /// underlying collection.
        /// </summary>
        public SCSTableProperty this[string key]
        {
            get
            {
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }

        // convert an instance to xml
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("MaterialType");
            node.SetAttribute("ID", _strID);

            XmlElement innerNode = doc.CreateElement("Template");
            // Dereferences _template, so calling this on an instance built by a constructor
            // without a template, or one just deserialized, throws.
            innerNode.InnerText = _template.ID;
            node.AppendChild(innerNode);

            innerNode = doc.CreateElement("DBTableName");
            innerNode.InnerText = _tableName;
            node.AppendChild(innerNode);

            innerNode = doc.CreateElement("DBConnection");
            innerNode.InnerText = _connectionName;
            node.AppendChild(innerNode);

            if (_properties.Count > 0)
            {
                innerNode = doc.CreateElement("ExtendedProperties");
                node.AppendChild(innerNode);

                XmlElement typeProp;
                foreach (SCSTableProperty tblProp in _properties.Values)
                {
                    // Each extended property becomes an element named after its property type ID,
                    // so that ID must be a valid XML name. Its text is the chosen value ID.
                    typeProp = doc.CreateElement(tblProp.Type.ID);
                    typeProp.InnerText = tblProp.ID;
                    innerNode.AppendChild(typeProp);
                }
            }

            return node;
        }

        /// <summary>
        /// Attaches to this type the value strValue of the shared table property type named
        /// strTablePropertyType. Returns false on any exception, including a missing master list or
        /// a repeat of the same property type, since the properties are keyed by type ID.
        /// </summary>
        public bool AddProperty(string strTablePropertyType, string strValue)
        {
            bool isSuccess = true;

            try
            {
                SCSTablePropertyType tableType = this._masterTblPropertyTypeList[strTablePropertyType];

                // An unknown property type that yields null from the master list is silently
                // ignored and still reports success.
                if (tableType != null)
                {
                    SCSTableProperty tableProperty = null;

                    tableType.AvailableValues.InnerCollection.TryGetValue(strValue, out tableProperty);

                    if (tableProperty != null)
                    {
                        _properties.Add(tableProperty.Type.ID, tableProperty);
                    }
                    else
                    {
                        // A value not found among the type's available values is recorded as the
                        // placeholder value "NA" of that type instead of failing.
                        tableProperty = new SCSTableProperty("NA", tableType);

                        _properties.Add(tableProperty.Type.ID, tableProperty);
                    }

                }
            }
            catch
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        // To string method
        public override string ToString()
        {
            return _strDisplayName;
        }

        // Helper method for getting the db string from the template for sql
        public string GetFieldSelectionString(string strFields)
        {
            // Builds a comma-separated column list for a SELECT. "*" expands to every template
            // property flagged with DBLinkAttribute, otherwise each named field found in the
            // template is used. Names not found in the template are skipped without error.
            StringBuilder sbFieldCollector = new StringBuilder();

            char[] C = { ' ', ',' };
            // Spaces and commas both split, so "A, B" gives "A", "" and "B". The empty entry
            // matches no property and drops out. Split never returns null or an empty array, so
            // fields[0] always exists.
            string[] fields = strFields.Split(C);
            if (fields != null)
            {
                // The wildcard is recognised only as the first token. "*" in any later position is
                // looked up as an ordinary field name.
                if (fields[0] == "*")
                {
                    bool innerfirsttime = true;
                    foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
                    {
                        if (prop.Attributes != null)
                        {
                            if (prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                            {
                                // The separator goes before every item except the first one
                                // actually written. Skipped properties therefore never leave a
                                // stray " , " behind.
                                if (!innerfirsttime)
                                    sbFieldCollector.Append(" , ");

                                sbFieldCollector.Append(prop.GetFieldStringForSQL());
                                if (innerfirsttime)
                                    innerfirsttime = false;
                            }

                        }
                    }
                }
                else
                {
                    bool innerfirsttime = true;
                    foreach (string field in fields)
                    {
                        SCSProperty prop = null;
                        _template.Properties.InnerCollection.TryGetValue(field, out prop);
                        if (prop != null)
                        {
                            if (!innerfirsttime)
                                sbFieldCollector.Append(" , ");

                            sbFieldCollector.Append(prop.GetFieldStringForSQL());

                            if (innerfirsttime)
                                innerfirsttime = false;
                        }

                    }
                }
                // Obsolete and Published are always appended, even when no field was written. In
                // that case the result starts with " , " and is not a valid column list on its
                // own.
                sbFieldCollector.Append(" , Obsolete, Published");
            }

            return sbFieldCollector.ToString();
        }

        /// <summary>
        /// Returns null both when no detail tables exist yet and when the ID is not registered.
        /// </summary>
        public SCSMaterialType GetDetailTable(string propID)
        {
            SCSMaterialType matType = null;
            if (_detailTables != null)
                _detailTables.TryGetValue(propID, out matType);
            return matType;
        }

        /// <summary>
        /// Registers a detail type under a property ID. The first registration wins: returns false
        /// and keeps the existing entry for a duplicate ID.
        /// </summary>
        public bool AddDetailTable(string propID, SCSMaterialType mTempDetail)
        {
            if (_detailTables == null)
            {
                _detailTables = new Dictionary<string, SCSMaterialType>();
            }

            if (!_detailTables.ContainsKey(propID))
            {
                _detailTables.Add(propID, mTempDetail);
                return true;
            }

            return false;
        }
    }

}

#endregion
