using System;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// The data carried when a property value is dragged from a property pane: where the value lives
    /// (the moniker of the instance's object, the enabler's schema name and the class) and its access string.
    /// </summary>
    [Serializable]
    public class ECObjectsDragDropData
        {
        private string m_moniker;
        private string m_enabler;
        private string m_className;
        private string m_accessString;

        /// <summary>
        /// Creates the drag data of one property value.
        /// </summary>
        public ECObjectsDragDropData (string moniker, string enabler, string className, string accessString)
            {
            m_moniker = moniker;
            m_enabler = enabler;
            m_className = className;
            m_accessString = accessString;
            }

        /// <summary>The moniker of the instance's reference object.</summary>
        public string Moniker { get { return m_moniker; } }

        /// <summary>The name of the instance's enabler (its schema), or an empty string.</summary>
        public string Enabler { get { return m_enabler; } }

        /// <summary>The name of the instance's class.</summary>
        public string ClassName { get { return m_className; } }

        /// <summary>The access string of the dragged property value.</summary>
        public string AccessString { get { return m_accessString; } }
        }
    }
