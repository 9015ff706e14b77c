/*
 * Implements the link tree's node-array and change-event-array interfaces as thin wrappers around
 * a list. Each index, insert, add and remove call passes straight through, so an out-of-range
 * index throws from the underlying collection. Contains and IndexOf rely on the collection's
 * equality matching. The boolean results are marshalled as single bytes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
    {
    internal partial class LinkNodeArray : ILinkTreeNodeArray
        {
        /// <summary>
        /// The typed list holds the nodes in insertion order, and an index into it is the child
        /// position.
        /// </summary>
        System.Collections.Generic.List<ILinkTreeNode> m_array = new System.Collections.Generic.List<ILinkTreeNode>();

        public LinkNodeArray()
            {
            }

        public virtual int Count
            {
            get
                {
                return m_array.Count;
                }
            }

        public virtual ILinkTreeNode GetEntry(int iChild)
            {
            return m_array[iChild];
            }

        public virtual void Insert(int iChild, ILinkTreeNode entry)
            {
            m_array.Insert(iChild, entry);
            }

        public virtual void Add(ILinkTreeNode entry)
            {
            m_array.Add(entry);
            }

        public virtual void RemoveAt(int iChild)
            {
            m_array.RemoveAt(iChild);
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(ILinkTreeNode entry)
            {
            return m_array.Contains(entry);
            }

        public virtual int IndexOf(ILinkTreeNode entry)
            {
            return m_array.IndexOf(entry);
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsEmpty()
            {
            // Reports true exactly when the count is zero, since a count is never negative.
            return 0 >= m_array.Count;
            }
        }
    internal class NodeChangeEventArray : INodeChangeEventArray
        {
        /// <summary>
        /// An untyped list. Add and Insert accept only INodeChangeEvent, so the cast in GetEntry
        /// holds for every entry.
        /// </summary>
        System.Collections.ArrayList m_array = new ArrayList();

        public NodeChangeEventArray()
            {
            }

        public virtual Int32 Count
            {
            get
                {
                return m_array.Count;
                }
            }

        public virtual INodeChangeEvent GetEntry(Int32 iChild)
            {
            // The stored object is cast back to the interface type.
            return (INodeChangeEvent)m_array[iChild];
            }

        public void Insert(Int32 iChild, INodeChangeEvent entry)
            {
            m_array.Insert(iChild, entry);
            }

        public void Add(INodeChangeEvent entry)
            {
            m_array.Add(entry);
            }

        public void RemoveAt(Int32 iChild)
            {
            m_array.RemoveAt(iChild);
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(INodeChangeEvent entry)
            {
            return m_array.Contains(entry);
            }

        public Int32 IndexOf(INodeChangeEvent entry)
            {
            return m_array.IndexOf(entry);
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEmpty()
            {
            return 0 >= m_array.Count;
            }
        }
    }
