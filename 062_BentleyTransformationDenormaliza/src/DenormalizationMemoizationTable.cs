/*
 * Caches related instances per numbered slot, keyed by a source instance's InstanceId, with
 * per-slot flags. A disabled slot drops adds and reads as an empty sequence; Enabled defaults to
 * true. A filled slot treats a missing key as an empty list rather than null, so null from
 * GetEntries means "not cached". The Queried flags and EnableCombinedQueries are only stored and
 * returned here.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Transformation.Denormalization
{
    internal class DenormalizationMemoizationTable
    {
        /// <summary>
        /// Table[i] stays null until EntriesAt first touches slot i.
        /// </summary>
        private readonly List<Dictionary<String, List<IECInstance>>> Table;
        private readonly List<Boolean> Complete;
        private readonly List<Boolean> Enabled;
        private readonly List<Boolean> Queried;

        public DenormalizationMemoizationTable(int count)
        {
            Table = new List<Dictionary<String, List<IECInstance>>>(count);
            Complete = new List<Boolean>(count);
            Enabled = new List<Boolean>(count);
            Queried = new List<Boolean>(count);
            EnableCombinedQueries = false;
            for (int i = 0; i < count; i ++)
            {
                Table.Add(null);
                Complete.Add(false);
                Enabled.Add(true);
                Queried.Add(false);
            }
        }

        public int Count
        {
            get { return Table.Count; }
        }

        public Boolean EnableCombinedQueries
        {
            get;
            set;
        }

        public Boolean IsEnabled(int index)
        {
            return Enabled[index];
        }

        public Boolean IsFilled(int index)
        {
            return Complete[index];
        }

        public Boolean IsQueried(int index)
        {
            return Queried[index];
        }

        public void SetFilled(int index, Boolean fill)
        {
            Complete[index] = fill;
        }

        public void SetEnabled(int index, Boolean fill)
        {
            Enabled[index] = fill;
        }

        public void SetQueried(int index, Boolean fill)
        {
            Queried[index] = fill;
        }

        /// <summary>
        /// Ignored on a disabled slot; otherwise the key's list is created on demand, so repeated
        /// adds for one key append.
        /// </summary>
        public void AddEntry(int index, String key, IECInstance value)
        {
            if (!IsEnabled(index))
                return;

            EntriesAt(index, key, true).Add(value);
        }

        public void AddEntry(int index, IECInstance key, IECInstance value)
        {
            AddEntry(index, key.InstanceId, value);
        }

        public void AddEntry(int index, String key, IEnumerable<IECInstance> value)
        {
            if (!IsEnabled(index))
                return;

            EntriesAt(index, key, true).AddRange(value);
        }

        public void AddEntry(int index, IECInstance key, IEnumerable<IECInstance> value)
        {
            AddEntry(index, key.InstanceId, value);
        }

        /// <summary>
        /// A disabled slot gives a fresh empty array. A filled slot gives the key's list, creating
        /// and storing an empty one for an unseen key. An unfilled slot gives null for an unseen
        /// key.
        /// </summary>
        public IEnumerable<IECInstance> GetEntries(int index, String key)
        {
            if (!IsEnabled(index))
                return new IECInstance[] {};

            if (IsFilled(index))
            {
                return EntriesAt(index, key, true);
            }
            else
            {
                return EntriesAt(index, key, false);
            }
        }

        public IEnumerable<IECInstance> GetEntries(int index, IECInstance key)
        {
            return GetEntries(index, key.InstanceId);
        }

        /// <summary>
        /// A filled slot always reports true. Otherwise true when GetEntries is non-null, which
        /// also holds for a disabled slot because it returns an empty array.
        /// </summary>
        public Boolean ContainsEntries(int index, String key)
        {
            if (IsFilled(index))
                return true;

            return GetEntries(index, key) != null;

        }

        public Boolean ContainsEntries(int index, IECInstance key)
        {
            return ContainsEntries(index, key.InstanceId);
        }

        /// <summary>
        /// With autocreate false, an untouched slot yields null instead of a new dictionary.
        /// </summary>
        internal Dictionary<String, List<IECInstance>> TableAt(int index, Boolean autocreate)
        {
            if (Table[index] == null)
            {
                if (autocreate)
                    Table[index] = new Dictionary<string, List<IECInstance>>();
                else
                    return null;
            }

            return Table[index];
        }

        /// <summary>
        /// Always creates the slot's dictionary if needed; only the per-key list depends on
        /// autocreateList.
        /// </summary>
        internal List<IECInstance> EntriesAt(int index, String key, Boolean autocreateList)
        {
            Dictionary<String, List<IECInstance>> dict = TableAt(index, true);

            if (!dict.ContainsKey(key))
            {
                if (autocreateList)
                    dict.Add(key, new List<IECInstance>());
                else
                    return null;
            }

            return dict[key];
        }
    }
}
