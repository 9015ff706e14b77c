/*
 * Holds the client-side record of a joist master template, identified by an ID fixed at
 * construction. Its display name, description and published flag are filled lazily. When
 * NeedUpdateFromServer is set and a JoistMasterReceiver delegate is attached, the first read of
 * DisplayName, Description, DefaultTemplateID, Properties, the indexer or IsPublished calls the
 * receiver with the ID. That read copies the returned fields and clears the flag, so later reads
 * use the cached values. The owner must attach the receiver and raise the flag before those reads;
 * otherwise the getters return whatever was last set locally.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSJoistMasterTemplate
    {
        string _strID = null;
        string _strDisplayName = null;
        string _strDescription = null;
        string _strDefaultTemplateID = null;

        List<string> _joistTemplateIDList = new List<string>();

        SpcPropertyDictionary _properties = null;


        bool _bNeedUpdateFromServer = false;
        bool _isPublished;

        SpcCatalogManager _catalogManager = null;

        /// <summary>
        /// Signature of the callback that fetches this master template's server contract object by
        /// ID; IfReqUpdateFromServer invokes it at most once each time the flag is raised.
        /// </summary>
        internal delegate ServiceContract.CMSSJoistMasterTemplate UpdateFromServer(string strID);
        internal UpdateFromServer JoistMasterReceiver;

        /// <summary>
        /// Raised by the owner to request a lazy refresh; it is cleared only after a receiver call
        /// succeeds, so it stays true while no receiver is attached.
        /// </summary>
        internal bool NeedUpdateFromServer
        {
            get { return _bNeedUpdateFromServer; }
            set { _bNeedUpdateFromServer = value; }
        }

        /// <summary>
        /// Matches only on exact, case-sensitive equality of the given ID with this template's ID.
        /// </summary>
        public bool IsOfShapeType(string shapeID)
        {
            if (ID == shapeID)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the raw ID rather than the display name, so no server refresh is triggered.
        /// </summary>
        public override string ToString()
        {
            return _strID;
        }

        //Constructor
        internal CMSJoistMasterTemplate(SpcCatalogManager catalogManager, string strID)
        {
            _catalogManager = catalogManager;

            _properties = new SpcPropertyDictionary(_catalogManager);

            _strID = strID;
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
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

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();

                return _properties;
            }
        }

        public SpcProperty this[string propName]    // indexer
        {
            get
            {
                IfReqUpdateFromServer();

                return _properties[propName];
            }
        }

        public bool IsPublished
        {
            get
            {
                IfReqUpdateFromServer();

                return _isPublished;
            }
        }

        /// <summary>
        /// Copies only DisplayName, Description and IsPublished from the server object, leaving
        /// DefaultTemplateID and the property dictionary as they are; with the flag set but no
        /// receiver, nothing happens and every later getter checks again.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer)
            {
                if (JoistMasterReceiver != null)
                {
                    ServiceContract.CMSSJoistMasterTemplate template = JoistMasterReceiver.Invoke(_strID);

                    _strDisplayName = template.DisplayName;
                    _strDescription = template.Description;
                    _isPublished = template.IsPublished;

                    // Cleared after the copy, so the server is not contacted again until the owner
                    // raises the flag.
                    _bNeedUpdateFromServer = false;
                }
            }
        }
    }
}
