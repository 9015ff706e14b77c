/*
 * List-shaped string collection for COM: indexer, Count, insert, remove and search members under a
 * fixed identifier, while the COM-hidden GetInterface hands managed code the IList<string> behind
 * them.
 */
using System.Runtime.InteropServices;

namespace WellaNor
{
    // Alias for IList<string>
    [Guid("7902D126-418C-4211-8131-C80F18231515")]
    public interface IEnumerable_string_
    {
        // Indexers
        string this[int Index] { get; set; }

        // Methods / properties
        int Count { get; }
        bool IsReadOnly { get; }
        int IndexOf(string Item);
        void Insert(int Index, string Item);
        void RemoveAt(int Index);
        void Add(string Item);
        void Clear();
        bool Contains(string Item);
        bool Remove(string Item);

        [ComVisible(false)]
        System.Collections.Generic.IList<string> GetInterface();
    }
}
