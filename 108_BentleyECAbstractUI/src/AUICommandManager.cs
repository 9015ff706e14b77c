/*
 * Builds context-menu command lists from extensions of three kinds. These cover a single display
 * item, a multi-item selection and a column. One shared instance keeps a separate registration
 * list per kind. Each GetCommandItems overload returns null at once when its list is empty.
 * Otherwise it merges its list with the shared implementations from ExtensionDirectory, keeping
 * one extension per ToString text. It then asks each extension for items. The item and selection
 * overloads order all items by descending Priority and put separators where the contributing
 * extension changes. The column overload simply joins the lists with separators. An empty result
 * is returned as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;


namespace Bentley.EC.AbstractUI 
{

    /// <summary>
    /// Retrieves command items to display in a context sensitive menu when the user right
    /// clicks on a node in a control
    /// </summary>
    public class AUICommandManager
    {
        private static AUICommandManager m_instance = null;
        /// <summary>
        /// Extensions for a single display item; used by the AUIDisplayItem overload of
        /// GetCommandItems.
        /// </summary>
        List<IAUICommandManagerExtension> m_extensions;
        /// <summary>
        /// Extensions for a multi-item selection; used by the IAUISelectionControl overload.
        /// </summary>
        List<IAUIMultiItemCommandManagerExtension> m_extensionsMultiItems;
        /// <summary>
        /// Extensions for a column header; used by the AUIColumn overload.
        /// </summary>
        List<IAUIColumnCommandManagerExtension> m_extensionsColumns;

        private AUICommandManager ()
        {
            m_extensions = new List<IAUICommandManagerExtension>();
            m_extensionsMultiItems = new List<IAUIMultiItemCommandManagerExtension>();
            m_extensionsColumns = new List<IAUIColumnCommandManagerExtension>();
        }

        /// <summary>
        /// Gets the singleton instance of AUICommandManager
        /// </summary>
        /// <returns>AUICommandManager</returns>
        public static AUICommandManager GetInstance() 
        {   
            // Lazily created on first call, after which every caller gets the same instance and
            // registration lists.
            if (null == m_instance) 
            {   
                m_instance = new AUICommandManager();
            }
            return m_instance;	
        }

        /// <summary>
        /// Registers a IAUICommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>RegisterExtension IAUICommandManagerExtension</returns>
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>       
        public bool RegisterExtension(IAUICommandManagerExtension extension) 
        {   
            // Uses List.Contains equality, so re-registering an equal extension returns false and
            // changes nothing.
            if (!m_extensions.Contains(extension)) 
            {   
                m_extensions.Add(extension);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Registers a IAUIMultiItemCommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>RegisterExtension IAUIMultiItemCommandManagerExtension</returns>
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>       
        public bool RegisterExtension(IAUIMultiItemCommandManagerExtension extension) 
        {   
            if (!m_extensionsMultiItems.Contains(extension)) 
            {   
                m_extensionsMultiItems.Add(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers a IAUIColumnCommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>RegisterExtension IAUIColumnCommandManagerExtension</returns>
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>              
        public bool RegisterExtension(IAUIColumnCommandManagerExtension extension) 
        {   
            if (!m_extensionsColumns.Contains(extension)) 
            {   
                m_extensionsColumns.Add(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unregister a IAUICommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>      
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>        
        public bool UnregisterExtension(IAUICommandManagerExtension extension) 
        {   
            // Returns false when the extension is not in the list. Shared implementations from
            // ExtensionDirectory are not affected, because they are never stored here.
            if (m_extensions.Contains(extension)) 
            {   
                m_extensions.Remove(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unregister a IAUIMultiItemCommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>UnregisterExtension IAUIMultiItemCommandManagerExtension</returns>
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>         
        public bool UnregisterExtension(IAUIMultiItemCommandManagerExtension extension) 
        {   
            if (m_extensionsMultiItems.Contains(extension)) 
            {   
                m_extensionsMultiItems.Remove(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unregister a IAUIColumnCommandManagerExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>UnregisterExtension IAUIColumnCommandManagerExtension</returns>
        /// <remarks>For for use by decorators or other internal infrastructure classes.</remarks>                 
        public bool UnregisterExtension(IAUIColumnCommandManagerExtension extension) 
        {   
            if (m_extensionsColumns.Contains(extension)) 
            {   
                m_extensionsColumns.Remove(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a list of command items
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="displayItem">The display item in a control that a context menu is being requested</param>
        /// <param name="context">Other information relevant to getting a context menu</param>
        /// <returns>AUICommandItemList</returns>        
        public AUICommandItemList GetCommandItems (ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
        {      
            // Shared implementations are only consulted when at least one extension has been
            // registered directly; with none, the method returns null.
            if (null == m_extensions || 0 == m_extensions.Count) 
            {
                return null;
            }

            // Keyed by the extension's ToString text, so two extensions with the same text
            // contribute only once.
            Dictionary<string, IAUICommandManagerExtension> extMap = 
                new Dictionary<string, IAUICommandManagerExtension>();

            foreach (IAUICommandManagerExtension extension in m_extensions) 
            {
                // Registered extensions are added first, so on a text clash they win over a shared
                // implementation with the same text.
                if (!extMap.ContainsKey(extension.ToString()))
                {
                    extMap[extension.ToString()] = extension;
                }
            }

            // let extensions contribute command handlers
            IAUICommandManagerExtension[] extensions = (IAUICommandManagerExtension[]) 
                ExtensionDirectory.GetSharedImplementationsOf(typeof(IAUICommandManagerExtension));

            // The directory may return null or an empty array; both leave the map as it is.
            if (null != extensions && 0 < extensions.Length) 
            {
                foreach (IAUICommandManagerExtension ext in extensions) 
                {
                    if (!extMap.ContainsKey(ext.ToString()))
                    {
                        extMap[ext.ToString()] = ext;
                    }
                }
            }

            AUICommandItemList commandList = new AUICommandItemList("ContextMenu", "");
            
            // Records which items each extension returned. The ordering pass uses this to find
            // each item's owning extension.
            IDictionary<IAUICommandManagerExtension, IList<AUICommandItem>> extensionToResults = new Dictionary<IAUICommandManagerExtension, IList<AUICommandItem>>();
            
            // Flat pool of every item from every extension, later sorted as one list.
            List<AUICommandItem> systemItems = new List<AUICommandItem> ();

            foreach (KeyValuePair<string, IAUICommandManagerExtension> kvPair in extMap) 
            {
                // Reset for each extension, so a label-less item at the head of a list gets
                // priority 0.
                int priority = 0;
                AUICommandItemList extList = kvPair.Value.GetCommandItems(session, displayItem, context);
                
                // Extensions that return null or no items get no entry in extensionToResults.
                if (null != extList && 0 < extList.Count) 
                {
                    List<AUICommandItem> extResult = new List<AUICommandItem>(extList.Count);

                    foreach (AUICommandItem item in extList) 
                    {
                        // A label-less item, in practice a separator, takes the priority of the
                        // item before it in the same list. This makes it sort next to that item.
                        // For example, [A(5), separator, B(2)] gives the separator 5. The change
                        // is made on the item instance the extension returned.
                        if (String.IsNullOrEmpty(item.Label))
                        {
                            item.Priority = priority;
                        }

                        extResult.Add(item);
                        systemItems.Add(item);
                        // Carries forward the priority just seen, including one copied onto a
                        // separator.
                        priority = item.Priority;
                    }

                    extensionToResults.Add(kvPair.Value, extResult);
                }
            }


            IAUICommandManagerExtension pastExt = null;
            List<AUICommandItem> sortedResults = new List<AUICommandItem>();
            IAUICommandManagerExtension parentExtension;

            // OrderBy on the negated priority gives descending order, for example 9, 5, 5, 2.
            // OrderBy is stable, so equal priorities keep the order in which items were gathered.
            foreach (AUICommandItem menuItem in Enumerable.OrderBy(systemItems, sortItem => -sortItem.Priority))
            {
                parentExtension = null;
                // Scans every extension's results to find which extension owns this item.
                foreach (IAUICommandManagerExtension ext in extensionToResults.Keys)
                {
                    foreach (AUICommandItem item in extensionToResults[ext])
                    {
                        // AUICommandItem does not overload ==, so this matches the same instance,
                        // not an equal one. If two extensions return the same instance, the last
                        // match found is kept.
                        if (item == menuItem)
                        {
                            parentExtension = ext;
                        }
                    }
                }

                // Only items with an owning extension are placed in the ordered list.
                if (parentExtension != null) 
                {
                    // A new separator goes in when the owner changes and the incoming item has a
                    // label. For example, X's A(9) then Y's B(7) gives A, separator, B. No extra
                    // separator goes before a label-less item, which already acts as one.
                    if (pastExt != null && pastExt != parentExtension && !String.IsNullOrEmpty(menuItem.Label))
                    {
                        sortedResults.Add(new AUICommandItem("", "", "", "", true, true, true));
                    }

                    sortedResults.Add(menuItem);
                    pastExt = parentExtension;

                }
            }

            // Any item with an empty label counts as a separator here. A run of them is reduced to
            // its first one, while one at the start or end is kept.
            bool lastWasSeparator = false;
            foreach (AUICommandItem menuItem in sortedResults)
            {
                if (String.IsNullOrEmpty(menuItem.Label))
                {
                    if (lastWasSeparator)
                        continue;

                    lastWasSeparator = true;
                }
                else
                {
                    lastWasSeparator = false;
                }

                commandList.Add(menuItem);
            }

            // Returns null instead of an empty list when nothing survived.
            if (commandList.Count <= 0) 
            {
                return null;
            }

            return commandList;
        }

        /// <summary>
        /// Returns a list of command items for multiple selected nodes.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="selectionControl">A control which control can return a list of selected items</param>
        /// <param name="context">Other information relevant to getting a context menu</param>
        /// <returns>AUICommandItemList</returns>        
        public AUICommandItemList GetCommandItems(ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context)
        {
            // Same flow as the display-item overload, but drawn from the selection-extension list
            // and the matching shared implementations. It also returns null when none are
            // registered directly.
            if (null == m_extensionsMultiItems || 0 == m_extensionsMultiItems.Count) 
            {
                return null;
            }

            // Again keyed by ToString text, with registered extensions added before the
            // directory's so they win on a clash.
            Dictionary<string, IAUIMultiItemCommandManagerExtension> extMap = 
                new Dictionary<string, IAUIMultiItemCommandManagerExtension>();

            foreach (IAUIMultiItemCommandManagerExtension extension in m_extensionsMultiItems) 
            {
                if (!extMap.ContainsKey(extension.ToString()))
                {
                    extMap[extension.ToString()] = extension;
                }
            }

            // let extensions contribute command handlers
            IAUIMultiItemCommandManagerExtension[] extensions = (IAUIMultiItemCommandManagerExtension[]) 
                ExtensionDirectory.GetSharedImplementationsOf(typeof(IAUIMultiItemCommandManagerExtension));

            if (null != extensions && 0 < extensions.Length) 
            {
                foreach (IAUIMultiItemCommandManagerExtension ext in extensions) 
                {
                    if (!extMap.ContainsKey(ext.ToString()))
                    {
                        extMap[ext.ToString()] = ext;
                    }
                }
            }

            AUICommandItemList commandList = new AUICommandItemList("ContextMenu", "");
            
            IDictionary<IAUIMultiItemCommandManagerExtension, IList<AUICommandItem>> extensionToResults = new Dictionary<IAUIMultiItemCommandManagerExtension, IList<AUICommandItem>>();
            
            List<AUICommandItem> systemItems = new List<AUICommandItem> ();

            // Each extension receives the selection control itself and reads the selected items
            // from it.
            foreach (KeyValuePair<string, IAUIMultiItemCommandManagerExtension> kvPair in extMap) 
            {
                int priority = 0;
                AUICommandItemList extList = kvPair.Value.GetCommandItems(session, selectionControl, context);
                
                if (null != extList && 0 < extList.Count) 
                {
                    List<AUICommandItem> extResult = new List<AUICommandItem>(extList.Count);

                    foreach (AUICommandItem item in extList) 
                    {
                        // As in the single-item overload, a separator inherits the priority of the
                        // item before it within its own extension's list.
                        if (String.IsNullOrEmpty(item.Label))
                        {
                            item.Priority = priority;
                        }

                        extResult.Add(item);
                        systemItems.Add(item);
                        priority = item.Priority;
                    }

                    extensionToResults.Add(kvPair.Value, extResult);
                }
            }

            IAUIMultiItemCommandManagerExtension pastExt = null;
            List<AUICommandItem> sortedResults = new List<AUICommandItem>();
            IAUIMultiItemCommandManagerExtension parentExtension;

            // Same stable descending-priority sort, with ties left in gathering order.
            foreach (AUICommandItem menuItem in Enumerable.OrderBy(systemItems, sortItem => -sortItem.Priority))
            {
                parentExtension = null;
                foreach (IAUIMultiItemCommandManagerExtension ext in extensionToResults.Keys)
                {
                    foreach (AUICommandItem item in extensionToResults[ext])
                    {
                        if (item == menuItem)
                        {
                            parentExtension = ext;
                        }
                    }
                }

                // Separators are added on owner changes before labelled items, using the same rule
                // as the single-item path.
                if (parentExtension != null) 
                {
                    if (pastExt != null && pastExt != parentExtension && !String.IsNullOrEmpty(menuItem.Label))
                    {
                        sortedResults.Add(new AUICommandItem("", "", "", "", true, true, true));
                    }

                    sortedResults.Add(menuItem);
                    pastExt = parentExtension;

                }
            }

            // Repeated label-less entries collapse to one, and the result is null if empty.
            bool lastWasSeparator = false;
            foreach (AUICommandItem menuItem in sortedResults)
            {
                if (String.IsNullOrEmpty(menuItem.Label))
                {
                    if (lastWasSeparator)
                        continue;

                    lastWasSeparator = true;
                }
                else
                {
                    lastWasSeparator = false;
                }

                commandList.Add(menuItem);
            }

            if (commandList.Count <= 0) 
            {
                return null;
            }

            return commandList;
        }

        /// <summary>
        /// Returns a list of command items for an AUIColumn.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="column">An AUIColumn object that the context menu items are being request for</param>
        /// <param name="context">Other information relevant to getting a context menu</param>
        /// <returns>AUICommandItemList</returns>        
        public AUICommandItemList GetCommandItems ( ECSession session, AUIColumn column, IExtendedParameters context)
        {
            // Column menus also return null unless at least one column extension is registered
            // directly.
            if (null == m_extensionsColumns || 0 == m_extensionsColumns.Count) 
            {
                return null;
            }

            // Keyed by ToString text, with registered extensions taking precedence over shared
            // ones with the same text.
            Dictionary<string, IAUIColumnCommandManagerExtension> extMap = 
                new Dictionary<string, IAUIColumnCommandManagerExtension>();

            foreach (IAUIColumnCommandManagerExtension extension in m_extensionsColumns) 
            {
                if (!extMap.ContainsKey(extension.ToString()))
                {
                    extMap[extension.ToString()] = extension;
                }
            }

            // let extensions contribute command handlers
            IAUIColumnCommandManagerExtension[] extensions = (IAUIColumnCommandManagerExtension[]) 
                ExtensionDirectory.GetSharedImplementationsOf (typeof(IAUIColumnCommandManagerExtension));

            if (null != extensions && 0 < extensions.Length) 
            {
                foreach (IAUIColumnCommandManagerExtension ext in extensions) 
                {
                    if (!extMap.ContainsKey(ext.ToString()))
                    {
                        extMap[ext.ToString()] = ext;
                    }
                }
            }

            AUICommandItemList commandList = new AUICommandItemList ("ContextMenu", "");

            AUICommandItemList extList;

            // Column items are neither re-ordered by Priority nor grouped by owner; each
            // extension's list is appended whole in map order.
            foreach (KeyValuePair<string, IAUIColumnCommandManagerExtension> kvPair in extMap) 
            {
                extList = kvPair.Value.GetCommandItems (session, column, context);
                
                if (null != extList && 0 < extList.Count) 
                {
                    // Adds the contributed items unchanged and in their own order.
                    commandList.AddRange (extList);
                    // A separator follows every non-empty contribution. For example, X gives [a,
                    // b] and Y gives [c], which yields a, b, separator, c, separator.
                    commandList.Add (new AUICommandItem ("", "", "", "", true, true, true));
                }
            }

            // Each non-empty contribution adds at least two entries, so removing the final entry
            // drops only the trailing separator. In the example this leaves a, b, separator, c.
            if (commandList.Count > 1) 
            {
                commandList.RemoveAt (commandList.Count - 1);
                return commandList;
            } 
            // Reached when no extension returned any items.
            return null;
        }
    }
}
