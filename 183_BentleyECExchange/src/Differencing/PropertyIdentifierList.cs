using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using System.Collections;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Represents a list of property identifiers.
    /// </summary>
    /// <remarks>
    /// Property Identifiers are strings used to uniquely identify
    /// an property in the context of an ECDb
    /// <para/>
    /// Identifiers have the format: 
    /// 
    ///   &lt;schemaName&gt; &lt;separator&gt; &lt;className&gt; &lt;separator&gt; &lt;propertyName&gt;
    ///   
    ///   SQLDB_XXX:Physical:Column:AccessString
    ///   
    /// </remarks>
    public class PropertyIdentifierList : IEnumerable<String>
    {
        /// <summary>
        /// Separator between parts of the identifier.
        /// </summary>
        public static char Separator = ':';

        /// <summary>
        /// Property Name map.
        /// </summary>
        private Dictionary<String, Object> _map = new Dictionary<string, object>(100);

        /// <summary>
        /// Constructs an instance of PropertyIdentifierList.
        /// </summary>
        public PropertyIdentifierList()
        {
        }

        /// <summary>
        /// Constructs an instance of PropertyIdentifierList and seeds it with an enumerable of initial identifiers.
        /// </summary>
        /// <param name="propertyIdentifiers">Enumerable of identifiers</param>
        public PropertyIdentifierList(IEnumerable<String> propertyIdentifiers)
        {
            // Duplicates in the seed are dropped silently, and a null enumerable throws from the
            // foreach.
            AddRange(propertyIdentifiers);
        }

        /// <summary>
        /// Adds a property identifier to the list.
        /// </summary>
        /// <param name="propertyIdentifier">The property identifier to add.</param>
        /// <returns>true if the property identifier was added, false it was not.</returns>
        public Boolean Add(String propertyIdentifier)
        {
            // A null identifier throws here, because Dictionary rejects null keys.
            if(_map.ContainsKey(propertyIdentifier))
            {
                return false;
            }
            // Only the keys are used; the value is always null, so the map serves as a set.
            _map.Add(propertyIdentifier, null);
            return true;
        }

        /// <summary>
        /// Adds an enumerable of property identifiers to the list.
        /// </summary>
        /// <param name="propertyIdentifiers">Enumerable of property identifiers to add</param>
        public void AddRange(IEnumerable<String> propertyIdentifiers)
        {
            foreach(String propertyIdentifier in propertyIdentifiers)
            {
                Add(propertyIdentifier);
            }
        }

        /// <summary>
        /// Determines if a property identifier is in the list.
        /// </summary>
        /// <param name="propertyIdentifier">The property identifier</param>
        /// <returns>true if the property identifier is in the list, false it is not.</returns>
        public Boolean Contains(String propertyIdentifier)
        {
            return _map.ContainsKey(propertyIdentifier);
        }

        /// <summary>
        /// Removes a property identifier from the list.
        /// </summary>
        /// <param name="propertyIdentifier">The property identifier to remove.</param>
        public void Remove(String propertyIdentifier)
        {
            _map.Remove(propertyIdentifier);
        }

        /// <summary>
        /// Gets a count of property identifiers in the list.
        /// </summary>
        public int Count
        {
            get
            {
                return _map.Count;
            }
        }

        /// <summary>
        /// Clears all property identifiers from the list.
        /// </summary>
        public void Clear()
        {
            _map.Clear();  
        }

        /// <summary>
        /// Returns an enumerator for the list.
        /// </summary>
        /// <returns>An enumerator for the list.</returns>
        public IEnumerator<string> GetEnumerator()
        {
            // The cast holds because Dictionary key enumerators implement the generic enumerator
            // interface. Enumeration order is the dictionary's order, not insertion order, and is
            // not guaranteed.
            return (IEnumerator<string>)_map.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)_map.Keys.GetEnumerator();
        }
    
        /// <summary>
        /// Convenience method to get an identifier for a class and property.
        /// </summary>
        /// <param name="ecClass">The containing class</param>
        /// <param name="propertyName">The property name</param>
        /// <returns>A string containing the propertyIdentifier</returns>
        public static string GetPropertyIdentifier(IECClass ecClass, string propertyName)
        {
            // A class with no schema gives an identifier without a schema part, such as
            // "Class:Prop", which ParsePropertyIdentifier reads back with count 2.
            string schemaName = ecClass.Schema != null ? ecClass.Schema.Name : "";
            string className = ecClass.Name;

            return GetPropertyIdentifier(schemaName, className, propertyName);
        } 

        /// <summary>
        /// Convenience method to get an identifier for a schema, class, and property.
        /// </summary>
        /// <param name="schemaName">The schema name</param>
        /// <param name="className">The class name</param>
        /// <param name="propertyName">The property name</param>
        /// <returns>A string containing the propertyIdentifier</returns>
        public static string GetPropertyIdentifier(string schemaName, string className, string propertyName)
        {
            // The schema separator is skipped when the schema is empty, so a two-part identifier
            // never starts with a separator. For example, ("S","C","P") gives "S:C:P" and
            // ("","C","P") gives "C:P".
            string propertyIdentifier = schemaName;
            if(!string.IsNullOrEmpty(schemaName))
            {
                propertyIdentifier += Separator;
            }
            propertyIdentifier += className + Separator + propertyName;
            return propertyIdentifier;
        }

        /// <summary>
        /// Convenience method to parse a propertyIdentifier
        /// </summary>
        /// <param name="propertyIdentifier">The property identifier.</param>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="className">The name of the class.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>true if the identifier could be parsed, false otherwise.</returns>
        public bool ParsePropertyIdentifier(string propertyIdentifier, out string schemaName, out string className, out string propertyName)
        {
            propertyName = "";
            className = "";
            schemaName = "";

            // A name that contains the separator adds parts. Any count other than 2 or 3 is
            // rejected, so such identifiers fail to parse.
            string[] parts = propertyIdentifier.Split(Separator);
            int count = parts.Length;
            if (count == 2 || count == 3)
            {
                // Parts are read from the end, so the last part is always the property and the one
                // before it is the class.
                propertyName = parts[count - 1];
                className = parts[count - 2];
                if (3 == count)
                {
                    schemaName = parts[0];
                }
                return true;
            }

            return false;
        }
    }
}
