using System;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    ///  Example geometry for Dynamic Serialization.
    /// </summary>
    [Serializable]
    [SerializeExtendedData]
    public class NullGeometry : IExtendableGeometry
    {
        /// <summary>
        /// Stays null until something is set; the ExtendedDataValueSetter getter creates it through
        /// the ref argument.
        /// </summary>
        OptimizedDictionary<object> m_extendedData;
        /// <summary>
        /// Get the base object of this primitive.
        /// </summary>
        public object NativeGeometry
            {
            get
                {
                return this;
                }
            }
        /// <summary>
        /// Read and remove name-value data of this <see cref="IGeometry"/> instance.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                // Receives a possibly null dictionary, so reading does not force the dictionary to
                // be created.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                }
            }

        /// <summary>
        /// Add and set name-value data of this <see cref="IGeometry"/> instance.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
                }
            }
        /// <summary>
        /// Handler for visitor/dispatch class AbstractDDHandler.
        /// Invokes the handler's DDHandle method.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
        {
        // The cast selects the IGeometry overload of DDHandle; subclasses may override this to
        // dispatch to a more specific overload.
        handler.DDHandle((IGeometry)this);
        }
        }
}
