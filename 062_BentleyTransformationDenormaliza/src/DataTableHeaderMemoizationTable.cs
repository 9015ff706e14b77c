/*
 * Caches, per numbered slot, an alias-to-property-names map and a class-name header list for each
 * ECClass, next to a fixed header list with a reverse name-to-position lookup. The get methods
 * return null when a slot or class has nothing stored, so a null result means "not cached yet";
 * the add methods store a value and create a slot's inner dictionary on its first use.
 * ClearClassToPropertiesMap empties every cached map but leaves the headers alone.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Transformation.Denormalization
{
    internal class DataTableHeaderMemoizationTable
    {
        /// <summary>
        /// Kept as the same list object the caller passed, so Count follows later changes to that
        /// list while reverseHeaders, built once in the constructor, does not.
        /// </summary>
        private readonly List<string> headers;
        private readonly Dictionary<string, int> reverseHeaders;

        /// <summary>
        /// Indexed by slot; each slot maps a class to alias -&gt; property names and stays null
        /// until the first AddProperties on that slot.
        /// </summary>
        private readonly List<Dictionary<IECClass, Dictionary<string, List<string>>>> instanceToProperties;
        private readonly List<Dictionary<IECClass, List<string>>> instanceToClassName;

        public DataTableHeaderMemoizationTable(List<string> headers, int instances)
        {
            this.headers = headers;

            instanceToProperties = new List<Dictionary<IECClass, Dictionary<string, List<string>>>>(instances);
            instanceToClassName = new List<Dictionary<IECClass, List<string>>>(instances);

            // Pre-filling with null makes every index below instances valid for indexer reads and
            // writes; the capacity argument alone leaves Count at zero.
            for (int i = 0; i < instances; i++)
            {
                instanceToProperties.Add(null);
                instanceToClassName.Add(null);
            }

            // Dictionary.Add throws ArgumentException on a repeated name, so the headers passed in
            // must be distinct.
            reverseHeaders = new Dictionary<string, int>();
            for (int i = 0; i < headers.Count; i++)
            {
                reverseHeaders.Add(headers[i], i);
            }
        }

        /// <summary>
        /// Number of headers, not the number of slots.
        /// </summary>
        public int Count
        {
            get { return headers.Count; }
        }

        /// <summary>
        /// Returns -1 for a header that is not in the list.
        /// </summary>
        public int IndexOf(string header)
        {
            if (reverseHeaders.ContainsKey(header))
                return reverseHeaders[header];
            return -1;
        }

        public Dictionary<string, List<string>> GetProperties(int index, IECClass classname)
        {
            Dictionary<IECClass, Dictionary<string, List<string>>> instance = instanceToProperties[index];
            if (instance == null)
                return null;

            if (instance.ContainsKey(classname))
                return instance[classname];

            return null;
        }

        public List<string> GetClassNameHeaders(int index, IECClass classname)
        {
            Dictionary<IECClass, List<string>> instance = instanceToClassName[index];
            if (instance == null)
                return null;

            if (instance.ContainsKey(classname))
                return instance[classname];

            return null;
        }

        public void AddProperties(int index, IECClass classname, Dictionary<string, List<string>> properties)
        {
            Dictionary<IECClass, Dictionary<string, List<string>>> instance = instanceToProperties[index];
            if (instance == null)
            {
                instance = new Dictionary<IECClass, Dictionary<string, List<string>>>();
                instanceToProperties[index] = instance;
            }

            // Dictionary.Add throws if this class is already cached at this slot, so each slot and
            // class pair is stored once unless the map is cleared first.
            instance.Add(classname, properties);
        }

        public void AddClassNameHeaders(int index, IECClass classname, List<string> properties)
        {
            Dictionary<IECClass, List<string>> instance = instanceToClassName[index];
            if (instance == null)
            {
                instance = new Dictionary<IECClass,List<string>>();
                instanceToClassName[index] = instance;
            }

            instance.Add(classname, properties);
        }

        /// <summary>
        /// The inner dictionaries are emptied but stay allocated, so later adds reuse them; headers
        /// and reverseHeaders are unchanged.
        /// </summary>
        public void ClearClassToPropertiesMap()
        {
            foreach (var instance in instanceToProperties)
            {
                if (instance != null)
                    instance.Clear();
            }

            foreach (var instance in instanceToClassName)
            {
                if (instance != null)
                    instance.Clear();
            }
        }

    }
}
