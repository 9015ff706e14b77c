namespace Bentley.Collections
{
    using System.Collections.Generic;
    using Exceptions;
    using System.Collections;

    /// <summary>
    /// Class to be used when a read-only dictionary is needed but there is no data to return.  Implements only a few functions
    /// and is a singleton.
    /// </summary>
    /// <typeparam name="T">The type of object stored in the Dictionary.</typeparam>
    /// <remarks>
    /// This class is used to provide an extended parameters structure that shows an empty structure until something has been stored in it.  It is strictly read-only and
    /// has no legal operation that is write-able.
    /// </remarks>
    internal class EmptyReadOnlyDictionary<T> : IReadAndRemoveNamedValues<T> where T : class
    {
        #region Private Methods

        /// <summary>
        /// Private constructor to enforce the singleton.
        /// </summary>
        /// <remarks>
        /// This private constructor enforces a singleton constraint on the users of class.
        /// </remarks>
        private EmptyReadOnlyDictionary()
        {
        }

        /// <summary>
        /// A static dictionary that has no entries.
        /// </summary>
        private static Dictionary<string, T> s_emptyDictionary = new Dictionary<string, T>(0);

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true if the given key is present in the Dictionary, false otherwise.
        /// </summary>
        /// <param name="key">The key to look for in the Dictionary.</param>
        /// <returns>True if key exists, false otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public bool ContainsKey(string key)
        {
            // Null keys are rejected even though the dictionary is empty, so callers see the same
            // argument checks as with a populated bag.
            if (null == key)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            return false;
        }

        /// <summary>
        /// Conditionally retrieves the indexed object from the Dictionary with a strong-type conversion at the same time.
        /// </summary>
        /// <typeparam name="D">The desired type of the value that will be retrieved from the dictionary.</typeparam>
        /// <param name="key">The object name used as an index in the Dictionary.</param>
        /// <param name="value">An out parameter to hold the value being retrieved.</param>
        /// <returns>True if a value for <paramref name="key"/> was retrieved, false otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public bool TryGetValueAs<D>(string key, out D value) where D : T
        {
            if (null == key)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            // The out parameter must be assigned on every path; default(D) is null for reference
            // types.
            value = default(D);
            return false;
        }

        /// <summary>
        /// Retrieves the value of a strongly typed value from the Dictionary and returns the given value if there is no value present.
        /// </summary>
        /// <typeparam name="D">The desired type of the value that will be retrieved from the dictionary.</typeparam>
        /// <param name="key">The object name used as an index in the Dictionary.</param>
        /// <param name="defaultValue">A default value to return if the value is not present in the Dictionary.</param>
        /// <returns>The value stored at the given key location.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public D GetValueAs<D>(string key, D defaultValue) where D : T
        {
            if (null == key)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            // Because nothing is ever stored, the caller's default is always returned for any
            // non-null key.
            return defaultValue;
        }

        /// <summary>
        /// Indexed retrieval method.
        /// </summary>
        /// <param name="key">The name of the value to retrieve from the Dictionary.</param>
        /// <returns>The value that is being retrieved.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        /// <exception cref="KeyNotFoundException"><paramref name="key"/> is not found.</exception>
        public T this[string key]
        {
            get
            {
                if (null == key)
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
                // Any non-null key is reported as missing; the indexer never returns normally.
                throw ThrowingPolicy.Apply(new System.Collections.Generic.KeyNotFoundException("The key " + key + " does not exist in the extended data collection"));
            }
        }

        #endregion

        #region IDictionary Interface Implementation

        /// <summary>
        /// Gets a collection containing all of the keys in this object.
        /// </summary>
        /// <returns>The collection of key strings.</returns>
        public ICollection<string> Keys
        {
            get
            {
                // Returns collections of a shared static empty dictionary, so every caller sees
                // the same empty instances.
                return s_emptyDictionary.Keys;
            }
        }

        /// <summary>
        /// Gets a collection containing all of the values in this object.
        /// </summary>
        /// <returns>The collection of data values.</returns>
        public ICollection<T> Values
        {
            get
            {
                return s_emptyDictionary.Values;
            }
        }

        /// <summary>
        /// Gets the number of entries in the Dictionary.
        /// </summary>
        /// <value>Always returns 0 for this class.</value>
        public int Count
        {
            get
            {
                // Fixed at zero because nothing can ever be added to this type.
                return 0;
            }
        }

        /// <summary>
        /// Remove a value from the Dictionary by key.
        /// </summary>
        /// <param name="key">The key in the Dictionary that is to be removed</param>
        /// <returns>Always returns false for this class.</returns>
        public bool Remove(string key)
        {
            // Nothing can be present, so removal reports false without checking the key, and a
            // null key does not throw here.
            return false;
        }

        /// <summary>
        /// Clears all data from the Dictionary.
        /// </summary>
        /// <remarks>
        /// This method has no effect for this class.
        /// </remarks>
        public void Clear()
        {
        }

        /// <summary>
        /// Trim the underlying storage to the minimum necessary space to hold the contents.
        /// </summary>
        /// <remarks>
        /// This method has no effect for this class.
        /// </remarks>
        public virtual void TrimToSize()
        {
        }

        /// <summary>
        /// Gets an Enumerator to walk the collection of data stored within this object.
        /// </summary>
        /// <returns>The IDictionary Enumerator.</returns>
        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return s_emptyDictionary.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator is required by IEnumerable and yields the same empty
        /// sequence.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return s_emptyDictionary.GetEnumerator();
        }

        /// <summary>
        /// Private static instance of this object.
        /// </summary>
        private static EmptyReadOnlyDictionary<T> s_instance = new EmptyReadOnlyDictionary<T>();

        /// <summary>
        /// A static method to allow this Java-style singleton class to be retrieved.
        /// </summary>
        /// <returns>This object.</returns>
        public static EmptyReadOnlyDictionary<T> GetInstance()
        {
            // One instance exists per closed type T, shared by all callers; it holds no state, so
            // sharing has no effect on callers.
            return s_instance;
        }

        #endregion
    }
}
