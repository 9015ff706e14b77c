using System.Collections.Generic;
using System.IO;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Represents one of the Classes in an IECRelationshipConstraint.
    /// </summary>
    public class ECRelationshipConstraintClass : IECRelationshipConstraintClass
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipConstraintClass"/> class.
        /// </summary>
        /// <param name="classConstraint">The IECClass that defines the constraint.</param>
        public ECRelationshipConstraintClass(IECClass classConstraint)
            {
            // The class is stored without a null check. Dump reads m_class.Name, so a null class
            // fails there.
            this.m_class = classConstraint;
            }

        /// <summary>
        /// Gets or sets the class constraint.
        /// </summary>
        /// <value>The class.</value>
        public virtual IECClass Class
            {
            get
                {
                return this.m_class;
                }
            set
                {
                this.m_class = value;
                }
            }

        /// <summary>
        /// Adds a key property to the constraint class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public virtual void AddKeyProperty(string propertyName)
            {
            // The key is created lazily, so a constraint class that never gets key properties
            // keeps m_key as null. Every reader below treats null as zero properties.
            if (this.m_key == null)
                m_key = new ECRelationshipKey();

            m_key.Add(new ECRelationshipKeyProperty(propertyName));
            }

        /// <summary>
        /// Inserts a key property to the constraint class.
        /// </summary>
        /// <param name="index">The index at which to insert the key property.</param>
        /// <param name="propertyName">Name of the property.</param>
        public virtual void InsertKeyProperty(int index, string propertyName)
            {
            // The index is relative to the existing key properties. On a brand-new key, only index
            // 0 is valid.
            if (this.m_key == null)
                this.m_key = new ECRelationshipKey();

            this.m_key.Insert(index, new ECRelationshipKeyProperty(propertyName));
            }

        /// <summary>
        /// Clears all key properties.
        /// </summary>
        public virtual void ClearKeyProperties()
            {
            if (this.m_key != null)
                this.m_key.Clear();
            }

        /// <summary>
        /// Returns the number of key properties.
        /// </summary>
        /// <returns>The number of key properties.</returns>
        public virtual int CountKeyProperties()
            {
            if (this.m_key == null)
                return 0;

            return this.m_key.Count;
            }

        /// <summary>
        /// Removes the key property with the specified name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public virtual void RemoveKeyProperty(string propertyName)
            {
            // With no key, removal is a no-op. With a key, a null name reaches
            // ECRelationshipKey.Remove and throws.
            if (this.m_key != null)
                this.m_key.Remove(propertyName);
            }

        /// <summary>
        /// Removes the key property at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual void RemoveAtKeyProperty(int index)
            {
            // With no key, any index is ignored. Otherwise an index out of range throws from the
            // underlying list.
            if (this.m_key != null)
                this.m_key.RemoveAt(index);
            }

        /// <summary>
        /// Gets the names of the key properties.
        /// </summary>
        /// <returns>The names of the key properties.</returns>
        public virtual string[] GetKeyProperties()
            {
            // A fresh empty array is returned instead of null, so callers can always enumerate the
            // result.
            if (this.m_key == null)
                return new string[0];

            // The array is sized from Count before enumerating, so it exactly matches the number
            // of properties, in insertion order.
            string[] keyProperties = new string[this.m_key.Count];

            int i = 0;
            foreach (ECRelationshipKeyProperty keyProperty in this.m_key)
                {
                keyProperties[i] = keyProperty.Name;
                i++;
                }
            return keyProperties;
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
            output.WriteLine("{0}Name = <{1}>", linePrefix, this.m_class.Name);
            output.WriteLine("{0}Key:", linePrefix);
            // Key lines are indented two spaces deeper than the constraint class name.
            linePrefix = linePrefix + "  ";

            if (this.m_key != null)
                {
                this.m_key.Dump(output, linePrefix);
                }
            else
                {
                output.WriteLine("{0}None", linePrefix);
                }
            }

        /// <summary>
        /// The class constraint.
        /// </summary>
        protected IECClass m_class;
        private ECRelationshipKey m_key;
        }
    }
