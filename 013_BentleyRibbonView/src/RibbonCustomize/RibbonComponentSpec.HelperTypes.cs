using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /// <summary>
    /// One of these objects describes a kind of ribbon component.
    /// Holds label, tooltip, component type, image and whether it is a header.
    /// </summary>
    public class ComponentType
        {
        /// <summary>The label</summary>
        public string Label { get; set; }
        /// <summary>True if this is a header (a non selectable item)</summary>
        public bool IsHeader { get; set; }
        /// <summary>The summary of the tool</summary>
        public string ToolTip { get; set; }
        /// <summary>Type of item</summary>
        public RibbonComponentType RibbonType { get; set; }
        /// <summary>Icon for small images</summary>
        public System.Windows.Media.ImageSource ImageSource { get; set; }
        }

    /// <summary>
    /// One saved tree node that was expanded, with the expanded nodes below it, so the tree's
    /// expanded state can be restored.
    /// </summary>
    internal class ExpandedNodeSpec
        {
        /// <summary>
        /// The name used to find the matching node again.
        /// </summary>
        internal string ItemName { get; set; }
        /// <summary>
        /// Child nodes that were also expanded; this may be null or empty for a leaf.
        /// </summary>
        internal System.Collections.Generic.IList<ExpandedNodeSpec> Items { get; set; } 
        }
    }
