/*
 * Holds the catalog record for one pipe support master: its identity, its names and description,
 * the default template, an optional parent master, a property collection, and flags for published
 * and cold-formed state. Every field except the template ID list is exposed as a [DataMember]
 * property, so the template ID list is not carried through data-contract serialization. The
 * template IDs are kept in insertion order and without duplicates by AddTemplateID. The parent ID
 * can be written either through PaterntShapID or through SetParent, and both assign the same
 * field.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSPipeSupportMaster
    {
        #region Member variables

        private string _strID;
        private string _strDescription;
        private string _strDisplayName;
        private string _strDefaultTemplate;
        private SCSPropertyCollection _properties;
        private bool _isPublished;
        private bool _isColdFormed;
        /// <summary>
        /// Starts as empty rather than null, so a master built by either constructor reports "no
        /// parent" as an empty string until SetParent or PaterntShapID assigns one.
        /// </summary>
        private string _strParentID = string.Empty;
        /// <summary>
        /// This list is not a data member, so its contents are not serialized; an instance created
        /// without running the initializer starts with this field null.
        /// </summary>
        private List<string> _sectionTemplateIDList = new List<string>();
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Leaves the master marked as not cold formed, with an empty property collection; the ID,
        /// names, description and default template stay null.
        /// </summary>
        public CMSSPipeSupportMaster()
        {
            _isColdFormed = false;
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// Same as the default constructor, except that the cold-formed flag comes from the caller.
        /// </summary>
        public CMSSPipeSupportMaster(bool bColdFormed)
        {
            _isColdFormed = bColdFormed;
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// Id of the section
        /// </summary>
        /// 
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

        /// <summary>
        /// Display Name
        /// </summary>
        /// 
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

        /// <summary>
        /// Section Description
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
        /// default template to use when creating this section for the first time
        /// </summary>
        /// 
        [DataMember]
        public string DefaultTemplate
        {
            get
            {
                return _strDefaultTemplate;
            }
            set
            {
                _strDefaultTemplate = value;
            }
        }

        /// <summary>
        /// PipeSupport Master ID of the parent of this profile, if this profile is a sub-profile
        /// </summary>
        /// 
        [DataMember]
        public string PaterntShapID
        {
            get
            {
                // Reads the same field that SetParent writes.
                return _strParentID;
            }
            set
            {
                _strParentID = value;
            }
        }

        /// <summary>
        /// Properties of section
        /// </summary>
        /// 
        [DataMember]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        [DataMember]
        public bool IsColdFormed
        {
            get { return _isColdFormed; }
            set { _isColdFormed = value; }
        }

        #endregion

        #region Template methods

        /// <summary>
        /// add a template id into our list
        /// </summary>
        /// <param name="strTemplateID"></param>
        public void AddTemplateID(string strTemplateID)
        {
            // Recreates the list if it is missing, for example on an instance restored by a
            // serializer that skips field initializers, so that the Add below does not fail.
            if (_sectionTemplateIDList == null)
            {
                _sectionTemplateIDList = new List<string>();
            }
            // Scans the whole list for an equal string with ordinal == comparison; for example,
            // adding "T1" twice to ["T1"] leaves ["T1"], while adding "t1" appends a second entry
            // because case matters.
            var templateIDs = from string val in _sectionTemplateIDList where val == strTemplateID select val;
            if (templateIDs.Count<string>() == 0)
            {
                _sectionTemplateIDList.Add(strTemplateID);
            }
        }

        /// <summary>
        /// Assigns the same field that the PaterntShapID setter writes, with no check for null or
        /// for the master being its own parent.
        /// </summary>
        public void SetParent(string PipeSupportMasterID)
        {
            _strParentID = PipeSupportMasterID;
        }

        #endregion

    }
}
