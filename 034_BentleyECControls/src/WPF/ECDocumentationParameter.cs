using System;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// This holds information that is parsed from the banners attached to symbols.
    /// </summary>
    public class ECDocumentationParameter
        {
        private string m_name;
        private string m_type;
        private string m_description;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public ECDocumentationParameter()
            {}

        /// <summary>
        /// Creates a new <see cref="ECDocumentationParameter"/>
        /// </summary>
        /// <param name="name">The name of the paramter name</param>
        /// <param name="type">The type of the parameter</param>
        /// <param name="description">The description of the parameter</param>
        public ECDocumentationParameter(string name, string type, string description)
            {
            Name = name;
            ParameterType = type;
            // The setters ignore null, so a null argument leaves that field reading as "".
            Description = description;
            }

        /// <summary>
        /// The internal parameter name that was specified in the banner for the symbol
        /// </summary>
        public string Name
            {
            get
                {
                if (null == m_name) m_name = "";
                return m_name;
                }
            set 
                {
                // Null is ignored and the previous value is kept. Unlike ECDocumentationContainer,
                // nothing is regenerated when a value changes.
                if (null != value)
                    m_name = value;
                }
            }

        /// <summary>
        /// The parameter type that is specified in the banner for the symbol
        /// </summary>
        public string ParameterType
            {
            get
                {
                if (null == m_type) m_type = String.Empty;
                return m_type;
                }
            set
                {
                if (null != value)
                    m_type = value;
                }
            }

        /// <summary>
        /// The internal description of the parameter that is specificed in the banner for the symbol
        /// </summary>
        public string Description
            {
            get 
                {
                if (null == m_description) m_description = String.Empty;
                return m_description;
                }
            set 
                {
                if (null != value)
                    m_description = value;
                }
            }
        }
    }
