using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Bentley.UI.Controls.WinForms.GroupPanel
    {
    /// <summary>
    /// Settings persisted for a GroupPanel.
    /// </summary>
    internal sealed class GroupPanelSettings : ICloneable
        {
        /// <summary>
        /// Loads the GroupPanelSettings from the XmlReader.
        /// </summary>
        /// <param name="xreader">The <see cref="XmlReader">XmlReader</see>.</param>
        public static GroupPanelSettings CreateFromXml(XmlReader xreader)
            {
            // The reader must sit on a GroupPanel start tag, and on return it is past that
            // element. A missing State or Visible attribute makes the parse calls throw. State
            // must name a GroupDisplayState exactly as ToString writes it, while Visible accepts
            // "True" or "False" in any case. Any of these exceptions during Load turns the file
            // into ".bad".
            if (!xreader.IsStartElement("GroupPanel"))
                throw new InvalidOperationException("Expected GroupPanel element.");
            string panelKey = xreader.GetAttribute("Key");
            GroupDisplayState displayState = (GroupDisplayState) Enum.Parse(typeof(GroupDisplayState), xreader.GetAttribute("State"));
            bool isVisible = Boolean.Parse(xreader.GetAttribute("Visible"));
            string customData = null;
            // A non-empty element must hold exactly one CustomData child and nothing else.
            if (!xreader.IsEmptyElement)
                {
                xreader.ReadStartElement();
                if (!xreader.IsStartElement("CustomData"))
                    throw new InvalidOperationException("Expected CustomData element.");
                // ReadElementContentAsString returns the CDATA written by WriteToXml as plain
                // text.
                customData = xreader.ReadElementContentAsString();
                xreader.ReadEndElement();
                }
            else
                xreader.ReadStartElement();
            return new GroupPanelSettings(panelKey, displayState, isVisible, customData);
            }

        private string m_persistentSettingsKey;
        private GroupDisplayState m_displayState;
        private bool m_isVisible;
        private string m_customPersistentData;

        /// <summary>
        /// Gets or sets the persistent settings key.
        /// </summary>
        public string PersistentSettingsKey
            {
            get
                {
                return this.m_persistentSettingsKey;
                }
            set
                {
                // Settings without a key cannot exist, because the constructors throw
                // ArgumentException for a null or empty key.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("Cannot be null or empty.", "value");
                this.m_persistentSettingsKey = value;
                }
            }

        /// <summary>
        /// Gets or sets the display state.
        /// </summary>
        public GroupDisplayState DisplayState
            {
            get
                {
                return this.m_displayState;
                }
            set
                {
                this.m_displayState = value;
                }
            }

        /// <summary>
        /// Gets or sets whether this GroupPanel is visible.
        /// </summary>
        public bool IsVisible
            {
            get
                {
                return this.m_isVisible;
                }
            set
                {
                this.m_isVisible = value;
                }
            }

        /// <summary>
        /// Gets or sets the custom persistent data string.
        /// </summary>
        public string CustomPersistentData
            {
            get
                {
                return this.m_customPersistentData;
                }
            set
                {
                this.m_customPersistentData = value;
                }
            }

        /// <summary>
        /// Initializes a new instance of the GroupPanelSettings class.
        /// </summary>
        /// <param name="persistentSettingsKey">The persistent settings key.</param>
        /// <param name="displayState">The display state.</param>
        /// <param name="isVisible">Indicates whether the group panel is visible.</param>
        /// <param name="customPersistentData">Additional persisted data.</param>
        public GroupPanelSettings(string persistentSettingsKey, GroupDisplayState displayState, bool isVisible, string customPersistentData)
            {
            this.PersistentSettingsKey = persistentSettingsKey;
            this.DisplayState = displayState;
            this.IsVisible = isVisible;
            this.CustomPersistentData = customPersistentData;
            }

        /// <summary>
        /// Initializes a new instance of the GroupPanelSettings class from the GroupPanel.
        /// </summary>
        /// <param name="groupPanel">The group panel.</param>
        public GroupPanelSettings(GroupPanel groupPanel)
            : this(groupPanel.PersistentSettingsKey, groupPanel.DisplayState, groupPanel.Visible, null)
            {
            }

        /// <summary>
        /// Clones a new instance of the GroupPanelSettings class.
        /// </summary>
        public object Clone()
            {
            // String.Clone returns the same instance. The copy is independent only because strings
            // are immutable.
            string cloneKey = (null != this.PersistentSettingsKey) ? (string)this.PersistentSettingsKey.Clone() : null;
            string cloneData = (null != this.CustomPersistentData) ? (string)this.CustomPersistentData.Clone() : null;
            return new GroupPanelSettings(cloneKey, this.DisplayState, this.IsVisible, cloneData);
            }

        /// <summary>
        /// Saves the GroupPanelSettings to the XmlWriter.
        /// </summary>
        /// <param name="xwriter">The <see cref="XmlWriter">XmlWriter</see>.</param>
        public void WriteToXml(XmlWriter xwriter)
            {
            xwriter.WriteStartElement("GroupPanel");
                xwriter.WriteAttributeString("Key", this.PersistentSettingsKey);
                xwriter.WriteAttributeString("State", DisplayState.ToString());
                xwriter.WriteAttributeString("Visible", IsVisible.ToString());
                // Null or empty data writes no CustomData element, so an empty string reads back
                // as null.
                if (!String.IsNullOrEmpty(this.CustomPersistentData))
                    {
                    xwriter.WriteStartElement("CustomData");
                    xwriter.WriteCData(this.CustomPersistentData);
                    xwriter.WriteEndElement();
                    }
            xwriter.WriteEndElement();
            }
        }

    /// <summary>
    /// Settings persisted for a GroupPanelContainer.
    /// </summary>
    internal sealed class GroupPanelContainerSettings : ICloneable
        {
        /// <summary>
        /// Loads the GroupPanelContainerSettings from the XmlReader.
        /// </summary>
        /// <param name="xreader">The <see cref="XmlReader">XmlReader</see>.</param>
        public static GroupPanelContainerSettings CreateFromXml(XmlReader xreader)
            {
            // The reader must sit on a GroupPanelContainer start tag, and on return it is past
            // that element. A missing Key makes the constructor throw ArgumentException.
            if (!xreader.IsStartElement("GroupPanelContainer"))
                throw new InvalidOperationException("Expected GroupPanelContainer element.");
            string containerKey = xreader.GetAttribute("Key");
            GroupPanelContainerSettings containerSettings = null;
            if (!xreader.IsEmptyElement)
                {
                xreader.ReadStartElement();
                // Children may come in any order. A repeated CustomData replaces the earlier one.
                while (XmlNodeType.EndElement != xreader.NodeType)
                    {
                    if (xreader.IsStartElement("CustomData"))
                        {
                        if (null == containerSettings)
                            containerSettings = new GroupPanelContainerSettings(containerKey, xreader.ReadElementContentAsString());
                        else
                            containerSettings.CustomPersistentData = xreader.ReadElementContentAsString();
                        }
                    else if (xreader.IsStartElement("GroupPanels"))
                        {
                        xreader.ReadStartElement();
                        // Each pass consumes one GroupPanel. Any other child here makes
                        // GroupPanelSettings.CreateFromXml throw.
                        while (XmlNodeType.EndElement != xreader.NodeType)
                            {
                            if (null == containerSettings)
                                containerSettings = new GroupPanelContainerSettings(containerKey, null);
                            containerSettings.GroupPanels.Add(GroupPanelSettings.CreateFromXml(xreader));
                            }
                        xreader.ReadEndElement();
                        }
                    else
                        throw new InvalidOperationException("Unexpected content in GroupPanelContainer element.");
                    }
                xreader.ReadEndElement();
                }
            else
                xreader.ReadStartElement();
            // A container with no children, or an empty element, still yields settings carrying
            // its key.
            if (null == containerSettings)
                containerSettings = new GroupPanelContainerSettings(containerKey, null);
            return containerSettings;
            }

        private string m_persistentSettingsKey;
        private string m_customPersistentData;
        private List<GroupPanelSettings> m_groupPanels;

        /// <summary>
        /// Gets or sets the persistent settings key.
        /// </summary>
        public string PersistentSettingsKey
            {
            get
                {
                return this.m_persistentSettingsKey;
                }
            set
                {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("Cannot be null or empty.", "value");
                this.m_persistentSettingsKey = value;
                }
            }

        /// <summary>
        /// Gets or sets the custom persistent data string.
        /// </summary>
        public string CustomPersistentData
            {
            get
                {
                return this.m_customPersistentData;
                }
            set
                {
                this.m_customPersistentData = value;
                }
            }

        /// <summary>
        /// Gets or sets the list of group panel settings objects.
        /// </summary>
        public List<GroupPanelSettings> GroupPanels
            {
            get
                {
                return this.m_groupPanels;
                }
            set
                {
                this.m_groupPanels = value;
                }
            }

        /// <summary>
        /// Initializes a new instance of the GroupPanelContainerSettings class.
        /// </summary>
        /// <param name="persistedSettingsKey">The persisted settings key.</param>
        /// <param name="customPersistentData">Additional persisted data.</param>
        public GroupPanelContainerSettings(string persistedSettingsKey, string customPersistentData)
            {
            this.PersistentSettingsKey = persistedSettingsKey;
            this.CustomPersistentData = customPersistentData;
            this.m_groupPanels = new List<GroupPanelSettings>();
            }

        /// <summary>
        /// Initializes a new instance of the GroupPanelContainerSettings class from a GroupPanelContainer.
        /// </summary>
        /// <param name="gpContainer">The group panel container.</param>
        public GroupPanelContainerSettings(GroupPanelContainer gpContainer)
            : this(gpContainer.PersistentSettingsKey, null)
            {
            GroupPanelSettings gpSettings;
            foreach (GroupPanel gp in gpContainer.GroupPanels)
                {
                // GroupPanelSettings rejects an empty key, so such panels cannot be stored.
                if (String.IsNullOrEmpty(gp.PersistentSettingsKey))
                    continue;  // skip GroupPanels that do not have a persistent settings key
                gpSettings = new GroupPanelSettings(gp);
                // A control reports Visible false while its parent is hidden, so a hidden
                // container's panels would all read as hidden. True is recorded instead.
                if (!gpContainer.Visible)
                    gpSettings.IsVisible = true;  // all children visible is the default
                this.m_groupPanels.Add(gpSettings);
                }
            }

        /// <summary>
        /// Initializes a new copy-and-updated instance of the GroupPanelContainerSettings class.
        /// </summary>
        /// <param name="previousSettings">The previous settings.</param>
        /// <param name="gpContainer">The group panel container.</param>
        public GroupPanelContainerSettings(GroupPanelContainerSettings previousSettings, GroupPanelContainer gpContainer)
            : this(gpContainer)
            {
            // The base constructor always leaves CustomPersistentData null, so the previous
            // container data is carried over whenever it exists.
            if (null == this.CustomPersistentData && null != previousSettings.CustomPersistentData)
                this.CustomPersistentData = (string) previousSettings.CustomPersistentData.Clone();
            GroupPanelSettings gpSettings;
            int insertIdx;
            for (int idx = 0; idx < previousSettings.m_groupPanels.Count; idx++)
                {
                GroupPanelSettings previousGPSettings = previousSettings.m_groupPanels[idx];
                gpSettings = this.m_groupPanels.Find(delegate(GroupPanelSettings gps)
                    { return gps.PersistentSettingsKey == previousGPSettings.PersistentSettingsKey; });
                if (null != gpSettings)
                    {
                    // found a match so update this GroupPanelSettings
                    if (null != previousGPSettings.CustomPersistentData)
                        gpSettings.CustomPersistentData = (string) previousGPSettings.CustomPersistentData.Clone();
                    // For a hidden container the stored visibility replaces the forced true, since
                    // the panels' own values do not reflect their setting then.
                    if (!gpContainer.Visible)
                        gpSettings.IsVisible = previousGPSettings.IsVisible;
                    }
                else
                    {
                    // inserting at same index doesn't work...we have to try to find
                    // the closest matching sibling to keep it near...
                    insertIdx = this.DetermineBestInsertIndex(previousSettings.m_groupPanels, this.m_groupPanels, idx);
                    // Previous entries with no current panel are kept, so settings for panels that
                    // are absent right now survive the save. They go in as the same objects, not
                    // copies. Later lookups see earlier insertions, so consecutive absent entries
                    // keep their order. Example: with previous [A, B, C] and current [A, C], B
                    // goes after A, giving [A, B, C].
                    if (-1 != insertIdx)
                        this.m_groupPanels.Insert(insertIdx, previousGPSettings);
                    else
                        this.m_groupPanels.Add(previousGPSettings);
                    }
                }
            }

        /// <summary>
        /// Clones a new instance of the GroupPanelContainerSettings class.
        /// </summary>
        public object Clone()
            {
            string cloneKey = (null != this.PersistentSettingsKey) ? (string) this.PersistentSettingsKey.Clone() : null;
            string cloneData = (null != this.CustomPersistentData) ? (string) this.CustomPersistentData.Clone() : null;
            GroupPanelContainerSettings clone = new GroupPanelContainerSettings(cloneKey, cloneData);
            foreach (GroupPanelSettings gps in this.GroupPanels)
                clone.m_groupPanels.Add((GroupPanelSettings) gps.Clone());
            return clone;
            }

        /// <summary>
        /// Gets the group panel settings for the specified group panel.
        /// </summary>
        /// <param name="groupPanel">The group panel.</param>
        internal GroupPanelSettings GetSettingsForGroupPanel(GroupPanel groupPanel)
            {
            // Keys are compared with ordinal, case-sensitive equality. Null is returned when none
            // matches.
            return this.m_groupPanels.Find(delegate(GroupPanelSettings gpSettings)
                { return gpSettings.PersistentSettingsKey == groupPanel.PersistentSettingsKey; });
            }

        /// <summary>
        /// Saves the GroupPanelContainerSettings to the XmlWriter.
        /// </summary>
        /// <param name="xwriter">The <see cref="XmlWriter">XmlWriter</see>.</param>
        public void WriteToXml(XmlWriter xwriter)
            {
            xwriter.WriteStartElement("GroupPanelContainer");
                xwriter.WriteAttributeString("Key", this.PersistentSettingsKey);
                if (!String.IsNullOrEmpty(this.CustomPersistentData))
                    {
                    xwriter.WriteStartElement("CustomData");
                    xwriter.WriteCData(this.CustomPersistentData);
                    xwriter.WriteEndElement();
                    }
                if (this.GroupPanels.Count > 0)
                    {
                    xwriter.WriteStartElement("GroupPanels");
                    foreach (GroupPanelSettings gpSettings in this.GroupPanels)
                        gpSettings.WriteToXml(xwriter);
                    xwriter.WriteEndElement();
                    }
            xwriter.WriteEndElement();
            }

        /// <summary>
        /// Determines the best index to insert a GroupPanelSettings not contained in the new
        /// list, that was found in the previous list.
        /// </summary>
        /// <param name="previousList">The previous list.</param>
        /// <param name="newList">The new list.</param>
        /// <param name="indexOfItemInPreviousList">The previous list item index.</param>
        private int DetermineBestInsertIndex(List<GroupPanelSettings> previousList, List<GroupPanelSettings> newList, int indexOfItemInPreviousList)
            {
            // try to find closest item before indexOfItemInPreviousList...try to find this item in the new list
            // and return its negih index+1 on success...
            int gvIdx;
            // The nearest earlier previous entry found in the new list wins, and the item is
            // inserted after it. Failing that, the nearest later one wins, and the item is
            // inserted before it. When none matches, -1 is returned and the caller appends.
            // Example: with previous [X, A] and new [A], X has no predecessor and A follows it at
            // index 0, so X goes in at 0.
            for (int prevIdx = indexOfItemInPreviousList - 1; prevIdx >= 0; prevIdx--)
                {
                gvIdx = newList.FindIndex(delegate(GroupPanelSettings gps)
                    { return gps.PersistentSettingsKey == previousList[prevIdx].PersistentSettingsKey; });
                if (-1 != gvIdx)
                    return (gvIdx + 1);  // insert after previous item...
                }
            // sigh...try to find the closest after indexOfItemInPreviousList...
            for (int prevIdx = indexOfItemInPreviousList + 1; prevIdx < previousList.Count; prevIdx++)
                {
                gvIdx = newList.FindIndex(delegate(GroupPanelSettings gps)
                    { return gps.PersistentSettingsKey == previousList[prevIdx].PersistentSettingsKey; });
                if (-1 != gvIdx)
                    return gvIdx;  // insert before next item...
                }
            return -1;  // trashed already...hope it should be the last one in a list...
            }
        }

    /// <summary>
    /// Manages GroupPanel persistent settings.
    /// </summary>
    public sealed class PersistentSettingsManager : IDisposable
        {
        /// <summary>
        /// Null until ConfigureInstance receives a non-empty path.
        /// </summary>
        private static PersistentSettingsManager s_instance;

        /// <summary>
        /// Gets whether settings exist.
        /// </summary>
        public static bool SettingsExist
            {
            get
                {
                return null != s_instance;
                }
            }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static PersistentSettingsManager Instance
            {
            get
                {
                return s_instance;
                }
            }

        /// <summary>
        /// Configures the singleton instance.
        /// </summary>
        public static void ConfigureInstance(string filePath)
            {
            // changing the file path causes the loaded contents to be discarded...
            if (null != s_instance && s_instance.m_filePath == filePath)
                return;  // nothing to do (file path not changed)
            if (null != s_instance)
                s_instance.Dispose();  // disposing saves to the file
            // An empty path leaves no manager, so SettingsExist becomes false and Instance returns
            // null.
            if (String.IsNullOrEmpty(filePath))
                {
                s_instance = null;
                return;
                }
            // The constructor loads the new file at once. Paths are compared as plain strings, so
            // another spelling of the same file counts as a change: the file is saved and then
            // reloaded.
            s_instance = new PersistentSettingsManager(filePath);
            }

        private static string CreateFileCommentHeader()
            {
            StringBuilder sb = new StringBuilder(Environment.NewLine);
            sb.Append("- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -");
            sb.Append(Environment.NewLine);
            sb.Append("Group Panel Persistent Settings Repository");
            sb.Append(Environment.NewLine);
            sb.Append("- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("**** MODIFIYING THIS FILE MAY RENDER IT INVALID AND/OR CAUSE UNEXPECTED SIDE EFFECTS ****");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("If this file cannot be parsed, it will be renamed to have a \".bad\" file extension.");
            sb.Append(Environment.NewLine);
            sb.Append("This means that the default (blank) settings will then be used.");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("Format:");
            sb.Append(Environment.NewLine);
            sb.Append("  <GroupPanelPersistentSettings>");
            sb.Append(Environment.NewLine);
            sb.Append("    <GroupPanelContainer Key=\"...\">");
            sb.Append(Environment.NewLine);
            sb.Append("      <CustomData>...</CustomData>");
            sb.Append(Environment.NewLine);
            sb.Append("      <GroupPanels>");
            sb.Append(Environment.NewLine);
            sb.Append("        <GroupPanel Key=\"...\" State=\"[Open|Closed]\" Visible=\"[True|False]\">");
            sb.Append(Environment.NewLine);
            sb.Append("          <CustomData>...</CustomData>");
            sb.Append(Environment.NewLine);
            sb.Append("        </GroupPanel>");
            sb.Append(Environment.NewLine);
            sb.Append("      </GroupPanels>");
            sb.Append(Environment.NewLine);
            sb.Append("    </GroupPanelContainer>");
            sb.Append(Environment.NewLine);
            sb.Append("  </GroupPanelPersistentSettings>");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("  * Sequence of GroupPanel elements within GroupPanels element implies order.");
            sb.Append(Environment.NewLine);
            sb.Append("- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -");
            sb.Append(Environment.NewLine);
            return sb.ToString();
            }

        private string m_filePath;
        private bool m_isDisposed;
        private Dictionary<string, GroupPanelContainerSettings> m_gpContainerSettings;

        /// <summary>
        /// Initializes a new instance of the PersistentSettingsManager class.
        /// </summary>
        /// <param name="filePath">The file path for persisted settings.</param>
        private PersistentSettingsManager(string filePath)
            {
            if (String.IsNullOrEmpty(filePath))
                throw new ArgumentException("Cannot be null or empty.", "filePath");
            this.m_filePath = filePath;
            this.m_isDisposed = false;
            this.m_gpContainerSettings = new Dictionary<string, GroupPanelContainerSettings>();
            this.Load();
            }

        /// <summary>
        /// Cleans up an instance of the <see cref="PersistentSettingsManager"/> class, and commits pending saves.
        /// </summary>
        ~PersistentSettingsManager()
            {
            // The finalizer passes false, which skips Save. Settings reach the file only through
            // Dispose(), Save, or ConfigureInstance switching files.
            this.Dispose(false);
            }

        /// <summary>
        /// Commits pending saves, and releases resources.
        /// </summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Commits pending saves, and releases resources.
        /// </summary>
        /// <param name="alsoDisposeManagedResources">if set to <c>true</c> commit saved settings and releases the managed resources.</param>
        public void Dispose(bool alsoDisposeManagedResources)
            {
            // Repeated calls do nothing, so disposal saves at most once.
            if (this.m_isDisposed)
                return;
            if (alsoDisposeManagedResources)
                {
                // commit saved settings to file...
                this.Save();
                }
            this.m_isDisposed = true;
            }

        /// <summary>
        /// Removes persistent settings for the specified GroupPanelContainer.
        /// </summary>
        /// <param name="gpContainer">The group panel container.</param>
        public void RemoveSettingsForGroupPanelContainer(GroupPanelContainer gpContainer)
            {
            if (null == gpContainer || String.IsNullOrEmpty(gpContainer.PersistentSettingsKey)
                || !this.m_gpContainerSettings.ContainsKey(gpContainer.PersistentSettingsKey))
                return;
            // Only the in-memory entry is removed. The file changes at the next Save.
            this.m_gpContainerSettings.Remove(gpContainer.PersistentSettingsKey);
            }

        /// <summary>
        /// Gets the persistent settings for the specific group panel container.
        /// </summary>
        /// <param name="gpcontainer">The group panel container.</param>
        internal GroupPanelContainerSettings GetSettingsForGroupPanelContainer(GroupPanelContainer gpcontainer)
            {
            if (String.IsNullOrEmpty(gpcontainer.PersistentSettingsKey)
                || !this.m_gpContainerSettings.ContainsKey(gpcontainer.PersistentSettingsKey))
                return null;
            // Returns the stored object itself, so changes made to it are written by the next
            // Save.
            return this.m_gpContainerSettings[gpcontainer.PersistentSettingsKey];
            }

        /// <summary>
        /// Creates or updates the persistent settings for the specific group panel container.
        /// </summary>
        /// <param name="gpcontainer">The group panel container.</param>
        internal GroupPanelContainerSettings CreateOrUpdateSettingsForGroupPanelContainer(GroupPanelContainer gpcontainer)
            {
            if (String.IsNullOrEmpty(gpcontainer.PersistentSettingsKey))
                return null;
            GroupPanelContainerSettings contSettings = null;
            if (this.m_gpContainerSettings.ContainsKey(gpcontainer.PersistentSettingsKey))
                contSettings = new GroupPanelContainerSettings(this.m_gpContainerSettings[gpcontainer.PersistentSettingsKey], gpcontainer);
            else
                contSettings = new GroupPanelContainerSettings(gpcontainer);
            // The merged settings replace the stored entry. A container without a key gets null.
            this.m_gpContainerSettings[gpcontainer.PersistentSettingsKey] = contSettings;
            return contSettings;
            }

        /// <summary>
        /// Loads the persisted settings from file.
        /// </summary>
        internal void Load()
            {
            // Cleared first, so a missing or unreadable file leaves the manager empty rather than
            // holding stale data.
            this.m_gpContainerSettings.Clear();
            try
                {
                if (!File.Exists(this.m_filePath))
                    return;  // nothing to load :-)
                XmlReaderSettings xmlReadSettings = new XmlReaderSettings();
                // The file must be closed along with the reader, because a parse failure renames
                // it afterwards.
                xmlReadSettings.CloseInput = true;
                // The header comment written by Save is skipped on load.
                xmlReadSettings.IgnoreComments = true;
                // The file is written indented. Without this setting, whitespace before a closing
                // tag would be taken for another child element and fail the load.
                xmlReadSettings.IgnoreWhitespace = true;
                using (XmlReader xr = XmlReader.Create(this.m_filePath, xmlReadSettings))
                    {
                    xr.MoveToContent();
                    if (!xr.IsStartElement("GroupPanelPersistentSettings"))
                        throw new InvalidOperationException("Expected GroupPanelPersistentSettings element.");
                    xr.ReadStartElement();
                    // None also ends the loop at the end of input. If two containers share a key,
                    // the later one wins.
                    while (XmlNodeType.EndElement != xr.NodeType && XmlNodeType.None != xr.NodeType)
                        {
                        GroupPanelContainerSettings contSettings = GroupPanelContainerSettings.CreateFromXml(xr);
                        this.m_gpContainerSettings[contSettings.PersistentSettingsKey] = contSettings;
                        }
                    }
                }
            catch
                {
                // A failed load leaves no settings and moves the file to ".bad", replacing any
                // earlier ".bad" file, so the next Save writes a fresh file. Errors while renaming
                // are ignored. The reader's using block has already closed the file by this point,
                // which File.Move needs.
                this.m_gpContainerSettings.Clear();
                string badFileName = this.m_filePath + ".bad";
                try
                    {
                    if (File.Exists(badFileName))
                        File.Delete(badFileName);
                    File.Move(this.m_filePath, badFileName);
                    }
                catch
                    {  // failsafe
                    }
                }
            }

        /// <summary>
        /// Saves the persisted settings to file.
        /// </summary>
        public void Save()
            {
            // With nothing to keep, the file is deleted so the next Load starts blank. Delete
            // errors are ignored.
            if (0 == this.m_gpContainerSettings.Count)
                {
                if (File.Exists(this.m_filePath))
                    {
                    try
                        {
                        File.Delete(this.m_filePath);
                        }
                    catch
                        {
                        }
                    }
                return;  // done (nothing to save)
                }
            try
                {
                XmlWriterSettings xmlWriteSettings = new XmlWriterSettings();
                xmlWriteSettings.CloseOutput = true;
                xmlWriteSettings.Encoding = System.Text.Encoding.UTF8;
                xmlWriteSettings.Indent = true;
                // Creating the writer truncates the existing file, so its earlier contents are
                // gone once writing starts.
                using (XmlWriter xw = XmlWriter.Create(this.m_filePath, xmlWriteSettings))
                    {
                    xw.WriteStartDocument();
                    xw.WriteComment(CreateFileCommentHeader());
                    xw.WriteStartElement("GroupPanelPersistentSettings");
                    foreach (GroupPanelContainerSettings contSettings in this.m_gpContainerSettings.Values)
                        contSettings.WriteToXml(xw);
                    xw.WriteEndElement();
                    }
                }
            catch
                {
                // on failure, remove the file (so it's not loaded in the future
                // ...probably corrupt because the save failed above...
                try
                    {
                    // A half-written file would fail the next Load, so it is removed. The previous
                    // settings are lost either way.
                    if (File.Exists(this.m_filePath))
                        File.Delete(this.m_filePath);
                    }
                catch
                    {
                    }
                }
            }
        }
    }
