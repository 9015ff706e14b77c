/*
 * Caches BMECObjects under integer keys handed out by Add, starting at 1 and rising by one, and
 * finds or updates them by key or by their instance's InstanceId. The cache owns what it holds:
 * Clear, and through it Dispose, disposes every non-null cached object and resets numbering to 1.
 * Lookups and updates by instance id walk every entry.
 */
using System;
using System.Collections.Generic;

using Bentley.GeometryNET;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class BMECObjectCache : IDisposable
    {
        // status: auto disposed
        private Dictionary<int, BMECObject> _objects;
        /// <summary>
        /// Next key to hand out; Remove does not lower it, so keys are not reused until Clear.
        /// </summary>
        private int _highestId;

        public BMECObjectCache()
        {
            _highestId = 1;
            _objects = new Dictionary<int, BMECObject>();
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                Clear();
                IDisposable disposable = _objects as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                _objects = null;
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public int CacheCount()
        {
            return _objects.Count;
        }

        public int Add(BMECObject @object)
        {
            // ContainsValue is a linear search. An object that is already cached returns 0, which
            // is never a key because keys start at 1. Example: on a new cache, Add(a) gives 1,
            // Add(b) gives 2, Add(a) again gives 0, and the next new object gets 3.
            if (false == _objects.ContainsValue(@object))
            {
                _objects.Add(_highestId, @object);
                // The post-increment returns the key just used and then advances the counter.
                return _highestId++;
            }
            return 0;
        }

        public void Remove(int key)
        {
            if (_objects.ContainsKey(key))
                _objects.Remove(key);
        }

        public BMECObject Find(int key)
        {
            if (_objects.ContainsKey(key))
                return _objects[key];
            return null;
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null when no cached instance
        /// has that id.
        /// </summary>
        public BMECObject FindByInstanceId(string instanceId)
        {
            foreach (KeyValuePair<int, BMECObject> pair in _objects)
            {
                BMECObject @object = pair.Value;
                if (@object.Instance.InstanceId.Equals(instanceId))
                {
                    return @object;
                }
            }
            return null;
        }

        public BMECObject UpdateByInstanceId(string instanceId, string propertyName, object value)
        {
            BMECObject returnValue = null;

            // Reads the field into a local so that a cache disposed to a null dictionary is
            // skipped instead of throwing.
            Dictionary<int, BMECObject> objects = _objects;

            if (null != objects)
            {
                foreach (KeyValuePair<int, BMECObject> pair in objects)
                {
                    BMECObject @object = pair.Value;
                    if ((null != @object) && (null != (object)@object.Instance))
                    {
                        if (@object.Instance.InstanceId.Equals(instanceId))
                        {
                            // Every cached entry with a matching id is updated, not only the
                            // first; only a property value changes and no key is added or removed,
                            // so the enumeration stays valid.
                            _objects[pair.Key].Instance[propertyName].NativeValue = value;
                        }
                    }
                }
            }

            return returnValue;
        }

        public unsafe bool UpdateTransformByInstance(string instanceId, Transform* transform)
        {
            bool result = false;

            Dictionary<int, BMECObject> objects = _objects;

            if (null != objects)
            {
                foreach (KeyValuePair<int, BMECObject> pair in objects)
                {
                    BMECObject @object = pair.Value;
                    if ((null != @object) && (null != (object)@object.Instance))
                    {
                        if (@object.Instance.InstanceId.Equals(instanceId))
                        {
                            _objects[pair.Key].SetTransform(transform);
                            // The result is true if at least one entry matched, and every matching
                            // entry receives the transform.
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        public void Clear()
        {
            _highestId = 1;
            // Cached objects are disposed before the dictionary is emptied, because the cache owns
            // them.
            foreach (BMECObject value in _objects.Values)
            {
                if (null != value)
                {
                    value.Dispose();
                }
            }
            _objects.Clear();
        }
    }
}
