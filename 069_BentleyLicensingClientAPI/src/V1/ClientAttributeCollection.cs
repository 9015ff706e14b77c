/*
 * Holds keyed attributes with a value and metadata, at most one entry per key, plus five host
 * properties that are set directly. AddOrUpdate replaces an entry by removing its key and
 * appending the new one. Count, the key array and ToList cover only the keyed entries, not the
 * host properties. ToList and GetClientAttributeKeys return new collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// The attribute bag a licence start sends: the host's fixed properties and keyed entries, kept
    /// in the order they were first added. ToList hands the keyed entries to the service call.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ClientAttributeCollection : IClientAttributeCollection
    {
        private readonly List<IClientAttribute> m_attributes = new List<IClientAttribute>();

        public string OSVersion { get; set; }
        public Architecture Architecture { get; set; }
        public string Locale { get; set; }
        public PlatformType PlatformType { get; set; }
        public string PlatformVersion { get; set; }

        public bool AddOrUpdate(IClientAttribute clientAttribute)
        {
            // A null attribute, or one with a null or empty key, is rejected with false and
            // nothing changes.
            if (clientAttribute == null || string.IsNullOrEmpty(clientAttribute.Key))
                return false;
            // Removing first keeps one entry per key, so an update moves that key to the end of
            // the order.
            Remove(clientAttribute.Key);
            m_attributes.Add(clientAttribute);
            return true;
        }

        public bool AddOrUpdate(string key, string value, string metadata)
        {
            return AddOrUpdate(new Attribute { Key = key, Value = value, Metadata = metadata });
        }

        public bool Remove(string key)
        {
            // Returns false when no entry had the key.
            return m_attributes.RemoveAll(a => a.Key == key) > 0;
        }

        public void Clear()
        {
            m_attributes.Clear();
        }

        public int Count()
        {
            return m_attributes.Count;
        }

        public IClientAttribute GetClientAttribute(string attributeKey)
        {
            // Returns null when no entry has the key.
            return m_attributes.Find(a => a.Key == attributeKey);
        }

        public string[] GetClientAttributeKeys()
        {
            return m_attributes.ConvertAll(a => a.Key).ToArray();
        }

        public List<IClientAttribute> ToList()
        {
            // The list is new, so adding to it or removing from it leaves this collection
            // unchanged; the attribute objects themselves are shared.
            return new List<IClientAttribute>(m_attributes);
        }

        private class Attribute : IClientAttribute
        {
            public string Key { get; set; }
            public string Value { get; set; }
            public string Metadata { get; set; }
        }
    }
}
