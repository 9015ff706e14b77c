/*
 * Keeps one shared string-to-string dictionary tied to a storage element identified by m_DSElemId.
 * GetInstance lazily creates the single instance, whose constructor empties the dictionary, zeroes
 * the element id and calls Init. Each mutating method first requires HasStorageElement (a nonzero
 * id) and after a change calls UpdateDictionaryXAtt, while lookups read the dictionary without
 * that check. Keys that both begin and end with "__" are special: ClearAllKeyValuePairs keeps them
 * and GetAllKeys can hide them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.DgnPlatform;
using Bentley.Building.Mechanical.Components;
using Bentley.Plant.CommonTools;
using Bentley.DgnPlatform.Elements;

namespace Bentley.OpenPlant.Modeler.Api
{
    public partial class BMDataStorage
    {
        #region Constructor, operators, properties
        // class instance
        private static BMDataStorage m_DS;
        // dictionary of key-value pairs
        private Dictionary<string, string> m_dict;
        // id of data storage element
        private ulong m_DSElemId;
        // delimiter of special keys
        private string SPECIAL_XATT_IDENT = "__";

        private BMDataStorage()
        {
            m_dict = new Dictionary<string, string>();
            m_DSElemId = 0;
            Init();
        }

        /// <summary>
        /// Adds "__ProductName__" and "__ProductVersion__" without overwriting existing values;
        /// since AddKeyValuePair returns false while m_DSElemId is 0, nothing is added until an
        /// element id is set.
        /// </summary>
        private unsafe void AddSpecialKeysToDictionary()
        {
            string ident = SPECIAL_XATT_IDENT;
            string special = ident + "ProductName" + ident;
            AddKeyValuePair(special, "OpenPlant Modeler", false);
            ident = SPECIAL_XATT_IDENT;
            special = ident + "ProductVersion" + ident;
            AddKeyValuePair(special, new string(Module1.mdlVersion_getProductVersionString()), false);
        }

        public static BMDataStorage GetInstance()
        {
            if (null == m_DS)
            {
                m_DS = new BMDataStorage();
            }
            return m_DS;
        }

        /// <summary>
        /// Disposes the shared instance if it implements IDisposable and drops it, so the next
        /// GetInstance call builds a fresh instance with an empty dictionary and a zero element id.
        /// </summary>
        public void CleanUp()
        {
            IDisposable disposable = m_DS as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            m_DS = null;
        }
        #endregion Constructor, operators, properties

        #region Public methods

        /// <summary>
        /// Looks up m_DSElemId in the DgnModel of the active model ref.
        /// </summary>
        private unsafe ElementRefBase* GetElementRef()
        {
            return Module1.dgnModel_findElemByID(Module1.mdlModelRef_getDgnModel(Module1.mdlModelRef_getActive()), m_DSElemId);
        }

        /// <summary>
        /// Returns false and leaves the dictionary unchanged when there is no storage element, when
        /// the key exists and bUpdateIfExist is false, or when value is null; e.g. adding ("a","2")
        /// over ("a","1") with bUpdateIfExist false fails and "a" stays "1".
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddKeyValuePair(string key, string value, [MarshalAs(UnmanagedType.U1)]bool bUpdateIfExist)
        {
            if (!HasStorageElement())
                return false;
            if (m_dict.ContainsKey(key) && !bUpdateIfExist)
                return false;
            if (null == value)
                return false;

            m_dict[key] = value;

            UpdateDictionaryXAtt();

            return true;
        }

        /// <summary>
        /// Does nothing for a missing key or without a storage element, so UpdateDictionaryXAtt
        /// runs only after an actual removal.
        /// </summary>
        public void RemoveKeyValuePair(string key)
        {
            if (HasStorageElement() && m_dict.ContainsKey(key))
            {
                m_dict.Remove(key);

                UpdateDictionaryXAtt();
            }
        }

        // returns null if key is not found
        public string GetValueForKey(string key)
        {
            // Reads only the in-memory dictionary and works without a storage element.
            if (!m_dict.ContainsKey(key))
                return null;
            else
            {
                return m_dict[key];
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ContainsKey(string key)
        {
            return m_dict.ContainsKey(key);
        }

        public void ClearAllKeyValuePairs()
        {
            if (HasStorageElement())
            {
                string currentKey;
                List<string> listOfKeysToRemove = new List<string>();
                // Keys are gathered first and removed in a second pass so the dictionary is not
                // changed while its key enumerator is in use.
                Dictionary<string, string>.KeyCollection.Enumerator keysEnum= m_dict.Keys.GetEnumerator();

                while(keysEnum.MoveNext())
                {
                    currentKey = keysEnum.Current;
                    // A key is special only with "__" at both ends: "__ProductName__" is kept,
                    // while "__Draft" or "Draft__" is removed.
                    if (!currentKey.StartsWith(SPECIAL_XATT_IDENT) || !currentKey.EndsWith(SPECIAL_XATT_IDENT))
                    {
                        listOfKeysToRemove.Add(currentKey);
                    }
                }
                List<string>.Enumerator removeKeyEnum =  listOfKeysToRemove.GetEnumerator();
                while (removeKeyEnum.MoveNext())
                {
                    currentKey = removeKeyEnum.Current;
                    m_dict.Remove(currentKey);
                }

                UpdateDictionaryXAtt();
            }
        }

        public IList<string> GetAllKeys([MarshalAs(UnmanagedType.U1)]bool bIncludeSpecial)
        {
            IList<string> list = new List<string>();
            
            string currentKey;
            for (Dictionary<string, string>.KeyCollection.Enumerator keysEnum = m_dict.Keys.GetEnumerator(); keysEnum.MoveNext();)
            {
                currentKey = keysEnum.Current;
                // Same special-key test as ClearAllKeyValuePairs; with bIncludeSpecial true every
                // key is returned.
                if (currentKey.StartsWith(SPECIAL_XATT_IDENT) &&
                    currentKey.EndsWith(SPECIAL_XATT_IDENT) &&
                    !bIncludeSpecial)
                    continue;
                else
                    list.Add(currentKey);
            }

            return list;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasStorageElement()
        {
            return (m_DSElemId != 0);
        }
        #endregion Public methods
    }
}
