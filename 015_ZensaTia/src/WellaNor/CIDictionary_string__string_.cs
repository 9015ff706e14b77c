/*
 * Wraps a generic string-to-string dictionary behind IDictionary_string__string_. It either owns a
 * new Dictionary or shares one passed in, and GetInterface returns that same underlying
 * dictionary.
 */
using System.Collections.Generic;

namespace WellaNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIDictionary_string__string_ : IDictionary_string__string_
    {
        readonly private System.Collections.Generic.IDictionary<string, string> impl;

        public CIDictionary_string__string_()
        {
            impl = new Dictionary<string, string>();
        }

        /// <summary>
        /// The dictionary is kept by reference, so a change made on either side is seen by the
        /// other.
        /// </summary>
        public CIDictionary_string__string_(System.Collections.Generic.IDictionary<string, string> x)
        {
            impl = x;
        }

        public System.Collections.Generic.IDictionary<string, string> GetInterface()
        {
            return impl;
        }
        public string this[string key]
        {
            get
            {
                // A missing key throws KeyNotFoundException rather than returning null; use
                // TryGetValue to probe.
                return impl[key];
            }
            set
            {
                impl[key] = value;
            }
        }

        public bool ContainsKey(string key)
        {
            return impl.ContainsKey(key);
        }

        public void Add(string key, string value)
        {
            // Goes through the indexer, so adding an existing key overwrites its value instead of
            // throwing as Dictionary.Add would.
            impl[key] = value;
        }

        public bool Remove(string key)
        {
            return impl.Remove(key);
        }

        public bool TryGetValue(string key, out string value)
        {
            return impl.TryGetValue(key, out value);
        }
    }
}
