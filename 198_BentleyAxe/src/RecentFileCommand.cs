using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections;

namespace Bentley.Axe
{
	/// <summary>
	/// Adds MRU (most-recently-used) functionality for files.
	/// </summary>
	/// <example> 
	/// <code>
	/// <![CDATA[
	/// <MenuBar>
	///   <MenuItems>
	///	    <MenuItem Text="&File">
	///		   <MenuItem Command="NewFromSeed" />
	///		   <MenuItem Command="OpenFromFile" />
	///		   <MenuItem Command="ReloadFromFile" />
	///		   <MenuItem Text="Recent Files" on-popup="RecentFileCommand" max-entries="4" position="-1" add-separator="true" import-command="OpenFromFile" />
	/// ]]>
	/// </code> 
	/// </example>
	/// <threadsafety static="true" instance="false"/>
	public class RecentFileCommand : IMenuItemInitializer, INodeCommand
	{
		private static string MAX_ENTRIES_ATTRIBUTE = "max-entries";
		private static string POSITION_ATTRIBUTE = "position";
		private static string ADD_SEPARATOR_ATTRIBUTE = "add-separator";
		private static string IMPORT_COMMAND_ATTRIBUTE = "import-command";
		public const string MRU_ELEMENT = "MRU";
        public const string RECENT_FILE_ELEMENT = "recentFile";
        private static string MRU_SELECT = "child::" + MRU_ELEMENT;
        private static string RECENT_FILE_SELECT = "child::" + RECENT_FILE_ELEMENT;

        private IEditor m_editor;
		private System.Xml.XmlElement m_configData;
		/// <summary>
		/// Tracks every menu item this instance added, so a later popup can unhook and remove
		/// exactly those items.
		/// </summary>
		private ArrayList m_items;
		private int m_maxEntries;
		private int m_position;
		private bool m_addSep;
        /// <summary>
        /// Set while a popup is being rebuilt so a nested popup event does not rebuild the menu
        /// twice.
        /// </summary>
        private bool m_handling;

        /// <summary>
        /// Create a new instance of <see cref="RecentFileCommand"/>
        /// </summary>
        public RecentFileCommand()
		{
		}

        /// <summary>
        /// Init the command - called by the editor before any commands are invoked
        /// </summary>
        /// <param name="editor">reference to the editor, used for reporting exceptions</param>
        /// <param name="configurationData">The command configuration data</param>
        public void Init(IEditor editor, System.Xml.XmlElement configurationData)
		{
			m_editor = editor;
			m_configData = configurationData;
			m_items = new ArrayList();
			// Zero means no limit, because trimming below only runs for a positive count.
			m_maxEntries = Utility.GetIntAttribute(m_configData, MAX_ENTRIES_ATTRIBUTE, 0);
			// A negative position counts back from the end of the menu; for example, -1 with five
			// items inserts at index 4.
			m_position = Utility.GetIntAttribute(m_configData, POSITION_ATTRIBUTE, 0);
			m_addSep = Utility.GetBoolAttribute(m_configData, ADD_SEPARATOR_ATTRIBUTE, false);
		}
        /// <summary>
        /// Sets policies for the menu item (e.g. POPUP event).
        /// </summary>
        /// <param name="editor">Editor used to perform operation.</param>
        /// <param name="item">MenuItem which identifies the menu name that all popup actions apply.</param>
        /// <returns>False, because the menu is not dependent on the selection within the editor.</returns>
        public bool MenuItemInit(IEditor editor, ref MenuItem item)
		{
			item.Popup += new EventHandler(HandlePopup);
            // An empty submenu would not open, so a disabled placeholder is added until the first
            // popup fills the list.
            if (item.MenuItems.Count == 0)
            {
                AddEmptyItem(item);
            }
			return false;
		}

        /// <summary>
        /// Empty, recent file command does not have any command action, only the popup from the menuitem.
        /// </summary>
        /// <param name="node">NOT USED</param>
        public Control Invoke(ISelection node)
        {
            return null;        
        }

