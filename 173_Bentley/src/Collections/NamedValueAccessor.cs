namespace Bentley.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Serialization;
    using Exceptions;

    /// <summary>
    /// Helper class that allows the caller to associate a strong type with a block of data 'hung off' or 'contained in' another object. Another way to think of this class is
    /// that it provides strongly-typed keys to the IExtendable ExtendedData container.
    /// </summary>
    /// <typeparam name="K">Class of the key that will be associated with the data.</typeparam>
    /// <typeparam name="T">The type of the data.</typeparam>
    /// <remarks>
    /// For example using the key type <K> Foo {} and data type <T> of int, gives the ability to write:
    ///     IExtendedParameters c = NamedValueAccessor <Foo, int>.CreateExtendedParametersContaining(5);
    /// and
    ///     int bar = NamedValueAccesor <Foo, int>.GetFrom(c:)
    /// </remarks>
    [DataContract]
    public abstract class NamedValueAccessor<K,T>
    {
        /// <summary>
        /// Static constructor method used to initialize a static variable with the key name.
        /// </summary>
        /// <returns>The name of the key as a string.</returns>
        private static string InitializeKey()
        {
            // A KeyName attribute on the marker type overrides the default key, so two marker
            // types carrying the same KeyName name share one slot in a bag.
            KeyName keyNameObj = Attribute.GetCustomAttribute(typeof(K), typeof(KeyName)) as KeyName;

            // Without the attribute the full type name is the key, so renaming or moving the
            // marker type changes the key and stored values are no longer found under the new
            // name.
            return (keyNameObj != null) ? keyNameObj.Name : typeof(K).FullName;
        }

        /// <summary>
        /// Static variable holding the key name.
        /// </summary>
        private static string s_key = NamedValueAccessor<K, T>.InitializeKey();

        /// <summary>
        /// Returns the key.
        /// </summary>
        /// <returns>The strong name of the key.</returns>
        public static string Key
        {
            // The key is computed once per closed generic type; the data type T is not part of it,
            // so NamedValueAccessor<Foo, int> and NamedValueAccessor<Foo, string> read and write
            // the same entry.
            get { return NamedValueAccessor<K, T>.s_key; }
        }

        /// <summary>
        /// Get method allowing the data type <T> to be retrieved from an object that can contain extended data.
        /// </summary>
        /// <param name="extendable">An IExtendable object containing the current ExtendedDataContainer.</param>
        /// <returns>The value of the strongly typed instance of T being retrieved.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="extendable"/> is <see langword="null"/>.</exception>
        /// <exception cref="KeyNotFoundException">The key <typeparamref name="K"/> is not found in <paramref name="extendable"/>.</exception>
        public static T GetFrom(IExtendable extendable)
        {
            if (null == extendable)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendable"));
            // The IExtendable overloads only check the outer object and then delegate, so a null
            // ExtendedData is reported against "context" rather than "extendable".
            return GetFrom(extendable.ExtendedData);
        }

        /// <summary>
        /// Get method allowing the data type <T> to be retrieved from an object that can contain extended data.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <returns>The value of the strongly typed instance of T being retrieved.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        /// <exception cref="KeyNotFoundException">The key <typeparamref name="K"/> is not found in <paramref name="context"/>.</exception>
        public static T GetFrom(IDictionary context)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            // A non-generic IDictionary indexer returns null for a missing key instead of
            // throwing, so null alone cannot tell "absent" from "stored as null".
            object value = context[NamedValueAccessor<K, T>.Key];

            // Contains is only consulted when the value is null, so a stored null is returned as
            // default(T) and only a truly absent key throws.
            if (null == value && !context.Contains(NamedValueAccessor<K, T>.Key))
                throw ThrowingPolicy.Apply(new KeyNotFoundException(NamedValueAccessor<K, T>.Key));
            // The cast is unchecked against T, so an entry stored under the same key with a
            // different type throws InvalidCastException here; a stored null throws
            // NullReferenceException when T is a non-nullable value type.
            return (T)value;
        }

        /// <summary>
        /// Get method allowing the data type <T> to be retrieved from an object that implements IReadAndRemoveNamedValues.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <returns>The value of the strongly typed instance of T being retrieved.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        /// <exception cref="KeyNotFoundException">The key <typeparamref name="K"/> is not found in <paramref name="context"/>.</exception>
        public static T GetFrom(IReadAndRemoveNamedValues<object> context)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            // The indexer comes before ContainsKey, so implementations whose indexer throws for a
            // missing key report their own exception rather than the KeyNotFoundException below.
            object value = context[NamedValueAccessor<K, T>.Key];

            if (null == value && !context.ContainsKey(NamedValueAccessor<K, T>.Key))
                throw ThrowingPolicy.Apply(new KeyNotFoundException(NamedValueAccessor<K, T>.Key));
            return (T)value;
        }

        /// <summary>
        /// Try-get method allowing the data type <typeparamref name="T"/> to be retrieved from an object that can contain extended data.
        /// </summary>
        /// <param name="extendable">An IExtendable object containing the current ExtendedDataContainer.</param>
        /// <param name="value">The value of the strongly typed instance being retrieved.</param>
        /// <returns>True if data of type <typeparamref name="T"/> was retrieved from <paramref name="extendable"/>, false otherwise.</returns>
        public static bool TryGetFrom(IExtendable extendable, out T value)
        {
            // A null extendable is turned into a null context so the overload below returns false
            // instead of throwing.
            return NamedValueAccessor<K, T>.TryGetFrom(null == extendable ? null : extendable.ExtendedData, out value);
        }

        /// <summary>
        /// Get method allowing the data type <typeparamref name="T"/> to be retrieved from an object that can contain extended data.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <param name="value">The value of the strongly typed instance being retrieved.</param>
        /// <returns>True if data of type <typeparamref name="T"/> was retrieved from <paramref name="context"/>, false otherwise.</returns>
        public static bool TryGetFrom(IDictionary context, out T value)
        {
            // Stays null unless the key is found, which makes the null check below cover both
            // "absent" and "context is null".
            object data = null;
            try
            {
                // NamedValueAccessor<K, T>.Key will always have a value, so we can just hand this off to IDictionary.Contains().
                if (null != context && context.Contains(NamedValueAccessor<K, T>.Key))
                    data = context[NamedValueAccessor<K, T>.Key];
            }
            catch
            {
                // Some IDictionary implementations may throw from Contains or the indexer.  If that happens this code will act as if Contains had simply returned false.
                value = default(T);
                return false;
            }
            // A key that is present but holds null is reported as not found, unlike GetFrom, which
            // returns it.
            if (null == data)
            {
                value = default(T);
                return false;
            }
            // Unlike the lookup, the cast is outside the try, so a value of the wrong type throws
            // InvalidCastException rather than returning false.
            value = (T)data;
            return true;
        }

        /// <summary>
        /// Try-get method allowing the data type <typeparamref name="T"/> to be retrieved from an object that implements IReadAndRemoveNamedValues.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <param name="value">The value of the strongly typed instance being retrieved.</param>
        /// <returns>True if data of type <typeparamref name="T"/> was retrieved from <paramref name="context"/>, false otherwise.</returns>
        public static bool TryGetFrom(IReadAndRemoveNamedValues<object> context, out T value)
        {
            object data = null;
            if (null != context)
                context.TryGetValueAs(NamedValueAccessor<K, T>.Key, out data);
            if (null == data)
            {
                value = default(T);
                return false;
            }
            value = (T)data;
            return true;
        }

        /// <summary>
        /// Set method allowing the data type <typeparamref name="T"/> to be set into an object that can contain extended data.
        /// </summary>
        /// <param name="extendable">An IExtendable object containing the current ExtendedDataContainer.</param>
        /// <param name="data">The value of the strongly typed instance being set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="extendable"/> is <see langword="null"/>.</exception>
        public static void SetIn(IExtendable extendable, T data)
        {
            if (null == extendable)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendable"));
            // Writes go through ExtendedDataValueSetter while reads and removals use ExtendedData.
            SetIn(extendable.ExtendedDataValueSetter, data);
        }

        /// <summary>
        /// Set method allowing the data type <typeparamref name="T"/> to be set into an object that can contain extended data.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <param name="data">The value of the strongly typed instance being set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        public static void SetIn(IDictionary context, T data)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            // Indexer assignment adds or overwrites, so setting twice keeps only the last value.
            context[NamedValueAccessor<K, T>.Key] = data;
        }

        /// <summary>
        /// Set method allowing the data type <typeparamref name="T"/> to be set into an object that implements IAddAndSetNamedValues.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <param name="data">The value of the strongly typed instance being set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        public static void SetIn(IAddAndSetNamedValues<object> context, T data)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            context[NamedValueAccessor<K, T>.Key] = data;
        }

        /// <summary>
        /// Instantiates an <see cref="IExtendedParameters"/> containing a value of type <typeparamref name="T"/>.
        /// </summary>
        /// <param name="data">The value to contain in the new <see cref="IExtendedParameters"/>.</param>
        /// <returns>A new <see cref="IExtendedParameters"/> containing <paramref name="data"/>.</returns>
        public static IExtendedParameters CreateExtendedParametersContaining(T data)
        {
            // Builds a new bag holding just this one entry under Key.
            IExtendedParameters xp = ExtendedParameters.Create(NamedValueAccessor<K, T>.Key, data);
            return xp;
        }

        /// <summary>
        /// Removes data of type <typeparamref name="T"/> from an object that can contain extended data.
        /// </summary>
        /// <param name="extendable">An IExtendable object containing the current ExtendedDataContainer.</param>
        /// <exception cref="ArgumentNullException"><paramref name="extendable"/> is <see langword="null"/>.</exception>
        public static void RemoveFrom(IExtendable extendable)
        {
            if (null == extendable)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendable"));
            RemoveFrom(extendable.ExtendedData);
        }

        /// <summary>
        ///  Removes data of type <typeparamref name="T"/> from an object that can contain extended data.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        public static void RemoveFrom(IDictionary context)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            // IDictionary.Remove is a no-op for an absent key, so removing twice does not throw.
            context.Remove(NamedValueAccessor<K, T>.Key);
        }

        /// <summary>
        ///  Removes data of type <typeparamref name="T"/> from an object that implements IReadAndRemoveNamedValues.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        public static void RemoveFrom(IReadAndRemoveNamedValues<object> context)
        {
            if (null == context)
                throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
            context.Remove(NamedValueAccessor<K, T>.Key);
        }

        /// <summary>
        /// Returns a value indicating whether data of type <typeparamref name="T"/> is contained by an object that can contain extended data.
        /// </summary>
        /// <param name="extendable">An IExtendable object containing the current ExtendedDataContainer.</param>
        /// <returns><see langword="true"/> if data of type <typeparamref name="T"/> is contained by <paramref name="extendable"/>, <see langword="false"/> otherwise.</returns>
        public static bool IsContainedIn(IExtendable extendable)
        {
            // Null is treated as "not contained" rather than as an error, matching TryGetFrom.
            if (null == extendable)
                return false;
            return IsContainedIn(extendable.ExtendedData);
        }

        /// <summary>
        /// Returns a value indicating whether data of type <typeparamref name="T"/> is contained by an object that can contain extended data.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <returns><see langword="true"/> if data of type <typeparamref name="T"/> is contained by <paramref name="context"/>, <see langword="false"/> otherwise.</returns>
        public static bool IsContainedIn(IDictionary context)
        {
            if (null == context)
                return false;
            // Unlike TryGetFrom, this is true even when the stored value is null.
            return context.Contains(NamedValueAccessor<K, T>.Key);
        }

        /// <summary>
        /// Returns a value indicating whether data of type <typeparamref name="T"/> is contained by an object that implements IReadAndRemoveNamedValues.
        /// </summary>
        /// <param name="context">This object contains the ExtendedDataContainer.</param>
        /// <returns><see langword="true"/> if data of type <typeparamref name="T"/> is contained by <paramref name="context"/>, <see langword="false"/> otherwise.</returns>
        public static bool IsContainedIn(IReadAndRemoveNamedValues<object> context)
        {
            if (null == context)
                return false;
            return context.ContainsKey(NamedValueAccessor<K, T>.Key);
        }
    }
}
