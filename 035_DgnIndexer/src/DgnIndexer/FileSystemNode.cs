/*
 * Lazily built tree of directory nodes whose check state lives in a shared StatusManager, not in
 * the nodes. A node lists its subdirectories only when Children is first read. IsChecked asks the
 * owner how this path relates to the selected paths; for any relationship other than the four it
 * tests, it derives a three-state value from the loaded children. Setting it records the selection
 * in the owner, then raises PropertyChanged across the loaded subtree and every ancestor so bound
 * views re-read their state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;

namespace DgnIndexer
    {
    public class FileSystemNode : INotifyPropertyChanged
        {
        private FileSystemNode m_parent;
        private DirectoryInfo m_dirInfo;
        private bool m_initialized;
        /// <summary>
        /// Null until Initialize runs; read it through Children, which triggers the load.
        /// </summary>
        private List<FileSystemNode> m_children;
        private StatusManager m_owner;

        internal FileSystemNode (DirectoryInfo dirInfo, StatusManager owner)
            {
            this.m_dirInfo = dirInfo;
            this.m_owner = owner;
            this.m_initialized = false;
            }

        /// <summary>
        /// Runs at most once per node. The flag is set even after an UnauthorizedAccessException,
        /// so an unreadable directory counts as loaded and keeps whatever children were added
        /// before the throw.
        /// </summary>
        private void Initialize ()
            {
            if (this.m_initialized)
                return;

            this.m_children = new List<FileSystemNode> ();
            try
                {
                foreach (DirectoryInfo childDir in this.m_dirInfo.GetDirectories ())
                    {
                    if (0 != (FileAttributes.System & childDir.Attributes))
                        continue;

                    FileSystemNode childNode = new FileSystemNode (childDir, this.m_owner);
                    // The parent link lets SendPropertyChangedToParent walk upward after a change.
                    childNode.m_parent = this;
                    this.m_children.Add (childNode);
                    }
                }
            catch (UnauthorizedAccessException) { /* do nothing */ }
            this.m_initialized = true;
            }

        public List<FileSystemNode> Children
            {
            get
                {
                Initialize ();
                return this.m_children;
                }
            }

        public bool IsInitiallySelected { get; private set; }

        public String Name
            {
            get { return this.m_dirInfo.Name; }
            }

        public bool? IsChecked
            {
            get
                {
                string path = this.m_dirInfo.FullName;
                bool initializeChildren = false;
                // The owner may set initializeChildren to true, asking that each child's
                // subdirectories be listed before the child is inspected.
                StatusManager.PathRelationShip relationship = this.m_owner.GetDirectoryRelationShip (ref initializeChildren, path);

                if (StatusManager.PathRelationShip.Identical == relationship || StatusManager.PathRelationShip.Child == relationship)
                    return true;
                if (StatusManager.PathRelationShip.Unrelated == relationship || StatusManager.PathRelationShip.Siblings == relationship)
                    return false;

                //  Base the state of this node on its child nodes' state.
                //  Return true: all children return true.
                //  Return false: all children return false.
                //  Return null: there are both trues and falses among the children (children return null).
                bool? state = null;
                foreach (FileSystemNode childDir in this.Children)
                    {
                    if (initializeChildren)
                        childDir.Initialize ();

                    // Children whose subdirectories were never listed are skipped, so unexpanded
                    // branches don't force disk access. For example, with child A reporting true
                    // and child B never expanded, the result is true.
                    if (!childDir.m_initialized)
                        continue;

                    // Recursive: one null anywhere below makes this node null at once.
                    bool? childState = childDir.IsChecked;
                    if (!childState.HasValue)
                        return null;

                    if (!state.HasValue)
                        {
                        state = childState.Value;
                        continue;
                        }

                    if (state.Value != childState.Value)
                        return null;
                        }

                //  We didn't find any child that said that he's checked or unchecked.
                if (!state.HasValue)
                    return false;

                return state;
                }
            set
                {
                //  You can set a node true or false (and children will change accordingly) but
                //  you can not set a node to be "indeterminate" - that will result from the children state.
                if (!value.HasValue)
                    return;

                // The selection changes first, so the notifications that follow make views read
                // the new state.
                m_owner.SelectDirectoryPath (this.m_dirInfo.FullName, value.Value);
                SendPropertyChangedToChildren (this);
                // Starts at the parent because SendPropertyChangedToChildren has already notified
                // this node.
                SendPropertyChangedToParent (this.m_parent);
                }
            }

        private static void SendPropertyChangedToParent (FileSystemNode node)
            {
            if (node == null)
                return;

            node.OnPropertyChanged ("IsChecked");
            SendPropertyChangedToParent (node.m_parent);
            }

        private static void SendPropertyChangedToChildren (FileSystemNode node)
            {
            if (node == null)
                return;

            node.OnPropertyChanged ("IsChecked");
            // Stops at nodes whose children were never listed, since reading Children there would
            // load them.
            if (!node.m_initialized)
                return;

            foreach (FileSystemNode child in node.Children)
                SendPropertyChangedToChildren (child);
            }

        private void OnPropertyChanged (String prop)
            {
            if (null != this.PropertyChanged)
                this.PropertyChanged (this, new PropertyChangedEventArgs (prop));
            }

        public event PropertyChangedEventHandler PropertyChanged;
        }
    }
