using System;

using Bentley.ECObjects.Schema;
using DgnEC=Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using System.Collections.Generic;


namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A class to represent the instance of Elements or Items that are part of an element.
    /// </summary>
    public class ElementItemTypesData
        {
        #region Fields
        private DgnEC.DgnECHostType      m_hostType;
        private ElementId                m_elementId;
        private String                   m_description;
        private ECInstanceList           m_itemslist;
        private IList<ElementItemTypesData> m_childItems;
        #endregion

        #region Constructors
        public ElementItemTypesData()
            {
            // Element is the default host type until SetHostType is called.
            m_hostType = DgnEC.DgnECHostType.Element;
            m_description = null;
            m_itemslist = new ECInstanceList();
            // Items and Children are never null after construction. Callers fill these lists in
            // place through the getters.
            m_childItems = new List<ElementItemTypesData>();
            }
        #endregion

        #region Properties
        #region HostType property
        /// <summary>
        /// Gets the host type associatedwith this instance.
        /// </summary>
        public DgnEC.DgnECHostType  HostType
            {
            get { return m_hostType; }
            }
        #endregion HostType property

        #region Element Id property
        /// <summary>
        /// Gets the Element Id for the instance.
        /// </summary>
        public ElementId  HostElementId
            {
            get { return m_elementId; }
            }
        #endregion

        #region element description
        /// <summary>
        /// Gets the Element description for the instance.
        /// </summary>
        public String ElementDescription
            {
            get { return m_description; }
            }
        #endregion

        /// <summary>
        /// Collection of ECInstance objects
        /// </summary>
        public ECInstanceList Items
            {
            get {return m_itemslist;}
            }

        /// <summary>
        /// List of child items for this class.
        /// </summary>
        public IList<ElementItemTypesData> Children
            {
            get { return m_childItems; }
            }

        #endregion Properties

        #region Internal Methods
        /// <summary>
        /// This is an internal implementation to set the element id of the host object.
        /// </summary>
        /// <param name="elementId"></param>
        internal void SetElementId (ElementId elementId)
            {
            m_elementId = elementId;
            }

        /// <summary>
        /// No validation is done, so null is accepted and ElementDescription then returns null.
        /// </summary>
        internal void SetDescription (String description)
            {
            m_description = description;
            }

        internal void SetHostType (DgnEC.DgnECHostType hostType)
            {
            m_hostType = hostType;
            }
        #endregion Internal Methods
        }

    public class ItemTypeText
        {
        }
    }
