using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// This class implements a collection of System.Windows.Forms.TreeNode objects
    /// that are selected.
    /// </summary>
    public class SelectedTreeNodeCollection : System.Collections.IList
    {
        /// <summary>
        /// The tree view supplies selection rules, highlighting, visibility and LastSelectedNode.
        /// Several members dereference it without a check.
        /// </summary>
        private MultiSelectTreeView m_treeView;
        private List<TreeNode> m_selectedNodes;
        /// <summary>
        /// Constructor.  Takes an instance of a MultiTreeView as a parameter.
        /// </summary>
        /// <param name="treeViewIn">The instance of the MultiSelectTreeView to
        /// which this SelectedTreeNodeCollection instance "belongs," for want
        /// of a better term.</param>
        public SelectedTreeNodeCollection
           (MultiSelectTreeView treeViewIn)
        {
            m_treeView = treeViewIn;
            m_selectedNodes = new List<TreeNode>();
        }

        /// <summary>
        /// The node is stored directly: no selection check, no null check, no highlight, and
        /// LastSelectedNode is not set.
        /// </summary>
        public SelectedTreeNodeCollection
           (MultiSelectTreeView treeViewIn, TreeNode treeNodeIn)
        {
            m_treeView = treeViewIn;
            m_selectedNodes = new List<TreeNode>();
            m_selectedNodes.Add(treeNodeIn);
        }

        #region IList etc. related stuff.

        // Methods
        /// <summary>
        /// Returns the IEnumerator for this collection.
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // This is a List<T> enumerator, so changing the collection while enumerating throws
            // InvalidOperationException. The loops in HiliteAll and DehiliteAll depend on the
            // hooks not changing the list.
            return m_selectedNodes.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of nodes that are currently "selected."
        /// </summary>
        public int Count
        {
            get { return m_selectedNodes.Count; }
        }

        /// <summary>
        /// Indicates whether this selected treenode collection is "synchronized",
        /// as defined for COM style objects.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the Sync root for this collection, as defined for
        /// COM style objects.  For our purposes, the copy is simply "this."
        /// </summary>
        public object SyncRoot
        {
            // No internal locking is done. Callers that share the collection across threads must
            // lock on this object themselves.
            get { return this; }
        }

        /// <summary>
        /// Copies the elements of a SelectedTreeNodeCollection to an array.
        /// Starting at an array index position.
        /// </summary>
        /// <param name="destinationArrayOut">the one-dimensional array where
        /// the selected tree nodes should be copied.</param>
        /// <param name="indexIn">the index position within
        /// <paramref name="destinationArrayOut"/> to start</param>
        public void CopyTo(System.Array destinationArrayOut, int indexIn)
        {
            // we don't want to do anything if the collection
            // has no elements...
            if (m_selectedNodes.Count > 0)
            {
                // ToArray takes a snapshot of the list. Array.Copy throws if the destination is
                // too small from indexIn or cannot hold TreeNode. An empty collection returns
                // without touching the destination at all.
                System.Array.Copy
                   (m_selectedNodes.ToArray(), 0, destinationArrayOut,
                    indexIn, m_selectedNodes.Count);
            } // have to have nodes to copy
        } // CopyTo(ARRAY, int)


        // ICollection properties
        /// <summary>
        /// Returns whether this selected treenodecollection has
        /// a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether this selected tree node collection is
        /// read-only in nature.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        object System.Collections.IList.this[int index]
        {
            get { return this[index]; }
            set
            {
                // A value that is not a TreeNode becomes null through "as" and is stored as null.
                this[index] = (value as TreeNode);
            }
        } // IList.this[int]

        /// <summary>
        /// A non-TreeNode argument reaches Add as null.
        /// </summary>
        int System.Collections.IList.Add(Object nodeIn)
        {
            return Add(nodeIn as TreeNode);
        }

        /// <summary>
        /// Empties the list without dehiliting and without resetting LastSelectedNode; Clear does
        /// both.
        /// </summary>
        public void ClearRaw()
        {
            m_selectedNodes.Clear();
        }

        /// <summary>
        /// Clears this node collection of the "selected" nodes.
        /// </summary>
        public void Clear()
        {
            // we have to clear the hilite on all of the nodes currently
            // in the list.
            // Otherwise what tends to happen is that you WILL no longer
            // see the "selected" nodes after clearing the list, but they
            // will still be highlighted.
            DehiliteAll();

            ClearRaw();

            // With the list emptied, no LastSelectedNode should remain that points at a deselected
            // node.
            if ( null != m_treeView )
                m_treeView.LastSelectedNode = null;
        } // Clear()

        bool System.Collections.IList.Contains(Object nodeIn)
        {
            return Contains(nodeIn as TreeNode);
        }

        int System.Collections.IList.IndexOf(Object nodeIn)
        {
            return IndexOf(nodeIn as TreeNode);
        }

        void System.Collections.IList.Insert(int indexIn, Object nodeIn)
        {
            Insert(indexIn, nodeIn as TreeNode);
        } // IList.Insert(int, object)

        /// <summary>
        /// Removes by position only. The node keeps its highlight, and LastSelectedNode is left as
        /// it is.
        /// </summary>
        public void RemoveAt(int indexIn)
        {
            m_selectedNodes.RemoveAt(indexIn);
        }

        void System.Collections.IList.Remove(Object nodeIn)
        {
            Remove(nodeIn as TreeNode);
        }

        /// <summary>
        /// This method hilites (using a hopefully intelligent scheme) all nodes
        /// that are currently "selected."
        /// </summary>
        public void HiliteAll()
        {
            // sanity check first
            if (null == m_selectedNodes)
                return;

            foreach (TreeNode nodeT in m_selectedNodes)
            {
                HiliteNode(nodeT);
            }
        } // HiliteAll()

        /// <summary>
        /// This method clears the hilite on all those nodes that are "selected."
        /// </summary>
        public void DehiliteAll()
        {
            // sanity check first
            if (null == m_selectedNodes)
                return;
            foreach (TreeNode nodeT in m_selectedNodes)
            {
                DehiliteNode(nodeT);
            }
        } // DehiliteAll()

        /// <summary>
        /// These virtual hooks are used by Remove and DehiliteAll. Add and Insert call
        /// m_treeView.HiliteNode directly, so an override of HiliteNode does not run for them.
        /// </summary>
        protected virtual void HiliteNode(TreeNode treeNodeIn)
        {
            if (null != m_treeView)
                m_treeView.HiliteNode(treeNodeIn);
        } // HiliteNode(TreeNode)

        protected virtual void DehiliteNode(TreeNode treeNodeIn)
        {
            if (null != m_treeView)
                m_treeView.DehiliteNode(treeNodeIn);
        } // DehiliteNode(TreeNode)

        /// <summary>
        /// Walks up to the root, expanding each collapsed ancestor. The root's Parent is null,
        /// which ends the recursion.
        /// </summary>
        private void ExpandNode(TreeNode treeNodeIn)
        {
            if (null == treeNodeIn)
                return;

            if (false == treeNodeIn.IsExpanded)
                treeNodeIn.Expand();

            ExpandNode(treeNodeIn.Parent);
        } // ExpandNode(TreeNode)

        /// <summary>
        /// Indexer.
        /// </summary>
        public TreeNode this[int index]
        {
            get
            { return m_selectedNodes[index] as TreeNode; }
            // Replacing an entry changes neither highlight nor LastSelectedNode, and performs no
            // selection check.
            set
            { m_selectedNodes[index] = value; }
        } // this[int]

        /// <summary>
        /// Adds the specified treenode to the collection.  It does NOT do anything
        /// to the TreeView as far as hilite or visibility is concerned.
        /// Therefore it should only be called by MultiSelectTreeView if the Add()
        /// on this class fails.
        /// </summary>
        /// <param name="treeNodeIn">the treenode to be added</param>
        /// <returns>the index into the collection where the treenodeIn was added
        /// </returns>
        internal int AddRaw(TreeNode treeNodeIn)
        {
            // we don't want to add *NULL* values...
            if (null == treeNodeIn)
                return -1;

            // m_treeView is used without a null check, so AddRaw needs a tree view. Only the
            // ancestors are expanded; the node itself keeps its expanded state.
            if (m_treeView.ExpandParentNodeOnSelect)
            {
                // if we're supposed to expand parents when we select
                // a node....
                ExpandNode(treeNodeIn.Parent);
            } // want to expand node on select

            // The index returned is the count before the add, which is the new node's position.
            int nReturn = m_selectedNodes.Count;
            m_selectedNodes.Add(treeNodeIn);
            return nReturn;
        } // AddRaw(TreeNode)

        internal void RemoveRaw(TreeNode nodeIn)
        {
            m_selectedNodes.Remove(nodeIn);
        }

        /// <summary>
        /// Adds the specified treenode to the MulitSelectTreeView and depending
        /// on circumstances ensures that it is seen and hilited.
        /// </summary>
        /// <param name="treeNodeIn"></param>
        /// <returns></returns>
        public int Add(TreeNode treeNodeIn)
        {
            // can we select this node?
            if (false == m_treeView.CanSelectNode(treeNodeIn))
                return -1;

            // AddRaw performs no duplicate check, so a node already in the collection is stored a
            // second time.
            int returnedIndex = AddRaw(treeNodeIn);

            // LastSelectedNode is set only when none is recorded, so it keeps the first node added
            // after a Clear or after the recorded node is removed.
            if (null == m_treeView.LastSelectedNode)
                m_treeView.LastSelectedNode = treeNodeIn;

            // only do this once we're sure that the node has been added.
            m_treeView.HiliteNode(treeNodeIn);

            // if this is the first node of the list to be added, and it's NOT
            // visible, then we want to "open" the list up so that it will be
            // seen...
            if ((1 == Count) && (false == treeNodeIn.IsVisible) &&
                (null != m_treeView))
                m_treeView.MakeNodeVisible(treeNodeIn);

            return returnedIndex;
        } // Add(TreeNode)

        /// <summary>
        /// This method takes an array of tree nodes as a parameter, and
        /// it calls the
        /// <see cref="Bentley.UI.Controls.WinForms.SelectedTreeNodeCollection.Add(System.Windows.Forms.TreeNode)"/> method
        /// for each element in the array.  Anything that is calling this
        /// method that wants a range of nodes selected should favor calling the
        /// <see cref="Bentley.UI.Controls.WinForms.MultiSelectTreeView.SelectAllNodesBetween(System.Windows.Forms.TreeNode,System.Windows.Forms.TreeNode)"/> method.
        /// </summary>
        /// <param name="nodesIn">an array of tree nodes to select</param>
        /// <remarks>note that this method returns VOID, which means that we will
        /// NOT know how many of the requested treenodes actually got selected</remarks>
        public void AddRange(TreeNode[] nodesIn)
        {
            // obviously we just go through the list and call the add method for
            // each and every node
            foreach (TreeNode nodeAdd in nodesIn)
                Add(nodeAdd);
        } // AddRange(TreeNode[])

        /// <summary>
        /// Not as dangerous as the name indicates it is only meant to be called
        /// on a newly created instance that has nothing in the m_selectedNodes
        /// collection.
        /// </summary>
        /// <param name="collection"></param>
        public void SetRangeRaw(IEnumerable<TreeNode> collection)
        {
            // we want to clear our list first, regardless of whether the collection
            // is a null value.
            m_selectedNodes.Clear();
            // The collection is enumerated here and again by HiliteNodes, so it has to yield the
            // same nodes each time it is read. Nodes already in the list are not dehilited by this
            // method.
            m_selectedNodes.AddRange(collection);

            // we want to update node colors
            m_treeView.HiliteNodes(collection);
            
            // the last selected node is not normally set when setting the range 
            // of selected nodes all at once
            if (m_selectedNodes.Count > 0)
                m_treeView.LastSelectedNode = m_selectedNodes[0];

            // if the last "selected/hilited" node is NOT visible, we want to make
            // sure that it's made visible as well.
            if (null != m_treeView.LastSelectedNode)
                if (false == m_treeView.LastSelectedNode.IsVisible)
                    m_treeView.MakeNodeVisible(m_treeView.LastSelectedNode);
        } // SetRangeRaw(IEnumerable<TreeNode>)

        /// <summary>
        /// Unlike Add, this skips CanSelectNode and parent expansion; it only stores, records
        /// LastSelectedNode if none is set, and highlights.
        /// </summary>
        internal void Insert(int indexIn, TreeNode treeNodeIn)
        {
            m_selectedNodes.Insert(indexIn, treeNodeIn);

            if (null == m_treeView.LastSelectedNode)
                m_treeView.LastSelectedNode = treeNodeIn;

            m_treeView.HiliteNode(treeNodeIn);
        } // Insert(int, TreeNode)

        /// <summary>
        /// Removes the specified tree node from this collection, forcing it to be
        /// "de-selected" and/or unhighlighted.
        /// </summary>
        /// <param name="nodeIn">the tree node to be removed/deselected/unhighlighted
        /// </param>
        public void Remove(TreeNode nodeIn)
        {
            // The node is dehilited before removal, and this happens even when it is not in the
            // collection. LastSelectedNode is cleared only when it is this node.
            DehiliteNode(nodeIn);
            RemoveRaw(nodeIn);

            if (nodeIn == m_treeView.LastSelectedNode)
                m_treeView.LastSelectedNode = null;
        } // Remove(TreeNode)

        /// <summary>
        /// Listen.  Toggle is not what you think it is.  It's used to toggle
        /// a selection on a given treenode so that it is either added to this
        /// collection (if not there) or removed (if it is there).  It does not
        /// cause selection to be removed to all OTHER treenodes as if the
        /// tree is an exclusive select(single select) tree.
        /// </summary>
        /// <param name="nodeIn">the node whose selection or deselection needs to
        /// be toggled.  If the node exists in this selectedtreenode collection, it
        /// is removed otherwise it is added.</param>
        /// <returns>true if we added this treenode, false otherwise</returns>
        public bool Toggle(TreeNode nodeIn)
        {
            // Membership follows List.IndexOf, which uses TreeNode equality, that is, the same
            // node instance.
            if (this.Contains(nodeIn))
            {
                Remove(nodeIn);
                return false;
            } // node is in the list already

            // if we get here, we know that the node WAS NOT in the list, which means
            // that we need to add it.
            Add(nodeIn);
            return true;
        } // Toggle(TreeNode)

        /// <summary>
        /// Determines if the specified tree node is selected/in this collection.
        /// </summary>
        /// <param name="treeNodeIn">the node to check</param>
        /// <returns>true if it's selected or false otherwise.</returns>
        public bool Contains(TreeNode treeNodeIn)
        {
            return (-1 == IndexOf(treeNodeIn)) ? false : true;
        }  // Contains(TreeNode)

        /// <summary>
        /// Searches for the specified TreeNode used to implement selection
        /// to see whether or not it is contained within the current selected
        /// tree nodes collection.
        /// </summary>
        /// <param name="treeNodeIn">TreeNode whose presence in this collection
        /// we wish to be confirmed.</param>
        /// <returns>the index into the list where the node was found</returns>
        public int IndexOf(TreeNode treeNodeIn)
        {
            return m_selectedNodes.IndexOf(treeNodeIn);
        } // IndexOf(TreeNode)
        #endregion IList etc. related stuff.
    } // SelectedTreeNodeCollection

    /// <summary>
    /// This class associates/maintains an ImageList along with name/id
    /// associations within the framework and individual plugins.
    /// </summary>
    public class NamedImageList
    {
        private ImageList m_imageList;
        private System.Collections.Hashtable m_imageRegistry;

        /// <summary>
        /// The name registry is created on the first successful add, not here.
        /// </summary>
        public NamedImageList()
        {
            m_imageList = new System.Windows.Forms.ImageList();
        }

        public System.Windows.Forms.ImageList ImageList
        {
            get { return m_imageList; }
            // Replacing the ImageList does not touch the registry, so stored indices refer to
            // positions in whichever list is current.
            set { m_imageList = value; }
        }

        /// <summary>
        /// Adds an image to the image list and a name association within
        /// the framework for that image.  It also checks to see
        /// if an image with that name is already registered.
        /// </summary>
        /// <param name="nameIn"></param>
        /// <param name="imageIn"></param>
        /// <returns>the assigned index within the image registry,
        /// or -1 if there's an error.</returns>
        public int AddNamedImage(String nameIn, System.Drawing.Image imageIn)
        {
            if (null == imageIn)
                return -1;

            int nReturn;
            // lazy registry creation.
            if (null == m_imageRegistry)
                m_imageRegistry = new System.Collections.Hashtable();
            else // registry already exists, see if name is already
                // registered.
                if (-1 != (nReturn = GetNamedImage(nameIn)))
                    return nReturn;

            // The registry index is the image count before the add, which is the position the
            // image is about to take. With 3 images present, the new one is recorded as 3.
            nReturn = m_imageList.Images.Count;
            String strName = nameIn;
            // A null or empty name is keyed as "__" plus the index, for example "__3". Such names
            // are never looked up first, so each unnamed call adds a new image.
            if (null == strName || strName.Length <= 0)
                strName = "__" + nReturn.ToString();
            m_imageRegistry.Add(strName, nReturn);
            m_imageList.Images.Add(imageIn);
            return nReturn;
        } // AddNamedImage(String, System.Drawing.Image)

        public int AddNamedIcon(String nameIn, System.Drawing.Icon iconIn)
        {
            if (null == iconIn)
                return -1;

            int nReturn;
            // lazy registry creation.
            if (null == m_imageRegistry)
                m_imageRegistry = new System.Collections.Hashtable();
            else // registry already exists, see if name is already
                // registered.
                if (-1 != (nReturn = GetNamedImage(nameIn)))
                    return nReturn;

            // Same scheme as AddNamedImage: the index is the count before the add, and an unnamed
            // icon is keyed "__" plus that index.
            nReturn = m_imageList.Images.Count;
            String strName = nameIn;
            if (null == strName || strName.Length <= 0)
                strName = "__" + nReturn.ToString();
            m_imageRegistry.Add(strName, nReturn);
            m_imageList.Images.Add(iconIn);
            return nReturn;
        } // AddNamedIcon(string, Icon)

        public void RemoveNamedImage(String nameIn)
        {
            int nReturn;
            // Unknown, null or empty names leave the image list unchanged.
            if (-1 != (nReturn = GetNamedImage(nameIn)))
            {
                m_imageList.Images.RemoveAt(nReturn);
                m_imageRegistry.Remove(nameIn);
                System.Collections.Hashtable shifted = new System.Collections.Hashtable();
                foreach (System.Collections.DictionaryEntry entry in m_imageRegistry)
                {
                    int nIndex = (int)entry.Value;
                    String strKey = (String)entry.Key;
                    if (nIndex > nReturn)
                    {
                        nIndex--;
                        if (strKey == "__" + (nIndex + 1).ToString())
                            strKey = "__" + nIndex.ToString();
                    }
                    shifted[strKey] = nIndex;
                }
                m_imageRegistry = shifted;
            }
        }

        /// <summary>
        /// Returns -1 before any image has been added, and for null or empty names.
        /// </summary>
        public int GetNamedImage(String nameIn)
        {
            // got to be sure of registry and name.
            if ((null == m_imageRegistry) || (null == nameIn) ||
                (nameIn.Length <= 0))
                return -1;

            int nImgIndex = -1;
            // The Contains check comes first because the Hashtable indexer yields null for a
            // missing key, and unboxing null to int would throw.
            if (m_imageRegistry.Contains(nameIn))
                nImgIndex = (int)m_imageRegistry[nameIn];

            return nImgIndex;
        } // GetNamedImage(string)
    } // NamedImageList

    /// <summary>
    /// This class provides the additional event arguments for
    /// ObservableList events where a single item is being added/
    /// removed.
    /// </summary>
    /// <typeparam name="DataType">The type of object being stored in
    /// the list.</typeparam>
    /// <seealso cref="Bentley.UI.Controls.WinForms.ObservableList{DataType}.ItemRemoved"/>
    /// <seealso cref="Bentley.UI.Controls.WinForms.ObservableList{DataType}.ItemAdded"/>
    public class ObservableListSingleItemChangedEventArgs<DataType> :
            EventArgs
    {
        /// <summary>
        /// The item that is being added or removed.
        /// </summary>
        private DataType m_affectedItem;

        /// <summary>
        /// This property retrieves the item that is being
        /// added or removed to an ObservableList.
        /// </summary>
        /// <seealso cref="Bentley.UI.Controls.WinForms.ObservableList{DataType}.ItemAdded"/>
        /// <seealso cref="Bentley.UI.Controls.WinForms.ObservableList{DataType}.ItemRemoved"/>        
        public virtual DataType AffectedItem
        {
            get { return m_affectedItem; }
        }  // AffectedItem{read only}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="affectedItem">The item that is being added or
        /// removed from the ObservableList</param>
        public ObservableListSingleItemChangedEventArgs(DataType affectedItem)
        {
            // The values are fixed at construction, and the properties are read-only, so handlers
            // cannot alter what other handlers see.
            m_affectedItem = affectedItem;
        }  // constructor(DataType)

    }  // ObservableListSingleItemChangedEventArgs

    /// <summary>
    /// This class provides the event arguments for the ItemChanged event
    /// for observable lists.
    /// </summary>
    /// <typeparam name="DataType">The type of the object being stored in the
    /// ObservableList.</typeparam>
    /// <seealso cref="Bentley.UI.Controls.WinForms.ObservableList{DataType}.ItemChanged"/>
    public class ObservableListDoubleItemChangedEventArgs<DataType> :
        EventArgs
    {
        /// <summary>
        /// Member variable which stores the old item
        /// currently in the ObservableList being changed.
        /// </summary>
        private DataType m_oldItem;

        /// <summary>
        /// Member variable which stores the new item
        /// that will be added to the ObservableList.
        /// </summary>
        private DataType m_newItem;

        /// <summary>
        /// Retrieves the instance that is currently in the ObservableList
        /// and has been slated to be removed.
        /// </summary>
        public virtual DataType OldItem
        {
            get { return m_oldItem; }
        }  // OldItem {read-only}

        /// <summary>
        /// Retrieves the new instance that is scheduled to be added to the
        /// ObservableList.
        /// </summary>
        public virtual DataType NewItem
        {
            get { return m_newItem; }
        }  // NewItem [read-only}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oldItem"></param>
        /// <param name="newItem"></param>
        public ObservableListDoubleItemChangedEventArgs(DataType oldItem,
                DataType newItem)
        {
            // For ItemChanged, the old item has already been replaced in the list by the time
            // handlers receive these values.
            m_oldItem = oldItem;
            m_newItem = newItem;
        }  // constructor(DataType, DataType)
    }  // ObservableListDoubleItemChangedEventArgs

    /// <summary>
    /// This class is designed primarily for Databinding controls.
    /// It is an ObservableList.
    /// Basically an ObservableList is a standard list, except that
    /// it provides eventing on the modification of the list.
    /// (it watches when a member is added or removed from the list).
    /// It can be used as a replacement for the System.ComponentModel.
    /// BindingList because it adds eventing for modifications to the
    /// list.  Please note that ObservableLists will deal
    /// with eventing for the list, but not eventing for when the items in
    /// the list changed.  An Observable list will ONLY tell you when
    /// an item is added or removed from the list.
    /// </summary>
    /// <typeparam name="DataType">The type of the object that is
    /// actually being stored in the observablelist.</typeparam>
    public sealed class ObservableList<DataType> :
            System.Collections.Generic.IList<DataType>
    {
        /// <summary>
        /// Internal list that actually stores the values of the ObservableList
        /// </summary>
        private List<DataType> m_list;

        #region Event Stuff

        // Event related stuff.

        /// <summary>
        /// Event which is fired when an item is added to the list.
        /// </summary>
        public event ObservableListSingleItemChangedDelegate<DataType> ItemAdded;

        /// <summary>
        /// Event which is fired when an item in the list has been changed.
        /// </summary>
        public event ObservableListDoubleItemChangedDelegate<DataType> ItemChanged;

        /// <summary>
        /// Event which is fired when an item in the list has been removed.
        /// </summary>
        public event ObservableListSingleItemChangedDelegate<DataType> ItemRemoved;

        /// <summary>
        /// Member method which fires the ItemAdded event with the
        /// eventand event args which are provided.
        /// </summary>
        /// <param name="args">The event args which will be provided
        /// to the creator of the event.</param>
        private void OnItemAdded(ObservableListSingleItemChangedEventArgs<DataType>
                args)
        {
            // With no subscribers the event is null, so the check keeps an add without listeners
            // from throwing.
            if (null != ItemAdded)
                ItemAdded(this, args);
        }  // OnItemAdded(-...EventArgs)

        /// <summary>
        /// Member method which fires the ItemChanged event with the
        /// event and event args which are provided.
        /// </summary>
        /// <param name="args">The event args which will be provided
        /// to the creator of the event.</param>
        private void OnItemChanged(ObservableListDoubleItemChangedEventArgs<DataType>
                args)
        {
            if (null != ItemChanged)
                ItemChanged(this, args);
        }  // OnItemChanged(-...EventArgs)

        /// <summary>
        /// Member method which fires the ItemRemoved event with the
        /// event and event args which are provided.
        /// </summary>
        /// <param name="args">The event args which will be provided
        /// to the creator of the event.</param>
        private void OnItemRemoved(ObservableListSingleItemChangedEventArgs<DataType>
                args)
        {
            if (null != ItemRemoved)
                ItemRemoved(this, args);
        }  // OnItemRemoved(-...EventArgs)
        #endregion Event Stuff

        /// <summary>
        /// Constructor
        /// </summary>
        public ObservableList()
            : base()
        {
            // The list is held privately, so every change made through this class raises its
            // event.
            m_list = new List<DataType>();
        }  // constructor

        #region IList<DataType> Members

        /// <summary>
        /// Returns the zero-based offset of an item within the observable list.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(DataType item)
        {
            return m_list.IndexOf(item);
        }  // IndexOf(DataType)

        /// <summary>
        /// Inserts an item at a specific index into the list.
        /// See List.Insert method for additional details.
        /// </summary>
        /// <param name="index">the zero-based index where the item should
        /// be inserted</param>
        /// <param name="item">the item to be inserted</param>
        public void Insert(int index, DataType item)
        {
            // The event fires after the list has changed, so handlers already see the new item at
            // its index.
            m_list.Insert(index, item);
            OnItemAdded(new ObservableListSingleItemChangedEventArgs<DataType>(item));
        }  // Insert(int, DataType)

        /// <summary>
        /// Removes the item at the specified index from the list.
        /// </summary>
        /// <param name="index">the zero based offset of the list where
        /// the item should be removed.  </param>
        public void RemoveAt(int index)
        {
            // The item is read before removal so ItemRemoved can report it. An index out of range
            // throws here, before the list or any handler is touched.
            DataType itemOld = m_list[index];
            m_list.RemoveAt(index);
            OnItemRemoved(new ObservableListSingleItemChangedEventArgs<DataType>
                (itemOld));
        }  // RemoveAt(int)

        /// <summary>
        /// Gets or sets an item into or out of the array by its
        /// zero-based index.
        /// </summary>
        /// <param name="index">zero-based index of item to be manipulated</param>
        /// <returns>the item in the list at index</returns>
        public DataType this[int index]
        {
            get { return m_list[index]; }
            set
            {
                // Assigning a value equal to the stored one returns early, so ItemChanged fires
                // only on a real replacement, and Equals is the stored item's own override where
                // it has one.
                if (object.Equals(m_list[index], value))
                    return;
                // The old item is read before it is overwritten, so the event can carry both the
                // old value and the new one.
                DataType itemOld = this[index];
                m_list[index] = value;
                OnItemChanged(new ObservableListDoubleItemChangedEventArgs<DataType>
                    (itemOld, value));
            }
        }  // this[int]

        #endregion IList<DataType> Members
        #region ICollection<DataType> Members

        /// <summary>
        /// Inserts an item into the ObservableList.
        /// </summary>
        /// <param name="item">the item to be inserted</param>
        public void Add(DataType item)
        {
            m_list.Add(item);
            OnItemAdded(new ObservableListSingleItemChangedEventArgs<DataType>(item));
        }  // Add(DataType)

        /// <summary>
        /// Removes all the items from the ObservableList.
        /// </summary>
        public void Clear()
        {
            // Removing from the last index down keeps the lower indices valid and sends each item
            // through RemoveAt, so every item raises its own ItemRemoved. Clearing an empty list
            // raises nothing.
            for (int i = m_list.Count - 1; i >= 0; i--)
                RemoveAt(i);
        }  // Clear()

        /// <summary>
        /// Determines whether or not an item is contained within the
        /// observablelist.
        /// </summary>
        /// <param name="item">the item to check for</param>
        /// <returns>true if the item in question is contained within the collection,
        /// false otherwise</returns>
        public bool Contains(DataType item)
        {
            return m_list.Contains(item);
        }  // Contains(DataType)

        /// <summary>
        /// Copies the elements of the ObservableList to an array,
        /// starting at a given index.
        /// </summary>
        /// <param name="array">the destination array for the items
        /// that are copied from the observable list.</param>
        /// <param name="arrayIndex">the index into the destination
        /// array from where we should start moving the objects from
        /// the observable list</param>
        public void CopyTo(DataType[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }  // CopyTo(ARRAY, int)

        /// <summary>
        /// Retrieves the number of elements contained within the observable list.
        /// </summary>
        public int Count
        {
            get { return m_list.Count; }
        }  // Count[read only]

        /// <summary>
        /// Indicates whether or not the observablelist is "read-only".
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }  // IsReadOnly

        /// <summary>
        /// Removes the specified item from the observable list, if it
        /// is actually a member of the collection.
        /// </summary>
        /// <param name="item">the item to be removed</param>
        /// <returns>true if successfully removed, false otherwise</returns>
        public bool Remove(DataType item)
        {
            // ItemRemoved fires only when something was removed. With duplicates, only the first
            // equal item goes, and one event is raised.
            bool fReturn = m_list.Remove(item);
            if (fReturn)
                OnItemRemoved(new ObservableListSingleItemChangedEventArgs<DataType>(item));
            return fReturn;
        }

        void System.Collections.Generic.ICollection<DataType>.Add(DataType item)
        {
            Add(item);
        }

        void System.Collections.Generic.ICollection<DataType>.Clear()
        {
            Clear();
        }

        bool System.Collections.Generic.ICollection<DataType>.Contains(DataType item)
        {
            return Contains(item);
        }

        void System.Collections.Generic.ICollection<DataType>.CopyTo(DataType[] array, int arrayIndex)
        {
            CopyTo(array, arrayIndex);
        }

        int System.Collections.Generic.ICollection<DataType>.Count
        {
            get { return Count; }
        }

        bool System.Collections.Generic.ICollection<DataType>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        bool System.Collections.Generic.ICollection<DataType>.Remove(DataType item)
        {
            return Remove(item);
        }
        #endregion ICollection<DataType> Members
        #region IEnumerable<DataType> Members

        /// <summary>
        /// Returns a type-safe enumerator for the observable list.
        /// </summary>
        public System.Collections.Generic.IEnumerator<DataType> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }  // GetEnumerator()

        /// <summary>
        /// Same enumerator as the public GetEnumerator; changing the list while it is enumerated
        /// throws InvalidOperationException.
        /// </summary>
        System.Collections.Generic.IEnumerator<DataType> System.Collections.Generic.IEnumerable<DataType>.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
        #endregion IEnumerable<DataType> Members
        #region IEnumerable Members

        /// <summary>
        /// Returns the IEnumerator interface for the observable list.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
        #endregion IEnumerable Members
    }  // ObservableList
} // Bentley.UI.Controls.WinForms
