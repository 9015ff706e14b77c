using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Component site used to host the ECInstanceComponentDescriptor
    /// </summary>
    class ComponentPropertyGridSite : ISite
        {
        IComponent m_component;
        Container m_container;
        string m_name;
        IServiceProvider m_serviceProvider;

        /// <summary>
        /// Constructor which specifies a component to be associated with the site instance
        /// </summary>
        /// <param name="component">Component to be associated</param>
        /// <param name="serviceProvider">Service provider if available</param>
        public ComponentPropertyGridSite ( IComponent component, IServiceProvider serviceProvider ) : this (component, serviceProvider, "ComponentPropertyGridSite") {}

        /// <summary>
        /// Constructor which specifies a compoment to be associated with the site instance
        /// </summary>
        /// <param name="component">Component to be associated</param>
        /// <param name="serviceProvider">Service provider if available</param>
        /// <param name="name">Name of the site instance</param>
        public ComponentPropertyGridSite ( IComponent component, IServiceProvider serviceProvider, string name )
            {
            m_component = component;
            // Each site owns its own empty container.
            m_container = new Container();
            m_name = name;
            m_serviceProvider = serviceProvider;
            }


        /// <summary>
        /// ServiceProvider associated with this instance
        /// </summary>
        public IServiceProvider ServiceProvider
            {
            get
                {
                return m_serviceProvider;
                }
            set
                {
                m_serviceProvider = value;
                }
            }

        /// <summary>
        /// A component associated with this site
        /// </summary>
        public IComponent Component
            {
            get { return m_component; }
            }

        /// <summary>
        /// The container used to host the component
        /// </summary>
        public IContainer Container
            {
            get { return m_container; }
            }

        /// <summary>
        /// Flag indicating whether the component associate with his site is hosted in the design environment
        /// </summary>
        public bool DesignMode
            {
            get { return false; }
            }

        /// <summary>
        /// Name of this site instance
        /// </summary>
        public string Name
            {
            get { return m_name; }
            set { m_name = value; }
            }

        /// <summary>
        /// Get a service associated with this site and the component
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public object GetService ( Type serviceType )
            {
            if ( null != m_serviceProvider )
                return m_serviceProvider.GetService (serviceType);

            return null;
            }
        }

    }
