using System;
using System.ComponentModel;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// A type descriptor context that carries only a property descriptor, so a type converter can find
    /// the property value it formats when no property grid is involved.
    /// </summary>
    internal class ECDummyContext : ITypeDescriptorContext
        {
        private PropertyDescriptor m_propertyDescriptor;

        internal ECDummyContext (PropertyDescriptor propertyDescriptor)
            {
            m_propertyDescriptor = propertyDescriptor;
            }

        public PropertyDescriptor PropertyDescriptor { get { return m_propertyDescriptor; } }

        public IContainer Container { get { return null; } }

        public object Instance { get { return null; } }

        public void OnComponentChanged ()
            {
            }

        /// <summary>There is no designer to object, so a change may always go ahead.</summary>
        public bool OnComponentChanging ()
            {
            return true;
            }

        public object GetService (Type serviceType)
            {
            return null;
            }
        }
    }
