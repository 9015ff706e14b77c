/*
 * Exposes string-to-string dictionary members to COM under a fixed identifier; GetInterface is
 * hidden from COM, so only managed callers can reach the underlying IDictionary<string, string>.
 */
using System.Runtime.InteropServices;

namespace WellaNor
{
    // Alias for IDictionary<string, string>
    [Guid("62271F61-A64A-4A9F-9AB0-A723CBE4BD81")]
    public interface IDictionary_string__string_
    {
        // Indexers
        string this[string key] { get; set; }

        // Methods / properties
        bool ContainsKey(string key);
        void Add(string key, string value);
        bool Remove(string key);
        bool TryGetValue(string key, out string value);

        [ComVisible(false)]
        System.Collections.Generic.IDictionary<string, string> GetInterface();
    }
}
