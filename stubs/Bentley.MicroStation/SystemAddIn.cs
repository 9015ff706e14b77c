// Stands in for the CAD host's add-in API members that the civil element-handler add-in (056) calls: the add-in's
// Dispose, the host's own system add-in (whose lifetime add-in objects may be tied to) and the presentation filters
// registered with the property manager.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.UI;
using Bentley.ResourceManagement;

namespace Bentley.MicroStation
    {
    public abstract partial class AddIn : IDisposable
        {
        /// <summary>Releases the add-in; the host calls it when the add-in is unloaded for good.</summary>
        public virtual void Dispose ()
            {
            }
        }

    /// <summary>The host's own add-in, loaded for the whole session: what is tied to its lifetime lives as long as the session.</summary>
    public partial class SystemAddIn : IMatchLifetime
        {
        private static readonly SystemAddIn s_instance = new SystemAddIn ();
        private readonly LifetimeCollection m_disposables = new LifetimeCollection ();

        public static SystemAddIn Instance { get { return s_instance; } }

        public LifetimeCollection Disposables { get { return m_disposables; } }
        }
    }

namespace Bentley.Properties
    {
    public partial class PropertyManager
        {
        private readonly ECFilterList m_propertyFilters = new ECFilterList ();

        /// <summary>The presentation filters the property panes ask about each property they show.</summary>
        public ECFilterList PropertyFilters { get { return m_propertyFilters; } }
        }
    }
