using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Permissions;

using Bentley.Serialization;
using Bentley.Collections;

using Bentley.Geometry.Common;
namespace Bentley.Geometry.Common
    {
    /// <summary>
    /// A NullGeometry is a minimal implementation of the CommonGeometry interface with no geometric content.
    /// </summary>
    [Serializable, SerializeExtendedData]
    public class NullGeometry
        : IGeometry, IExtendable
        {
        #region IExtendible delegates
        /// <summary>
        /// This stays null until the setter first writes, so empty extended data uses no storage.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;
        /// <summary>
        /// <para>Returns a read-only interface that allows reading from, but not writing to, the object's extended data.</para>
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);
                }
            }
        /// <summary>
        /// <para>Returns a write-only interface that allows adding or replacing element extended data.</para>
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                // The field is passed by ref so that the helper can allocate the dictionary on
                // first write.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);
                }
            }

        #endregion

        #region IGeometry Members
        /// <summary>
        /// Provides access to geometry this object wraps
        /// </summary>
        public object NativeGeometry
            {
            get
                {
                return this;
                }
            }
        #endregion
        }
    }