        /// <summary>
        /// Adds an "Empty" item to the menu if there are no recent files to put in the menu.
        /// </summary>
        /// <param name="item">Menu item being added to</param>
        private void AddEmptyItem(MenuItem item)
        {
            MenuItem empty = m_editor.CreateMenuItem("Empty", item);
            empty.Enabled = false;
            m_items.Add(empty);
            item.MenuItems.Add(empty);
        }

        /// <summary>
        /// Remove any menu items that look to be part of the recent files stuff.
        /// </summary>
        /// <param name="item">Menu with sub items to process</param>
        private void RemoveLikelyRecentFileItems(MenuItem item)
        {
            ArrayList removeItems = new ArrayList();
            int i = 0;
            foreach (MenuItem menuItem in item.MenuItems)
            {
                // Items looking like "&1 path" are treated as recent file entries; the accelerator
                // digit is what marks them.
                if (menuItem.Text.Length > 3 &&
                    menuItem.Text[0] == '&' &&          // technically, could be without & (which adds the accelerator prefix)
                    char.IsDigit(menuItem.Text[1]))
                {
                    // The separator just before such an entry was added with it, so it is removed
                    // too when separators are enabled.
                    if (m_addSep && i > 0 && item.MenuItems[i - 1].Text[0] == '-')
                    {
                        removeItems.Add(item.MenuItems[i - 1]);
                    }
                    removeItems.Add(menuItem);
                }
                ++i;
            }
            // Removal happens in a second pass because the collection cannot change while it is
            // being enumerated.
            foreach (MenuItem menuItem in removeItems)
            {
                item.MenuItems.Remove(menuItem);
            }
        }

        /// <summary>
        /// This is called on the menu POPUP event, used to load up the current recent files.
        /// </summary>
        /// <param name="sender">The menu item that was clicked</param>
        /// <param name="e">EventArgs</param>
        private void HandlePopup(object sender, EventArgs e)
        {
            MenuItem parent = sender as MenuItem;
            if (parent == null)
            {
                return;
            }
            if (m_handling)
            {   // Guard against re-entrance while the menu is being rebuilt
                return;
            }
            m_handling = true;
            try
            {
                // trim down as necessary
                if (m_maxEntries > 0)
                {
                    TrimRecentFiles(m_editor.Settings, m_maxEntries);
                }
                // remove items we might've added
                if (m_items.Count > 0)
                {
                    foreach (MenuItem current in m_items)
                    {
                        // A fresh delegate over the same method and target compares equal, so this
                        // unhooks the handler added earlier.
                        current.Click -= new EventHandler(HandleRecentFileClick);
                        parent.MenuItems.Remove(current);
                    }
                    m_items.Clear();
                }

                // check for these items being added from a previous session
                RemoveLikelyRecentFileItems(parent);

                // repopulate the recent file list from persistent data
                bool addedBefore = false;           // track if we've added any items before
                // Measured after the old entries are removed, so it only counts items that belong
                // to the menu itself.
                bool parentHasItems = parent.MenuItems.Count > 0;   // track if the menu already has itmes in it
                int menuID = 0;                     // index position into menus

                int newPosition = m_position;       // user specfied positoin
                // The offset is resolved against the current count; for example, three items and
                // -1 give index 2.
                if (newPosition < 0)
                {
                    newPosition = parent.MenuItems.Count + newPosition;
                }

                // Add the items from the MRU list
                foreach (string file in GetRecentFiles(m_editor.Settings))
                {
                    // A single separator is placed before the first entry, and only when the
                    // entries share the menu with other items.
                    if (parentHasItems && m_addSep && !addedBefore)
                    {
                        MenuItem newMenu = m_editor.CreateMenuItem("-", parent);
                        parent.MenuItems.Add(newPosition++, newMenu);
                        m_items.Add(newMenu);
                        addedBefore = true;
                    }

                    ++menuID;
                    // Numbering starts at 1 and becomes the accelerator; the click handler takes
                    // the path from after the first space.
                    MenuItem item = m_editor.CreateMenuItem("&" + menuID + " " + file, parent);
                    // Files that have since disappeared stay listed but are disabled.
                    item.Enabled = File.Exists(file);
                    if (parentHasItems)
                    {
                        parent.MenuItems.Add(newPosition++, item);
                    }
                    else
                    {
                        parent.MenuItems.Add(item);
                    }
                    item.Click += new EventHandler(HandleRecentFileClick);
                    m_items.Add(item);
                }

                // Add an Empty entry if for some reason, we have no recent entries
                if (menuID == 0 && parent.MenuItems.Count == 0)
                {
                    AddEmptyItem(parent);
                }
            }
            finally
            {
                m_handling = false;
            }
		}

