/*
 * Gives process-wide access to one DefinitionStorage through a lazily created singleton and
 * forwards every lookup, edit and save to it. The first read of Instance also builds a storage
 * from the default path. LoadDefinition, reachable only through Instance, then replaces that
 * storage, and any unsaved changes it held are dropped. Lookups and enumeration return copies, so
 * edits reach the file only through Add or Update followed by SaveChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Bentley.Exceptions;
using Bentley.ECSystem.Configuration;

namespace Bentley.ECExchange
{
    public class DefinitionManager : IEnumerable
    {
        private static DefinitionManager m_instance;
        private static DefinitionStorage m_definitionStorage;

        private DefinitionManager()
        {
        }

        public static DefinitionManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DefinitionManager();
                    m_definitionStorage = new DefinitionStorage();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// A null file name makes the new storage fall back to default file resolution.
        /// </summary>
        public void LoadDefinition(string definitionFileName)
        {
            if (definitionFileName != null)
            {
                m_definitionStorage = new DefinitionStorage(definitionFileName);
            }
            else
            {
                m_definitionStorage = new DefinitionStorage();
            }
        }

        public int DefinitionCount
        {
            get
            {
                return m_definitionStorage.Count;
            }
        }

        /// <summary>
        /// Yields clones of the stored definitions, not the stored instances.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_definitionStorage.GetEnumerator();
        }

        public bool Contains(Guid id)
        {
            return m_definitionStorage.Contains(id);
        }

        public bool Contains(string definitionName)
        {
            return m_definitionStorage.Contains(definitionName);
        }

        public Definition this[Guid id]
        {
            get { return m_definitionStorage[id]; }
        }

        public Definition this[string definitionName]
        {
            get { return m_definitionStorage[definitionName]; }
        }

        public void Add(Definition definition)
        {
            m_definitionStorage.Add(definition);
        }

        public void Remove(Guid id)
        {
            m_definitionStorage.Remove(id);
        }

        public void Update(Definition definition)
        {
            m_definitionStorage.Update(definition);
        }

        public void SaveChanges()
        {
            m_definitionStorage.SaveChanges();
        }
    }
}
