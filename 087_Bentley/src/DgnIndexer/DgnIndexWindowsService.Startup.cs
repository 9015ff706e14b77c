using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using Bentley.ECSystem.Extensibility;

namespace Bentley.DgnIndexer
{
    // The service's start, not shipped with the part: written from what OnStop stops (the WCF host, the directory
    // watcher, the extension directory). The shared configuration names the index database (ConnectionString) and
    // the config file (Location); each Directory node of the config gives LocalDirectory, UncName and IsRecursive as
    // child elements.
    public partial class DgnIndexWindowsService
    {
        private static DgnIndexWindowsService s_running;

        unsafe protected override void OnStart(string[] args)
        {
            ExtensionDirectory.Initialize();

            DgnIndexerConfig config = null;
            if (!GetShareConfig(ref config))
                throw new InvalidOperationException("The indexer configuration can't be read: " + GetConfigLocation());

            m_dirWatcher = JNRINDEX.CreateDirectoryWatcher(config.ConnectionString, config.ExtensionList);
            foreach (DirectoryMapEntry entry in config.DirectoryMap)
                JNRINDEX.AddDirectory(m_dirWatcher, entry.LocalDirectory, entry.IsRecursive);
            JNRINDEX.StartWatchingDirectories(m_dirWatcher);
            s_running = this;

            m_serviceHost = new ServiceHost(typeof(DgnIndexingService));
            m_serviceHost.Open();
        }

        /// <summary>The configuration from the config file; false where it can't be read.</summary>
        static internal bool GetShareConfig(ref DgnIndexerConfig config)
        {
            XmlNode dbNode = null;
            XmlNodeList directoryNodes = null;
            if (!GetConfigNodes(ref dbNode, ref directoryNodes))
                return false;

            var map = new List<DirectoryMapEntry>();
            foreach (XmlNode node in directoryNodes)
                map.Add(new DirectoryMapEntry
                {
                    LocalDirectory = node["LocalDirectory"]?.InnerText,
                    UncName = node["UncName"]?.InnerText,
                    IsRecursive = "true" == node["IsRecursive"]?.InnerText
                });
            config = new DgnIndexerConfig { ConnectionString = dbNode.InnerText, Location = GetConfigLocation(), DirectoryMap = map.ToArray(), ExtensionList = GetExtensionList().ToArray(), Version = 1 };
            return true;
        }

        static unsafe internal int QueueLength() => null == s_running ? 0 : JNRINDEX.GetQueueLength(s_running.m_dirWatcher);

        static unsafe internal void Rescan(string[] dirList) => JNRINDEX.Rescan(s_running.m_dirWatcher, dirList);

        static unsafe internal void RemoveExtensions(string[] extList) => JNRINDEX.RemoveExtensions(s_running.m_dirWatcher, extList);
    }

    public partial class DgnIndexingService
    {
        public virtual DgnIndexerStatus GetStatus() => new DgnIndexerStatus { QueueLength = DgnIndexWindowsService.QueueLength() };

        public virtual void Rescan(string[] dirList) => DgnIndexWindowsService.Rescan(dirList);

        public virtual void RemoveExtensions(string[] extList) => DgnIndexWindowsService.RemoveExtensions(extList);
    }
}