        /// <summary>
        /// This is called when a menu item is clicked
        /// </summary>
        /// <param name="sender">The MRU item that is the sender of the click</param>
        /// <param name="e">Event argument for the click event</param>
        private void HandleRecentFileClick(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }
            // The path is everything after the first space, so the "&n " prefix is dropped while
            // spaces inside the path are kept.
            string file = item.Text.Substring(item.Text.IndexOf(' ') + 1);        // remove accelerator
            if (File.Exists(file))
            {
                string importCmd = m_configData.GetAttribute(IMPORT_COMMAND_ATTRIBUTE);
                if (importCmd.Length > 0)
                {
                    INodeCommand cmd = m_editor.GetNodeCommandByName(importCmd);
                    if (cmd != null)
                    {
                        // An XSLT import command can load the chosen file directly; any other
                        // command is invoked on the current selection and does not receive the
                        // file name.
                        if (cmd is XsltImportCommand)
                        {
                            ((XsltImportCommand)cmd).ImportDocument(file);
                        }
                        else
                        {
                            cmd.Invoke(m_editor.Selection);
                        }
                    }
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    m_editor.Add(doc, file);
                }
                // Opening a file moves it to the end of the list, the most recent place, with a
                // fixed limit of four here.
                AddRecentFile(m_editor.Settings, file, 4);
            }
        }

		/// <summary>
		/// Find a MRU node.
		/// </summary>
		/// <param name="fileName">File to find node for.</param>
		/// <returns>XPath for recently opened file.</returns>
		private static string FindRecentFile(string fileName)
		{
			// The value is quoted with XPathLiteral so a file name containing quotes cannot break
			// the expression.
			return RECENT_FILE_SELECT + "[.=" + XPathLiteral(fileName) + "]";
		}

		/// <summary>
		/// Quote a value as an XPath string literal.
		/// </summary>
		/// <param name="value">Value to quote.</param>
		/// <returns>XPath expression evaluating to the value.</returns>
		private static string XPathLiteral(string value)
		{
			// XPath 1.0 has no escape sequence inside literals, so the quote character not present
			// in the value is used to wrap it.
			if (value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			if (value.IndexOf('"') < 0)
			{
				return "\"" + value + "\"";
			}
			// A value containing both quote kinds is split at each apostrophe and joined again;
			// for example, a'b"c becomes concat('a',"'",'b"c').
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		/// <summary>
		/// Find the MRU node.
		/// </summary>
		/// <param name="doc">Document to find the MRU node in.</param>
		/// <returns>MRU node if found, otherwise null.</returns>
		private static XmlNode FindMruNode(XmlDocument doc)
		{
            if (doc == null)
            {
                return null;
            }
			// The MRU element must be a direct child of the document root.
			return doc.DocumentElement.SelectSingleNode(MRU_SELECT);
		}

		/// <summary>
		/// Add a recent file.
		/// </summary>
		/// <param name="doc">Document to add recent file to.</param>
		/// <param name="fileName">File to add.</param>
		/// <param name="maxEntries">Maximum number of entries in the MRU list.</param>
		public static void AddRecentFile(XmlDocument doc, string fileName, int maxEntries)
		{
            if (doc == null || fileName == null || fileName.Length == 0)
            {
                return;
            }
			// Find the MRU node, create if necessary
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                mruNode = doc.CreateElement(MRU_ELEMENT);
                doc.DocumentElement.AppendChild(mruNode);
            }

			// Remove any existing node with this value
			XmlNode recentFile = mruNode.SelectSingleNode(FindRecentFile(fileName));
            // An existing entry is removed and appended again, which moves it to the end without
            // changing the count, so no trimming is needed.
            if (recentFile != null)
            {
                mruNode.RemoveChild(recentFile);
            }
			// If this would put us over maxEntries, remove older entries
			else if (maxEntries > 0)
			{
                // Find matching nodes
                XmlNodeList nodeList = mruNode.SelectNodes(RECENT_FILE_SELECT);
                if (nodeList.Count >= maxEntries)
                {
					// One more than the excess is removed to make room for the new entry; for
					// example, five entries with a limit of four remove two, leaving three plus
					// the new one.
					int numToRemove = nodeList.Count - maxEntries + 1;
                    for (int i = 0; i < numToRemove; ++i)
                    {
                        // The node list is in document order, so the oldest entries, at the front,
                        // are removed.
                        mruNode.RemoveChild(nodeList[i]);
                    }
                }
			}

			// Add this file to the end of the list
            XmlElement newRecentFileNode = doc.CreateElement(RECENT_FILE_ELEMENT);
            newRecentFileNode.InnerText = fileName;
            mruNode.AppendChild(newRecentFileNode);
		}

		/// <summary>
		/// Get the most recently opened file from the specified document.
		/// </summary>
		/// <param name="doc">Document to find MRU list in.</param>
		/// <returns>Most recently opened file.</returns>
		public static string GetMostRecentFile(XmlDocument doc)
		{
            if (doc == null)
            {
                return null;
            }
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                return null;
            }
			// New entries are appended, so the last child is the most recent.
			XmlNode fileNode = mruNode.SelectSingleNode(RECENT_FILE_SELECT + "[last()]");
			if (fileNode != null)
			{
				return fileNode.InnerText;
			}
			return null;
		}

