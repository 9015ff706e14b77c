using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using Bentley.DgnIndexer;

namespace DgnIndexer
{
    /// <summary>
    /// The window's status helper (the XAML resource "statusHelper"), not shipped with the part: written from its calls
    /// in MainWindow and FileSystemNode. It edits the indexing service's config file, which the service names through
    /// its contract (endpoint "DgnIndexingService" of App.config), asks the service to rescan or drop file types, and
    /// follows the service's state through the service control manager.
    /// </summary>
    public class StatusManager : INotifyPropertyChanged
    {
        public enum PathRelationShip { Identical, Child, Parent, Siblings, Unrelated }

        private const string ServiceName = "DgnIndexingService";
        private XmlDocument m_config = new XmlDocument();
        private string m_configLocation;
        private Timer m_refresh;
        private string m_status;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        private static T Call<T>(Func<IDgnIndexHarvestQueryService, T> call)
        {
            var factory = new ChannelFactory<IDgnIndexHarvestQueryService>(ServiceName);
            try { return call(factory.CreateChannel()); }
            finally { factory.Abort(); }
        }

        /// <summary>The service's state by its ServiceControllerStatus name; where no service control manager answers
        /// (as under Mono), Running when the service answers its contract, else Stopped.</summary>
        public string IndexingServiceStatus => m_status ?? (m_status = ReadServiceStatus());

        private static string ReadServiceStatus()
        {
            try
            {
                using (var controller = new ServiceController(ServiceName))
                    return controller.Status.ToString();
            }
            catch (NotImplementedException)
            {
                try { Call(s => s.GetStatus()); return ServiceControllerStatus.Running.ToString(); }
                catch (Exception e) when (e is CommunicationException || e is System.Net.Sockets.SocketException) { return ServiceControllerStatus.Stopped.ToString(); }
            }
        }

        public void StartRefresh(int interval) => m_refresh = new Timer(_ => { m_status = ReadServiceStatus(); OnPropertyChanged(nameof(IndexingServiceStatus)); }, null, 0, interval);

        public void ToggleServiceState()
        {
            using (var controller = new ServiceController(ServiceName))
            {
                if (ServiceControllerStatus.Running == controller.Status)
                    controller.Stop();
                else
                    controller.Start();
            }
        }

        /// <summary>The service's config file, found through the service's configuration.</summary>
        public XmlDocument GetServerConfigFile()
        {
            m_configLocation = Call(s => s.GetConfig()).Location;
            m_config = new XmlDocument();
            m_config.Load(m_configLocation);
            return m_config;
        }

        public void SaveConfigFile(XmlDocument document) => document.Save(m_configLocation);

        private XmlElement Section => (XmlElement)m_config.SelectSingleNode("//configuration//DgnIndexerSection");

        private XmlElement Child(XmlElement parent, string name) => parent[name] ?? (XmlElement)parent.AppendChild(m_config.CreateElement(name));

        public string DbLocation
        {
            get => m_config.SelectSingleNode("//configuration//DgnIndexerSection//DbLocation")?.InnerText;
            set { Child(Section, "DbLocation").InnerText = value; OnPropertyChanged(nameof(DbLocation)); }
        }

        private IEnumerable<XmlElement> DirectoryNodes => m_config.SelectNodes("//configuration//DgnIndexerSection//DirectoryList//Directory").Cast<XmlElement>();

        public string[] GetDirectoryList() => DirectoryNodes.Select(d => d["LocalDirectory"]?.InnerText).Where(d => !string.IsNullOrEmpty(d)).ToArray();

        public bool CanRescan => ServiceControllerStatus.Running.ToString() == IndexingServiceStatus && 0 < GetDirectoryList().Length;

        public void Rescan(string[] directories) => Call(s => { s.Rescan(directories); return 0; });

        /// <summary>Deletes the current file index and scans all indexed locations again.</summary>
        public void ReIndex()
        {
            if (File.Exists(DbLocation))
                File.Delete(DbLocation);
            Rescan(GetDirectoryList());
        }

        public void AddFileType(string fileType) => Child(Section, "FileTypes").AppendChild(m_config.CreateElement("Name")).InnerText = fileType;

        public void RemoveFileType(List<string> fileTypes)
        {
            foreach (XmlNode name in m_config.SelectNodes("//configuration//DgnIndexerSection//FileTypes/Name").Cast<XmlNode>().Where(n => fileTypes.Contains(n.InnerText)).ToList())
                name.ParentNode.RemoveChild(name);
            Call(s => { s.RemoveExtensions(fileTypes.ToArray()); return 0; });
        }

        private static bool IsUnder(string path, string root) => path.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);

        /// <summary>How path stands to the selected locations; a path above a selected one asks for its children to be listed.</summary>
        public PathRelationShip GetDirectoryRelationShip(ref bool initializeChildren, string path)
        {
            string[] selected = GetDirectoryList();
            if (selected.Any(s => string.Equals(s.TrimEnd(Path.DirectorySeparatorChar), path.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase)))
                return PathRelationShip.Identical;
            if (selected.Any(s => IsUnder(path, s)))
                return PathRelationShip.Child;
            if (selected.Any(s => IsUnder(s, path)))
            {
                initializeChildren = true;
                return PathRelationShip.Parent;
            }
            return PathRelationShip.Unrelated;
        }

        /// <summary>Selects a location (recursive, taking the place of the selected locations under it) or drops it and those under it.</summary>
        public void SelectDirectoryPath(string path, bool select)
        {
            foreach (XmlElement node in DirectoryNodes.Where(d => d["LocalDirectory"] != null && (string.Equals(d["LocalDirectory"].InnerText, path, StringComparison.OrdinalIgnoreCase) || IsUnder(d["LocalDirectory"].InnerText, path))).ToList())
                node.ParentNode.RemoveChild(node);
            if (!select)
                return;
            XmlElement directory = (XmlElement)Child(Section, "DirectoryList").AppendChild(m_config.CreateElement("Directory"));
            directory.AppendChild(m_config.CreateElement("LocalDirectory")).InnerText = path;
            directory.AppendChild(m_config.CreateElement("IsRecursive")).InnerText = "true";
        }
    }
}
