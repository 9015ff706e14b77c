/*
 * Client-side shape record that loads its details lazily from a server through a receiver
 * delegate. While NeedUpdateFromServer is set and ShapeReceiver is assigned, the first read of
 * DisplayName, Description, DefaultTemplateID, Parent, Properties or the indexer pulls the server
 * shape. It copies the shape's fields, converts its properties to the client unit system, and then
 * clears the flag. ID, IsPublished, IsColdFormed and PrismaticSections read local state without
 * loading. The shape also keeps a duplicate-free list of template IDs, a list of prismatic
 * sections and a link to its parent shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Bentley.Structural.PropertyCatalog.Client
{
    public class SpcShape
    {
        /// <summary>
        /// Receives the shape ID and the parent field by reference, so the server call can set the
        /// parent shape while returning the shape data.
        /// </summary>
        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSShape UpdateFromServer(string strID, ref SpcShape parentShape);

        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefaultTemplateID;

        private SpcShape _parentShape;
        private List<string> _sectionTemplateIDList = new List<string>();
        private SpcPropertyDictionary _properties;        
        private List<SpcSection> _PrismaticSections = new List<SpcSection>();

        private bool _bNeedUpdateFromServer = false;
        private bool _isPublished = false;
        private bool _isColdFormed = false;

        private SpcCatalogManager _catalogManager;

        /// <summary>
        /// Loading happens only when this is set as well as NeedUpdateFromServer; while it is null
        /// the getters return whatever values the fields hold locally.
        /// </summary>
        internal SpcShape.UpdateFromServer ShapeReceiver = null;

        internal bool NeedUpdateFromServer
        {
            get { return _bNeedUpdateFromServer; }
            set { _bNeedUpdateFromServer = value; }
        }

        public bool AddNewPrismaticSection(string tmpName, SpcSection section)
        {
            // Adds the section only if List.Contains finds no equal entry, returning false for a
            // duplicate.
            if (!_PrismaticSections.Contains(section))
            {
                _PrismaticSections.Add(section);
                return true;
            }
            return false;
        }

        public bool EditPrismaticSection(string tmpName, SpcSection oldSection, SpcSection newSection)
        {
            // Replaces the first matching entry at the same position, so list order is kept;
            // returns false when oldSection is not in the list.
            int index = _PrismaticSections.IndexOf(oldSection);
            if (index >= 0)
            {
                _PrismaticSections[index] = newSection;
                return true;
            }
            return false;
        }

        public void AddTemplateID(string strTemplateID)
        {
            // Ignores an ID already present (compared with string ==), so each template ID appears
            // once.
            var items = _sectionTemplateIDList.Where(s => s == strTemplateID); 
           if(items.Count() == 0)
            {
                _sectionTemplateIDList.Add(strTemplateID);
            }            
        }

        public bool IsOfShapeType(string shapeID)
        {
            // Checks this shape and its direct parent only, not further ancestors; the Parent read
            // may trigger a server load. Example: a shape whose parent has ID "I" returns true for
            // "I".
            if (ID == shapeID)
                return true;
            else if (Parent != null && Parent.ID == shapeID)
                return true;
            return false;
        }

        public override string ToString()
        {
            return _strID;
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }
        

        public List<SpcSection> PrismaticSections
        {
            get
            {
                return _PrismaticSections;
            }
        }

        public string ID
        {
            get
            {
                return _strID;
            }
        }

        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDisplayName;                
            }
            set
            {
                _strDisplayName = value;
            }
        }

        public string Description
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDescription;                
            }
            set
            {
                _strDescription = value;
            }
        }

        public string DefaultTemplateID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDefaultTemplateID;                
            }
            set
            {
                _strDefaultTemplateID = value;
            }
        }

        // create new shape
        internal SpcShape(SpcCatalogManager catalogManager, string strID)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strID = strID;
        }

        public SpcShape Parent
        {
            get
            {
                IfReqUpdateFromServer();
                return _parentShape;
            }
            set
            {
                _parentShape = value;
            }
        }

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        public SpcProperty this[string propName]
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties[propName];
            }
        }

        /// <summary>
        /// Neither this nor IsColdFormed starts a load; both stay false until a loading getter such
        /// as DisplayName has run.
        /// </summary>
        public bool IsPublished
        {
            get 
            {
                return _isPublished;
            }
        }

        public bool IsColdFormed
        {
            get
            {
                return _isColdFormed;
            }
        }

        private void IfReqUpdateFromServer()
        {
            // The flag is cleared only after every field and property is copied, so if
            // ShapeReceiver throws, the next access tries again; values assigned through setters
            // before the load are overwritten by the server data.
            if (_bNeedUpdateFromServer)
            {
                if (ShapeReceiver != null)
                {
                    Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSShape scsShape =
                        ShapeReceiver(_strID, ref _parentShape);
                    _strDisplayName = scsShape.DisplayName;
                    _strDescription = scsShape.Description;
                    _strDefaultTemplateID = scsShape.DefaultTemplate;
                    _isPublished = scsShape.IsPublished;
                    _isColdFormed = scsShape.IsColdFormed;

                    foreach (Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSProperty prop in
                        scsShape.Properties.InnerCollection.Values)
                    {
                        // Each server property is converted into the catalog's current unit system
                        // before being added, so values arrive already in client units.
                        _properties.AddProperty(null, SpcCatalogManager.ConvertServerPropertyToClient(prop, 
                            _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                    }

                    _bNeedUpdateFromServer = false;
                }
            }
        }
    }
}