		/// <summary>
		/// Get the list of files from the MRU XPath.
		/// </summary>
		/// <param name="doc">Document to search for files in.</param>
		/// <returns>List of files in the MRU XPath node, if found.</returns>
		public static System.Collections.IEnumerable GetRecentFiles(XmlDocument doc)
		{
			// Pushing onto a stack reverses document order, so enumeration yields the newest file
			// first.
			Stack recentFiles = new Stack();
            if (doc == null)
            {
                return recentFiles;
            }
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                return recentFiles;
            }
            XmlNodeList nodeList = mruNode.SelectNodes(RECENT_FILE_SELECT);
			foreach (XmlNode node in nodeList)
			{
                recentFiles.Push(node.InnerText);
			}
			return recentFiles;
		}

		/// <summary>
		/// Clear the the MRU node.
		/// </summary>
		/// <param name="doc">Document to clear recent file list for.</param>
		public static void ClearRecentFiles(XmlDocument doc)
		{
            if (doc == null)
            {
                return;
            }
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                return;
            }
			// Finally, remove the node.
            doc.DocumentElement.RemoveChild(mruNode);
		}

        /// <summary>
        /// Remove the XPath for the node if found.
        /// </summary>
        /// <param name="doc">Document to remove recent file from.</param>
        /// <param name="fileName">Recent file to remove.</param>
        public static void RemoveRecentFile(XmlDocument doc, string fileName)
        {
            if (doc == null || fileName == null || fileName.Length == 0)
            {
                return;
            }
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                return;
            }
            XmlNode fileNode = mruNode.SelectSingleNode(FindRecentFile(fileName));
            if (fileNode != null)
            {
                mruNode.RemoveChild(fileNode);
            }
        }

        /// <summary>
        /// Only save the last maxEntries entries.
        /// </summary>
        /// <param name="doc">Document to trim the recent item list for</param>
        /// <param name="maxEntries">Size of the recent file list</param>
        public static void TrimRecentFiles(XmlDocument doc, int maxEntries)
        {
            if (doc == null)
            {
                return;
            }
            XmlNode mruNode = FindMruNode(doc);
            if (mruNode == null)
            {
                return;
            }
            // Find matching nodes
            XmlNodeList nodeList = mruNode.SelectNodes(RECENT_FILE_SELECT);
            // The bound reads the count of the node list selected before removal, so it does not
            // shrink during the loop; six entries with a limit of four remove the first two. A
            // limit of zero or less removes nothing unless it is negative.
            for (int i = 0; i < nodeList.Count - maxEntries; ++i)
            {
                mruNode.RemoveChild(nodeList[i]);
            }
        }
    }
}
