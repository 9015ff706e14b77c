using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// The host of an applied CustomItem is either a view, file, model, or element.
    /// </summary>
    public partial class CustomItemHost
        {
        /// <summary>
        /// A view host is identified by its view group together with an index within that group.
        /// </summary>
        internal class ViewSpec
            {
            private ViewGroup m_group;
            private uint m_index;
            internal ViewGroup Group {get {return m_group;} set {m_group = value;}}
            internal uint Index {get {return m_index;} set {m_index = value;}}
            internal ViewSpec (ViewGroup group, uint index)
                {
                m_group = group;                
                m_index = index;
                }
            }
        //! The host object.
        protected object m_host;
        //! The type of the host.
        protected Bentley.DgnPlatform.DgnECHostType m_hostType;
        //! Whether items are scheduled on the host element.
        protected bool m_scheduled;
        //! The host will be a View.
        public CustomItemHost (ViewGroup viewGroup, ulong viewIndex)
            {
            // The view index is narrowed from ulong to uint, so values above uint.MaxValue wrap
            // around.
            m_host = new ViewSpec (viewGroup, (uint)viewIndex);
            m_hostType = Bentley.DgnPlatform.DgnECHostType.View;
            }

        //! The host will be a File.
        public CustomItemHost (DgnFile dgnfile)
            {
            m_host = dgnfile;
            m_hostType = Bentley.DgnPlatform.DgnECHostType.File;
            }

        //! The host will be a Model.
        public CustomItemHost (DgnModel model)
            {
            m_host = model;
            m_hostType = Bentley.DgnPlatform.DgnECHostType.Model;
            }

        //! The host will be an Element.
        public CustomItemHost (Bentley.DgnPlatformNET.Elements.Element elem, bool scheduleItemsOnElement)
            {
            m_host = elem;
            m_hostType = Bentley.DgnPlatform.DgnECHostType.Element;
            // Only element hosts set the scheduling flag; for every other host kind it stays
            // false.
            m_scheduled = scheduleItemsOnElement;
            }

        /// <summary>
        /// Applies an item of the given ItemType to this host.
        /// </summary>
        /// <returns>
        /// The DgnECInstance that holds the data for the CustomItem.
        /// </returns>
        public Bentley.DgnPlatformNET.DgnEC.IDgnECInstance ApplyCustomItem (ItemType itemType) { return ApplyCustomItem (itemType, false); }
        };//end CustomItemHost
        
    }//end Bentley.DgnPlatformNET
