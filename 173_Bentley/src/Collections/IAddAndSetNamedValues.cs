namespace Bentley.Collections
{
    /// <summary>
    /// Add and set side of a string keyed collection of named values (keys are case-sensitive and not null).
    /// </summary>
    public interface IAddAndSetNamedValues<T>
        where T : class
    {
        /// <summary>Adds or overwrites the value stored under key.</summary>
        T this[string key] { set; }
        /// <summary>Adds a new key; an existing key throws ArgumentException.</summary>
        void Add(string key, T value);
    }
}
