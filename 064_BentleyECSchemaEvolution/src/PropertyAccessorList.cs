using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.EC.SchemaEvolution
    {
    /// <summary>
    /// This subclass of IList&lt;string&gt; is used when tracking a PropertyAccessor that comes from a locally In-Memory source. The tracking algorithm compares PropertyAccessorList objects from
    /// the stored source to the InMemory case, reporting any Change entries that it finds. This subclass holds onto the containing class definition, which is not really necessary to diff operation
    /// itself; rather, it will be needed if a later enhancement of the tracking algorithm involves hierarchy traversal.
    /// </summary>
    internal class PropertyAccessorList : List<string>
        {
        IECInstance m_containingClassDef;

        public PropertyAccessorList (ECObjects.Instance.IECInstance containingClassDef)
            {
            // Both constructors reject a null class definition, so ContainingClassDef is never
            // null once an instance exists.
            if (null == containingClassDef)
                {
                throw
                    (Bentley.Exceptions.ThrowingPolicy.Apply
                    (new ArgumentNullException ("containingClassDef")));
                }
            m_containingClassDef = containingClassDef;
            }

        /// <summary>
        /// The base constructor copies the accessors before this body runs, so a null sequence
        /// fails in List&lt;string&gt; before the class definition is checked.
        /// </summary>
        public PropertyAccessorList (Bentley.ECObjects.Instance.IECInstance containingClassDef, IEnumerable<string> propertyAccessors)
            : base (propertyAccessors)
            {
            if (null == containingClassDef)
                {
                throw
                    (Bentley.Exceptions.ThrowingPolicy.Apply
                    (new ArgumentNullException ("containingClassDef")));
                }
            m_containingClassDef = containingClassDef;
            }

        /// <summary>
        /// Set only at construction and never reassigned, so it stays the same object however the
        /// accessor strings are added, removed or reordered.
        /// </summary>
        public ECObjects.Instance.IECInstance ContainingClassDef
            {
            get
                {
                return m_containingClassDef;
                }
            }
        }
    }
