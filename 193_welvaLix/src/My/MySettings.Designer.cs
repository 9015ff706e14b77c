using System.CodeDom.Compiler;
using System.Configuration;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace My
{
    [DebuggerNonUserCode]
    [HideModuleName]
    [StandardModule]
    internal sealed class MySettingsProperty
    {
        internal static global::My.MySettings Settings
        {
            [HelpKeyword("My.Settings")]
            get
            {
                return global::My.MySettings.Default;
            }
        }
    }

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal sealed class MySettings : ApplicationSettingsBase
    {
        private static MySettings defaultInstance = ((MySettings)(Synchronized(new MySettings())));

        public static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
