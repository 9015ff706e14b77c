using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Internal ECRelationshipKeyProperty class.
    /// </summary>
    internal class ECRelationshipKeyProperty : IECDump
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipKeyProperty" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ECRelationshipKeyProperty (string name)
            {
            // The name is stored without a null check. Remove on the owning key compares names
            // with ==, so a null name is never matched there.
            m_propertyName = name;
            }

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name
            {
            get { return m_propertyName; }
            set { m_propertyName = value; }
            }

        /// <summary>
        /// Writes the contents of the instance to the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix or null if none.</param>
        public void Dump (TextWriter output, string linePrefix)
            {
            if (linePrefix == null)
                linePrefix = "";
            // A null linePrefix is treated as empty so that the format call never prints a null
            // prefix.
            output.WriteLine("{0}Property Name = <{1}>", linePrefix, Name);
            }

        /// <summary>
        /// The property name
        /// </summary>
        protected string m_propertyName;
        }
    }
