// Stands in for the CAD host's WPF add-in API (Bentley.MstnPlatformNET.WPF), its commands (Bentley.MstnPlatformNET.
// Commands: a named host command or a key-in, run through the host's key-in processing) and GUI enumerations
// (Bentley.MstnPlatformNET.GUI), and the host-internal services the ribbon calls (Bentley.Internal.MstnPlatformNET:
// UI sync messages, the main window). The host's main window and its WPF ribbon are not rebuilt: there is none here.
using System;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Commands;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>The base of add-ins that show WPF content; the host loads them as any add-in.</summary>
    public abstract partial class WpfAddIn : AddIn
        {
        protected WpfAddIn (IntPtr mdlDesc) : base (mdlDesc) { }
        }

    /// <summary>Names a XAML resource dictionary of an add-in assembly that the host merges into its theme.</summary>
    [AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
    public partial class ThemeStyleAttribute : Attribute
        {
        public ThemeStyleAttribute (string assemblyName, string resourcePath)
            {
            AssemblyName = assemblyName;
            ResourcePath = resourcePath;
            }

        public string AssemblyName { get; private set; }
        public string ResourcePath { get; private set; }
        }

    /// <summary>A WPF command over a host command: executing it runs the host command.</summary>
    public partial class MstnRelayCommand : ICommand
        {
        public MstnRelayCommand (IMstnCommand command) { Command = command; }

        public IMstnCommand Command { get; private set; }

        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        public bool CanExecute (object parameter) { return null != Command; }

        public void Execute (object parameter)
            {
            if (null != Command)
                Command.Execute ();
            }
        }
    }

namespace Bentley.MstnPlatformNET.Commands
    {
    /// <summary>A host command.</summary>
    public partial interface IMstnCommand
        {
        void Execute ();
        }

    /// <summary>A command that sends a key-in to the host.</summary>
    public partial class KeyinMstnCommand : MstnCommand
        {
        public KeyinMstnCommand (string keyin) { Keyin = keyin; }

        public string Keyin { get; set; }

        public override void Execute ()
            {
            Session.Instance.Keyin (Keyin);
            }
        }

    /// <summary>A key-in command that the user defines.</summary>
    public partial class UserKeyinCommand : KeyinMstnCommand
        {
        public UserKeyinCommand (string keyin) : base (keyin) { }

        public static UserKeyinCommand Create (string keyin) { return new UserKeyinCommand (keyin); }
        }

    /// <summary>A host command known by its id (Mstn.Help.Contents and the like).</summary>
    public partial class NamedMstnCommand : MstnCommand
        {
        public NamedMstnCommand (string commandId) { CommandId = commandId; }

        public override string CommandId { get; set; }

        public override void Execute () { }
        }

    public static partial class MstnNamedCmdCache
        {
        public static NamedMstnCommand GetNamedCommand (string commandId) { return new NamedMstnCommand (commandId); }
        }
    }

namespace Bentley.MstnPlatformNET.GUI
    {
    public enum IconStyle { Normal, Normal20x20, Shadow, IconStyleColor, e_Color }

    public enum IconType { Rsc, Small }
    public static partial class GuiInteropHelper { }

    /// <summary>When a ribbon button collapses to a smaller size as its group shrinks.</summary>
    public enum CollapseThreshold { Never, NonCollapsible, WhenGroupIsMedium, WhenGroupIsSmall, One, Two, Three }
    }

namespace Bentley.Internal.MstnPlatformNET
    {
    /// <summary>The host's UI sync messages: interests by name, messages sent to them (none listen here).</summary>
    public static partial class UMDialogManager
        {
        public static Bentley.MstnPlatformNET.UISyncInterest GetSyncInterest (string name) { return new Bentley.MstnPlatformNET.UISyncInterest (name); }
        }

    /// <summary>The host's main window: there is none here.</summary>
    public static partial class WpfMainWindow
        {
        }
    }
