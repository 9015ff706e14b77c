using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Bentley.Exceptions;

namespace Bentley.Collections
{
    /// <summary>
    /// Provides a memory optimized implementation of a string value pair collection.
    /// </summary>
    /// <remarks>
    /// This memory optimization implementation takes advantage of that fact that in most use cases of a string value pair collection
    /// there are very few elements in it, 90% of the time it will be 10 elements or less. Also that multithreading support is not required,
    /// that value names are not null and case sensitive.
    /// <para>
    /// It avoids the initialization cost of a heavy weight collection with a base object and multiple references to supporting objects.
    /// Up to a threshold an array is used before up converting to a dictionary. The array growth algorithm uses the not null
    /// value names to determine total items, it also modifies the size of itself based on the need, i.e. having an array that is twice the needed
    /// size... it resizes it to the correct needed size. A single key has a slightly different but similar memory optimization, and sized one is 
    /// just a single key value pair, there is no container of these types.
    /// </para>
    /// </remarks>
    [Serializable]
    public class OptimizedDictionary<T> : IReadAndRemoveNamedValues<T>, IAddAndSetNamedValues<T>
        where T : class
    {
        // This can not be more than 63 due to the bit shift and masking
        internal const int MAX_ARRAYTODICTIONARY_THRESHOLD = (int)0x3f;
        /// <summary>
        /// The mode lives in the low 2 bits of m_state and must match the shape of m_data.Value:
        /// NONE means null, SINGLE_KEY means the pair itself, ARRAY means a
        /// KeyValuePair&lt;string,T&gt;[], and DICTIONARY means a Dictionary&lt;string,T&gt;. Every
        /// switch on (m_state &amp; 3) relies on this pairing.
        /// </summary>
        internal const int MODE_NONE = 0;
        internal const int MODE_SINGLE_KEY = 1;
        internal const int MODE_ARRAY = 2;
        internal const int MODE_DICTIONARY = 3;

        // layout 6 bits for arraycount?, 2 bits for the current mode
        private byte m_state;
        // This is generic object which is an array, a dictionary or a single value
        // Can hold value without a key name, single key uses the value of key, array would have an array of single unnamed values
        // dictionary would use the only unnamed value, and SingleValue would use the value directly
        // Stored here only to avoid an extra class instantiation to hold pointer and making startup cost about the same
        private KeyValuePair<string,object> m_data;


        #region Initialization Properties

        private int Mode
        {
            // Only the low 2 bits are rewritten, so the array count in bits 2 to 7 survives a mode
            // change.
            set
            {
                // 3 = (2^2)-1
                // mask is 11111100 - this can be used to clear out the old value
                m_state &= 0xfc;
                // bitwise or value with the existing value made of the existing state
                m_state |= (byte)(value & 3);
            }
        }

        private int ArrayCount
        {
            // The count is stored in bits 2 to 7. Example: mode ARRAY (2) with count 3 gives
            // m_state = (3 << 2) | 2 = 0x0E. Values above 63 would be masked and wrap, which is
            // why the threshold is capped at MAX_ARRAYTODICTIONARY_THRESHOLD.
            set
            {
                // Keep the mode bits and clear the old count before or-ing in the new one.
                m_state &= 0x3;
                value &= MAX_ARRAYTODICTIONARY_THRESHOLD;
                m_state |= (byte)(value << 2);
            }
        }

        #endregion

        #region Constructors

        protected OptimizedDictionary() : this(0) { }

        // Should probably not be exposed in the public interface to reduce confusion of intent,
        // subclasses can and should implemented an accessible interface
        protected OptimizedDictionary(int size)
        {
            // With the default overrides, a size of 16 or more starts as a dictionary, 2 to 15
            // starts as an empty array of exactly that length, and 0 or 1 starts empty.
            if (size >= ArrayToDictionaryThreshold)
            {
                Dictionary<string,T> collection = new Dictionary<string,T>(size);
                m_data = new KeyValuePair<string,object>(null,collection);
                Mode = OptimizedDictionary<T>.MODE_DICTIONARY;  
            } 
            else if (size >= ArrayInitialCapacity)
            {
                KeyValuePair<string,T>[] array = new KeyValuePair<string,T>[size];
                m_data = new KeyValuePair<string,object>(null,array);
                Mode = OptimizedDictionary<T>.MODE_ARRAY;
                ArrayCount = 0;
            } 
            else 
            {           
                // empty, the mode bits are already zero
                m_data = new KeyValuePair<string,object>(null,null);
            }
        }

        #endregion

        #region Array to Dictionary Threshold

        /// <summary>
        /// Derived classes can override this. GrowArray still caps the array length at 63, so that
        /// the count fits in its 6 bits.
        /// </summary>
        protected virtual int ArrayToDictionaryThreshold { get { return 16; } }

        protected virtual int ArrayInitialCapacity { get { return 2; } }

        #endregion

        #region ContainsKey, TryGetValue and other (not getting or setting)


        public bool ContainsKey(string key)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            // Keys are compared with the string == operator, which is ordinal and case-sensitive.
            switch (m_state & 3)
            {
                case MODE_SINGLE_KEY:
                    if (key == m_data.Key)
                        return true;
                    break;

                case MODE_ARRAY:
                    KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
                    // length - 1, minus 1 to convert to index
                    int count = ((m_state & 0xfc) >> 2) - 1;
                    if (count < 0)
                        return false;
                    for (int index=0;index<=count;index++)
                    {
                        if (pairs[index].Key == key)
                            return true;
                    }
                    break;

                case MODE_DICTIONARY:
                    return ((Dictionary<string,T>)m_data.Value).ContainsKey(key);
            }
            return false;
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="value">When this method returns, contains the value associated with the specified key, if the key is found; otherwise, null. This parameter is passed uninitialized.</param>
        /// <returns>true if the collection contains an value associated with the specified key; otherwise, false. </returns>
        private bool TryGetValue(string key, out T value)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            // Perform inline key search based on and optimized for each specific implementation
            switch (m_state & 3)
            {
                case MODE_SINGLE_KEY:
                    if (key == m_data.Key)
                    {
                        value = (T)m_data.Value; 
                        return true;
                    }
                    break;

                case MODE_ARRAY:
                    KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
                    // length - 1, minus 1 to convert to index
                    int count = ((m_state & 0xfc) >> 2) - 1;
                    if (count >= 0)
                    {
                        for (int index=0;index<=count;index++)
                        {
                            if (pairs[index].Key == key)
                            {
                                value = pairs[index].Value;
                                return true;
                            }
                        }
                    }
                    break;

                case MODE_DICTIONARY:
                    // A null value stored under a key still returns true here. Callers must not
                    // read null as "absent".
                    return ((Dictionary<string,T>)m_data.Value).TryGetValue(key, out value);
            }

            // same as setting value to null
            value = default(T);
            return false; // not found
        }

