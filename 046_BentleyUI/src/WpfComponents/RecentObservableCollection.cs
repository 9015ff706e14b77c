using System.Collections.ObjectModel;

namespace Bentley.UI.WpfComponents.Data
{
    /// <summary>
    /// The most recently used items, newest first, at most a given number: adding an item that is already held moves
    /// it to the front; adding one more than the limit drops the oldest.
    /// </summary>
    public class RecentObservableCollection<T> : ObservableCollection<T>
    {
        private readonly int m_capacity;

        public RecentObservableCollection(int capacity)
        {
            m_capacity = capacity;
        }

        public new void Add(T item)
        {
            int index = IndexOf(item);
            if (index > 0)
                Move(index, 0);
            else if (index < 0)
            {
                Insert(0, item);
                while (Count > m_capacity)
                    RemoveAt(Count - 1);
            }
        }
    }
}
