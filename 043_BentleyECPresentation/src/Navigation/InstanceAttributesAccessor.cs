using System;
using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// DisplayItemAttribute accessor that declares if a nav node instance is readonly and other,  
    /// </summary>
    public class InstanceAttributesAccessor : NamedValueAccessor<InstanceAttributesAccessor, InstanceAttributesAccessor>
        {
        private bool m_isReadOnly;

        /// <summary>
        /// Gets or sets whether the instance that the node represents is readonly
        /// </summary>
        public bool IsReadOnly
            {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
            }

        /// <summary>
        /// Both arguments are required; this checks them with plain throws rather than through
        /// ThrowingPolicy.
        /// </summary>
        internal static void SetInInstanceAttributes (NavNode navNode, IECInstance instance)
            {
            if (null == navNode)
                throw new ArgumentNullException ("navNode");
            if (null == instance)
                throw new ArgumentNullException ("instance");

            InstanceAttributesAccessor instanceAttributes = new InstanceAttributesAccessor ();
            // The flag is copied at node creation, so a later change to the instance's read-only
            // state does not show on the node.
            instanceAttributes.IsReadOnly = instance.IsReadOnly;

            NamedValueAccessor<InstanceAttributesAccessor, InstanceAttributesAccessor>.SetIn (navNode.ExtendedDataValueSetter, instanceAttributes);
            }
        }
    }
