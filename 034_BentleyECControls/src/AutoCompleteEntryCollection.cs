using System.Collections.ObjectModel;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Auto-complete entries; tells its listeners which entries were inserted or removed.
    /// </summary>
    public class AutoCompleteEntryCollection : Collection<AutoCompleteEntry>
    {
        public event ItemsChangedEventHandler CollectionChanged;

        /// <summary>The entries one of whose match strings starts with the text (case ignored).</summary>
        public AutoCompleteEntryCollection FindAll(string text)
        {
            AutoCompleteEntryCollection found = new AutoCompleteEntryCollection();
            foreach (AutoCompleteEntry entry in this)
            {
                foreach (string match in entry.MatchStrings)
                {
                    if (match != null && match.StartsWith(text, System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        found.Add(entry);
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>Whether an entry equals the value by the entry's own Equals (a property node also equals its property).</summary>
        public bool Contains(object value)
        {
            foreach (AutoCompleteEntry entry in this)
                if (entry.Equals(value))
                    return true;
            return false;
        }

        /// <summary>The entry with the given name, or null.</summary>
        public AutoCompleteEntry Find(string name)
        {
            foreach (AutoCompleteEntry entry in this)
                if (entry.Equals(name))
                    return entry;
            return null;
        }

        public void AddRange(System.Collections.IEnumerable entries)
        {
            foreach (AutoCompleteEntry entry in entries)
                Add(entry);
        }

        public object[] ToObjectArray()
        {
            object[] items = new object[Count];
            for (int i = 0; i < Count; i++)
                items[i] = this[i];
            return items;
        }

        protected override void InsertItem(int index, AutoCompleteEntry item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(ItemChangeType.ItemsAdded, item);
        }

        protected override void RemoveItem(int index)
        {
            AutoCompleteEntry item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(ItemChangeType.ItemsRemoved, item);
        }

        private void OnCollectionChanged(ItemChangeType changeType, AutoCompleteEntry item)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new ItemsChangedEventArgs(changeType, new AutoCompleteEntry[] { item }));
        }
    }
}