        public bool TryGetValueAs<D>(string key, out D value) where D : T
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            // On a miss, or when the value is not a D, the out value is default(D) and the method
            // returns false.
            value = default(D);

            T tempValue;

            // Single lookup
            if (TryGetValue(key, out tempValue) &&
                tempValue is D)
            {
                value = (D)tempValue;
                return true;
            }
            return false;
        }

        D IReadAndRemoveNamedValues<T>.GetValueAs<D>(string key, D defaultValue)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            T tempValue;

            // Single lookup
            if (TryGetValue(key, out tempValue))
            {
                // Unlike TryGetValueAs, a value of the wrong type throws InvalidCastException here
                // instead of falling back to defaultValue.
                return (D)(object)tempValue;
            }
            return defaultValue;
        }

        #endregion

        #region Getting and Setting

        T IReadAndRemoveNamedValues<T>.this[string key]
        {
            get
            {
                T value;
                if (TryGetValue(key, out value))
                {
                    return value;
                }
                else
                {
                    // The key is placed in the message text, so a null key fails earlier, in
                    // TryGetValue, with ArgumentNullException.
                    throw ThrowingPolicy.Apply(new KeyNotFoundException("The key " + key + " does not exist in the collection"));
                }
            }
        }

        T IAddAndSetNamedValues<T>.this[string key]
        {
            set  
            {
                if (key == null)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
                }

                // A set overwrites an existing key in every mode. Only the NONE case skips the key
                // search, because there is nothing to compare against.
                switch (m_state & 3)
                {
                    case MODE_NONE:
                        m_data = new KeyValuePair<string,object>(key, value);
                        Mode = OptimizedDictionary<T>.MODE_SINGLE_KEY;
                        break;

                    case MODE_SINGLE_KEY:
                        // A second key always moves the store to an array first. SetInArray then
                        // either overwrites the single existing pair or appends at index 1.
                        UpConvertToArray();
                        SetInArray(key, value);
                        break;

                    case MODE_ARRAY:
                        SetInArray(key, value);
                        break;

                    case MODE_DICTIONARY:
                        AddToDictionary(key, value);
                        break;
                }
            }
        }

        #endregion

        #region Indexer

        public T this[string key]
        {
            // Exlicly instantiating the interface here gets around this issue:
            // This class implements multiple interfaces that declare indexers with the same signature.
            get { IReadAndRemoveNamedValues<T> inter = this; return inter[key]; }
            // Casting to each interface chooses which of the two same-signature indexers runs.
            set { IAddAndSetNamedValues<T> inter = this; inter[key] = value; }
        }


        #endregion

        #region CreateCollections

        public ICollection<string> Keys
        {
            get
            {
                // This returns a live read-only view over this instance, not a snapshot. It
                // reflects later changes, and enumerating it while the store is modified is not
                // guarded.
                return new KeysCollection(this);
            }
        }

        public ICollection<T> Values
        {
            get
            {
                return new ValuesCollection(this);
            }
        }

        #endregion

        #region Interface Properties and Methods

        public int Count
        {
            get 
            {
                switch (m_state & 3)
                {
                    case MODE_NONE:
                        return 0;
                    case MODE_SINGLE_KEY:
                        return 1;
                    case MODE_ARRAY:
                        // The count bits are the number of live array slots, not the array length.
                        // Example: m_state 0x0E gives 3.
                        return (m_state & 0xfc) >> 2;
                    case MODE_DICTIONARY:
                        return ((Dictionary<string,T>)m_data.Value).Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Array mode yields slots in storage order. Remove moves the last pair into the gap, so
        /// the order is not the insertion order after a removal.
        /// </summary>
        public IEnumerator<KeyValuePair<string,T>> GetEnumerator()
        {
            switch (m_state & 3)
            {
                case MODE_NONE:
                    break;              

                case MODE_SINGLE_KEY:
                    yield return new KeyValuePair<string, T>(m_data.Key, (T)m_data.Value);
                    break;

                case MODE_ARRAY:
                    // length - 1, minus 1 to convert to index
                    {        
                        int count = ((m_state & 0xfc) >> 2) - 1;
                        if (count >= 0)
                        {
                            KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
                            for (int index=0;index<=count;index++)
                            {
                                yield return pairs[index];
                            }
                        }
                    }
                    break;

                case MODE_DICTIONARY:
                        IDictionary<string,T> dict = (IDictionary<string,T>)m_data.Value;
                        foreach (KeyValuePair<string, T> pair in dict)
                        {
                            yield return pair;
                         }
                    break;
            }
        }

        public bool Remove(string key)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            switch (m_state & 3)
            {
                case MODE_NONE:  // empty
                    return false;

                case MODE_SINGLE_KEY:  // single key
                    if (m_data.Key == key)
                    {
                        // The pair is cleared along with the mode so the removed value is no
                        // longer referenced.
                        m_data = new KeyValuePair<string,object>(null,null);
                        Mode = OptimizedDictionary<T>.MODE_NONE;
                        return true;
                    }
                    break;

                case MODE_ARRAY: // array
                    // length - 1, minus 1 to convert to index
                    int count = ((m_state & 0xfc) >> 2) - 1;   // this will actually be the next ArrayCount
                    // This holds the index of the last live slot. After the removal it becomes the
                    // new count.
                    if (count < 0)
                        return false;

                    KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
                    for (int index=0;index<=count;index++)
                    {
                        if (pairs[index].Key == key)
                        {
                            // The last live pair is moved into the gap so the live slots stay
                            // contiguous from index 0. Example: with count 3, removing index 0
                            // copies pairs[2] to pairs[0], clears pairs[2] and sets ArrayCount to
                            // 2.
                            if (index < count) // not the last element, then move last element to the removed element position
                                pairs[index] = pairs[count];

                            // always clears out the last element - since its either the same as the switched value or the removed one
                            pairs[count] = new KeyValuePair<string,T>(null, default(T));

                            // We are off by one since count actually next empty array position, not the number of pairs
                            // we do this rather than the simplier index because we are aleady looping and want
                            // to avoid the properies calculatiosn  (m_state &0xfc) >> 2 intenrally
                            ArrayCount = count;
                            return true;
                        }
                    }
                    break;

                case MODE_DICTIONARY: // this will be a dictionary
                    {
                        Dictionary<string,T> dict = (Dictionary<string,T>)m_data.Value;
                        // The store never steps back down to array or single mode after removals.
                        return dict.Remove(key);
                    }
            }
            return false;
        }

        public void Clear()
        {
            m_data = new KeyValuePair<string,object>(null,null);
            // This resets both the mode and the count bits together.
            m_state = 0;
        }

        public virtual void TrimToSize()
        {
            // Only array mode has spare capacity to trim. The dictionary and single modes are left
            // as they are.
            if ((m_state & 3) != MODE_ARRAY)
                return;
            KeyValuePair<string,T>[] array = (KeyValuePair<string,T>[])m_data.Value;
            if (array.Length == 0)
            {
                return;
            }

            // find position of first null key search backwards from end of array
            int firstEmptyIndex = -1;
            // This scans from the end and stops at the first slot with a non-null key.
            // firstEmptyIndex ends as the start of the trailing empty run, or -1 if the last slot
            // is in use.
            for (int index=array.Length-1;index>=0;index--)
            {
                if (array[index].Key != null)
                    break;
                else
                    firstEmptyIndex = index;
            }

            if (firstEmptyIndex == 0)
            {
                // makes the array all null
                Clear();
            }
            else if (firstEmptyIndex > 0)
            {
                // Example: a length-8 array with 3 live slots, whose keys are at 0 to 2, is
                // resized to length 3. The count bits are left untouched because they already
                // equal 3.
                Array.Resize(ref array, firstEmptyIndex);
                m_data = new KeyValuePair<string,object>(null,array);
            }
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Non-Interface Methods 

        /// <summary>
        /// Sets the state to dictionary mode and stores the current key and value as appropriate
        /// </summary>
        private void UpConvertToDictionary()
        {
            // copy to the new data structure
            // will always be an array since we will get here via the array
            KeyValuePair<string,T>[] array = (KeyValuePair<string,T>[])m_data.Value;

            // Only the slots with a non-null key are copied, so empty tail slots are not carried
            // over.
            Dictionary<string,T> collection = new Dictionary<string,T>(ArrayToDictionaryThreshold);
            foreach(KeyValuePair<string,T> pair in array)
            {
                if (pair.Key != null)
                    collection[pair.Key] = pair.Value;
            }
            m_data = new KeyValuePair<string,object>(null,collection);
            Mode = OptimizedDictionary<T>.MODE_DICTIONARY;
        }

        /// <summary>
        /// Method is currently here to facilitate single key up conversion to array mode
        /// </summary>
        private void UpConvertToArray()
        {
            // copy the single key and value to the new data structure
            KeyValuePair<string,T>[] array = new KeyValuePair<string,T>[ArrayInitialCapacity];
            // The new array has ArrayInitialCapacity slots, which is 2 by default, and the old
            // single pair goes into slot 0. Count 1 is set after Mode so both bit fields are
            // correct.
            array[0] = new KeyValuePair<string,T>(m_data.Key,(T)m_data.Value);

            m_data = new KeyValuePair<string,object>(null,array);
            // use this so your default is initial capacity, vs. full up conversion
            Mode = OptimizedDictionary<T>.MODE_ARRAY;

            ArrayCount = 1;
        }

        #endregion

        #region Add/Set Members

        private void AddToDictionary(string key, T value)
        {
            ((Dictionary<string,T>)m_data.Value)[key] = value;
        }

        private void SetInArray(string key, T value)
        {
            KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
            int writeIndex = 0;

            // If key exists already then its an set, not an add - will return writeIndex to the spot being overwritten
            bool incArrayCount = GetWriteIndex(key, pairs, out writeIndex);

            // In the array already somewhere
            if (writeIndex >= 0)
            {
                // When the write index equals the old count, this is an append, and the count
                // grows to writeIndex + 1.
                pairs[writeIndex] = new KeyValuePair<string,T>(key, value);
                if (incArrayCount) 
                    ArrayCount = writeIndex + 1;
            }
            else
            {
                // Will be negative if last index is filled with value
                GrowArray(pairs, key, value);
            }
        }

        private void AddToArray(string key, T value)
        {
            KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_data.Value;
            // This method performs no duplicate check. Callers either check with ContainsKey first
            // (Add) or deliberately skip the check (ForceAdd).
            int count = (m_state & 0xfc) >> 2;
            if (count < pairs.Length)
            {
                pairs[count] = new KeyValuePair<string,T>(key, value);
                ArrayCount = count + 1;
            }
            else
            {
                GrowArray(pairs, key, value);
            }
        }

        private void GrowArray(KeyValuePair<string,T>[] pairArray, string key, T value)
        {
            // We add the key here since we need to check for next to last element
            int threshold = Math.Min(ArrayToDictionaryThreshold, MAX_ARRAYTODICTIONARY_THRESHOLD);
            // Arrays double in length, 2, 4, 8 and then 16, and a full array at the threshold
            // length converts to a dictionary. Example: with the default of 16, the 17th distinct
            // key causes the conversion.
            if (pairArray.Length >= threshold)
            {
                UpConvertToDictionary();
                AddToDictionary(key, value);
            }
            else
            {
                // Example: a full length-2 array receives a third key. The new length is 4, the
                // key lands at index 2, and the count becomes 3.
                KeyValuePair<string,T>[] newArray = new KeyValuePair<string,T>[Math.Min(pairArray.Length * 2, threshold)];
                pairArray.CopyTo(newArray, 0);
                m_data = new KeyValuePair<string,object>(null,newArray);
                int newIndex = pairArray.Length;
                // add new value to make sure graph is not broken
                // we know the array is not full in this method so it must be greater than the count or equal to a null pointer at the end
                newArray[newIndex] = new KeyValuePair<string,T>(key, value);
                ArrayCount = newIndex+1;
            }
        }

        private bool GetWriteIndex(string key, KeyValuePair<string,T>[] pairs, out int indexToWrite)
        {
            // the pair array is always the size as oppose to growing dynamically, we store the MAXSIZE as the length, we store
            // ArrayCount as a pointer to the next free item in the array - example/test:  array is 4 and array count is 1.
            int count = (m_state & 0xfc) >> 2;
            // Only the live slots, from 0 to count - 1, are searched.
            for(int index=0;index<count;index++)
            {
                if (key == pairs[index].Key)
                {
                    indexToWrite = index;
                    // Found the key so we do not need to increment
                    return false;
                }
            }
            // A write index of -1 signals that the array is full and must grow.
            if (count < pairs.Length)
                indexToWrite = count;
            else
                indexToWrite = -1;
            // We did not find the key, so we we add 1
            return true;
        }

        #endregion

        #region Add Methods

        public void Add(string key, T value)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            switch (m_state & 3)
            {
                case MODE_NONE:
                    m_data = new KeyValuePair<string,object>(key, value);
                    Mode = OptimizedDictionary<T>.MODE_SINGLE_KEY;
                    break;

                case MODE_SINGLE_KEY:
                    // A duplicate key throws ArgumentException in every mode except NONE. Use the
                    // indexer set to overwrite an existing key instead.
                    if (ContainsKey(key))
                    {
                        throw ThrowingPolicy.Apply(new System.ArgumentException("The specified key already exists in the collection", "key"));
                    }
                    UpConvertToArray();
                    AddToArray(key, value);
                    break;

                case MODE_ARRAY:
                    if (ContainsKey(key))
                    {
                        throw ThrowingPolicy.Apply(new System.ArgumentException("The specified key already exists in the collection", "key"));
                    }
                    AddToArray(key, value);
                    break;

                case MODE_DICTIONARY:
                    if (ContainsKey(key))
                    {
                        throw ThrowingPolicy.Apply(new System.ArgumentException("The specified key already exists in the collection", "key"));
                    }
                    AddToDictionary(key, value);
                    break;
            }
        }

        /// <summary>
        /// This skips the ContainsKey scan. In array mode an existing key gets a second slot rather
        /// than being overwritten. In dictionary mode the existing key is overwritten, and when an
        /// array is full, GrowArray appends the pair without checking.
        /// </summary>
        public void ForceAdd(string key, T value)
        {
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("key"));
            }

            switch (m_state & 3)
            {
                case MODE_NONE:
                    m_data = new KeyValuePair<string,object>(key, value);
                    Mode = OptimizedDictionary<T>.MODE_SINGLE_KEY;
                    break;

                case MODE_SINGLE_KEY:
                    {
                        UpConvertToArray();
                        AddToArray(key, value);
                    }
                    break;

                case MODE_ARRAY:
                    AddToArray(key, value);
                    break;

                case MODE_DICTIONARY:
                    AddToDictionary(key, value);
                    break;
            }
        }

        public void Add(KeyValuePair<string,T> item)
        {
            Add(item.Key, item.Value);
        }

        #endregion

        #region Static Accessors

        /// <summary>
        /// Returns the passed in collection, or a shared empty read only instance when it is null.
        /// </summary>
        public static IReadAndRemoveNamedValues<T> GetToReadAndRemoveNamedValues(OptimizedDictionary<T> collection)
        {
            if (collection != null)
            {
                return collection;
            }
            // The empty instance is shared, so callers get a read-only view rather than a new
            // allocation.
            return EmptyReadOnlyDictionary<T>.GetInstance();
        }

        /// <summary>
        /// Returns the passed in collection, creating and storing a new instance first when it is null.
        /// </summary>
        public static IAddAndSetNamedValues<T> GetToAddAndSetNamedValues(ref OptimizedDictionary<T> collection)
        {
            if (collection != null)
            {
                return collection;
            }
            // The new instance is stored through the ref argument, so the field the caller passed
            // in keeps it for later calls.
            collection = new OptimizedDictionary<T>();
            return collection;
        }

        #endregion

        #region Internal Collection Classes

        /// <summary>
        /// Provides common code for the keys and values collections
        /// </summary>
        private abstract class BaseKeyValueCollection<X> : ICollection<X>
        {
            protected OptimizedDictionary<T> m_optimizedCollection;

            internal BaseKeyValueCollection(OptimizedDictionary<T> optimizedCollection)
            {
                m_optimizedCollection = optimizedCollection;
            }

            public void Add(X item)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("The ICollection is readonly"));
            }

            public void Clear()
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("The ICollection is readonly"));
            }
            public void CopyTo(X[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("array")); 
                }
                if (arrayIndex < 0)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentOutOfRangeException("arrayIndex", "value can not be less than 0"));
                }
                if (arrayIndex >= array.Length)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentException("value can not be equal to or greater than the length of array", "arrayIndex"));
                }
                // Count is the live entry count of the owning store, not the array length.
                if (m_optimizedCollection.Count > (array.Length - arrayIndex))
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentException("The number of elements in the collection is greater then the available space from arrayIndex to the end of array"));
                }

                foreach (X item in this)
                    array[arrayIndex++] = item;
            }

            public int Count
            {
                get { return m_optimizedCollection.Count; }
            }

            public bool IsReadOnly { get { return true; } }

            public bool Remove(X item)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("The ICollection is readonly"));
            }

            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public abstract bool Contains(X item);
            public abstract IEnumerator<X> GetEnumerator();
        }


        private class KeysCollection : BaseKeyValueCollection<string>
        {
            // Called by OptimizedCollection only - creates an instance of an array based on the type in question
            internal KeysCollection(OptimizedDictionary<T> optimizedCollection)
                : base(optimizedCollection) { }

            public override bool Contains(string item)
            {
                return m_optimizedCollection.ContainsKey(item);
            }

            public override IEnumerator<string> GetEnumerator()
            {
                switch (m_optimizedCollection.m_state & 3)
                {
                    case OptimizedDictionary<T>.MODE_NONE:
                        break;

                    case OptimizedDictionary<T>.MODE_SINGLE_KEY:
                        yield return m_optimizedCollection.m_data.Key;
                        break;

                    case OptimizedDictionary<T>.MODE_ARRAY:
                        // length - 1, minus 1 to convert to index
                    {
                        int count = ((m_optimizedCollection.m_state & 0xfc) >> 2) - 1;
                        if (count >= 0)
                        {
                            KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_optimizedCollection.m_data.Value;
                            for (int index = 0; index <= count; index++)
                            {
                                // Slots below the count always hold non-null keys. This check only
                                // skips cleared pairs.
                                if (pairs[index].Key != null)
                                yield return pairs[index].Key;
                            }
                        }
                    }
                        break;

                    case OptimizedDictionary<T>.MODE_DICTIONARY:
                    {
                        ICollection<string> dict = ((IDictionary<string,T>)m_optimizedCollection.m_data.Value).Keys;
                        foreach (string key in dict)
                            yield return key;
                    }
                        break;
                }
            }
        }

        private class ValuesCollection : BaseKeyValueCollection<T>
        {
            // Called by OptimizedCollection only - creates an instance of an array based on the type in question
            internal ValuesCollection(OptimizedDictionary<T> optimizedCollection)
                : base(optimizedCollection) { }

            public override bool Contains(T item)
            {
                switch (m_optimizedCollection.m_state & 3)
                {
                    case OptimizedDictionary<T>.MODE_SINGLE_KEY:
                        // Equality here is decided by EqualityComparer<T>.Default.
                        if (EqualityComparer<T>.Default.Equals(item, (T)m_optimizedCollection.m_data.Value))
                            return true;
                        break;

                    case OptimizedDictionary<T>.MODE_ARRAY:
                        // length - 1, minus 1 to convert to index
                        int count = ((m_optimizedCollection.m_state & 0xfc) >> 2) - 1;
                        if (count >= 0)
                        {
                            KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_optimizedCollection.m_data.Value;
                            for (int index=0;index<=count;index++)
                            {
                                if (pairs[index].Key != null && EqualityComparer<T>.Default.Equals(item, pairs[index].Value))
                                    return true;
                            }
                        }
                        break;

                    case OptimizedDictionary<T>.MODE_DICTIONARY:
                        // Dictionary mode searches its values with the dictionary's own
                        // Values.Contains, which uses the same default equality comparer.
                        return ((Dictionary<string,T>)m_optimizedCollection.m_data.Value).Values.Contains(item);
                }
                return false;
            }

            public override IEnumerator<T> GetEnumerator()
            {
                switch (m_optimizedCollection.m_state & 3)
                {
                    case OptimizedDictionary<T>.MODE_NONE:
                        break;

                    case OptimizedDictionary<T>.MODE_SINGLE_KEY:
                        yield return (T)m_optimizedCollection.m_data.Value;
                        break;

                    case OptimizedDictionary<T>.MODE_ARRAY:
                            // length - 1, minus 1 to convert to index
                        {    
                            int count = ((m_optimizedCollection.m_state & 0xfc) >> 2) - 1;
                            if (count >= 0)
                            {
                                 KeyValuePair<string,T>[] pairs = (KeyValuePair<string,T>[])m_optimizedCollection.m_data.Value;
                                for (int index=0;index<=count;index++)
                                {
                                    if (pairs[index].Key != null)
                                        yield return pairs[index].Value;
                                }
                            }
                        }
                        break;

                    case OptimizedDictionary<T>.MODE_DICTIONARY:
                        {
                            ICollection<T> dict = ((Dictionary<string,T>)m_optimizedCollection.m_data.Value).Values;
                            foreach (T value in dict)
                            {
                                yield return value;
                            }
                        }
                        break;
                }
            }

        }
        #endregion
    }
}
// KeyName and SerializableExtendedData Attributes

