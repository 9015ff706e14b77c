// Members of the ribbon data host, level and data-tree owner types that the ribbon add-in (013) calls. The ribbon
// definitions that the host keeps in a design library are not read here: a data host holds the instances imported
// into it, by class name.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionLineStyle
        {
        /// <summary>The line style number.</summary>
        public int Style { get { return Code; } }
        /// <summary>The model whose line style table names the style (none here).</summary>
        public DgnModel GetDefinitionModel () { return null; }
        }

    public partial class LevelHandle
        {
        /// <summary>The level's by-level line style (the solid style here).</summary>
        public LevelDefinitionLineStyle GetByLevelLineStyle () { return new LevelDefinitionLineStyle (0, null, null); }
        }

    public partial class LevelCache
        {
        /// <summary>The level of that id (deleted levels are not kept here, so the flag changes nothing).</summary>
        public LevelHandle GetLevel (uint levelId, bool includeDeleted) { return GetLevel (new LevelId (levelId)); }
        }

    public partial class RibbonDataHost
        {
        static readonly Dictionary<DgnFile, RibbonDataHost> s_hosts = new Dictionary<DgnFile, RibbonDataHost> ();
        readonly Dictionary<string, List<IECInstance>> m_instances = new Dictionary<string, List<IECInstance>> (StringComparer.OrdinalIgnoreCase);

        unsafe RibbonDataHost () : this ((DgnPlatform.RibbonDataHost*)null) { }

        /// <summary>The data host of a design file; made when asked to create, else null where the file has none.</summary>
        public static RibbonDataHost GetForFile (DgnFile file, bool create = true)
            {
            RibbonDataHost host;
            if (null == file)
                return null;
            if (!s_hosts.TryGetValue (file, out host) && create)
                s_hosts[file] = host = new RibbonDataHost ();
            return host;
            }

        /// <summary>The instances of the class held by the host.</summary>
        public IList<IECInstance> RetrieveAvailableInstances (string className)
            {
            List<IECInstance> list;
            return m_instances.TryGetValue (className, out list) ? list : new List<IECInstance> ();
            }

        /// <summary>The names of the instances of the class held by the host.</summary>
        public List<string> RetrieveAvailableItemNames (string className)
            {
            var names = new List<string> ();
            foreach (IECInstance instance in RetrieveAvailableInstances (className))
                names.Add (instance.InstanceId);
            return names;
            }

        /// <summary>The instance of the class with that name, or null.</summary>
        public IECInstance RetrieveSpecificInstance (string className, string name)
            {
            foreach (IECInstance instance in RetrieveAvailableInstances (className))
                if (string.Equals (instance.InstanceId, name, StringComparison.OrdinalIgnoreCase))
                    return instance;
            return null;
            }

        /// <summary>Whether the host holds any instance of the class (of any class where none is named).</summary>
        public bool AreRibbonDefinitionsAvailable (string className)
            {
            if (null != className)
                return RetrieveAvailableInstances (className).Count > 0;
            foreach (var list in m_instances.Values)
                if (list.Count > 0)
                    return true;
            return false;
            }

        /// <summary>Imports the ribbon items under an XML node; the number imported (reading ribbon XML is the host's, none here).</summary>
        public int ImportRibbonItemsFromXMLNode (System.Xml.XmlNode node) { return 0; }

        /// <summary>Drops what the host holds (its host element in the file).</summary>
        public void DeleteHostElement () { m_instances.Clear (); }
        }
    }

namespace Bentley.DgnPlatformNET.XDataTree
    {
    public partial class ECIXDataTreeOwner
        {
        /// <summary>The owner's label.</summary>
        public string Label { get; set; }
        /// <summary>Whether the owner holds data trees of the handler.</summary>
        public bool ContainsNodes (uint handlerId) { return false; }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnDocumentMoniker
        {
        /// <summary>A moniker for a file name, searched for in the path (the ribbon's new-file page).</summary>
        public static DgnDocumentMoniker CreateFromFileName (string fileName, string searchPath, bool forNewFile = true) { return CreateFromFileName (fileName, searchPath); }
        }
    }

namespace Bentley.DgnPlatformNET.XDataTree
    {
    public partial class DisposableXDataTreeNodesCollection
        {
        /// <summary>The child nodes of a parent node, for callers outside the platform.</summary>
        public DisposableXDataTreeNodesCollection (XDataTreeNode parentNode, bool ownsChildList = false) : this (parentNode) { }
        }
    }
