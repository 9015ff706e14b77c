/*
 * Stores a query result list together with the key and spec name it was filed under, for use as a
 * cache entry.
 */
using Bentley.ECObjects.Instance;
using Bentley.Plant.CommonTools;
using Bentley.Building.Mechanical.Components;


namespace Bentley.OpenPlant.Modeler.Api
    {
    internal class QueryCacheEntry
        {
        private string _specName;
        private string _key;
        private ECInstanceList _instanceList;

        /// <summary>
        /// Takes the key before the spec name, the reverse of the field order, and keeps the list
        /// by reference rather than copying it.
        /// </summary>
        public QueryCacheEntry (string key, string specName, ECInstanceList instanceList)
            {
            _key = key;
            _specName = specName;
            _instanceList = instanceList;
            }

        public string Key
            {
            get { return _key; }
            }

        public string SpecName
            {
            get { return _specName; }
            }

        public ECInstanceList InstanceList
            {
            get { return _instanceList; }
            }
        }
    }
