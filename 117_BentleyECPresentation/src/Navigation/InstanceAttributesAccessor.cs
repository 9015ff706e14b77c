using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Attribute info that differs from the IECInstance for the node.
    /// </summary>
    public class InstanceAttributesAccessor : NamedValueAccessor<InstanceAttributesAccessor, InstanceAttributesAccessor>
        {
        /// <summary>
        /// Defaults to false until SetInInstanceAttributes copies the instance's value.
        /// </summary>
        bool m_isReadOnly;

        #region Instance attributes

        /// <summary>
        /// Gets or sets whether the instance represented by this node is read only.
        /// </summary>
        public bool IsReadOnly
            {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
            }

        #endregion

         internal static void SetInInstanceAttributes(NavNode navNode, IECInstance instance)
            {
            if (null == navNode)
                throw new ArgumentNullException("navNode");

            if (null == instance)
                throw new ArgumentNullException("instance");

            // A new attributes object is built on each call, replacing whatever the node held
            // before.
            InstanceAttributesAccessor instanceData = new InstanceAttributesAccessor();

            instanceData.IsReadOnly = instance.IsReadOnly;
            NamedValueAccessor<InstanceAttributesAccessor, InstanceAttributesAccessor>.SetIn(navNode.ExtendedDataValueSetter, instanceData);
            }
        }
    }
