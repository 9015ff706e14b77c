// Stands in for the parts of the CAD host's newer add-in API (Bentley.MstnPlatformNET) that the ribbon add-in (013)
// calls: configuration variables, the message center, UI sync interests, the session's master-file events and key-in
// processing, and the add-in's model/level/view events. The host raises none of these events here.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;

namespace Bentley.MstnPlatformNET
    {
    public enum MdlApplicationType { ShortLived, LongLived }

    /// <summary>A named interest in the host's UI sync messages.</summary>
    public partial class UISyncInterest
        {
        public UISyncInterest (string name) { Name = name; }
        public string Name { get; private set; }
        }

    public partial class UISyncInterestList : List<UISyncInterest>
        {
        public UISyncInterestList () { }
        public UISyncInterestList (IEnumerable<UISyncInterest> interests) : base (interests) { }
        public void AddSyncInterest (UISyncInterest interest) { Add (interest); }
        }

    /// <summary>An object told of the host's UI sync messages that its interests name.</summary>
    public partial interface IUISyncEventMonitor
        {
        UISyncInterestList SyncInterestList { get; set; }
        void OnUserInterfaceSyncEvent (uint[] eventMasks);
        }

    public delegate void MasterFileEventHandler (Bentley.DgnPlatformNET.DgnFile dgnFile);

    public partial class Session
        {
        public event MasterFileEventHandler OnMasterFileStart;
        public event MasterFileEventHandler OnMasterFileStop;
        public event MasterFileEventHandler OnMasterFileChanging;

        /// <summary>Runs a key-in through the host's key-in processing.</summary>
        public void Keyin (string keyin)
            {
            if (!Bentley.MicroStation.Session.Instance.Keyin (keyin))
                Console.WriteLine ("Unknown command: " + keyin.Trim ());
            }
        }

    public abstract partial class AddIn
        {
        /// <summary>The host's short- or long-lived application type of the add-in.</summary>
        public MdlApplicationType ApplicationType { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET
    {
    /// <summary>
    /// The host's named expressions (criteria over the session, such as "[Session]not(Session.ActiveModelIs3D())").
    /// The host's expression engine is not rebuilt: every criterion holds.
    /// </summary>
    public enum FileListAttr { ExistingFile = 1, NewFile = 2, AllowMultiple = 4, NoSourceCheck = 8, Overwrite = 16, WriteFiles = 32 }
    public enum DgnLibSelector { GUI = 1 }
    public static partial class SettingsActivator { }
    public static partial class Settings { }
    public partial class FileNameList { }
    public partial class FileName { }
    public partial class MSDocumentOpenDialogParams { }
    public partial class MSDocumentManager { }
    }

namespace Bentley.Internal.MstnPlatformNET
    {
    /// <summary>The root task nodes of the host's task data trees (none are read here).</summary>
    public partial class RootTaskNodesCollection : List<Bentley.DgnPlatformNET.XDataTree.XDataTreeNode>, IDisposable { public void Dispose () { } }
    public static partial class LineStyle { }
    public static partial class SessionSymbols { }

    public static partial class NamedExpressionManager
        {
        public static bool EvaluateAsCriteria (string expression) { return true; }
        }
    }

namespace Bentley.MstnPlatformNET
    {
    public abstract partial class AddIn
        {
        public partial class ModelChangedEventArgs : EventArgs
            {
            public enum ChangeType { Added, Deleted, Activated, BeforeActivate, Redefined, Sketch }
            public Bentley.DgnPlatformNET.DgnModelRef DgnModelRef { get; set; }
            public ChangeType Change { get; set; }
            }

        public partial class LevelChangeEventArgs : EventArgs
            {
            public enum ChangeType { Added, Deleted, Active, DescriptionChanged, VisibleForAllViews, Type, IconChanged }
            public ChangeType Change { get; set; }
            }

        public partial class LevelFilterChangedEventArgs : EventArgs
            {
            public enum FilterChangeType { Toggle, Changed }
            public FilterChangeType ChangeType { get; set; }
            }

        public partial class ColorMapChangedEventArgs : EventArgs
            {
            public Bentley.DgnPlatformNET.DgnModelRef DgnModelRef { get; set; }
            }

        public partial class SelectedViewChangedEventArgs : EventArgs
            {
            }

        public delegate void ModelChangedEventHandler (AddIn sender, ModelChangedEventArgs eventArgs);
        public delegate void LevelChangeEventHandler (AddIn sender, LevelChangeEventArgs eventArgs);
        public delegate void LevelFilterChangedEventHandler (AddIn sender, LevelFilterChangedEventArgs eventArgs);
        public delegate void ColorMapChangedEventHandler (AddIn sender, ColorMapChangedEventArgs eventArgs);
        public delegate void SelectedViewChangedEventHandler (AddIn sender, SelectedViewChangedEventArgs eventArgs);

        public event ModelChangedEventHandler ModelChangedEvent;
        public event LevelChangeEventHandler LevelChangeEvent;
        public event LevelFilterChangedEventHandler LevelFilterChangedEvent;
        public event ColorMapChangedEventHandler ColorMapChangedEvent;
        public event SelectedViewChangedEventHandler SelectedViewChangedEvent;

        /// <summary>Loads the add-ins that the configuration variable lists (separated by ';'); the host's applications are not rebuilt: none is listed here unless defined.</summary>
        public static void LoadApplicationListByConfigVar (string configVariable, string arguments, MdlApplicationType applicationType)
            {
            string list = ConfigurationManager.GetVariable (configVariable);
            if (string.IsNullOrWhiteSpace (list))
                return;
            foreach (string application in list.Split (new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                Bentley.MicroStation.Session.Instance.LoadAddIn (application.Trim ());
            }
        }
    }

namespace Bentley.MstnPlatformNET
    {
    /// <summary>The host's message center: messages are written to the console (the host's message list).</summary>
    public partial class MessageCenter
        {
        private static readonly MessageCenter s_instance = new MessageCenter ();

        public static MessageCenter Instance { get { return s_instance; } }

        public void ShowErrorMessage (string brief, string detailed, bool openAlertDialog)
            {
            Console.WriteLine ("Error: " + brief);
            }

        public void ShowInfoMessage (string brief, string detailed, bool openAlertDialog)
            {
            Console.WriteLine (brief);
            }
        }
    }
