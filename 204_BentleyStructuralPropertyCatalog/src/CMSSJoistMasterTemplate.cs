/*
 * Holds a joist master template's catalog data: ID, display name, description, default template
 * name, a property collection and a published flag, each marked as a data member for data contract
 * serialization. A private list of template IDs grows through AddTemplateID, which skips
 * duplicates. That list has no data member mark, so it is not part of the serialized contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [System.Runtime.Serialization.DataContractAttribute]
    public class CMSSJoistMasterTemplate
    {
        private string _strID;
        private string _strDescription;
        private string _strDisplayName;
        private string _strDefaultTemplate;
        private SCSPropertyCollection _properties;
        private bool _isPublished;

        private List<string> _joistTemplateIDList = new List<string>();

        public CMSSJoistMasterTemplate()
        {
            // Properties starts as an empty collection so callers can add to it at once; the
            // string fields stay null until they are set.
            _properties = new SCSPropertyCollection();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultTemplate
        {
            get { return _strDefaultTemplate; }
            set { _strDefaultTemplate = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set {  _properties = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        /// <summary>
        /// Add a template id into the object
        /// </summary>
        /// <param name="strTemplateID">Template id</param>
        public void AddTemplateID(string strTemplateID)
        {
            // The list can be null when the object was built without running field initializers,
            // as data contract deserialization does, so it is recreated before use.
            if (_joistTemplateIDList == null)
                _joistTemplateIDList = new List<string>();
            // Matching uses string equality, so IDs that differ only in case are stored as
            // separate entries, and a null ID is stored at most once; each call scans the whole
            // list.
            IEnumerable<string> firstTemplateID = _joistTemplateIDList.Where(
                s => s == strTemplateID);

            if (firstTemplateID.Count<string>() == 0) // this is new template id
            { 
                _joistTemplateIDList.Add(strTemplateID);
            }
        }

    }
}
