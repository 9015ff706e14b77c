/*
 * Holds a metal deck master template's catalog data: ID, display name, description, default
 * template name, a parent ID, a property collection and a published flag. Each is exposed as a
 * data member for data contract serialization. Template IDs collect in a private, unserialized
 * list through AddTemplateID, which ignores an ID already present. The layout matches
 * CMSSJoistMasterTemplate, apart from the parent ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CMSSMetalDeckMasterTemplate
    {
        private string _strID;
        private string _strDescription;
        private string _strDisplayName;
        private string _strDefaultTemplate;
        private SCSPropertyCollection _properties;
        private bool _isPublished;
        /// <summary>
        /// Starts empty rather than null, and PaterntShapID reads and writes it directly.
        /// </summary>
        private string _strParentID = string.Empty;

        private List<string> _MetalDeckTemplateIDList = new List<string>();

        public CMSSMetalDeckMasterTemplate()
        {
            // Properties starts as an empty collection; the string fields other than the parent ID
            // stay null until they are set.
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
        public string PaterntShapID
        {
            get { return _strParentID; }
            set { _strParentID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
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
            if (_MetalDeckTemplateIDList == null)
            {
                _MetalDeckTemplateIDList = new List<string>();
            }

            // Matching uses string equality, so IDs that differ only in case are stored
            // separately, and a null ID is stored at most once; each call scans the whole list.
            IEnumerable<string> firstTemplateID = _MetalDeckTemplateIDList.Where(
                s => s == strTemplateID);

            if (firstTemplateID.Count<string>() == 0) // this is new template id
            {
                _MetalDeckTemplateIDList.Add(strTemplateID);
            }
        }

    }
}
