using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence
  {
  /// <summary>
  /// An element in a ChangeSet graph which has either an IECInstance or an IECRelationshipInstance
  /// </summary>
  internal class ChangeSetElement
    {
    internal ChangeSetElementState m_state;
    internal ChangeSetElementState m_originalState;
    internal IECInstance m_instance;
    internal IECInstance m_baseline;
    internal IECRelationshipInstanceCollection m_relationshipInstanceCollection;
    internal LinkedListNode<ChangeSetElement> m_stateListNode;

    internal Stack m_relationshipChangeStack = new Stack ();

    /// <summary>
    /// Registers a property value as having been changed
    /// </summary>
    public void AddChangedProperty (IECPropertyValue changedProperty)
      {
      // A linear Contains check on a List keeps each property value listed at most once while
      // preserving the order of first registration; duplicates are silently ignored.
      if (!m_propertiesChanged.Contains (changedProperty))
        {
        m_propertiesChanged.Add (changedProperty);
        }
      }

    /// <summary>
    /// Gets the properties changed for this instance
    /// </summary>
    public IEnumerable<IECPropertyValue> ChangedProperties
      {
      get
        {
        // Returns the live list rather than a copy, so later additions or a clear show through to
        // any enumeration still in progress.
        return m_propertiesChanged;
        }
      }

    /// <summary>
    /// Clears the collection of changed property values
    /// </summary>
    public void ClearChangedProperties()
      {
      m_propertiesChanged.Clear();
      }

    List<IECPropertyValue> m_propertiesChanged = new List<IECPropertyValue>();
    }
  }
