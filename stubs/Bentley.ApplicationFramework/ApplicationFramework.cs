// Stands in for the plant host's application framework (Bentley.ApplicationFramework, .Interfaces, .Events) that the
// plant modeller API (012) builds on: named tool-state values in a container, and the property container over one EC
// instance that tells when the instance is replaced. No window or tool is shown.
using System;
using System.Collections.Generic;
using Bentley.ApplicationFramework.Events;
using Bentley.ApplicationFramework.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ApplicationFramework.Interfaces
{
    /// <summary>A named value of the active tool's settings.</summary>
    public partial interface IToolStateInstance
    {
        string Identifier { get; set; }
        string DisplayString { get; set; }
        string Value { get; set; }
        event EventHandler<ToolStateInstanceValueChangedEventArgs> ToolStateInstanceValueChanged;
    }

    /// <summary>The tool-state values by name; the indexer gives null for a name not held.</summary>
    public partial interface IToolStateInstanceContainer
    {
        IToolStateInstance this[string identifier] { get; }
        void Add(string identifier, IToolStateInstance instance);
        void Remove(string identifier);
    }

    public partial interface IPropertyContainerSerialization
    {
    }

    public partial interface IPropertyContainer : IDisposable
    {
        IECInstance Instance { get; set; }
        IPropertyContainerSerialization Serialization { get; set; }
    }
}

namespace Bentley.ApplicationFramework.Events
{
    public partial class ToolStateInstanceValueChangedEventArgs : EventArgs
    {
        public ToolStateInstanceValueChangedEventArgs(string identifier, string value) { Identifier = identifier; Value = value; }
        public string Identifier { get; private set; }
        public string Value { get; private set; }
    }

    public partial class ECInstanceChangedEventArgs : EventArgs
    {
        public ECInstanceChangedEventArgs(IECInstance instance) { Instance = instance; }
        public IECInstance Instance { get; private set; }
    }
}

namespace Bentley.ApplicationFramework
{
    /// <summary>A property container over one EC instance of a class; setting another instance raises ECInstanceChanged.</summary>
    public partial class ECPropertyContainer : IPropertyContainer
    {
        IECInstance m_instance;

        public ECPropertyContainer(string className) { ClassName = className; }

        public string ClassName { get; private set; }
        public IECSchema ECSchema { get; set; }
        public virtual IPropertyContainerSerialization Serialization { get; set; }
        public event EventHandler<ECInstanceChangedEventArgs> ECInstanceChanged;

        public IECInstance Instance
        {
            get { return m_instance; }
            set
            {
                bool changed = !ReferenceEquals(m_instance, value) && null != m_instance && null != value;
                m_instance = value;
                if (changed && null != ECInstanceChanged)
                    ECInstanceChanged(this, new ECInstanceChangedEventArgs(value));
            }
        }

        public virtual void Dispose() { }
    }
}
