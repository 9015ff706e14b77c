/*
 * List of doubles for COM: indexer, Count, insert, remove and search members under a fixed
 * identifier, while the COM-hidden GetInterface hands managed code the IList<double> behind them.
 */
using System.Runtime.InteropServices;

namespace WellaNor
{
    // Alias for IList<double>
    [Guid("07AAB094-5E2C-4DAB-BA07-943782CEBB8E")]
    public interface IList_double_
    {
        // Indexers
        double this[int Index] { get; set; }

        // Methods / properties
        int Count { get; }
        bool IsReadOnly { get; }
        int IndexOf(double Item);
        void Insert(int Index, double Item);
        void RemoveAt(int Index);
        void Add(double Item);
        void Clear();
        bool Contains(double Item);
        bool Remove(double Item);

        [ComVisible(false)]
        System.Collections.Generic.IList<double> GetInterface();
    }
}
