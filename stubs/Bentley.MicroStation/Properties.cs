// Stands in for the CAD host's property system (Bentley.Properties): the base of an element property enabler,
// which gives elements' properties as EC instances of its schema, the manager the enablers register with, and the
// attribute by which the host creates a class when it loads the class's assembly.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.Internal.MicroStation.Elements;

namespace Bentley.Properties
    {
    /// <summary>The host creates one instance of a class so marked when it loads the class's assembly.</summary>
    [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
    public partial class InstanceOnLoadAttribute : Attribute
        {
        }

    public abstract partial class BaseElementPropertyEnabler
        {
        protected BaseElementPropertyEnabler (string name, string shortName)
            {
            Name = name;
            ShortName = shortName;
            }

        public string Name { get; private set; }

        public string ShortName { get; private set; }

        /// <summary>The schema of the instances the enabler gives.</summary>
        public abstract IECSchema Schema { get; }
        }

    public partial class PropertyManager
        {
        private static readonly PropertyManager s_instance = new PropertyManager ();
        private readonly List<BaseElementPropertyEnabler> m_elementPropertyEnablers = new List<BaseElementPropertyEnabler> ();

        public static PropertyManager Instance { get { return s_instance; } }

        public void AddElementPropertyEnabler (BaseElementPropertyEnabler enabler)
            {
            m_elementPropertyEnablers.Add (enabler);
            }

        /// <summary>The enablers registered with the host, in the order they registered.</summary>
        public IList<BaseElementPropertyEnabler> ElementPropertyEnablers { get { return m_elementPropertyEnablers.AsReadOnly (); } }

        /// <summary>Whether the element is a part of a component that can't be changed: never, in the stand-in file (no components).</summary>
        public static bool UnmodifiableComponent (Element element)
            {
            return false;
            }
        }
    }
