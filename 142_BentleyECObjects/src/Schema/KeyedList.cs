using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// A collection of elements which can be looked up by name.
    /// </summary>
    public class KeyedList<T> : KeyedCollection<string, T> where T : IECNamed
    {
        /// <summary>
        /// Gets the key for an item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(T item)
        {
            // Keys are item names; adding two items with the same name throws ArgumentException.
            return item.Name;
        }

        /// <summary>
        /// Gets a shallow copy of this list.
        /// </summary>
        public KeyedList<T> Clone() 
            {
            // Shallow copy: the clone holds the same items in its own storage and lookup
            // dictionary, so adding or removing items in either list does not affect the other.
            KeyedList<T> clone = new KeyedList<T>();
            foreach (T item in this)
                clone.Add (item);
            return clone;
            }

        /// <summary>
        /// Try to get the item with the given name as key. If the item does not exist, the list is not initialized, or more than one item with the passed-in
        /// key exists, then the out param is set to the default type and false is returned.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        public bool TryGetValue (string key, out T item)
            {
            // KeyedCollection builds its dictionary only after the first item is added, so an
            // empty list has none.
            if (Dictionary != null)
                return Dictionary.TryGetValue (key, out item);
            // With no dictionary the lookup reports not found rather than throwing.
            item = default(T);
            return false;
            }
        }
}
