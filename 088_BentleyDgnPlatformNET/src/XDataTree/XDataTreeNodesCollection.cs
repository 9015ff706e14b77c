/*
 * Exposes the child nodes of an XDataTree node to managed code in two forms.
 * DisposableXDataTreeNodesCollection reads straight from a native child list, creating an
 * XDataTreeNode for each index asked for, and frees that list on Dispose when it owns it.
 * XDataTreeChildNodesCollection builds one of those, copies every node into a managed List by
 * enumerating it, then disposes it. After that, its indexing, counting and enumeration touch no
 * native memory. Each collection has its own enumerator over its own storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.XDataTree
    {
    public partial class DisposableXDataTreeNodesCollection : IEnumerable<XDataTreeNode>, IDisposable
        {

        #region Fields

        /// <summary>
        /// Native list read by Count, GetNodeAtIndex and ChildNodesEnumerator; set to null once
        /// released.
        /// </summary>
        internal unsafe Bentley.StandardCpp.NativeChildList* m_childNodes;
        /// <summary>
        /// When false the native list belongs elsewhere and ReleaseChildNodes leaves it alone.
        /// </summary>
        internal bool m_deleteChildNodes;

        #endregion

        #region Protected methods

        /// <summary>
        /// The finalizer does nothing, so the native list is freed only through Dispose.
        /// </summary>
        ~DisposableXDataTreeNodesCollection() 
            {
            }

        #endregion

        #region Private methods

        /// <summary>
        /// Frees the list only if this collection owns it, then clears the pointer, so a second
        /// call finds null and does nothing.
        /// </summary>
        private unsafe void ReleaseChildNodes()
            {
            if (m_deleteChildNodes)
                {
                Bentley.StandardCpp.NativeChildList*       pTemp;
                pTemp = this.m_childNodes;
                if (null != pTemp)
                    {
                    Bentley.StandardCpp.NativeChildList.Delete(pTemp);
                    this.m_childNodes = null;
                    }
                }
            }

        #endregion

        #region Public methods

        /// <summary>
        /// A new XDataTreeNode is created on each call rather than cached. The index is compared
        /// with the native size, so with 4 children an index of 4 or more yields null.
        /// </summary>
        public unsafe XDataTreeNode GetNodeAtIndex(int index)
            {
            // if index is out of range return null
            if (index >= (int)(m_childNodes->size()))
                {
                return null;
                }

            XDataTreeNode node;
            unsafe
                {
                node = XDataTreeNode.CreateFromNode (m_childNodes->at((ulong)index));
                }

            return node;
            }

        unsafe public int Count
            {
            get
                {
                int count;
                count = (int)(this.m_childNodes->size());
                return count;
                }
            }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Each call returns a fresh ChildNodesEnumerator positioned before the first child;
        /// GetEnumerator2 serves the non-generic interface.
        /// </summary>
        public virtual /*IEnumerator*/IEnumerator<XDataTreeNode> GetEnumerator()
            {
            return new ChildNodesEnumerator(this);
            }

        public virtual /*IEnumerator*/IEnumerator GetEnumerator2()
            {
            return new ChildNodesEnumerator(this);
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }

        #endregion

        #region IDisposable Members

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                // The native list is released only on the disposing path; Dispose(false) leaves it
                // in place.
                ReleaseChildNodes();
                }
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        #endregion

        #region ChildNodesEnumerator

        internal class ChildNodesEnumerator : IEnumerator<XDataTreeNode>
            {
            #region Constructors
            private DisposableXDataTreeNodesCollection m_collection;
            /// <summary>
            /// Counts the successful MoveNext calls, starting at 0, so the current child sits at
            /// m_currentPos - 1.
            /// </summary>
            private ulong m_currentPos;

            public virtual unsafe XDataTreeNode Current
                {
                get
                    {
                    XDataTreeNode node;
                    // With 3 children, the first MoveNext sets the position to 1 and this reads
                    // child 0; a new node is created on every read.
                    node = XDataTreeNode.CreateFromNode (m_collection.m_childNodes->at(m_currentPos - 1));
                    return node;
                    }
                }

            public ChildNodesEnumerator(DisposableXDataTreeNodesCollection collection)
                {
                m_collection = collection;
                }
            #endregion
            #region IEnumerator Members

            public virtual unsafe bool MoveNext()
                {
                ulong current = m_currentPos;
                // The size is read from the native list on each step. With 3 children MoveNext
                // returns true three times, leaving the position at 3, then returns false without
                // moving.
                ulong size = m_collection.m_childNodes->size();
                if (current < size)
                    {
                    ++(m_currentPos);
                    return true;
                    }
                else
                    {
                    return false;
                    }
                }

            object System.Collections.IEnumerator.Current
                {
                get { return Current; }
                }

            public virtual void Reset()
                {
                // Back to 0, the same state as a fresh enumerator.
                m_currentPos = 0;
                }


            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
                {
                }
            public void Dispose()
                {
                Dispose(true);
                GC.SuppressFinalize(this);
                }

            #endregion

            }
        #endregion
        }

    #region XDataTreeChildNodesCollection

    public class XDataTreeChildNodesCollection : IEnumerable<XDataTreeNode>
        {
        /// <summary>
        /// Managed copy of the child nodes, filled once in the constructor; indexer writes replace
        /// entries in place.
        /// </summary>
        protected List<XDataTreeNode> m_NodeList;
        #region Constructors

        public XDataTreeChildNodesCollection(ECIXDataTreeOwner owner, ulong parentID, uint handlerId)
            {
            this.m_NodeList = new List<XDataTreeNode>();
            // AddRange enumerates this native-backed collection, so the copy has to happen before
            // Dispose releases the native list it reads from.
            DisposableXDataTreeNodesCollection tempChildNodesDispo = new DisposableXDataTreeNodesCollection(owner, parentID, handlerId);
            if (null != tempChildNodesDispo)
                {
                this.m_NodeList.AddRange(tempChildNodesDispo);
                tempChildNodesDispo.Dispose();
                }
            }

        /// <summary>
        /// Create a new collection of child nodes from a parent node.
        /// </summary>
        /// <param name="parentNode">parentNode must have been obtained from a call to XDataTreeManager.GetTree or from another collection enumeration.  It may NOT be an element ID</param>
        public XDataTreeChildNodesCollection(XDataTreeNode parentNode)
            {
            this.m_NodeList = new List<XDataTreeNode>();
            // Same copy-then-dispose order as the other constructor.
            DisposableXDataTreeNodesCollection tempChildNodesDispo = new DisposableXDataTreeNodesCollection(parentNode);
            if (null != tempChildNodesDispo)
                {
                this.m_NodeList.AddRange(tempChildNodesDispo);
                tempChildNodesDispo.Dispose();
                }

            }
        #endregion

        #region Public methods

        public XDataTreeNode GetNodeAtIndex(int index)
            {
            List<XDataTreeNode> nodeList = this.m_NodeList;
            // if index is out of range return null
            if (null == nodeList || index >= nodeList.Count)
                {
                return null;
                }

            return this.m_NodeList[index];
            }

        public int Count
            {
            get
                {
                List<XDataTreeNode> nodeList = this.m_NodeList;
                if (null == nodeList)
                    return 0;

                return nodeList.Count;
                }
            }

        public virtual XDataTreeNode this[int index]
            {
            get {
                List<XDataTreeNode> nodeList = this.m_NodeList;
                if (null != nodeList)
                    return nodeList[index];
                return null;
                }
            set {
                List<XDataTreeNode> nodeList = this.m_NodeList;
                // An index at or past Count is ignored, so this setter never grows the list.
                if (null !=nodeList && nodeList.Count > index)
                    this.m_NodeList[index] = value;
                }
            }
        #endregion

        #region IEnumerable Members

        public virtual /*IEnumerator*/IEnumerator<XDataTreeNode> GetEnumerator()
            {
            return new XDataTreeChildNodesCollectionEnumerator(this);
            }

        public virtual /*IEnumerator*/IEnumerator GetEnumerator2()
            {
            return new XDataTreeChildNodesCollectionEnumerator(this);
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }

        #endregion

        #region IEnumerator Class
        public class XDataTreeChildNodesCollectionEnumerator : IEnumerator<XDataTreeNode>
            {
            #region Constructors

            public XDataTreeChildNodesCollectionEnumerator(XDataTreeChildNodesCollection collection)
                {
                this.collection = collection;
                // -1 places the enumerator before the first node, where Current throws.
                this.position = -1;
                }
            #endregion

            protected XDataTreeChildNodesCollection collection;
            protected int position;
            #region IEnumerator Members

            public virtual bool MoveNext()
                {
                // With 2 nodes, the calls move the position to 0 and 1 and return true, then to 2
                // and return false; each further call keeps advancing the position.
                this.position = position + 1;
                return (this.position < this.collection.Count);
                }

            public virtual XDataTreeNode Current
                {
                get
                    {
                    // Count is checked on every read, and any position outside 0 to Count - 1
                    // raises InvalidOperationException.
                    if (0 <= this.position && this.position < this.collection.Count)
                        {
                        return this.collection[this.position];
                        }

                    throw new System.InvalidOperationException("Invalid XDataTreeChildNodesCollectionEnumerator position.");
                    }
                }

            object System.Collections.IEnumerator.Current
                {
                get { return this.Current; }
                }

            public virtual void Reset()
                {
                this.position = -1;
                }

            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
                {
                }
            public void Dispose()
                {
                Dispose(true);
                GC.SuppressFinalize(this);
                }

            #endregion
            }
        #endregion
        }
    #endregion

    }
