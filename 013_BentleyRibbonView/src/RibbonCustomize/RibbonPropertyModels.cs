using System;
using System.Collections.Generic;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
{
    public class LocalizablePanelType
    {
        /// <summary>
        /// A List of  localized strings of PanelTypes to be displayed in combo box in options dialog 
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// An Enum of PanelType
        /// </summary>
        public RibbonGroupPanelType PanelType { get; set; }
    }

    public class LocalizableRibbonBtnSize
    {
        /// <summary>
        /// A List of  localized strings of RibbonButtonSizes to be displayed in combo box in options dialog 
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// An Enum of RibbonButtonSize
        /// </summary>
        public RibbonButtonSize ButtonSize { get; set; }
    }

    /// <summary>
    /// Wraps a UI sync event name; its display text comes from a localized resource, and it
    /// compares equal to the same event name or to its localized label.
    /// </summary>
    public class SyncItemEvent
    {
        public string EventName;
        public SyncItemEvent(string eventName)
        {
            this.EventName = eventName;
        }

        /// <summary>
        /// Returns null for any event name other than the four known ones, so unknown events have
        /// no label.
        /// </summary>
        public override string ToString()
        {
            if (EventName.Equals("SystemEvent.ActiveModelChanged"))
            {
                return Properties.Resources.Label_SystemEvent_ActiveModelChanged;
            }
            else if (EventName.Equals("SystemEvent.SelectionSetChanged"))
            {
                return Properties.Resources.Label_SystemEvent_SelectionSetChanged;
            }
            else if (EventName.Equals("SystemEvent.ActiveViewChanged"))
            {
                return Properties.Resources.Label_SystemEvent_ActiveViewChanged;
            }
            else if (EventName.Equals("SessionEvent.PrimitiveToolChanged"))
            {
                return Properties.Resources.Label_SessionEvent_PrimitiveToolChanged;
            }

            return null;
        }

        public override bool Equals(object obj)
        {
            SyncItemEvent syncItemEvent = obj as SyncItemEvent;
            if (syncItemEvent != null)
            {
                return syncItemEvent.EventName.Equals(this.EventName);
            }

            // A string argument is compared against the localized label, not against EventName, so
            // combo box text can match an item.
            String strObj = obj as String;
            if (strObj != null)
            {
                return strObj.Equals(this.ToString());
            }

            return false;
        }

        /// <summary>
        /// The hash is built from EventName only; a string that Equals this object will generally
        /// not share its hash, so mixing strings and events as keys in a hash set or dictionary is
        /// unreliable.
        /// </summary>
        public override int GetHashCode()
        {
            return this.EventName.GetHashCode();
        }
    }
}
