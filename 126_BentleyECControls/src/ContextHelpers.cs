/*
 * Wraps tree suppliers and tree definitions in WinForms menu and list items, so a selected item
 * hands back the object it was built from. The menu item shows the supplier's Name. The list item
 * shows the definition's TreeName and sets its check box from Visible. These values are copied
 * once, in the constructors.
 */
using System;
using System.Windows.Forms;
using Bentley.ECSchemaObjects;
using Bentley.ECNavigation;

namespace Bentley.EC.Controls
{
    #region "TreeTypeMenuItem" ...
    internal class TreeTypeMenuItem : ToolStripMenuItem
    {
        TreeSupplier m_TreeSupplier;

        #region "Constructors"
        public TreeTypeMenuItem(TreeSupplier TreeSupplier)
        {
            m_TreeSupplier = TreeSupplier;
            this.Text = m_TreeSupplier.Name;

        }
        #endregion


        public TreeSupplier TreeSupplier
        {
            get
            {
                return m_TreeSupplier;
            }
        }


    } //end TreeTypeMenuItem class

    #endregion

    #region "TreeListItem" ...
    [Serializable]
    internal class TreeListItem : ListViewItem
    {
        TreeDefinition m_treeDefinition;
        public TreeListItem(TreeDefinition treeDefinition)
        {
            m_treeDefinition = treeDefinition;
            this.Text = m_treeDefinition.TreeName;
            // Nothing here keeps Checked and Visible in step after construction.
            this.Checked = m_treeDefinition.Visible;
        }

        /// <summary>
        /// This serialization constructor leaves m_treeDefinition unset, so TreeDefinition returns
        /// null on a deserialized item.
        /// </summary>
        protected TreeListItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        public TreeDefinition TreeDefinition
        {
            get
            {
                return m_treeDefinition;
            }
        }
    }

    #endregion
}