namespace Bentley.Collections
{
    /// <summary>
    /// SerializeExtendedData indicates that a class could have ExtendedParameters and they should be serialized. A class that isn't 
    /// marked with this attribute will not have any of its extended parameters serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SerializeExtendedDataAttribute : Attribute
    {
    }

    /// <summary>
    /// Provides a mechanism to map a name via an attribute to have a key name in the extended parameters collection.
    /// <para>
    /// This allows one to have a friendlier name that can be used in ExtendedParameters collections. You must supply a non null string as the KeyName.
    /// </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class KeyName : Attribute
    {
        /// <summary>
        /// This is set once by the constructor and never changes afterwards.
        /// </summary>
        private string m_keyName;
        /// <summary>
        /// Creates an instance of a KeyName attribute.
        /// </summary>
        public KeyName(string keyName)
        {
            if (keyName == null)
            { throw ThrowingPolicy.Apply(new System.ArgumentNullException("keyName")); }
            if (keyName.Length == 0)
            { throw ThrowingPolicy.Apply(new System.ArgumentException("value can not be empty string", "keyName")); }

            m_keyName = keyName;
        }
        /// <summary>
        /// Gets the KeyName stored in the attribute.
        /// </summary>
        public string Name { get { return m_keyName; } }
    }
}
