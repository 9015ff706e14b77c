using System;
using Bentley.Exceptions;

namespace Bentley.Collections
{
    /// <summary>
    /// Static (Shared in VB.Net) class
    /// </summary>
    /// <remarks>
    /// Provides a set of methods for creating new instances of objects that implement IExtendedParameters.
    /// <para>
    /// Important: Since this is a static class all members of the class are shared (static)... if you are not using
    /// a language that supports static or shared members then you will not be able to use these methods.
    /// </para>
    /// </remarks>
    public static class ExtendedParameters
    {
        /// <summary>
        /// Uses the OptimizedDictionary storage, so a bag with one entry holds just that pair and
        /// no container. Keys are case-sensitive and may not be null.
        /// </summary>
        private class ExtendedParametersCollection : OptimizedDictionary<object>, IExtendedParameters
        {
            #region IExtendedParameters Members

            /// <summary>
            /// This explicit implementation forwards to the public indexer of the base class. A
            /// missing key on get throws KeyNotFoundException rather than returning null.
            /// </summary>
            object IExtendedParameters.this[string key]
            {
                get { return this[key]; }
                set { this[key] = value; }
            }
            #endregion
        }

        #region Factory Methods

        /// <summary>
        /// Creates an empty instance of an object that implements IExtendedParameters.
        /// </summary>
        public static IExtendedParameters Create()
        { return new ExtendedParametersCollection(); }
        /// <summary>
        /// Creates an instance of an object that implements IExtendedParameters and adds the passed in key and value.
        /// </summary>
        public static IExtendedParameters Create(string key, object value)
        {
            // The key is checked here so a null key fails before an empty collection is allocated.
            if (key == null)
            { throw ThrowingPolicy.Apply(new System.ArgumentNullException("key")); }

            IExtendedParameters collection = new ExtendedParametersCollection();
            collection[key] = value;

            return collection;
        }
        /// <summary>
        /// Create a new instance of an object that implements IExtendedParameters and copies into it all keys and values
        /// of the existing instance passed in. The seedExtendedParameters being passed in is not altered.
        /// </summary>
        public static IExtendedParameters Create(IExtendedParameters seedExtendedParameters)
        {
            if (seedExtendedParameters == null)
            { throw ThrowingPolicy.Apply(new System.ArgumentNullException("seedExtendedParameters")); }

            // The copy is a new container, but it stores the seed's value references as they are,
            // so the values themselves are shared and not cloned.
            IExtendedParameters collection = new ExtendedParametersCollection();

            // The indexer set is used, not Add, so a seed that yields a key twice ends with the
            // last value and does not throw.
            foreach (string key in seedExtendedParameters.Keys)
            { collection[key] = seedExtendedParameters[key]; }

            return collection;
        }

        #endregion
    }
}
