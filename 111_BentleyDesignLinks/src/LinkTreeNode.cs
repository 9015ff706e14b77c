/*
 * Forms the abstract base for link-tree nodes. Each node holds a name, a parent branch, its tree,
 * an attribute ID, a dirty flag and an ordered list of user-data items. SetName turns backslashes
 * into forward slashes, and path names are rebuilt by walking parent links and joining names with
 * backslashes. User data is filtered by optional app and sub IDs passed as pointers, and indexes
 * count only matching items. Name and user-data changes set the dirty flag, and SetParent also
 * adopts the parent's tree.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Bentley.DesignLinks
    {
    internal abstract class LinkTreeNode : ILinkTreeNode
        {
        /// <summary>
        /// This is an empty string for a new node. SetName rejects null, so it cannot become null
        /// through that path.
        /// </summary>
        string m_name;
        /// <summary>
        /// This is changed only through SetParent, which also sets m_tree.
        /// </summary>
        ILinkTreeBranch m_parent;
        /// <summary>
        /// This starts at 0. GetParentAttrID reads the parent's copy of this field directly.
        /// </summary>
        UInt32 m_attrID;
        /// <summary>
        /// This starts false for a node from the default constructor and true for a node built from
        /// another.
        /// </summary>
        bool m_dirtyFlag;

        /// <summary>
        /// This stays null until the first AddUserData. Every reader treats null as having no
        /// items.
        /// </summary>
        List<IUserData> m_userDataArray;
        /// <summary>
        /// Protected so subclasses can read it. It is set by SetTree, usually through SetParent.
        /// </summary>
        protected ILinkTree m_tree;


        public abstract string GetHandlerKey();

        public abstract ILinkTreeNode Copy(ILinkTreeSpec destSpec);

        public abstract Bentley.ECObjects.Instance.IECInstance ToMonikerECInstance();

        /// <summary>
        /// Returns null when the node has no parent or its parent cannot find it. Otherwise it asks
        /// the parent for index plus or minus 1, so for the first child the previous sibling is
        /// GetChild(-1), and the branch decides what that returns.
        /// </summary>
        ILinkTreeNode GetSibling([MarshalAs(UnmanagedType.U1)]bool getNext)
            {
            ILinkTreeBranch parent = GetParent();
            if (null == parent) return null;

            int index = parent.FindChildIndex(this);
            if (0 > index) return null;

            if (getNext)
                {
                index = index + 1;
                }
            else
                {
                index = index - 1;
                }

            return parent.GetChild(index);
            }

        /// <summary>
        /// Walks the unfiltered user data by increasing index until GetUserData returns null. Items
        /// are numbered from 1, with the ID line one space deeper than the header and the ToString
        /// text under an extra "| ".
        /// </summary>
        private unsafe void DumpUserData(string indent)
            {
            Module1.ath("UserData:".ToString(), indent);

            int ii = 0;
            string indentUserData = indent + " ";
            string indentChild = indentUserData + "| ";
            // Null ID pointers mean no filtering, so each index maps straight to a position in the
            // list.
            IUserData userData = this.GetUserData(null, null, 0);
            if (null != userData)
                do
                    {
                    ii = ii + 1;
                    UInt32 appID = userData.GetAppID();
                    UInt32 subID = userData.GetSubID();
                    // For example, the first item with app ID 5 and sub ID 2 gives "1) AppID =
                    // <5>, SubID = <2>".
                    string[] parts = { ii.ToString(), ") AppID = <", appID.ToString(), ">, SubID = <", subID.ToString(), ">" };

                    Module1.ath(string.Concat(parts), indentUserData);
                    Module1.ath(userData.ToString(), indentChild);
                    userData = this.GetUserData(null, null, (UInt32)(ii));
                    } while (null != userData);
            }

        /// <summary>
        /// Starts the copy detached, with no parent, no tree and attribute ID 0, and marks it
        /// dirty. It clones the old node's name, and a null name there would throw on Clone.
        /// </summary>
        public unsafe LinkTreeNode(ILinkTreeNode oldNode)
            {
            this.m_parent = null;
            this.m_attrID = 0;
            this.m_dirtyFlag = true;
            this.m_tree = null;

            // Copy the name.
            this.m_name = (string)oldNode.GetName().Clone();

            // Copy userdata.
            int ii = 0;
            // Copies each user-data item in order through AddUserData, which appends, and skips
            // any item whose Copy returns null.
            IUserData userData = oldNode.GetUserData(null, null, 0);
            if (null != userData)
                {
                do
                    {
                    ii = ii + 1;
                    IUserData copy = userData.Copy();
                    if (null != copy)
                        {
                        this.AddUserData(copy);
                        }
                    // ii is the number of items already read, so this fetches the next one.
                    userData = (oldNode.GetUserData(null, null, (UInt32)(ii)));
                    } while (null != userData);
                }
            }

        /// <summary>
        /// m_tree and m_userDataArray stay null until SetTree or SetParent and AddUserData are
        /// called.
        /// </summary>
        public LinkTreeNode()
            {
            m_name = string.Empty;
            this.m_parent = null;
            this.m_attrID = 0;
            this.m_dirtyFlag = false;
            }

        public virtual ILinkTree GetTree()
            {
            return this.m_tree;
            }

        /// <summary>
        /// Prefixes each ancestor's name with a backslash. For node "C" under "B" under "A", the
        /// result is "A\B\C". Ancestors with a null name are skipped, but an empty name still adds
        /// a separator, so an empty-named root gives "\B\C".
        /// </summary>
        public virtual string GetPathName()
            {
            string pathName = GetName();
            ILinkTreeNode parentOfNode = this.GetParent();

            while (null != parentOfNode)
                {
                string name = parentOfNode.GetName();
                if (null != name) pathName = name + "\\" + pathName;

                parentOfNode = parentOfNode.GetParent();
                }
            return pathName;
            }

        /// <summary>
        /// Prepends each bookmark provider's path directly, with no separator, then repeats for
        /// that provider's own tree until none is found. GetTree() is called without a null check,
        /// so the node must belong to a tree.
        /// </summary>
        public virtual string GetHybridPathName()
            {
            string hybridPathName = GetPathName();
            ILinkTreeNode bookmarkProviderNode = GetTree().GetBookmarkProviderNode();

            while (null != bookmarkProviderNode)
                {
                hybridPathName = bookmarkProviderNode.GetPathName() + hybridPathName;
                bookmarkProviderNode = bookmarkProviderNode.GetTree().GetBookmarkProviderNode();
                }
            return hybridPathName;
            }

        public virtual string GetName()
            {
            return m_name;
            }

        /// <summary>
        /// Returns -126 for null and -2202 for a name clash under the same parent. Otherwise it
        /// stores a copy, sets the node dirty and returns 0. The slash replacement happens before
        /// the clash check, so "a\b" is checked and stored as "a/b".
        /// </summary>
        public virtual int SetName(string name)
            {
            if (null == name) return -126;

            //Enforce unique names for a given branch in the tree.
            if (name.Length > 0)
                {
                string replace = "\\"; //remove all backslashes
                name = name.Replace(replace, "/");
                }

            // A node with no parent accepts any name, so uniqueness is checked only once the node
            // is attached.
            if (null != this.m_parent)
                {
                ILinkTreeBranch branch = this.GetParent();
                // When the tree defers unique-name checking, duplicate names are stored without
                // complaint.
                if (null != branch && !this.GetTree().GetDeferUniqueNameChecking())
                    {
                    if (0 <= branch.FindChildIndex(name)) return -2202; // unique name conflict
                    }
                }

            this.m_name = string.Copy(name);
            SetDirty();
            return 0;
            }

        public virtual ILinkTreeBranch GetParent()
            {
            return m_parent;
            }

        public virtual ILinkTreeNode GetNextSibling()
            {
            return GetSibling(true);
            }
        public virtual ILinkTreeNode GetPreviousSibling()
            {
            return GetSibling(false);
            }

        /// <summary>
        /// A null pointer matches every ID, and with both null the full count comes back without a
        /// loop. For example, items with app IDs 1, 2, 1 and *pAppID of 1 give 2.
        /// </summary>
        public unsafe virtual Int32 GetUserDataCount(UInt32* pAppID, UInt32* pSubID)
            {
            List<IUserData> userDataArray = this.m_userDataArray;
            if (null == userDataArray) return 0;

            int count = userDataArray.Count;

            if (null == pAppID && null == pSubID) return count;

            int matchingCount = 0;

            for (int ii = 0; ii < count; ii++)
                {
                IUserData userData = this.m_userDataArray[ii];
                if (null != pAppID && userData.GetAppID() != *pAppID) continue;
                if (null != pSubID && userData.GetSubID() != *pSubID) continue;

                matchingCount++;
                }

            return matchingCount;
            }

        /// <summary>
        /// index counts matching items only. For items (1,1), (2,1), (1,3) with *pAppID of 1, index
        /// 1 returns (1,3) and index 2 returns null.
        /// </summary>
        public unsafe virtual IUserData GetUserData(UInt32* pAppID, UInt32* pSubID, UInt32 index)
            {
            List<IUserData> userDataArray = this.m_userDataArray;
            if (null == userDataArray) return null;

            int matchingCount = 0;

            int count = userDataArray.Count;
            for (int ii = 0; ii < count; ii++)
                {
                IUserData userData = this.m_userDataArray[ii];
                if (null != pAppID && userData.GetAppID() != *pAppID) continue;
                if (null != pSubID && userData.GetSubID() != *pSubID) continue;

                if (index == matchingCount) return userData;

                matchingCount++;
                }

            return null;
            }

        /// <summary>
        /// Inserting at Count appends, so items keep the order they were added in. A null item
        /// returns 32768 and changes nothing.
        /// </summary>
        public virtual Int32 AddUserData(IUserData userData)
            {
            if (null == userData) return 32768;

            if (null == this.m_userDataArray) this.m_userDataArray = new List<IUserData>();
            this.m_userDataArray.Insert(m_userDataArray.Count, userData);
            SetDirty();
            return 0;
            }

        /// <summary>
        /// Removes only the first matching entry found by IndexOf. A null item, an empty list or no
        /// match each return 32768 without setting the dirty flag.
        /// </summary>
        public virtual Int32 RemoveUserData(IUserData userData)
            {
            if (null == userData) return 32768;

            if (null == this.m_userDataArray) return 32768;

            int index = m_userDataArray.IndexOf(userData);
            if (0 <= index)
                {
                m_userDataArray.RemoveAt(index);
                SetDirty();
                return 0;
                }

            return 32768;
            }

        //==================================================================
        // Attributes
        //==================================================================
        public UInt32 GetAttrID()
            {
            return m_attrID;
            }

        /// <summary>
        /// Returns 0 when there is no parent or when the parent is not a LinkTreeNode.
        /// </summary>
        public UInt32 GetParentAttrID()
            {
            int idAttr = 0;
            LinkTreeNode parent = GetParent() as LinkTreeNode;
            if (null != parent)
                {
                idAttr = (int)parent.m_attrID;
                }
            return (UInt32)idAttr;
            }

        public void SetAttrID(UInt32 newID)
            {
            this.m_attrID = newID;
            }

        public virtual void SetTree(ILinkTree tree)
            {
            this.m_tree = tree;
            }
        /// <summary>
        /// newParent must not be null, because GetTree is called on it. This method does not mark
        /// the node dirty.
        /// </summary>
        public void SetParent(ILinkTreeBranch newParent)
            {
            this.m_parent = newParent;
            this.SetTree(newParent.GetTree());
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDirty()
            {
            return this.m_dirtyFlag;
            }

        public virtual void SetDirty()
            {
            this.m_dirtyFlag = true;
            }

        public void ClearDirtyFlag()
            {
            this.m_dirtyFlag = false;
            }

        /// <summary>
        /// Writes one console line per node, with "*" on both ends when selectedNodes contains it.
        /// Verbose mode adds the branch's link set or the leaf's link, plus its user data. Recurse
        /// mode visits each child with "| " added to the indent.
        /// </summary>
        public virtual void DumpDiagnostics(ILinkTreeNodeArray selectedNodes, string indent, [MarshalAs(UnmanagedType.U1)]bool verbose, [MarshalAs(UnmanagedType.U1)]bool recurse)
            {
            string strSelected;
            string strName = GetName();
            string strHandler = GetHandlerKey();
            string strDirty;
            if (this.m_dirtyFlag)
                strDirty = "TRUE";
            else
                strDirty = "FALSE";

            ILinkTreeNode parent = GetParent();
            if (strName.Equals(string.Empty))
                {
                strName = "<no name>";
                }
            string strParent;
            if (null == parent)
                {
                strParent = "<no parent>";
                }
            else
                {
                strParent = parent.GetName();
                if (strParent.Equals(string.Empty))
                    {
                    strParent = "<no name>";
                    }
                }
            if (null != selectedNodes && selectedNodes.Contains(this))
                {
                strSelected = "*";
                }
            else
                {
                strSelected = " ";
                }
            System.Console.WriteLine("{0} {1}{2} (Parent: {3}, Handler: {4}, Dirty: {5}) {6}", strSelected, indent, strName, strParent, strHandler, strDirty, strSelected);
            if (verbose)
                {
                object objectToDump=null;
                ILinkTreeBranch branch = this as ILinkTreeBranch;
                if (null != branch)
                    objectToDump = (branch.GetLinkSet());
                else
                    {
                    ILinkTreeLeaf leaf = this as ILinkTreeLeaf;
                    if (null != leaf)
                        {
                        objectToDump = leaf.GetLink();
                        }
                    }

                // Pads past the name so detail lines sit under it. For example, indent " " and
                // name "Plans" on a branch with children give "  " + " " + "|" + five spaces.
                bool hasChildren = null != branch && 0 < branch.GetChildCount() ? true : false;
                int nameLength = strName.Length;
                string lineup = "";
                for (int ii = 0; ii < nameLength; ii++)
                    {
                    lineup = lineup + " ";
                    }
                if (hasChildren)
                    {
                    lineup = "  " + indent + "|" + lineup;
                    }
                else
                    {
                    lineup = "  " + indent + " " + lineup;
                    }
                if (null != objectToDump)
                    {
                    Module1.ath(objectToDump.ToString(), lineup);
                    }

                if (null != this.m_userDataArray)
                    {
                    DumpUserData(lineup);
                    }
                }//end if verbose

            if (recurse)
                {
                ILinkTreeBranch branch = this as ILinkTreeBranch;
                if (null != branch )
                    {
                    int childCount = branch.GetChildCount();
                    string indentChild = string.Format("{0}| ", indent);
                    for (int ii = 0; ii < childCount; ii++)
                        {
                        branch.GetChild(ii).DumpDiagnostics(selectedNodes, indentChild, verbose, true);
                        }
                    }
                }

            }

        /// <summary>
        /// Returns the node's own list, not a copy, and it is null before the first AddUserData.
        /// Changes made through it do not set the dirty flag.
        /// </summary>
        public List<IUserData> GetUserDataArray()
            {
            return m_userDataArray;
            }
        }
    } //end namespace
