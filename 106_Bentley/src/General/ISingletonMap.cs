namespace Bentley.General {
    /// <summary>
    /// <para>Interface for retrieving data in singletons.</para>
    ///</summary>
    public interface ISingletonMap {
        
        /// <summary>
        /// <para>This allows added data to be stored via keys within a singleton.</para>
        ///</summary>
        ///<param name="key"><para>The key to be used as an index to stored data</para></param>
        ///<param name="value"><para>The value to be stored</para></param>
        void SetData(object key, object value);
        
        /// <summary>
        /// <para>This retrieves a value stored within the singleton map</para>
        ///</summary>
        ///<param name="key"><para>The key to be used as an index to retrieve stored data.</para></param>
        /// <returns>
        /// <para>The stored value.</para>
        ///</returns>
        object GetData(object key);
    }
}
